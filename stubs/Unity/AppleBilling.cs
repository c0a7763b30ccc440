// Stand-in for the Apple in-app purchase plug-in (StoreKitBinding, its event manager,
// StoreKitTransaction): nothing is ever paid. A purchase fails at once ("not paid"), and calls are
// printed.
using System;
using UnityEngine;

public class StoreKitTransaction
{
    public string transactionIdentifier;
}

public static class StoreKitManager
{
#pragma warning disable CS0067   // raised by a paid purchase only, which never happens here
    public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
#pragma warning restore CS0067
    public static event Action<string> purchaseFailedEvent;

    internal static void Answer(string productIdentifier)
    {
        purchaseFailedEvent?.Invoke("Purchase of " + productIdentifier + " failed: not paid.");
    }
}

public static class StoreKitBinding
{
    public static void purchaseProduct(string productIdentifier, int quantity)
    {
        Player.Out.WriteLine("StoreKitBinding.purchaseProduct: " + productIdentifier);
        StoreKitManager.Answer(productIdentifier);
    }
}
