/*
 * Shows a banner ad when the scene starts and shows interstitial ads on request, either at once or
 * after a short delay, through VoodooSauce calls.
 */
using System.Collections;
using UnityEngine;


public class AdsManager : MonoBehaviour {

    public static AdsManager Instance { get; private set; }
    public const string PrefsPremium = "VoodooSauce.Premium";

    private void Awake() {
        // Each Awake overwrites this, so the last component to wake is the one Instance points to.
        Instance = this;
    }

    private void Start() {
        VoodooSauce.ShowBanner(OnBannerDisplayed);
    }

    private void OnBannerDisplayed(float arg) {

    }

    public void StartShowInterstitialDelayed() {
        // The coroutine belongs to this component, so it stops if the object is disabled or
        // destroyed before the delay ends.
        StartCoroutine(ShowInterstitialDelayed());
    }

    IEnumerator ShowInterstitialDelayed() {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the ad back.
        yield return new WaitForSeconds(.6f);
        ShowInterstitial();
    }

    public void ShowInterstitial() {
        VoodooSauce.ShowInterstitial(OnInterstitialDisplayed);
    }

    private void OnInterstitialDisplayed() {

    }
}
