using UnityEngine;

public class SetInactiveOnFocus : MonoBehaviour
{
    public int activityNum;

    void Update()
    {
        // Runs every frame, so the object is hidden as soon as the watched activity begins.
        if(GameManager.instance._save._currentActivity == activityNum)
        {
            gameObject.SetActive(false);
        }
    }
}
