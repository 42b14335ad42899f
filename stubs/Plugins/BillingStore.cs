// Stand-in for the billing store (in-app purchases, a payment service); not the real thing.
// It knows prices by product id (the host fills Prices) and answers every purchase unpaid;
// only a test's own AnswerPaidForTest(true) makes it answer paid.
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
    public static Dictionary<string, string> Prices = new Dictionary<string, string>();

    static bool answerPaid;

    public static void AnswerPaidForTest(bool paid)
    {
        answerPaid = paid;
    }

    public static string GetPrice(string productId)
    {
        string price;
        return Prices.TryGetValue(productId, out price) ? price : "";
    }

    // True when paid; answer says why not.
    public static bool Purchase(string productId, out string answer)
    {
        Debug.Log("[BillingStore] purchase asked: " + productId);
        answer = answerPaid ? "paid" : "no payment is taken by the billing stand-in";
        return answerPaid;
    }
}
