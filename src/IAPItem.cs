/*
 * A shop entry that passes its product id, in lower case, to the cash shop on purchase and fires
 * its reward event when Reward is called.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IAPItem : MonoBehaviour
{
    public string id;

    public Text priceText;

    [HideInInspector]
    public CashShopUIPage cashShop;

    public UnityEvent reward;

    public void Purchase()
    {
        id = id.ToLower();
        cashShop.BuyProductID(id);
    }

    public void Reward()
    {
        reward.Invoke();
    }
}
