/*
 * Stretches this page to the full width and height of the UI canvas on start, so each page fills
 * one screen of the scrolling pages view.
 */
using UnityEngine;


public class GachaPage : MonoBehaviour
{
    public RectTransform pageTransform;
    public Transform[] shelves;
    
    void Start()
    {
        pageTransform.sizeDelta = new Vector2(
            ((RectTransform)UIController.instance.uiCanvas.transform).rect.width,
            ((RectTransform)UIController.instance.uiCanvas.transform).rect.height);
    }
}
