/*
 * Sets up the home screen each time it is enabled: hides the no-ads button for premium users and
 * shows the localized best score, hiding that text while the best is zero; disabling it hides the
 * cross promo.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : MonoBehaviour
{

    public Text bestScoreText;
    public GameObject noAdsButton;

    void OnEnable()
    {
        if (VoodooSauce.IsPremium())
            noAdsButton.SetActive(false);

        if (GameManager.Instance.ScoreMngr.GetBestScore() > 0)
        bestScoreText.text = Localization.GetString(Localization.Best) + " " + GameManager.Instance.ScoreMngr.GetBestScore();
        else
            bestScoreText.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        VoodooSauce.HideCrossPromo();
    }

    public void OnClickSettingsButton()
    {
        GameManager.Instance.PanelMngr.ShowSettingsPopup();
    }
}
