// Stand-in for Unity Analytics (UnityEngine.Analytics, an analytics service); not the real thing.
// Each event is printed.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AcquisitionType { Soft, Premium }

    public static class AnalyticsEvent
    {
        public static void ScreenVisit(string screenName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] ScreenVisit " + screenName);
        }

        public static void ItemAcquired(AcquisitionType currencyType, string transactionContext, float amount, string itemId, float balance)
        {
            Debug.Log("[Analytics] ItemAcquired " + currencyType + " " + transactionContext + " " + amount + " " + itemId + " balance " + balance);
        }
    }
}
