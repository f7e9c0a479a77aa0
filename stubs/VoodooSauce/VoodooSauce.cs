// Stand-in for the ads, billing, consent and cross-promotion SDK. Nothing is shown or bought: each
// call prints one line saying what a player would see and calls back. Billing always answers
// unpaid; only a test's own call of EnablePremium sets the premium flag.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// RegisterPurchaseDelegate keeps one listener, replacing any earlier one, and reports success to
/// it at once; Purchase tells that listener of the decline, or nobody before registration. The
/// premium flag, kept in PlayerPrefs, silences the banner and interstitial but not rewarded videos
/// or cross promotion.
/// </summary>
public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
    const string PrefsPremium = "VoodooSauce.Premium";
    static IPurchaseDelegate purchaseDelegate;

    static void Say(string what) => Console.WriteLine("[sdk] " + what);

    public static void RegisterPurchaseDelegate(IPurchaseDelegate listener)
    {
        purchaseDelegate = listener;
        listener.OnInitializeSuccess();
    }

    public static void Purchase(string productId)
    {
        Say("store: purchase of " + productId + " declined");
        purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PaymentDeclined);
    }

    public static void RestorePurchases() => Say("store: no purchases to restore");

    public static void EnablePremium() => PlayerPrefs.SetInt(PrefsPremium, 1);
    public static bool IsPremium() => PlayerPrefs.GetInt(PrefsPremium, 0) == 1;

    public static void ShowBanner(Action<float> onDisplayed)
    {
        if (IsPremium()) return;
        Say("banner ad shown");
        onDisplayed?.Invoke(0);
    }

    public static void ShowInterstitial(Action onDisplayed)
    {
        if (IsPremium()) return;
        Say("interstitial ad shown");
        onDisplayed?.Invoke();
    }

    public static bool IsRewardedVideoAvailable() => true;

    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        Say("rewarded video watched");
        onComplete?.Invoke(true);
    }

    public static void ShowCrossPromo(Action onShown, Action onFailed)
    {
        Say("cross promo shown");
        onShown?.Invoke();
    }

    public static void HideCrossPromo() => Say("cross promo hidden");

    public static void ShowGDPRSettings(Action onClosed)
    {
        Say("GDPR settings shown");
        onClosed?.Invoke();
    }

    public static void RequestGdprApplicability(Action<bool> callback)
    {
        Say("GDPR applies");
        callback?.Invoke(true);
    }

    public static void OnGameStarted() => Say("game started");
    public static void OnGameFinished(float score) => Say("game finished with " + score);

    /// <summary>The player is in no test cohort.</summary>
    public static string GetPlayerCohort()
    {
        Say("no player cohort");
        return null;
    }
}
