using UnityEngine;

// A world object (tagged Item) that moves to its activity when used.
public class UseItem : MonoBehaviour
{
    public int activityNum;

    // Tappable only while the player holds the activity's required item.
    public void CheckItem()
    {
        GetComponent<Collider2D>().enabled = GameManager.instance.HasInventoryItem(GameManager.instance._activitiesList[activityNum].requiredItem);
    }
}
