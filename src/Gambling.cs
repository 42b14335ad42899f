/*
 * Offers a coin-flip bet for carrots. CardPlayed may show a mirrored notification near this
 * object, depending on percentage. The next click outside the UI runs Gamble, which with equal
 * odds shows a gain or loss effect and adds or removes 50 carrots. Additem clamps the balance at
 * zero, updates both currency labels and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Gambling : MonoBehaviour
{
    public int percentage;
    public GameObject _Notification;
    public GameObject _newNotif;
    public GameObject _Addcarrots;
    public GameObject _Minuscarrots;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_newNotif != null && Input.GetMouseButtonDown(0) && UIController.instance.UIActive() == false)
        {
            Gamble();
            _newNotif = null;
        }
    }

    public void CardPlayed()
    {
        // Range(1, 100) gives 1..99, so a percentage of 99 or more always shows the notification.
        int _randompercent = UnityEngine.Random.Range(1, 100);
        if (_randompercent <= percentage)
        {
            //chance to gamble
        _newNotif = Instantiate(_Notification, new Vector3((this.gameObject.transform.position.x + 0.43f), (this.gameObject.transform.position.y + 0.3f), this.gameObject.transform.position.z), transform.rotation);
        // Negating the x scale mirrors the notification horizontally.
        _newNotif.transform.localScale = new Vector3(_newNotif.transform.localScale.x * -1, _newNotif.transform.localScale.y, _newNotif.transform.localScale.z);
        }
    }

    public void Gamble()
    {
        // The integer Range(0, 2) gives 0 or 1 with equal chance.
        int _gambleWinLose = UnityEngine.Random.Range(0, 2);
        if (_gambleWinLose == 0)
        {
        Instantiate(_Addcarrots, new Vector3((this.gameObject.transform.position.x), (this.gameObject.transform.position.y + 0.2f), this.gameObject.transform.position.z - 0.1f), transform.rotation);
        Additem(50);
        }
        else
        {
        Instantiate(_Minuscarrots, new Vector3((this.gameObject.transform.position.x), (this.gameObject.transform.position.y + 0.2f), this.gameObject.transform.position.z - 0.1f), transform.rotation);
        Additem(-50);
        }
    }

    /// <summary>
    /// Num may be negative; as in GameManager.UseCarrots, a loss never takes the balance below zero.
    /// </summary>
    public void Additem(int Num)
    {
        GameManager.instance._save.carrots += Num;
        if (GameManager.instance._save.carrots <= 0)
            GameManager.instance._save.carrots = 0;
        UIController.instance._currency.text = (GameManager.instance._save.carrots).ToString();
        UIController.instance._currency2.text = (GameManager.instance._save.carrots).ToString();
        // Every bet result is saved immediately.
        GameManager.instance.SaveGame();
    }
}
