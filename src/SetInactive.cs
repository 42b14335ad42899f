/*
 * Hides or destroys its own GameObject when one of these public methods is called.
 */
using UnityEngine;

public class SetInactive : MonoBehaviour
{
    public void SetAactiveFalse()
    {
        gameObject.SetActive(false);
    }

    public void Destroy()
    {
        // Because it takes an argument, this call binds to Object.Destroy and not to this method.
        Destroy(gameObject);
    }
}
