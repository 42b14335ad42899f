/*
 * Scrolls a row of children by moving the root to the right and placing each child at a whole
 * multiple of offset, so the row keeps covering the area from startX onward.
 */
using UnityEngine;

public class ScrollingBG : MonoBehaviour
{
    public Transform[] childObjects;
    public float offset;
    public float startX;
    public float speed;

    void Start()
    {
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        float dis = startX - transform.position.x;
        int layout = Mathf.FloorToInt(dis / offset);
        if (childObjects != null)
        {
            for (int i = 0; i < childObjects.Length; i++)
            {
                childObjects[i].localPosition = new Vector3((i + layout) * offset, childObjects[i].localPosition.y, childObjects[i].localPosition.z);
            }
        }
    }

    void Update()
    {
        // Unscaled time keeps the row moving even when timeScale is zero.
        transform.position += Vector3.right * speed*Time.unscaledDeltaTime;
        float dis = startX - transform.position.x;
        // Take offset 10, startX 0 and root x 25: dis is -25 and layout is -3, so child 0 sits at
        // local -30, which is world -5. Child 0 always lands within one offset to the left of
        // startX. Offset must not be zero.
        int layout = Mathf.FloorToInt(dis / offset);
        if (childObjects != null)
        {
            for(int i = 0; i < childObjects.Length; i++)
            {
                childObjects[i].localPosition = new Vector3((i + layout) * offset, childObjects[i].localPosition.y, childObjects[i].localPosition.z);
            }
        }
    }
}
