/*
 * Runs the round lifecycle for a scene: Awake publishes the static Instance, collects sibling
 * managers and loads the persisted round count. Start either waits on the start state or
 * immediately plays a challenge queued before the last reload. Play starts a round, and GameOver
 * settles scores, offers at most one revive per scene load, then fails the challenge or shows the
 * game over panel. Restart fades out and reloads the active scene, so only PlayerPrefs values
 * survive between rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the number of rounds started across sessions; Play increments it.
    /// </summary>
    private const string GameCountKey = "GameCount";
    /// <summary>
    /// PlayerPrefs key that carries a challenge number across a scene reload, where 0 means no
    /// challenge is queued.
    /// </summary>
    private const string PrefsPlayChallengeNumber = "PlayChallengeNumber";
    /// <summary>
    /// Assigned in Awake, so each reloaded scene's manager replaces the previous one; HomePanel
    /// reads managers through it.
    /// </summary>
    public static GameManager Instance { get; private set; }

    private States gameState;
    public States GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
        }
    }

    public bool IsPlay()
    {
        return gameState == States.Play;
    }

    public PanelManager PanelMngr { get; set; }

    public ScoreManager ScoreMngr { get; set; }

    public BallManager ballManager;
    public Animator blackTransition;
    public LevelProgress levelProgress;
    public ChallengeManager challengeManager;
    public RoadManager roadManager;

    private SocialManager socialMngr;
    /// <summary>
    /// True once the revive panel has been offered in this scene load, which sends any later game
    /// over straight to the final result.
    /// </summary>
    private bool isReviveShowed;

    public bool IsReviveShowd
    {
        get
        {
            return isReviveShowed;
        }
        set
        {
            isReviveShowed = value;
        }
    }

    private int gameCount;
    private int tmpScore = 0;


    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        socialMngr = GetComponent<SocialManager>();
        PanelMngr = GetComponent<PanelManager>();
        ScoreMngr = GetComponent<ScoreManager>();
        // GetInt returns 0 for a missing key, so the first session starts counting from zero.
        gameCount = PlayerPrefs.GetInt(GameCountKey);
    }

    void OnEnable()
    {
        VoodooSauce.ShowCrossPromo(null, null);
    }

    void Start()
    {
       socialMngr.AuthenticateGameServices();
        gameState = States.Start;

        // Set by Play(ChallengeInfo) just before its reload; it is cleared before playing so that
        // a later Restart returns to the start state instead of replaying the challenge.
        if (PlayerPrefs.GetInt(PrefsPlayChallengeNumber, 0) != 0)
        {
          
            int challengeNumber = PlayerPrefs.GetInt(PrefsPlayChallengeNumber, 0);
            ChallengeInfo challengeInfo = ChallengeManager.ChallengeDict[challengeNumber];
            PlayerPrefs.SetInt(PrefsPlayChallengeNumber, 0);
            levelProgress.challengeInfo = challengeInfo;
            roadManager.PlayPickedRoad(challengeInfo.RoadNumber);
            Play();
         }
    }

    public void GameOver()
    {
        gameState = States.GameOver;

        ScoreMngr.SetBestScore();

        // tmpScore resets to 0 with each scene reload; the first game over with a nonzero score
        // adds it to the stored total and remembers it. The next one (after a revive) replaces
        // that contribution with the round's final score.
        if (tmpScore == 0)
        {
            ballManager.dataCounter.TotalScore(PlayerPrefs.GetInt(Constants.TotalScore, 0) + ScoreMngr.Score);
            tmpScore = ScoreMngr.Score;
        }
        else
        {
            ballManager.dataCounter.TotalScore(PlayerPrefs.GetInt(Constants.TotalScore, 0) - tmpScore + ScoreMngr.Score);
        }

        // Setting the flag first means the game over after a revive skips this branch.
        if (!isReviveShowed && VoodooSauce.IsRewardedVideoAvailable())
        {
            isReviveShowed = true;
            PanelMngr.ShowRevivePanel();
            ballManager.dataCounter.Play();
        }
        else
        {
            ScoreMngr.StorePoints();
            // A ChLevelType other than Endless marks a challenge level, which ends through
            // ChallengeFailed instead of the game over panel.
            if (levelProgress.challengeInfo.ChLevelType != LevelType.Endless)
            {
                isReviveShowed = false;
                levelProgress.challengeManager.ChallengeFailed(levelProgress.challengeInfo);
            }
            else
            {
                PanelMngr.ShowGameOverPanel(true);
                // In endless play dataCounter.Play runs once per round: in the revive branch when
                // a revive was offered, otherwise here.
                if (!isReviveShowed)
                {
                    ballManager.dataCounter.Play();
                }
            }
        }

        string gameOver = "game_over";
        // Round counts up to 5 get their own event name, such as "game_over3" for 3; later rounds
        // all report "game_over".
        if (gameCount <= 5)
        {
            gameOver += gameCount;
        }
        socialMngr.ReportScore(ScoreMngr.Score, null);
        Analytics.CustomEvent(gameOver, new Dictionary<string, object> { { "score", ScoreMngr.Score }, { "game_count", gameCount } });
        VoodooSauce.OnGameFinished(ScoreMngr.Score);
    }

    public void PlayEndless()
    {
        // Replacing any earlier challenge with an Endless one makes GameOver show the game over
        // panel rather than fail a challenge.
        levelProgress.challengeInfo = new ChallengeInfo(1, LevelType.Endless, 0, 0);
        Play();
    }

    public void Play()
    {
        PanelMngr.ShowHUDPanel();
        gameState = States.Play;
        StartCoroutine(ballManager.FirstMove());
        // Saved right away, so the count includes rounds that never reach game over.
        gameCount++;
        PlayerPrefs.SetInt(GameCountKey, gameCount);
        VoodooSauce.OnGameStarted();
    }

    /// <summary>
    /// Queues the challenge and reloads; Start in the fresh scene reads the number and starts it.
    /// </summary>
    public void Play(ChallengeInfo challengeInfo)
    {
        PlayerPrefs.SetInt(PrefsPlayChallengeNumber, challengeInfo.ChallengeNumber);
        Restart();
    }

    public void Restart()
    {
        StartCoroutine(StartBlackTransition());
    }

    public void Pause()
    {
        gameState = States.Pause;
        PanelMngr.ShowPausePopup();
    }

    public void Unpause()
    {
        // Only the state changes here; no panel is hidden.
        gameState = States.Play;
    }

    IEnumerator StartBlackTransition()
    {
        blackTransition.SetTrigger("FadeIn");
        // The 0.3 s wait gives the FadeIn animation time to cover the screen before the scene is
        // replaced.
        yield return new WaitForSeconds(0.3f);
        // The reload rebuilds every object, resetting tmpScore, isReviveShowed and gameState.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        System.GC.Collect();
    }

    public enum States
    {
        Start,
        Play,
        Pause,
        GameOver
    }
}
