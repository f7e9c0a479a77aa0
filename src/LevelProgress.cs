/*
 * Tracks progress toward the current level's goal, which depends on the challenge's level type,
 * and shows it as the x position of a bar indicator plus a level or challenge label. Start finds
 * the BulletManager, sets the endless target and draws the label and bar. IsBallSpawn gates and
 * counts spawns in limited-ball mode, IsLevelProgressFull tests the goal against counters held by
 * the ball, data and score managers, and CompleteCurrentLevel advances endless play and opens a
 * level-complete panel. The bar moves only when RefreshProgress runs, so callers that change a
 * counter must call it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour {

    public ChallengeInfo challengeInfo;

    public RectTransform progressBarIndicator;

    public Text levelNumberText;

    public GameObject levelCompletePrefab;

    /// <summary>
    /// The indicator's x position when the goal is met; progress is scaled into this width and
    /// capped at it.
    /// </summary>
    const float maxWidth = 390;

    /// <summary>
    /// Number of balls let through in limited-ball mode; only IsBallSpawn raises it.
    /// </summary>
    int ballSpawnCount = 0;

    /// <summary>
    /// Endless level number, starting at 1; it scales the target score and is stored as the best
    /// run.
    /// </summary>
    public int currentLevelNumber = 1;

    /// <summary>
    /// Increase target level score for levelScoreIncreaseStep per level.
    /// </summary>
    const int levelScoreIncreaseStep = 100;

    BulletManager bulletManager;

    public BallManager ballManager;
    public ChallengeManager challengeManager;

    // Use this for initialization
    void Start () {
        bulletManager = GameObject.Find("BulletManager").GetComponent<BulletManager>();

        SetLevelTargetScore();
        // The target is set before RefreshProgress so the endless bar divides by this level's
        // target. The label is written before RefreshProgress, which replaces it with a challenge
        // label for every type but Endless.
        RefreshLevelNumberText();
        RefreshProgress();
    }

    void SetLevelTargetScore()
    {
        if (challengeInfo.ChLevelType == LevelType.Endless)
        {
            // For example, level 3 needs 100 * 3 = 300 points.
            challengeInfo.ChallengeAmount = levelScoreIncreaseStep * currentLevelNumber;
        }
    }

    void RefreshLevelNumberText()
    {
        // Shows the passed-level count plus one from the data counter, not currentLevelNumber.
        levelNumberText.text = Localization.GetString(Localization.Level) + " " + (ballManager.dataCounter.LevelPassed + 1);
    }

    public void CompleteCurrentLevel()
    {
        SoundManager.Instance.PlayCompleteClip();
          
        if (challengeInfo.ChLevelType == LevelType.Endless)
        {
            //Update completed levels
            if (PlayerPrefs.GetInt(Constants.CompletedLevelsInRow, 0) < currentLevelNumber)
            {
                // Keeps the highest endless level completed; a lower level never overwrites it.
                PlayerPrefs.SetInt(Constants.CompletedLevelsInRow, currentLevelNumber);
            }
            // Raised before the target is recomputed, so finishing level 2 sets the next target to
            // 300.
            currentLevelNumber++;

            SetLevelTargetScore();

            //Level compleated score reset for next level
            GameManager.Instance.ScoreMngr.LevelScore = 0;

            // Runs after LevelScore is zeroed, so the bar drops back to the start for the new
            // level.
            RefreshProgress();

            // Speed goes up on reaching levels 2, 4, 6 and so on.
            if (currentLevelNumber%2 == 0 )
            {
                ballManager.moveSpeed += 1;
            }

            AdsManager.Instance.StartShowInterstitialDelayed();

            // Add complete level to total level complete;
            PlayerPrefs.SetInt(Constants.TotalLevelComplete, PlayerPrefs.GetInt(Constants.TotalLevelComplete, 0) + 1);

            // Add level complete number
            ballManager.dataCounter.LevelPassed += 1;

            RefreshLevelNumberText();
        }

        // The panel is shown for every level type, not only Endless.
        GameObject go = Instantiate(levelCompletePrefab);
        go.transform.SetParent(transform.parent.parent);
        go.transform.localScale = Vector3.one;
        // SetParent keeps the world position by default, which shifts local layout values, so the
        // prefab's anchored position and offsets are copied back.
        go.GetComponent<RectTransform>().anchoredPosition = levelCompletePrefab.GetComponent<RectTransform>().anchoredPosition;
        go.GetComponent<RectTransform>().offsetMax = levelCompletePrefab.GetComponent<RectTransform>().offsetMax;
        go.GetComponent<RectTransform>().offsetMin = levelCompletePrefab.GetComponent<RectTransform>().offsetMin;
        // In Endless this is the level just finished, since the number was already raised; in
        // other modes it is one less than currentLevelNumber.
        go.GetComponent<LevelComplete>().SetUp(currentLevelNumber-1,bulletManager.bonusProgress.GetBonusScore(), this, challengeManager);
    }

    public bool IsLevelProgressFull()
    {
        switch (challengeInfo.ChLevelType)
        {
            case LevelType.LimitedBall:
                // Full only when every allowed ball has spawned and none is left in play.
                return challengeInfo.ChallengeAmount <= ballSpawnCount && ballManager.balls.Count == 0;
            case LevelType.DestroyBomb:
                return challengeInfo.ChallengeAmount <= ballManager.dataCounter.explodeBombCount;
            case LevelType.DestroyTime:
                return challengeInfo.ChallengeAmount <= ballManager.dataCounter.explodeTimeCount;
            case LevelType.ShootBullet:
                return challengeInfo.ChallengeAmount <= ballManager.dataCounter.shootCount;
            case LevelType.Combo:
                return challengeInfo.ChallengeAmount <= ballManager.dataCounter.comboCount;
            case LevelType.Score:
                return challengeInfo.ChallengeAmount <= GameManager.Instance.ScoreMngr.Score;
            case LevelType.Endless:
                return challengeInfo.ChallengeAmount <= GameManager.Instance.ScoreMngr.LevelScore;
            default:
                // An unknown level type counts as complete.
                return true;
        }
    }

    public void RefreshProgress()
    {
        var width = 0f;

        switch (challengeInfo.ChLevelType)
        {
            case LevelType.LimitedBall:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                // For example, 3 of 10 balls gives 390 * 0.3 = 117; a count above the goal stays
                // at 390.
                width = Mathf.Min(maxWidth, maxWidth * ((float)ballSpawnCount / challengeInfo.ChallengeAmount));
                break;
            case LevelType.Score:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                width = Mathf.Min(maxWidth, maxWidth * ((float)GameManager.Instance.ScoreMngr.Score / challengeInfo.ChallengeAmount));
                break;
            case LevelType.DestroyBomb:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                width = Mathf.Min(maxWidth, maxWidth * ((float)ballManager.dataCounter.explodeBombCount / challengeInfo.ChallengeAmount));
                break;
            case LevelType.DestroyTime:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                width = Mathf.Min(maxWidth, maxWidth * ((float)ballManager.dataCounter.explodeTimeCount / challengeInfo.ChallengeAmount));
                break;
            case LevelType.ShootBullet:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                width = Mathf.Min(maxWidth, maxWidth * ((float)ballManager.dataCounter.shootCount / challengeInfo.ChallengeAmount));
                break;
            case LevelType.Combo:
                levelNumberText.text = Localization.GetString(Localization.Challenge) + " " + challengeInfo.ChallengeNumber;
                width = Mathf.Min(maxWidth, maxWidth * ((float)ballManager.dataCounter.comboCount / challengeInfo.ChallengeAmount));
                break;
            case LevelType.Endless:
                // Endless keeps the level label set by RefreshLevelNumberText.
                width = Mathf.Min(maxWidth, maxWidth * ((float)GameManager.Instance.ScoreMngr.LevelScore / challengeInfo.ChallengeAmount));
                break;
        }

        // anchoredPosition is a value copy, so it is changed and then assigned back.
        var indicatorPosition = progressBarIndicator.anchoredPosition;
        indicatorPosition.x = width;
        progressBarIndicator.anchoredPosition = indicatorPosition;
    }

    public bool IsBallSpawn()
    {
        if (challengeInfo.ChLevelType == LevelType.LimitedBall)
        {
            // Once the limit is reached, spawns are refused; other modes always allow them and do
            // not count them.
            if (challengeInfo.ChallengeAmount > ballSpawnCount)
            {
                ballSpawnCount += 1;
                RefreshProgress();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
}

/// <summary>
/// Plain int codes compared with ChLevelType; each case in the switches above matches one of these
/// values.
/// </summary>
public class LevelType
{
    public const int Endless = 0;
    public const int LimitedBall = 1;
    public const int Score = 2;
    public const int DestroyBomb = 3;
    public const int DestroyTime = 4;
    public const int ShootBullet = 5;
    public const int Combo = 6;
}
