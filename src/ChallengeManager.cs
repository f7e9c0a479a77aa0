/*
 * Holds a fixed table of 30 challenges, stores each challenge's status in PlayerPrefs, and drives
 * the challenge list screen. Each status is saved under "Challenge" plus the challenge number: 0
 * means new, which is also the default when no key exists, 1 means normal and 2 means completed.
 * The screen works through the ChallengeButton components under the scroll panel's first
 * grandchild and refreshes each one before reading it. Finishing a challenge marks it completed
 * and re-enables this object, and its OnEnable then redraws the progress bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour
{
    public const string PrefsChallengePrefix = "Challenge";

    public const int ChallengeNew = 0;
    public const int ChallengeNormal = 1;
    public const int ChallengeCompleted = 2;

    /// <summary>
    /// Keyed by challenge number, and each key matches its entry's ChallengeNumber, because callers
    /// look entries up by that number.
    /// </summary>
    public static Dictionary<int, ChallengeInfo> ChallengeDict;

    public ChallengePopup challengePopup;
    public GameObject scrollPanel;
    public RectTransform progressIndicator;
    public Text progressText;

    /// <summary>
    /// Runs once, before the class is first used. Dictionary.Add throws on a duplicate key, so
    /// challenge numbers must stay unique.
    /// </summary>
    static ChallengeManager()
    {
        var challengeDict = new Dictionary<int, ChallengeInfo>();
        challengeDict.Add(1, new ChallengeInfo(1, LevelType.LimitedBall, 100, 0));
        challengeDict.Add(2, new ChallengeInfo(2, LevelType.Combo, 10, 2));
        challengeDict.Add(3, new ChallengeInfo(3, LevelType.DestroyBomb, 3, 1));
        challengeDict.Add(4, new ChallengeInfo(4, LevelType.Score, 500, 3));
        challengeDict.Add(5, new ChallengeInfo(5, LevelType.LimitedBall, 200, 2));
        challengeDict.Add(6, new ChallengeInfo(6, LevelType.DestroyBomb, 4, 0));
        challengeDict.Add(7, new ChallengeInfo(7, LevelType.Score, 800, 3));
        challengeDict.Add(8, new ChallengeInfo(8, LevelType.LimitedBall, 250, 1));
        challengeDict.Add(9, new ChallengeInfo(9, LevelType.Score, 1100, 4));
        challengeDict.Add(10, new ChallengeInfo(10, LevelType.Combo, 20, 4));
        challengeDict.Add(11, new ChallengeInfo(11, LevelType.ShootBullet, 100, 5));
        challengeDict.Add(12, new ChallengeInfo(12, LevelType.LimitedBall, 300, 2));
        challengeDict.Add(13, new ChallengeInfo(13, LevelType.DestroyTime, 2, 5));
        challengeDict.Add(14, new ChallengeInfo(14, LevelType.Combo, 30, 1));
        challengeDict.Add(15, new ChallengeInfo(15, LevelType.Score, 1400, 6));
        challengeDict.Add(16, new ChallengeInfo(16, LevelType.LimitedBall, 350, 4));
        challengeDict.Add(17, new ChallengeInfo(17, LevelType.DestroyBomb, 5, 6));
        challengeDict.Add(18, new ChallengeInfo(18, LevelType.LimitedBall, 400, 0));
        challengeDict.Add(19, new ChallengeInfo(19, LevelType.Combo, 35, 7));
        challengeDict.Add(20, new ChallengeInfo(20, LevelType.Score, 1700, 7));
        challengeDict.Add(21, new ChallengeInfo(21, LevelType.Combo, 40, 8));
        challengeDict.Add(22, new ChallengeInfo(22, LevelType.LimitedBall, 450, 3));
        challengeDict.Add(23, new ChallengeInfo(23, LevelType.ShootBullet, 150, 5));
        challengeDict.Add(24, new ChallengeInfo(24, LevelType.DestroyTime, 2, 8));
        challengeDict.Add(25, new ChallengeInfo(25, LevelType.Score, 2000, 1));
        challengeDict.Add(26, new ChallengeInfo(26, LevelType.DestroyBomb, 6, 0));
        challengeDict.Add(27, new ChallengeInfo(27, LevelType.Combo, 45, 6));
        challengeDict.Add(28, new ChallengeInfo(28, LevelType.LimitedBall, 300, 9));
        challengeDict.Add(29, new ChallengeInfo(29, LevelType.Score, 1900, 4));
        challengeDict.Add(30, new ChallengeInfo(30, LevelType.Combo, 42, 9));
        ChallengeDict = challengeDict;


    }


    /// <summary>
    /// Every child of the list container must have a ChallengeButton component.
    /// </summary>
    public void SetupChallengeButtons()
    {
        foreach (Transform t in scrollPanel.transform.GetChild(0).GetChild(0))
        {
            ChallengeButton cb = t.GetComponent<ChallengeButton>();
            cb.SetUp();
        }
    }

    private void OnEnable()
    {
        RefreshProgress();
    }

    void RefreshProgress()
    {
        // The total is the number of buttons, not the number of dictionary entries.
        int challengeAmount = scrollPanel.transform.GetChild(0).GetChild(0).childCount;
        int completedChallengeAmount = GetCompletedChallengeAmount();
        progressText.text = completedChallengeAmount + "/" + challengeAmount;

        Vector2 temp = progressIndicator.anchoredPosition;
        // The indicator's x is the completed fraction times its width; for example, 6 of 30 with a
        // width of 600 gives 120.
        temp.x = (((float)completedChallengeAmount / challengeAmount) * progressIndicator.sizeDelta.x);
        progressIndicator.anchoredPosition = temp;

    }

    int GetCompletedChallengeAmount()
    {
        int result = 0;

        foreach (Transform t in scrollPanel.transform.GetChild(0).GetChild(0))
        {
            ChallengeButton cb = t.GetComponent<ChallengeButton>();
            // Each button is refreshed before it is checked, so the count matches the saved
            // statuses.
            cb.Refresh();
            if (cb.IsCompleted())
            {
                result++;
            }
        }
        return result;
    }

    public bool HasNewChallenge()
    {
        // Returns as soon as it finds the first new challenge.
        foreach (Transform t in scrollPanel.transform.GetChild(0).GetChild(0))
        {
            ChallengeButton cb = t.GetComponent<ChallengeButton>();
            cb.Refresh();
            if (cb.IsNew())
            {
                return true;
            }
        }
        return false;
    }

    public void ChallengeFailed(ChallengeInfo challengeInfo)
    {
        gameObject.SetActive(true);
        challengePopup.Show(challengeInfo, true);
    }

    /// <summary>
    /// OnEnable runs only when the object goes from inactive to active, so progress is redrawn only
    /// if this screen was hidden.
    /// </summary>
    public void ChallengeOver(ChallengeInfo challengeInfo)
    {
        CompleteChallenge(challengeInfo.ChallengeNumber);
        gameObject.SetActive(true);
    }

    public void OnClickChallenge()
    {
        // The clicked button is the selected UI object. The Dictionary indexer throws
        // KeyNotFoundException if that button's number is not in the table.
        ChallengeButton cb = EventSystem.current.currentSelectedGameObject.GetComponent<ChallengeButton>();
        challengePopup.Show(ChallengeDict[cb.ChallengeNumber]);
    }

    public void OnClickCloseButton()
    {
        GameManager.Instance.Restart();
    }

    public static void ChangeStatus(int challengeNumber, int status)
    {
        PlayerPrefs.SetInt(PrefsChallengePrefix + challengeNumber, status);
    }

    public static void CompleteChallenge(int challengeNumber)
    {
        // Gives the same result as calling ChangeStatus with ChallengeCompleted.
        PlayerPrefs.SetInt(PrefsChallengePrefix + challengeNumber, ChallengeCompleted);
    }

    public static bool IsChallengeNew(int challengeNumber)
    {
        // A missing key reads as ChallengeNew, so a challenge that was never started counts as
        // new.
        return PlayerPrefs.GetInt(PrefsChallengePrefix + challengeNumber, ChallengeNew) == ChallengeNew;
    }

    public static bool IsChallengeCompleted(int challengeNumber)
    {
        // A missing key reads as new, so it never counts as completed.
        return PlayerPrefs.GetInt(PrefsChallengePrefix + challengeNumber, ChallengeNew) == ChallengeCompleted;
    }
}
