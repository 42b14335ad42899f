/*
 * Scrolls the image's texture by moving uvRect's position over time while keeping its size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingRawImage : RawImage
{
    public float scrollSpeed = 0.1f;
    public Vector2 scrollDirection = Vector2.one;

    void LateUpdate()
    {
        if (Application.isPlaying)
            uvRect = new Rect(scrollDirection * (Time.time * scrollSpeed), uvRect.size);
    }
}
