/*
 * Settings popup that toggles sound and shows the GDPR settings button only when the GDPR check
 * reports that it applies. Sound is saved in PlayerPrefs under SoundManager.PrefsSound, and a
 * missing key is read as on. Opening the popup hides the cross-promo and closing it shows the
 * cross-promo again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : MonoBehaviour {

    public Image soundButton;
    public Sprite soundOnSprite, soundOffSprite;
    public GameObject gdprSettingsButton;

    private void OnEnable() {
        VoodooSauce.HideCrossPromo();
        if (PlayerPrefs.GetInt(SoundManager.PrefsSound, 1) == 1) {
            soundButton.sprite = soundOnSprite;
        }
        else {
            soundButton.sprite = soundOffSprite;
        }

        VoodooSauce.RequestGdprApplicability(GdprApplicable);
    }

    private void GdprApplicable(bool isApplicable) {
        gdprSettingsButton.SetActive(isApplicable);
    }

    public void OnClickCloseButton() {
        VoodooSauce.ShowCrossPromo(null, null);
        gameObject.SetActive(false);
    }

    public void OnClickSoundsButton() {
        if (PlayerPrefs.GetInt(SoundManager.PrefsSound, 1) == 1) {
            // Volume, sprite and stored flag change together, so the icon chosen on the next
            // OnEnable matches the audio state.
            AudioListener.volume = 0;
            soundButton.sprite = soundOffSprite;
            PlayerPrefs.SetInt(SoundManager.PrefsSound, 0);
        }
        else {
            AudioListener.volume = 1;
            soundButton.sprite = soundOnSprite;
            PlayerPrefs.SetInt(SoundManager.PrefsSound, 1);
        }
    }

    public void OnClickGDPRSettingsButton() {
        VoodooSauce.ShowGDPRSettings(null);
    }
}
