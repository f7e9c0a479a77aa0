/*
 * A successful rewarded video starts the revive through BallManager and hides this panel. A failed
 * video, a skip tap or the end of the revive animation leads to game over instead. That path
 * stores the points and shows an interstitial only if revive was never tapped. It then shows the
 * game-over panel for endless levels, or reports a failed challenge for any other level type.
 */
using UnityEngine;

public class RevivePanel : MonoBehaviour
{
    BallManager ballManager;

    private bool reviveButtonClicked = false;

    void Awake()
    {
        ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();
    }

    public void OnClickReviveButton()
    {
        // The flag is set before the video starts, so a later game over skips the interstitial.
        reviveButtonClicked = true;
        VoodooSauce.ShowRewardedVideo(OnRewardedVideoComplete);
    }

    public void OnReviveAnimationComplete()
    {
        ShowGameOverPanel();
    }

    private void OnRewardedVideoComplete(bool success)
    {
        if (success)
        {
            ballManager.StartRevive();
            gameObject.SetActive(false);
        }
        else
        {
            ShowGameOverPanel();
        }
    }

    public void OnClickTapToSkip()
    {
        ShowGameOverPanel();
    }

    private void ShowGameOverPanel()
    {
        GameManager.Instance.ScoreMngr.StorePoints();

        if (!reviveButtonClicked)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        //NormalLevel
        if (ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless)
        {
            GameManager.Instance.PanelMngr.ShowGameOverPanel(false);
        }
        //ChallengeLevel
        else
        {
            GameManager.Instance.IsReviveShowd = false;
            ballManager.levelProgress.challengeManager.ChallengeFailed(ballManager.levelProgress.challengeInfo);
        }
    }
}
