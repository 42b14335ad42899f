/*
 * Shows and edits the audio and notification settings held in GameManager's save, and saves after
 * each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsUIPage : UIPage
{
    public Slider musicSlider = null;
    public Slider sfxSlider = null;
    public Toggle notificationsEnabled = null;
    public override void Open()
    {
        base.Open();
        musicSlider.value = GameManager.instance._save._volumn;
        sfxSlider.value = GameManager.instance._save._sfx;
        notificationsEnabled.isOn = GameManager.instance._save._notification;
    }

    public void AdjustMusicVolume(float _value)
    {
        GameManager.instance._save._volumn = _value;
        GameManager.instance.SaveGame();
        // Music volume is also stored in PlayerPrefs under MUSIC_LEVEL, outside the save. SFX
        // volume is not.
        PlayerPrefs.SetFloat("MUSIC_LEVEL", _value);
    }

    public void AdjustSFXVolume(float _value)
    {
        GameManager.instance._save._sfx = _value;
        GameManager.instance.SaveGame();
    }

    public void ToggleNotifications(bool _value)
    {
        // The flag is set first because EnableAll's scheduling methods do nothing while it is
        // false. Saving happens after the reschedule or cancel.
        GameManager.instance._save._notification = _value;
        if (_value)
            Notification_Manager.instance.EnableAll();
        else
            Notification_Manager.instance.CancelAll();
        GameManager.instance.SaveGame();
    }
}
