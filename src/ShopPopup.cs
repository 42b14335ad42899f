/*
 * Shows one item in a fading popup with buy, sell or view-only controls. Each Open coroutine sets
 * visible, loads the item through LoadItem and picks which buttons show. It then waits frame by
 * frame until Close clears visible, so a caller that yields on it resumes only after the popup is
 * dismissed. Buy and Sell change carrots and inventory through GameManager, refresh the inventory
 * slots and close. Update reads visible every frame to fade the canvas group, turn input on or
 * off, and hide the back button while an open inventory sits under the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ShopPopup : MonoBehaviour
{
    public bool visible;
    public CanvasGroup group;
    public Image itemIcon;
    public Text itemName;
    public Image priceBox;
    public Text price;
    public Text descriptionText;
    /// <summary>
    /// Shown by Buy when carrots fall short of the price; Close hides it again.
    /// </summary>
    public GameObject _youBrokeBoy;
    public GameObject sellButton;
    public GameObject buyButton;

    /// <summary>
    /// Item the buttons act on; set by LoadItem and read by Buy, Sell and the quantity buttons.
    /// </summary>
    private GameManager.Item currentItem;
    /// <summary>
    /// Units to sell, reset to 1 by OpenSell and kept between 1 and maxQuantity by the two quantity
    /// buttons.
    /// </summary>
    private int quantity;
    private int maxQuantity;
    public GameObject quantityUI;
    public Text quantityText;

    public IEnumerator OpenBuy(int item)
    {
        visible = true;
        LoadItem(GameManager.instance._items[item]);

        buyButton.gameObject.SetActive(true);
        sellButton.gameObject.SetActive(false);
        quantityUI.gameObject.SetActive(false);

        while (visible)
            yield return null;
    }

    public IEnumerator OpenDefault(int inventory)
    {
        if(UIController.instance.PagesActive())
        {
            // When UIController reports pages active, the item is shown for selling instead, and
            // this coroutine finishes only when that one does.
            yield return StartCoroutine(OpenSell(inventory));
        }
        else
        {
                visible = true;
                LoadItem(GameManager.instance._items[GameManager.instance._save.inventoryItems[inventory].GetNum()]);

                buyButton.gameObject.SetActive(false);
                sellButton.gameObject.SetActive(false);
                quantityUI.gameObject.SetActive(false);
                // LoadItem switches the price box on, so it is hidden again after that call for
                // this view-only case.
                priceBox.gameObject.SetActive(false);

                while (visible)
                    yield return null;
            
        }
    }

    public IEnumerator OpenSell(int inventory)
    {
        visible = true;
        quantity = 1;
        LoadItem(GameManager.instance._save.inventoryItems[inventory].GetItem(),true);

        // The quantity controls only appear for a stack of more than one; a single item caps
        // maxQuantity at 1 so AddQuantity does nothing.
        if (GameManager.instance._save.inventoryItems[inventory].quantity > 1)
        {
            quantityUI.gameObject.SetActive(true);
            quantityText.text = quantity.ToString();
            maxQuantity = GameManager.instance._save.inventoryItems[inventory].quantity;
        }
        else
        {
            maxQuantity = 1;
            quantityUI.gameObject.SetActive(false);
        }

        buyButton.gameObject.SetActive(false);
        // Stall items get neither a sell button nor a price.
        if(!GameManager.instance._save.inventoryItems[inventory].GetItem().stallItem)
        {
            sellButton.gameObject.SetActive(true);
            priceBox.gameObject.SetActive(true);
        }
        else
        {
            sellButton.gameObject.SetActive(false);
            priceBox.gameObject.SetActive(false);

        }
        
        while (visible)
            yield return null;
    }

    public void LoadItem(GameManager.Item _item, bool sell = false)
    {
        currentItem = _item;
        itemIcon.sprite = _item.icon;
        itemName.text = currentItem.name;
        descriptionText.text = currentItem.description;
        priceBox.gameObject.SetActive(true);

        // Selling pays half the price by integer division, so a price of 15 shows 7.
        if (sell)
            price.text = (currentItem.price/2).ToString("");
        else
            price.text = currentItem.price.ToString("");
    }

    public void Close()
    {
        visible = false;
        _youBrokeBoy.gameObject.SetActive(false);
    }

    public void Buy()
    {
        // Nothing else changes when carrots are short; the warning stays up until Close.
        if (GameManager.instance._save.carrots < currentItem.price)
        {
            _youBrokeBoy.gameObject.SetActive(true);
        }
        else
        {
            GameManager.instance.AddInventoryItem(currentItem);
            GameManager.instance.UseCarrots(currentItem.price);
            GameManager.instance.inventory.InventorySlotIn();
            Close();
            AnalyticsEvent.ItemAcquired(UnityEngine.Analytics.AcquisitionType.Soft, "store", currentItem.price, currentItem.name, GameManager.instance._save.carrots);
        }
    }

    public void Sell()
    {
        GameManager.instance.RemoveInventoryItem(currentItem, quantity);
        // Halving happens before multiplying, so 3 units at price 15 pay 7 * 3 = 21, the same
        // figure AddQuantity shows.
        GameManager.instance.AddCarrots(currentItem.price/2 * quantity);
        GameManager.instance.inventory.InventorySlotIn();
        Close();
    }

    public void AddQuantity()
    {
        if (quantity < maxQuantity)
        {
            quantity++;
            quantityText.text = quantity.ToString();
            price.text = (currentItem.price / 2 * quantity).ToString();
        }
    }

    public void SubtractQuantity()
    {
        if (quantity > 1)
        {
            quantity--;
            quantityText.text = quantity.ToString();
            price.text = (currentItem.price / 2 * quantity).ToString();
        }
    }

    private void Update()
    {
        // Input is enabled only while visible, even while alpha is still fading in or out.
        group.interactable = group.blocksRaycasts = visible;
        if (visible)
        {
            if (GameManager.instance.inventory.Visible)
                UIController.instance.backButton.gameObject.SetActive(false);

            // Moves alpha a fraction of the remaining gap each frame: at 60 frames per second the
            // factor is 0.25, so the gap shrinks to three quarters per frame.
            group.alpha = Mathf.Lerp(group.alpha, 1f, Time.deltaTime * 15);
        }
        else
        {
            if (GameManager.instance.inventory.Visible)
                UIController.instance.backButton.gameObject.SetActive(true);

            group.alpha = Mathf.Lerp(group.alpha, 0f, Time.deltaTime * 15);
        }
    }
}
