/*
 * Shows and hides a help popup by easing the canvas group's alpha and sliding the popup every
 * frame. Open marks help as viewed in the save. Close runs when the player clicks once the page
 * has been up for more than a second, and it then calls the daily prize on the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPage : MonoBehaviour
{
    public bool visible;

    private float visibleTimer;

    public Image popup;

    public CanvasGroup group;

    public void Open()
    {
        visibleTimer = 0f;
        // Starts the popup 100 units below centre so that Update slides it up into place.
        popup.rectTransform.anchoredPosition = Vector2.down * 100f;
        GameManager.instance._save.helpViewed = true;
        visible = true;
        group.interactable = group.blocksRaycasts = true;
    }

    public void Close()
    {
        visible = false;
        group.interactable = group.blocksRaycasts = false;
        GameManager.instance.DailyPrize();
    }

    private void Update()
    {
        if (visible)
        {
            group.alpha = Mathf.Lerp(group.alpha, 1f, Time.deltaTime * 15f);
            visibleTimer += Time.deltaTime;
            popup.rectTransform.anchoredPosition = Vector2.Lerp(popup.rectTransform.anchoredPosition, Vector2.zero, Time.deltaTime * 10f);
            // The one-second wait keeps the click that opened the page from closing it at once.
            if (Input.GetMouseButtonDown(0) && visibleTimer > 1f)
            {
                Close();
            }
        }
        else
        {
            group.alpha = Mathf.Lerp(group.alpha, 0f, Time.deltaTime * 15f);
            // When hidden, the popup drifts up to 100 units above centre, and the next Open snaps
            // it back below centre.
            popup.rectTransform.anchoredPosition = Vector2.Lerp(popup.rectTransform.anchoredPosition, Vector2.up * 100f, Time.deltaTime * 10f);
        }
    }
}
