// Stand-in for the OpenIAB billing plug-in: a billing service, so purchases are refused unless a test switched it to paid.
using System;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB
    {
        static bool paid;

        public static event Action<string> purchaseSucceededEvent;

        // Only tests call this.
        public static void SetPaidForTest(bool isPaid)
        {
            paid = isPaid;
        }

        public static void purchaseProduct(string sku)
        {
            if (!paid)
            {
                Debug.Log("OpenIAB: purchase of " + sku + " refused: no billing service, nothing unlocked");
                return;
            }
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku);
        }
    }
}
