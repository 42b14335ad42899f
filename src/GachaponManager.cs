/*
 * Builds the collection screen and chooses items to award. SetupGachaItems creates one display
 * object per item, three per shelf and three shelves per page, then reorders them so collected
 * items come first while keeping their original relative order; SortGacha repeats that reorder
 * later. Open and GetGachaItem pick an item of the requested rarity for the saved location and
 * hand it to the roll screen, preferring uncollected items nine times in ten.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Malee;

public class GachaponManager : UIPage
{
    [System.Serializable]
    public class GachaItem
    {
        public string name;
        public string description;
        public Sprite art;
        public ParticleSystem extraParticles;
        public bool collected;
        public GameManager.Location location;
        public GachaRarity rarity;

        [HideInInspector]
        public GachaPrefab taggedPrefab; //So when a gacha is collected the collector script can find the right one

        /// <summary>
        /// Finds this item's index by reference in the manager's array and throws if it is absent;
        /// that index is the id saved for collected items.
        /// </summary>
        public int GetGachaNum()
        {
            for (int i = 0; i < UIController.instance.gachaManager.gachaItems.Length; i++)
            {
                if (UIController.instance.gachaManager.gachaItems[i] == this)
                {
                    return i;
                }
            }
            throw new System.Exception("gacha not in array");
        }
    }

    public enum GachaRarity
    {
        NORMAL,
        RARE
    }

    [System.Serializable]
    public class GachaList : ReorderableArray<GachaItem> { }

    public GachaPrefab genericGachaPrefab;
    public GachaPage genericGachaPage;
    public ScrollRect pagesView;
    public List<GachaPage> pages;

    [Reorderable(paginate = true)]
    public GachaList gachaItems;

    public GameObject gachaNotification;
    public GachaponRoll roll;

    public GachaPrefab[] gachaPrefabs;
    public GachaPrefab[] gachaOrdered;
    /// <summary>
    /// Count of collected items placed so far, which is also the next front slot during a reorder.
    /// SortGacha resets it; SetupGachaItems does not.
    /// </summary>
    public int collectedGacha;

    public void SetupGachaItems()
    {
        gachaPrefabs = new GachaPrefab[gachaItems.Length];
        gachaOrdered = new GachaPrefab[gachaItems.Length];

        for (int i = 0; i < gachaItems.Length; i++)
        {
            SetupGacha(gachaItems[i], i);
        }


        // Walking items in array order and moving each collected one into the next front slot
        // keeps collected items in their original relative order.
        for (int i = 0; i < gachaItems.Length; i++)
        {
            if (gachaItems[i].collected)
            {
                ShiftGachaOrder(i, collectedGacha);
                collectedGacha += 1;
            }
        }

        for (int i = 0; i < gachaItems.Length; i++)
        {
            SetOrder(gachaOrdered[i], i);
        }




    }

    public void SetupGacha(GachaItem _item, int order)
    {
        // Nine items per page: order 13 gives page 1, xPos 1 and yPos 4 - 3 = 1. Integer division
        // already floors, so FloorToInt only converts the type.
        int page = Mathf.FloorToInt(order / (3 * 3));
        int xPos = order % 3;
        int yPos = Mathf.FloorToInt(order / 3) - page * 3; //get the remainder

        // A page is created at each page's first slot, so items must be set up in ascending order
        // for pages[page] to exist.
        if (xPos == 0 && yPos == 0)
        {
            pages.Add(
                Instantiate(genericGachaPage, pagesView.content));
        }

        GachaPrefab newGacha = Instantiate(genericGachaPrefab, pages[page].shelves[yPos]);
        newGacha.LoadGachaItem(_item, page, xPos, yPos);
        gachaOrdered[order] = gachaPrefabs[order] = newGacha;
    }

    /// <summary>
    /// Moves the entry at item to slot order and shifts the entries from order to item - 1 back by
    /// one, like removing and reinserting in a list. For example, A B C D with item 3 and order 1
    /// becomes A D B C; when item equals order nothing changes.
    /// </summary>
    public void ShiftGachaOrder(int item, int order)
    {
        GachaPrefab gachaBackup = gachaOrdered[item];
        GachaPrefab gachaBackup2 = gachaOrdered[order];
        GachaPrefab gachaBackup3 = gachaOrdered[order];
        gachaOrdered[item] = null;
        gachaOrdered[order] = gachaBackup;

        for (int i = order; i < item; i++)
        {
            if (i + 1 == item)
            {
                gachaOrdered[i + 1] = gachaBackup3;
            }
            else
            {
                gachaBackup2 = gachaOrdered[i + 1];
                gachaOrdered[i + 1] = gachaBackup3;
                gachaBackup3 = gachaBackup2;
            }

            if (gachaBackup3 == null)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same slot arithmetic as SetupGacha, reparenting the object to its shelf and using
    /// xPos as the sibling index so it appears in that column.
    /// </summary>
    public void SetOrder(GachaPrefab item, int order)
    {
        int page = Mathf.FloorToInt(order / (3 * 3));
        int xPos = order % 3;
        int yPos = Mathf.FloorToInt(order / 3) - page * 3; //get the remainder

        item.transform.SetParent(pages[page].shelves[yPos]);
        item.transform.SetSiblingIndex(xPos);
    }

    /// <summary>
    /// Restores setup order from gachaPrefabs before reapplying the collected-first shift, because
    /// gachaOrdered still holds the previous sort.
    /// </summary>
    public void SortGacha()
    {
        collectedGacha = 0;

        for (int i = 0; i < gachaItems.Length; i++)
        {
            gachaOrdered[i] = gachaPrefabs[i];
        }

        for (int i = 0; i < gachaItems.Length; i++)
        {
            if (gachaItems[i].collected)
            {
                ShiftGachaOrder(i, collectedGacha);
                collectedGacha += 1;
            }
        }

        for (int i = 0; i < gachaItems.Length; i++)
        {
            SetOrder(gachaOrdered[i], i);
        }
    }

    public void Open(bool rare)
    {
        if (rare)
        {
            roll.LoadGachaItem(GetGachaItem(GachaRarity.RARE));
        }
        else
        {
            roll.LoadGachaItem(GetGachaItem(GachaRarity.NORMAL));
        }
    }

    public GachaItem GetGachaItem(GachaRarity _rarity = GachaRarity.NORMAL, bool forceDuplicate = false)
    {
        List<GachaItem> unique = new List<GachaItem>();

        // Candidates must match both the requested rarity and the saved location.
        for (int i = 0; i < gachaItems.Count; i++)
        {
            if (gachaItems[i].rarity == _rarity && gachaItems[i].location == GameManager.instance._save._location)
            {
                unique.Add(gachaItems[i]);
            }
        }

        // One roll in ten (Range 0..9 equal to 0), or a forced call, picks from all candidates,
        // collected or not; the notification is raised only if that pick is new.
        if (Random.Range(0, 10) == 0 || forceDuplicate )
        {
            int num = Random.Range(0, unique.Count);
            if (!unique[num].collected)
            {
                gachaNotification.SetActive(true);
                Notify();
            }
            return unique[num];
        }
        else
        {
            List<GachaItem> uniqueCheck = new List<GachaItem>();

            for (int i = 0; i < unique.Count; i++)
            {
                if (!unique[i].collected)
                {
                    uniqueCheck.Add(unique[i]);
                }
            }

            // When every candidate is already collected, the call repeats with forceDuplicate set,
            // which takes the first branch, so it recurses only once.
            if (uniqueCheck.Count == 0)
            {
                return GetGachaItem(_rarity, true);
            }
            else
            {
                gachaNotification.SetActive(true);
                Notify();
                return uniqueCheck[Random.Range(0, uniqueCheck.Count)];
            }
        }


    }

    /// <summary>
    /// Opening the collection screen clears the new-item notification raised by GetGachaItem.
    /// </summary>
    public override void Open()
    {
        base.Open();
        gachaNotification.SetActive(false);
    }

}
