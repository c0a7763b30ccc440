// Stand-in for the Google in-app billing plug-in (GoogleIAB, its event manager and demo listener,
// GooglePurchase): nothing is ever paid. A purchase fails at once ("not paid"), no purchase is
// owned, and calls are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string orderId;
    public string productId;
}

public static class GoogleIABManager
{
#pragma warning disable CS0067   // raised by a paid purchase only, which never happens here
    public static event Action<GooglePurchase> purchaseSucceededEvent;
#pragma warning restore CS0067
    public static event Action<string> purchaseFailedEvent;

    internal static void Answer(string sku)
    {
        purchaseFailedEvent?.Invoke("Purchase of " + sku + " failed: not paid.");
    }
}

public static class GoogleIAB
{
    public static void purchaseProduct(string sku, string developerPayload)
    {
        Player.Out.WriteLine("GoogleIAB.purchaseProduct: " + sku);
        GoogleIABManager.Answer(sku);
    }

    public static void consumeProduct(string sku)
    {
        Player.Out.WriteLine("GoogleIAB.consumeProduct: " + sku);
    }
}

/// <summary>
/// Keeps the purchases made (purchasesList) until the game consumes them: none, as nothing is paid.
/// </summary>
public class GoogleIABEventListener : MonoBehaviour
{
    public static List<GooglePurchase> purchasesList = new List<GooglePurchase>();
}
