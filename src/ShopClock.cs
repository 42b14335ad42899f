/*
 * Drives a 12-hour clock face. Two hands follow GameManager's CurrentTime every frame, and a third
 * hand, set on enable, marks four hours after this shop's last roll.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopClock : MonoBehaviour
{
    public ShopUIPage shop;

    public Image minuteHand;
    public Image hourHand;

    public Image shopHand;

    private void OnEnable()
    {
        if (GameManager.instance._save.shopSaveStates != null)
        {
            for (int i = 0; i < GameManager.instance._save.shopSaveStates.Count; i++)
            {
                if (GameManager.instance._save.shopSaveStates[i].shopName == shop.transform.name)
                {
                    ShopUIPage.ShopSave shopSave = GameManager.instance._save.shopSaveStates[i];
                    // A last roll at 13:00 plus 4 hours is 17, and 17/12*360 gives 510 degrees,
                    // which is drawn the same as 150, the five o'clock spot.
                    float degrees = (float)shopSave.lastRolled.AddHours(4).TimeOfDay.TotalHours / 12 * 360;
                    shopHand.transform.localRotation = Quaternion.Euler(0f, 0f, -degrees);
                }
            }
        }
    }

    void Update()
    {
        // The minute hand uses whole minutes, so it steps once a minute. The hour hand uses
        // fractional hours, so it moves smoothly.
        minuteHand.transform.localRotation = Quaternion.Euler(0f, 0f, -(GameManager.instance.CurrentTime.Minute / 60f) * 360);
        hourHand.transform.localRotation = Quaternion.Euler(0f, 0f, -(float)((GameManager.instance.CurrentTime.TimeOfDay.TotalHours / 12) * 360));
    }
}
