/*
 * Registers itself in Awake as the purchase delegate of the static store class, and forwards the
 * no-ads and restore button clicks to that class. Premium is enabled when a completed purchase has
 * the no-ads product ID. Initialization and purchase failures are only printed to the log.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IPurchaseDelegate
{
    private const string ProductIdNoAds = "io.voodoo.a.non.consumable.product.noads";

    void Awake()
    {
        VoodooSauce.RegisterPurchaseDelegate(this);
    }

    public void OnInitializeSuccess() { }

    public void OnClickNoAdsButton()
    {
        VoodooSauce.Purchase(ProductIdNoAds);
    }

    public void OnClickRestorePurchaseButton()
    {
        VoodooSauce.RestorePurchases();
    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {
        print("OnInitializeFailure: Reason " + reason); //display
    }

    public void OnPurchaseComplete(string productId)
    {
        // Completed purchases with any other product ID are ignored.
        if (productId == ProductIdNoAds)
        {
            VoodooSauce.EnablePremium();
        }
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {
        print(string.Format("OnPurchaseFailure: Product: '{0}', PurchaseFailureReason: {1}", productId, reason)); //display
    }
}
