using UnityEngine;

// A UI element pinned to a point in the world.
public class UIWorldItem : MonoBehaviour
{
    public Vector3 worldPos;

    void LateUpdate()
    {
        transform.position = Camera.main.WorldToScreenPoint(worldPos);
    }
}
