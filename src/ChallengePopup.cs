/*
 * Shows one challenge's title, goal text and a Start or Retry button. On Start it hides itself,
 * moves the challenge from new to normal, and starts play with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengePopup : MonoBehaviour
{
    public Text titleText;
    public Text infoText;
    public Text buttonText;
    public LevelProgress levelProgress;
    public GameManager gameManager;
    public ChallengeManager challengeManager;
    public RoadManager roadManager;

    ChallengeInfo challengeInfo;

    public void Show(ChallengeInfo challengeInfo, bool retry = false)
    {
        // Stored for the Start button, so Show has to run before OnClickStartButton.
        this.challengeInfo = challengeInfo;
        titleText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
        infoText.text = challengeInfo.ChallengeText;
        if (retry)
        {
            buttonText.text = Localization.GetString(Localization.Retry);
        }
        else
        {
            buttonText.text = Localization.GetString(Localization.Start);
        }

        gameObject.SetActive(true);
    }

    public void OnClickStartButton()
    {
        OnClickCloseButton();
        ChangeStatusToNormal();

        GameManager.Instance.Play(challengeInfo);
    }


    void ChangeStatusToNormal()
    {
        // Only a new challenge is changed, so a completed challenge keeps its status when it is
        // replayed.
        if (ChallengeManager.IsChallengeNew(challengeInfo.ChallengeNumber))
        {
            ChallengeManager.ChangeStatus(challengeInfo.ChallengeNumber, ChallengeManager.ChallengeNormal);
        }
    }

    public void OnClickCloseButton()
    {
        gameObject.SetActive(false);
    }

}
