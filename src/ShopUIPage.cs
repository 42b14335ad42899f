/*
 * Runs a shop page whose stall slots offer items matched to this shop's location. Opening the page
 * also opens the inventory and calls InitShop. InitShop reuses the stall recorded under this
 * object's name in the save if it was rolled less than four hours ago. Otherwise it draws new
 * items the player does not own, fills the slots in shuffled order and stores the result. A slot
 * button hands its item number to the popup's buy coroutine, and FixedUpdate keeps rechecking
 * loaded slots so an item bought there shows as sold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUIPage : UIPage
{
    /// <summary>
    /// One slot of the stall; itemNumber is the index into GameManager's item array, and 0 is what
    /// Empty stores.
    /// </summary>
    [System.Serializable]
    public class StallItem
    {
        public Button itemButton;
        public GameObject soldIcon;
        public Text priceTag;

        public int itemNumber;
        public bool loaded;

        public void LoadItem(GameManager.Item itemToLoad)
        {
            itemButton.image.color = Color.white;
            itemButton.image.sprite = itemToLoad.icon;

            priceTag.text = itemToLoad.price.ToString();
            itemNumber = itemToLoad.GetNum();
            loaded = true;

            // Sets the sold state right away rather than waiting for the next FixedUpdate.
            Check();
        }

        /// <summary>
        /// The slot holds nothing afterwards, so it is neither checked in FixedUpdate nor saved
        /// with an old number.
        /// </summary>
        public void Empty()
        {
            itemButton.image.color = Color.clear;
            itemButton.interactable = false;
            priceTag.text = "0";
            itemNumber = 0;
            loaded = false;
        }

        public void Check()
        {
            // An owned item disables the button and shows the sold marker; otherwise the slot is
            // buyable.
            if(GameManager.instance.HasInventoryItem(itemNumber))
            {
                itemButton.interactable = false;
                soldIcon.gameObject.SetActive(true);
            }
            else
            {
                itemButton.interactable = true;
                soldIcon.gameObject.SetActive(false);
            }
        }
    }

    public StallItem[] stallItems;

    [System.Serializable]
    public struct ShopSave
    {
        /// <summary>
        /// Key used to find this record again; it is the page object's name, so two pages with the
        /// same name share one entry.
        /// </summary>
        public string shopName;
        public int[] shopItems;

        /// <summary>
        /// Time of the roll, compared against CurrentTime in GetSave.
        /// </summary>
        public DateTime lastRolled;

        public ShopSave(ShopUIPage page)
        {
            shopName = page.transform.name;
            shopItems = new int[page.stallItems.Length];

            for (int i = 0; i < shopItems.Length; i++)
            {
                shopItems[i] = page.stallItems[i].itemNumber;
            }

           lastRolled = GameManager.instance.CurrentTime;
            
        }
    }
    public enum ShopLocation
    {
        NONE, VILLAGE, CITY, TRAINSTATION
    }
    public ShopLocation shopLocation;

    public override void Open()
    {
        base.Open();

        GameManager.instance.inventory.Open();

        InitShop();

        if(GameManager.instance._save.tutorialProgress == 1)
        {
            GameManager.instance.StartCoroutine(GameManager.instance.StartTutorial4());

            UIController.instance.backButton.interactable = false;
        }
    }

    public override void Close()
    {
        base.Close();
        GameManager.instance.inventory.Close();

        // Leaving the shop at progress 2 starts the fifth tutorial, then moves progress to 3 and
        // saves, so the tutorial does not start again on the next close.
        if (GameManager.instance._save.tutorialProgress == 2)
        {
            GameManager.instance.StartCoroutine(GameManager.instance.StartTutorial5());
            GameManager.instance._save.tutorialProgress = 3;
            GameManager.instance.SaveGame();
        }
    }

    /// <summary>
    /// i is a slot index; slots holding 0 open nothing.
    /// </summary>
    public void BuyItem(int i)
    {
        if (stallItems[i].itemNumber > 0)
        {
            StartCoroutine(UIController.instance.itemPopup.OpenBuy(stallItems[i].itemNumber));
        }
    }

    public void InitShop()
    {
        // Only a missing or expired record leads to a new roll; a valid one has already been
        // loaded by GetSave.
        if(GetSave() == false)
        {
            List<int> itemsInShop = new List<int>();
            
            for(int i = 0; i < GameManager.instance._items.Length; i++)
            {
                // Candidates are item indices at this location that the player does not already
                // hold, so a freshly rolled slot starts unsold.
                if (GameManager.instance._items[i].location == shopLocation && !GameManager.instance.HasInventoryItem(i))
                {
                    itemsInShop.Add(i);
                }
            }

            itemsInShop.Shuffle();

            // count walks the shuffled list; with 2 candidates and 4 slots, slots 0 and 1 get
            // items and slots 2 and 3 are emptied.
            int count = 0;
            for(int i = 0; i < stallItems.Length; i++)
            {
                if(itemsInShop.Count > count)
                {
                    stallItems[i].LoadItem(GameManager.instance._items[itemsInShop[count]]);
                    count++;
                }
                else
                {
                    stallItems[i].Empty();
                }
            }

            // Records the new roll with the current time, which restarts the four-hour window.
            Save();
        }
    }

    public bool GetSave()
    {
        if (GameManager.instance._save.shopSaveStates != null)
        {
            for (int i = 0; i < GameManager.instance._save.shopSaveStates.Count; i++)
            {
                if (GameManager.instance._save.shopSaveStates[i].shopName == transform.name)
                {
                    // Only the first record with a matching name is considered; once it is found
                    // the method returns either way.
                    TimeSpan timePassed = GameManager.instance.CurrentTime.Subtract(GameManager.instance._save.shopSaveStates[i].lastRolled);

                    print("Shop time: " + timePassed.TotalHours);

                    // Under four hours the stored stall is reused; 4.0 hours or more returns false
                    // so InitShop rolls again.
                    if (timePassed.TotalHours < 4)
                    {
                        Load(GameManager.instance._save.shopSaveStates[i]);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        return false;
    }


    public void Load(ShopSave _shopSave)
    {
        for (int i = 0; i < stallItems.Length; i++)
        {
            // Entries of 0 or less are shown as empty slots.
            if (_shopSave.shopItems[i] > 0)
            {
                stallItems[i].LoadItem(GameManager.instance._items[_shopSave.shopItems[i]]);
            }
            else
            {
                stallItems[i].Empty();
            }
        }
    }

    public void Save()
    {
        ShopSave _shopSave = new ShopSave(this);

        // An existing record for this name is replaced in place; a missing list is created first,
        // and a new record is appended when no name matches.
        if (GameManager.instance._save.shopSaveStates != null)
        {
            for (int i = 0; i < GameManager.instance._save.shopSaveStates.Count; i++)
            {
                if (GameManager.instance._save.shopSaveStates[i].shopName == transform.name)
                {
                    GameManager.instance._save.shopSaveStates[i] = _shopSave;
                    return;
                }
            }
        }
        else
        {
            GameManager.instance._save.shopSaveStates = new List<ShopSave>();
        }

        GameManager.instance._save.shopSaveStates.Add(_shopSave);
    }


    private void FixedUpdate()
    {
        // Runs every physics step so a slot switches to sold as soon as its item enters the
        // inventory, for example after a Buy from the popup.
        for (int i = 0; i < stallItems.Length; i++)
        {
            if (stallItems[i].loaded)
            {
                stallItems[i].Check();
            }
        }
    }
}
