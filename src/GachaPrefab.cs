/*
 * Shows one gacha item on a shelf. LoadGachaItem sets its art, hides the silhouette if the item is
 * already collected, and links the item back to this object so GachaponRoll can reach it.
 * Collected reveals the art. Only for an index not yet in the save list, it also shows the new
 * marker, records the index, re-sorts the shelves and saves the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaPrefab : MonoBehaviour
{
    public Image gachaArt;
    public RawImage silhouette;
    GachaponManager.GachaItem loadedItem;
    public ParticleSystem newGacha;

    public int pageNumber;
    public int xPos;
    public int yPos;

    public void LoadGachaItem(GachaponManager.GachaItem gachaItem, int _page, int _xPos, int _yPos)
    {
        gachaArt.sprite = gachaItem.art;
        // The new marker starts hidden; uncollected items keep their default tint and silhouette.
        newGacha.gameObject.SetActive(false);

        if (gachaItem.collected)
        {
            gachaArt.color = Color.white;
            silhouette.gameObject.SetActive(false);
        }

        gachaItem.taggedPrefab = this;

        loadedItem = gachaItem;

        pageNumber = _page;
        xPos = _xPos;
        yPos = _yPos;
    }

    public void Collected()
    {
        gachaArt.color = Color.white;
        silhouette.gameObject.SetActive(false);

        // num is the item's position in the manager's gachaItems array, and that position is what
        // the save stores.
        int num = loadedItem.GetGachaNum();
        bool alreadyCollected = false;

        if (GameManager.instance._save.gachaCollected != null)
        {
            for (int i = 0; i < GameManager.instance._save.gachaCollected.Count; i++)
            {
                if (GameManager.instance._save.gachaCollected[i] == num)
                {
                    alreadyCollected = true;
                    break;
                }
            }
        }
        else
        {
            GameManager.instance._save.gachaCollected = new System.Collections.Generic.List<int>();
        }

        if (!alreadyCollected)
        {
            newGacha.gameObject.SetActive(true);
            GameManager.instance._save.gachaCollected.Add(num);

            // SortGacha runs before saving, so the newly collected item moves among the collected
            // ones at once.
            UIController.instance.gachaManager.SortGacha();
            GameManager.instance.SaveGame();
        }
    }
}
