// Stand-in for the Unibill billing SDK wrapper: no store here.
// initiatePurchase records the product and answers the caller one frame later, as a store does:
// unpaid by default (the caller's SetNewState(IDLE): refused, nothing bought); only a test that sets
// `paid` gets onPurchased(PurchasableItem) with a fresh receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UnibillHelper
{
    public static bool paid;
    public static readonly List<string> requests = new List<string>();
    public static void SetUp(GameObject go) { }

    public static void initiatePurchase(string productId, MonoBehaviour caller)
    {
        requests.Add(productId);
        caller.StartCoroutine(Answer(productId, caller));
    }

    static IEnumerator Answer(string productId, MonoBehaviour caller)
    {
        yield return null;
        if (paid) caller.SendMessage("onPurchased", new PurchasableItem(productId, Guid.NewGuid().ToString("N")));
        else caller.SendMessage("SetNewState", 0);
    }
}
