using UnityEngine;

public class SetInactiveOnFocus : MonoBehaviour
{
    void Update()
    {
        // Runs every frame, so the object is hidden as soon as the shop activity begins.
        if(GameManager.instance._save._currentActivity == SaveData.ActivityType.Shop)
        {
            gameObject.SetActive(false);
        }
    }
}
