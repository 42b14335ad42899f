/*
 * Links the page's IAP items to the store. Initialising fills each item's price from BillingStore.
 * A paid purchase rewards every item whose lowercased id equals the requested id, and an unpaid
 * one is only logged.
 */
using UnityEngine;

public class CashShopUIPage : UIPage
{
    public IAPItem[] items;

    public void InitializePurchasing()
    {
        foreach (IAPItem item in items)
        {
            item.cashShop = this;
            item.priceText.text = BillingStore.GetPrice(item.id.ToLower());
        }
    }

    public void BuyProductID(string id)
    {
        string answer;
        if (BillingStore.Purchase(id, out answer))
        {
            foreach (IAPItem item in items)
            {
                // The requested id is compared as given, so only items whose lowercased id equals
                // it exactly are rewarded.
                if (item.id.ToLower() == id)
                    item.Reward();
            }
        }
        else
        {
            Debug.Log("Purchase of " + id + " not paid: " + answer);
        }
    }
}
