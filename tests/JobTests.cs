/*
 * Drives the whole game through the player's input, one test per behaviour, each starting from the
 * clean engine and save folder the base class sets up. A test calls Game.Start or Play, presses
 * buttons by object name, and advances time with Step, Run or RunUntil. Chain tests make their
 * outcome certain in three steps: Target picks a run of evenly spaced balls, Paint gives them
 * chosen colour ids, and FireInto lands the shot on a chosen side. Assertions check texts, which
 * objects are active, PlayerPrefs, and the console output captured by the base class.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of shared/DESIGN.md, from the start, on the player's input.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// True only when an active object named "Dot" is a direct child of the named button; other
    /// "Dot" objects do not count.
    /// </summary>
    static bool Dot(string button) => EngineHost.Objects.Any(o => o.name == "Dot" && o.transform.parent.name == button && o.activeInHierarchy);

    [Fact]
    public void StartShowsTheHomeScreenPlaysMusicAndAppliesWhatWasKept()
    {
        // These prefs are written before Game.Start, so the assertions show what start-up reads
        // back from them.
        PlayerPrefs.SetInt(ScoreManager.PrefsBestScore, 120);
        PlayerPrefs.SetInt("authenticated", 1);
        PlayerPrefs.SetInt(SkinShop.KeyCurrentSkinBall, 3);
        Game.Start();
        Assert.Equal("BEST 120", TextOf("HomeBest"));
        Assert.True(Shown("HomePanel") && Shown("NoAdsButton") && Dot("ChallengesButton"));
        Assert.True(SoundManager.Instance.musicSource.isPlaying);
        Assert.Contains("banner ad shown", Output);
        // The expected value is the number of whole days from DateTime's zero value to today, so
        // the day of play is stored as a day count.
        Assert.Equal((int)(DateTime.Today - new DateTime()).TotalDays, PlayerPrefs.GetInt("LastPlayDay"));
        // Skin 3, kept in prefs, decides the first chain prefab.
        Assert.Equal("Ball3R", Balls.ballPrefabs[0].name);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void PlayRollsTheChainInAndLoadsTheCannon()
    {
        Play();
        Assert.True(Shown("HUD") && !Shown("HomePanel"));
        // A route of more than 1000 track points and more than 20 balls shows a real level was
        // built.
        Assert.True(Get<RoadManager>("RoadManager").trackCount > 1000);
        Assert.True(Balls.balls.Count > 20);
        Assert.True(Shown("Tip"));
        int front = Balls.balls[0].trackIndex;
        EngineHost.Run(1);
        // The front ball's track index falls as the chain rolls, which is the direction every
        // movement check below relies on.
        Assert.True(Balls.balls[0].trackIndex < front);
        EngineHost.Press(540, 1500);
        Assert.False(Shown("Tip"));
    }

    [Fact]
    public void AShotJoinsTheChainAndAMissBouncesAndBursts()
    {
        Play();
        int target = Target();
        // Alternating ids 1 and 2 around the target, with shot id 0, leave no three of a colour
        // anywhere, so the shot can only join the chain.
        Paint(target - 3, 1, 2, 1, 2, 1, 2, 1);
        var shot = Cannon.bullet.GetComponent<BallController>();
        shot.id = 0;
        Vector3 aim = Camera.main.WorldToScreenPoint(Balls.balls[target].transform.position);
        EngineHost.Press(aim.x, aim.y);
        Assert.True(Shown("Preview") && Shown("Dot3"));
        EngineHost.Release();
        // The counter reads x14 straight after release and x13 after the missed shot, one step per
        // shot fired.
        Assert.Equal("x14", Get<TextMesh>("BonusProgress").text);
        Assert.True(RunUntil(() => Balls.isMoveAble && shot.GetComponent<BulletController>() == null, 5));
        Assert.Contains(shot, Balls.balls);

        var miss = Cannon.bullet;
        // A press in a screen corner sends the shot away from the chain, so it bounces and is
        // destroyed; !miss waits for Unity's destroyed-object check.
        EngineHost.Press(1075, 5);
        EngineHost.Release();
        Assert.True(RunUntil(() => !miss, 3));
        Assert.Equal("x13", Get<TextMesh>("BonusProgress").text);
    }

    [Fact]
    public void ThreeOfAColourExplodeAndAClosedGapMakesACombo()
    {
        Play();
        int target = Target();
        // Ids from target-3 are 1,0,0,2,2,0,2. A shot of 2 in front of the target makes three 2s.
        // When they explode, the two 0s before them close up on the 0 after them and explode as a
        // combo, so target-2 to target+2 go and both outer balls stay.
        Paint(target - 3, 1, 0, 0, 2, 2, 0, 2);
        var gone = Balls.balls.Skip(target - 2).Take(5).ToList();
        FireInto(Balls.balls[target], true, 2);
        Assert.All(gone, ball => Assert.True(ball == null));
        Assert.Equal(16, Scores.Score);
        Assert.Equal("COMBO\n+10", TextOf("ComboText"));
        Assert.Equal(1, Balls.dataCounter.comboCount);
    }

    [Fact]
    public void AFullComboBarPutsABombThatTakesItsNeighbours()
    {
        Play();
        var bar = Get<ComboBar>("ComboBar");
        // Five progress steps followed by CheckFull fill the bar, which places a bomb on some ball
        // of the chain.
        for (int i = 0; i < 5; i++) bar.UpdateComboProgress();
        bar.CheckFull();
        int bomb = Balls.balls.FindIndex(b => b.isWithBomb);
        Assert.NotNull(Balls.balls[bomb].GetComponentInChildren<PowerUp>());
        // Ids from bomb-1 are 1,0,0,2. A 0 shot makes three 0s with the bomb ball and its
        // follower, and the bomb must also remove bomb-1 and bomb+2 even though their colours
        // differ.
        Paint(bomb - 1, 1, 0, 0, 2);
        var neighbours = new[] { Balls.balls[bomb - 1], Balls.balls[bomb + 2] };
        FireInto(Balls.balls[bomb], true, 0);
        Assert.All(neighbours, ball => Assert.True(ball == null));
        Assert.Equal(1, Balls.dataCounter.explodeBombCount);
    }

    [Fact]
    public void ThreeChainedShotsStartFeverAndTheRainbowShotClearsWhereItLands()
    {
        Play();
        var fever = Get<FeverMode>("FeverMode");
        // Each round repeats the combo setup, so three shots in a row each explode.
        for (int shot = 0; shot < 3; shot++)
        {
            int target = Target();
            Paint(target - 3, 1, 0, 0, 2, 2, 0, 2);
            FireInto(Balls.balls[target], true, 2);
        }
        Assert.True(fever.isFever);
        // Fever loads the cannon with id 100, the rainbow shot, which then clears where it lands
        // without any colour setup.
        Assert.Equal(100, Cannon.bullet.GetComponent<BallController>().id);
        int score = Scores.Score;
        FireInto(Balls.balls[Target()], true, 100);
        Assert.True(Scores.Score >= score + 12);
    }

    [Fact]
    public void ALevelCompletesWithItsBonusAndTheNextRoadRollsIn()
    {
        Play();
        var road = Get<RoadManager>("RoadManager");
        int firstRoad = road.roadIndex;
        // LevelScore is set just under the level's goal, so the three 0s made by ids 2,0,0,1 and a
        // 0 shot are enough to finish the level.
        Scores.LevelScore = 97;
        int target = Target();
        Paint(target - 2, 2, 0, 0, 1);
        FireInto(Balls.balls[target], true, 0, () => Shown("LevelComplete(Clone)"));
        // One more frame lets the level-complete panel fill its texts before they are read.
        EngineHost.Step();
        Assert.Equal(new[] { "LEVEL 1", "COMPLETED!", "+140", "BONUS SCORE" },
            new[] { "CompleteLevel", "CompleteText", "BonusScore", "BonusScoreText" }.Select(TextOf));
        Assert.Equal(4, Balls.moveSpeed);
        EngineHost.Run(2.5f);
        Assert.Contains("interstitial ad shown", Output);
        // The expected 143 includes the 140 bonus shown on the panel.
        Assert.Equal(143, Scores.Score);
        Assert.NotEqual(firstRoad, road.roadIndex);
        Assert.True(RunUntil(() => Balls.isMoveAble, 10));
        Assert.Equal(20.9f, Camera.main.transform.position.z, 3);
        Assert.Equal("LEVEL 2", TextOf("LevelText"));
    }

    [Fact]
    public void TheChainAtTheHoleOffersARevivePushesBackThenEndsTheGame()
    {
        Play();
        // With no shots fired, the chain rolls into the hole within 60 seconds and the revive
        // offer appears.
        Assert.True(RunUntil(() => Shown("RevivePanel"), 60));
        Assert.Contains("[analytics] game_over1 score=0 game_count=1", Output);
        Click("ReviveButton");
        Assert.True(RunUntil(() => GameManager.Instance.IsPlay(), 10));
        // Revive pushes the front back to track index 4000 or beyond, after which the chain rolls
        // on to game over.
        Assert.True(Balls.balls[0].trackIndex >= 4000);
        Assert.True(RunUntil(() => Shown("GameOverPanel"), 60));
        Assert.Equal(new[] { "0", "BEST 0", "LEVEL 1" }, new[] { "GameOverScore", "GameOverBest", "GameOverLevel" }.Select(TextOf));
        // Restart stays hidden at first and can only be clicked after waiting more than a second.
        Assert.False(Shown("RestartButton"));
        EngineHost.Run(1.1f);
        Click("RestartButton");
        EngineHost.Run(0.5f);
        Assert.True(Shown("HomePanel"));
    }

    [Fact]
    public void PauseHoldsTheChainAndResumeLetsItGo()
    {
        Play();
        Click("PauseButton");
        Assert.True(Shown("PausePopup"));
        int front = Balls.balls[0].trackIndex;
        EngineHost.Run(1);
        // While paused, the front ball's track index must not change at all.
        Assert.Equal(front, Balls.balls[0].trackIndex);
        Click("ResumeButton");
        EngineHost.Run(1);
        Assert.False(Shown("PausePopup"));
        Assert.True(Balls.balls[0].trackIndex < front);
    }

    [Fact]
    public void AChallengeIsChosenPlayedOnItsRoadAndMarkedDone()
    {
        Game.Start();
        Click("ChallengesButton");
        Assert.Equal("0/30", TextOf("ChallengeProgressText"));
        // On a fresh save all 30 challenges carry an active "New" marker.
        Assert.Equal(30, EngineHost.Objects.Count(o => o.name == "New" && o.activeInHierarchy));
        Click("Challenge4");
        Assert.Equal(new[] { "CHALLENGE 4", "Score 500 points", "START" }, new[] { "ChallengeTitle", "ChallengeGoal", "StartLabel" }.Select(TextOf));
        Click("StartButton");
        Assert.True(RunUntil(() => Balls.isMoveAble && Cannon.bullet));
        Assert.Equal("CHALLENGE 4", TextOf("LevelText"));
        Assert.Equal(3, Get<RoadManager>("RoadManager").roadIndex);
        // A score of 497 plus one three-of-a-colour explosion reaches the 500 goal, which ends the
        // challenge and returns to the challenge panel.
        Scores.Score = 497;
        int target = Target();
        Paint(target - 2, 1, 0, 0, 1);
        FireInto(Balls.balls[target], true, 0, () => Shown("ChallengePanel"));
        Assert.Equal("1/30", TextOf("ChallengeProgressText"));
        Assert.Contains(EngineHost.Objects, o => o.name == "Check" && o.activeInHierarchy && o.transform.parent.name == "Challenge4");
        Click("ChallengeCloseButton");
        EngineHost.Run(0.5f);
        Assert.True(Shown("HomePanel"));
    }

    [Fact]
    public void TheSkinShopUnlocksShowsAndChoosesSkinsForTheNextLoad()
    {
        // A kept count of 20 exploded bombs meets a skin's condition, so the unlock popup appears
        // at start.
        PlayerPrefs.SetInt(Constants.TotalExplodeBomb, 20);
        Game.Start();
        Assert.Equal(new[] { "NEW BALL UNLOCKED", "Explode 20 bombs" }, new[] { "SkinInfoTitle", "SkinInfoText" }.Select(TextOf));
        Click("SkinInfoOkButton");
        Click("SkinsButton");
        Assert.Equal("4/45", TextOf("SkinProgressText"));
        Click("Skin3");
        Assert.Contains(EngineHost.Objects, o => o.name == "Check" && o.activeInHierarchy && o.transform.parent.name == "Skin3");
        Click("Skin5");
        // Skin5 is still locked, so clicking it shows its condition and progress instead of
        // choosing it.
        Assert.Equal(new[] { "MAKE 8 COMBOS IN A ROW", "0/8" }, new[] { "SkinInfoTitle", "SkinInfoProgressText" }.Select(TextOf));
        Click("SkinInfoOkButton");
        Click("WallsTab");
        Assert.True(Shown("WallsPanel") && !Shown("BallsPanel"));
        Click("BackButton");
        EngineHost.Run(0.5f);
        // Closing the shop reloads the chain prefabs with the chosen Skin3.
        Assert.Equal("Ball3R", Balls.ballPrefabs[0].name);
    }

    [Fact]
    public void SoundSettingIsKeptAndGdprSettingsOpen()
    {
        Game.Start();
        Click("SettingsButton");
        Click("SoundButton");
        Assert.Equal(0, AudioListener.volume);
        Click("GDPRButton");
        Assert.Contains("GDPR settings shown", Output);
        Click("SettingsCloseButton");
        Assert.False(Shown("SettingsPopup"));
        // The volume is set back to 1 by hand before the restart, so the final 0 can only come
        // from the kept sound setting.
        AudioListener.volume = 1;
        EngineHost.Reset();
        Game.Start();
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void NoAdsIsDeclinedAndRestoreFindsNothing()
    {
        Game.Start();
        Click("NoAdsButton");
        Click("RestoreButton");
        // The purchase is declined and restore finds nothing, so the no-ads button stays and the
        // player is not premium.
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", Output);
        Assert.Contains("no purchases to restore", Output);
        Assert.True(Shown("NoAdsButton"));
        Assert.False(VoodooSauce.IsPremium());
    }

    [Fact]
    public void ShareHandsAScreenshotAndTextToTheShareSheet()
    {
        Play();
        Assert.True(RunUntil(() => Shown("RevivePanel"), 60));
        Click("TapToSkip");
        Click("ShareButton");
        // Sharing first writes a screenshot to the persistent data folder and then passes both its
        // path and the text to the share sheet.
        string screenshot = Path.Combine(Application.persistentDataPath, "BallShoot.png");
        Assert.True(File.Exists(screenshot));
        Assert.Contains("share sheet: \"Beat my score! #BallShoot\"", Output);
        Assert.Contains(screenshot, Output);
    }

    [Fact]
    public void TheLeaderboardSignsInAndShowsTheReportedScores()
    {
        Game.Start();
        Click("LeaderboardButton");
        Assert.Contains("leaderboard: no scores yet", Output);
        Click("PlayButton");
        // The score is set during play, reported when the game ends, and listed after restart.
        Scores.Score = 42;
        Assert.True(RunUntil(() => Shown("RevivePanel"), 60));
        Click("TapToSkip");
        EngineHost.Run(1.1f);
        Click("RestartButton");
        EngineHost.Run(0.5f);
        Click("LeaderboardButton");
        Assert.Contains("leaderboard: 42", Output);
    }

    [Fact]
    public void TextsFollowTheDeviceLanguage()
    {
        // The language is set before Game.Start so the texts are chosen in French.
        EngineHost.Language = SystemLanguage.French;
        Game.Start();
        Assert.Equal("APPUYEZ POUR JOUER", TextOf("PlayButtonLabel"));
        Assert.Equal("DÉFIS", TextOf("ChallengesLabel"));
    }

    [Fact]
    public void ATallScreenKeepsTheFieldWidthAndMovesPosYElements()
    {
        UnityEngine.Screen.SetResolution(1080, 2340, true);
        Play();
        // On the taller 1080 x 2340 screen the camera's orthographic size and the canvas match
        // mode are set from the screen shape, and the score text moves down to y -180.
        Assert.Equal(6.3375f, Camera.main.orthographicSize, 3);
        Assert.Equal(0, Get<CanvasScaler>("Canvas").matchWidthOrHeight);
        Assert.Equal(-180, Get<RectTransform>("ScoreText").anchoredPosition.y);
    }

    [Fact]
    public void TheGateOpensAndTheChainSlowsNearTheHole()
    {
        Play();
        var door = Get<Transform>("GateDoor");
        // The gate door starts closed at scale 0.
        Assert.Equal(0, door.localScale.y);
        Assert.True(RunUntil(() => Balls.balls[0].trackIndex <= 1900, 60));
        EngineHost.Run(0.6f);
        // Once the front passes track index 1900 the chain slows, and the speed reads -1.
        Assert.Equal(-1, Balls.tmpMoveSpeed);
        Assert.True(RunUntil(() => Balls.balls[0].trackIndex <= 600, 60));
        EngineHost.Run(0.6f);
        // Near index 600 the door has partly opened, with its scale between 0.1 and 1.
        Assert.InRange(door.localScale.y, 0.1f, 1);
    }
}
