using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules of goals, scores, counters, menus and settings that the jobs rest on.</summary>
public class GameRuleTests : GameTest
{
    [Fact]
    public void EachKindOfGoalIsReachedAtItsAmountAndTheBarStopsAtItsWidth()
    {
        Play();
        var level = Balls.levelProgress;
        var counter = Balls.dataCounter;
        Assert.Equal(100, level.challengeInfo.ChallengeAmount);
        var kinds = new (int type, Action<int> set)[]
        {
            (LevelType.Endless, n => Scores.LevelScore = n), (LevelType.Score, n => Scores.Score = n),
            (LevelType.DestroyBomb, n => counter.explodeBombCount = n), (LevelType.DestroyTime, n => counter.explodeTimeCount = n),
            (LevelType.ShootBullet, n => counter.shootCount = n), (LevelType.Combo, n => counter.comboCount = n),
        };
        foreach (var (type, set) in kinds)
        {
            // A fresh challenge with amount 5 and a current value of 4 must fall short. Resetting
            // to 0 keeps the next kind unaffected.
            level.challengeInfo = new ChallengeInfo(9, type, 5, 0);
            set(4);
            Assert.False(level.IsLevelProgressFull());
            set(5);
            Assert.True(level.IsLevelProgressFull());
            set(0);
        }
        // A LimitedBall goal is never reached through these counters.
        level.challengeInfo = new ChallengeInfo(9, LevelType.LimitedBall, 5, 0);
        Assert.False(level.IsLevelProgressFull());
        level.challengeInfo = new ChallengeInfo(1, LevelType.Endless, 100, 0);
        Scores.AddLevelScore(50);
        // The bar is 390 wide at amount 100, so each point is worth 3.9: 50 points gives 195. A
        // total of 150 stops at 390.
        Assert.Equal(195, level.progressBarIndicator.anchoredPosition.x, 3);
        Scores.AddLevelScore(100);
        Assert.Equal(390, level.progressBarIndicator.anchoredPosition.x, 3);
        level.CompleteCurrentLevel();
        // Completing level 1 doubles the amount from 100 to 200.
        Assert.Equal(200, level.challengeInfo.ChallengeAmount);
    }

    [Fact]
    public void ALimitedBallChallengeStopsSpawningPastItsAmount()
    {
        Game.Start();
        var level = Get<LevelProgress>("LevelProgress");
        level.challengeInfo = new ChallengeInfo(31, LevelType.LimitedBall, 10, 0);
        GameManager.Instance.Play();
        Assert.True(RunUntil(() => Balls.isMoveAble, 20));
        EngineHost.Run(3);
        // Exactly ten balls spawn. The bar shows full width, yet the goal is not reached.
        Assert.Equal(10, Balls.balls.Count);
        Assert.False(level.IsLevelProgressFull());
        Assert.Equal(390, level.progressBarIndicator.anchoredPosition.x, 3);
    }

    [Fact]
    public void OnlyAHigherScoreIsANewBestAndPointsAddUp()
    {
        PlayerPrefs.SetInt(ScoreManager.PrefsBestScore, 50);
        PlayerPrefs.SetInt(ScoreManager.PrefsPoints, 10);
        Game.Start();
        Scores.Score = 50;
        Scores.SetBestScore();
        // A score equal to the best (50) is not a new best.
        Assert.False(Scores.IsNewBest);
        Scores.StorePoints();
        // 10 stored points plus the 50 scored gives 60.
        Assert.Equal(60, Scores.GetPoints());
        Scores.Score = 51;
        Scores.SetBestScore();
        Assert.True(Scores.IsNewBest);
        Assert.Equal(51, Scores.GetBestScore());
    }

    [Fact]
    public void LifetimeTotalsCountOnlyOutsideChallengesAndRoundCountersInBoth()
    {
        Game.Start();
        var counter = Balls.dataCounter;
        string[] keys = { Constants.TotalExplodeBomb, Constants.TotalDestroyedBall, Constants.TotalCombo, Constants.TotalShoot, Constants.TotalTime,
            Constants.TotalPlay, Constants.TotalRevive, Constants.TotalPassedLevel, Constants.TotalScore, Constants.SequenceComboNumber };
        // Lifetime totals are checked after each round. They hold one round's values even after
        // the Combo challenge, and SequenceCombo keeps 4.
        var expected = new[] { 1, 3, 1, 1, 1, 1, 1, 1, 77, 4 };
        foreach (var type in new[] { LevelType.Endless, LevelType.Combo })
        {
            Balls.levelProgress.challengeInfo = new ChallengeInfo(2, type, 10, 2);
            counter.ExplodeBomb();
            counter.DestroyBall(3);
            counter.Combo();
            counter.Shoot();
            counter.ExplodeTime();
            counter.Play();
            counter.Revive();
            counter.LevelPassed += 1;
            counter.TotalScore(77);
            counter.SequenceCombo(4);
            Assert.Equal(expected, keys.Select(k => PlayerPrefs.GetInt(k)));
        }
        // Round counters count in both rounds, so they double: 1 becomes 2 and 3 becomes 6.
        Assert.Equal(new[] { 2, 6, 2, 2, 2 }, new[] { counter.explodeBombCount, counter.destroyBallCount, counter.comboCount, counter.shootCount, counter.explodeTimeCount });
    }

    [Fact]
    public void APlayOnTheNextDayExtendsTheStreakASecondOnTheSameDayKeepsItAndAGapResetsIt()
    {
        // Days since 1 January of year 1, the same day number the game stores.
        int today = (int)(DateTime.Today - new DateTime()).TotalDays;
        PlayerPrefs.SetInt(Constants.MaxSeveralPlayDays, 2);
        // Each entry is the last play day, the streak before and the streak expected after. The
        // first case lifts the best streak from 2 to 3, and no later case exceeds it.
        foreach (var (last, before, after) in new[] { (today - 1, 2, 3), (today, 3, 3), (today - 1, 0, 1), (today - 2, 1, 0) })
        {
            PlayerPrefs.SetInt("LastPlayDay", last);
            PlayerPrefs.SetInt("CurrentSeveralPlayDays", before);
            EngineHost.Reset();
            Game.Start();
            Assert.Equal(after, PlayerPrefs.GetInt("CurrentSeveralPlayDays"));
            Assert.Equal(3, PlayerPrefs.GetInt(Constants.MaxSeveralPlayDays));
        }
    }

    [Fact]
    public void TheLifetimeLevelBandsGrowThenStayAtTenThousand()
    {
        Game.Start();
        var bands = Get<ContinuesLevelProgress>("ContinuesLevelProgress");
        // The bands start at 1000, 4000, 9000, 16000 and 25000. After that each band is 10000
        // wide, so 35000 gives 7 and 45001 gives 8.
        foreach (var (score, level) in new[] { (0, 1), (999, 1), (1000, 2), (4000, 3), (4001, 3), (9000, 4), (16000, 5), (25000, 6), (35000, 7), (45001, 8) })
            Assert.Equal(level, bands.DrawIndicator(score));
        Assert.Equal("LEVEL 8", bands.levelNumberText.text);
    }

    [Fact]
    public void BonusShotsAreFifteenALevelWorthTenEachAndTheComboBarStopsAtFive()
    {
        Play();
        var bonus = Get<BonusProgress>("BonusProgress");
        Balls.levelProgress.currentLevelNumber = 4;
        bonus.Reset();
        // Level 4 gives 4 × 15 = 60 bonus shots worth 10 each, so 600.
        Assert.Equal(("x60", 600), (bonus.textMesh.text, bonus.GetBonusScore()));
        for (int i = 0; i < 61; i++) bonus.Shooted();
        // 61 shots use up all 60. The text empties and the bonus stays at 0 rather than going
        // negative.
        Assert.Equal(("", 0), (bonus.textMesh.text, bonus.GetBonusScore()));
        var bar = Get<ComboBar>("ComboBar");
        for (int i = 0; i < 7; i++) bar.UpdateComboProgress();
        // Seven steps show no more than x5.
        Assert.Equal("x5", bar.comboNumberEndlessText.text);
        bar.CheckFull();
        Assert.Equal("x0", bar.comboNumberEndlessText.text);
        // A full bar resets to x0 and places exactly one bomb.
        Assert.Single(Balls.balls, b => b.isWithBomb);
    }

    [Fact]
    public void TheThirdChainedShotStartsFeverAndASingleBoomEndsTheStreak()
    {
        Play();
        var fever = Get<FeverMode>("FeverMode");
        void Shot(int booms)
        {
            for (int b = 1; b <= booms; b++) fever.Boom(b);
            fever.NextShoot(booms);
        }
        // The single boom in the middle breaks the streak, so the two shots after it are not yet
        // three chained.
        foreach (int booms in new[] { 2, 2, 1, 2, 2 }) Shot(booms);
        Assert.False(fever.isFever);
        Shot(2);
        Assert.True(fever.isFever);
        Assert.Equal(100, Cannon.bullet.GetComponent<BallController>().id);
    }

    [Fact]
    public void TheGameOverEventNamesTheFirstFiveGames()
    {
        foreach (var (count, name) in new[] { (4, "game_over5 "), (5, "game_over ") })
        {
            PlayerPrefs.SetInt("GameCount", count);
            EngineHost.Reset();
            Play();
            Assert.True(RunUntil(() => !GameManager.Instance.IsPlay(), 60));
            // With four earlier games the event is named for the fifth game; from the sixth game
            // on it is plain. The trailing space separates the name from its fields.
            Assert.Contains("[analytics] " + name, Output);
        }
    }

    [Fact]
    public void AGameOverAfterAReviveCountsTheRoundOnceInTheLifetimeScore()
    {
        PlayerPrefs.SetInt(Constants.TotalScore, 1000);
        Play();
        Scores.Score = 300;
        Assert.True(RunUntil(() => Shown("RevivePanel"), 60));
        // The lifetime score already holds 1000+300 at the revive. At game over only the 200
        // gained after it is added, giving 1500.
        Assert.Equal(1300, PlayerPrefs.GetInt(Constants.TotalScore));
        Click("ReviveButton");
        Scores.Score = 500;
        Assert.True(RunUntil(() => Shown("GameOverPanel"), 60));
        Assert.Equal(1500, PlayerPrefs.GetInt(Constants.TotalScore));
    }

    [Fact]
    public void AFailedChallengeEndsInItsPopupWithRetry()
    {
        Game.Start();
        Click("ChallengesButton");
        Click("Challenge2");
        Click("StartButton");
        Assert.True(RunUntil(() => Shown("RevivePanel"), 60));
        Click("TapToSkip");
        Assert.True(Shown("ChallengePanel") && Shown("ChallengePopup") && !Shown("GameOverPanel"));
        Assert.Equal("RETRY", TextOf("StartLabel"));
    }

    [Fact]
    public void AChallengeGoesFromNewToStartedToDoneAndNeverBack()
    {
        Game.Start();
        var manager = Get<ChallengeManager>("ChallengePanel");
        Assert.True(manager.HasNewChallenge());
        for (int round = 0; round < 2; round++)
        {
            Click("ChallengesButton");
            Click("Challenge2");
            Click("StartButton");
            EngineHost.Run(0.5f);
            // The status of challenge 2 after pressing Start: in the first round it is set; in the
            // second round, after completion, it stays completed.
            Assert.Equal(round == 0 ? ChallengeManager.ChallengeNormal : ChallengeManager.ChallengeCompleted, PlayerPrefs.GetInt("Challenge2"));
            ChallengeManager.CompleteChallenge(2);
            GameManager.Instance.Restart();
            EngineHost.Run(0.5f);
        }
        // With 3 to 30 set, challenge 1 is still new. Once it is set too, no Dot shows, and the
        // progress counts only the completed challenge.
        for (int i = 3; i <= 30; i++) ChallengeManager.ChangeStatus(i, ChallengeManager.ChallengeNormal);
        Assert.True(Get<ChallengeManager>("ChallengePanel").HasNewChallenge());
        ChallengeManager.ChangeStatus(1, ChallengeManager.ChallengeNormal);
        GameManager.Instance.Restart();
        EngineHost.Run(0.5f);
        Assert.DoesNotContain(EngineHost.Objects, o => o.name == "Dot" && o.activeInHierarchy);
        Click("ChallengesButton");
        Assert.Equal("1/30", TextOf("ChallengeProgressText"));
    }

    [Fact]
    public void AReachedAchievementUnlocksOnceWithOnePopupAndALockedSkinShowsItsProgress()
    {
        PlayerPrefs.SetInt(Constants.TotalExplodeBomb, 20);
        PlayerPrefs.SetInt(Constants.TotalCombo, 150);
        Game.Start();
        Click("SkinInfoOkButton");
        Click("SkinsButton");
        Assert.False(Shown("SkinInfoPopup"));
        bool Mark(string mark, string skin) => EngineHost.Objects.Any(o => o.name == mark && o.activeInHierarchy && o.transform.parent.name == skin);
        Assert.True(Mark("New", "Skin3") && Mark("Check", "Skin0") && !Mark("Lock", "Skin0") && Mark("Lock", "Skin4"));
        Click("Skin4");
        // 150 of 300 combos puts the indicator at 200, half of 400.
        Assert.Equal(new[] { "MAKE 300 COMBOS", "150/300" }, new[] { "SkinInfoTitle", "SkinInfoProgressText" }.Select(TextOf));
        Assert.Equal(200, Get<RectTransform>("SkinInfoIndicator").anchoredPosition.x, 3);
        Click("SkinInfoOkButton");
        Click("Skin3");
        Assert.True(!Mark("New", "Skin3") && Mark("Check", "Skin3") && !Mark("Check", "Skin0"));
        int followUps = 0;
        // The follow-up must run once, on the next OK. Opening Skin4's popup and pressing OK
        // afterwards must not run it again.
        Get<SkinInfo>("SkinInfoPopup").ShowUnlockedInfo(null, SkinShop.SkinTypes.Ball, 3, () => followUps++);
        Click("SkinInfoOkButton");
        Click("Skin4");
        Click("SkinInfoOkButton");
        Assert.Equal(1, followUps);
    }

    [Fact]
    public void EachComboStepRaisesThePitch()
    {
        Game.Start();
        var sound = SoundManager.Instance;
        // The first step is 1. The second adds 0.015, then each further step adds 0.01.
        float[] pitches = { 1f, 1.015f, 1.025f, 1.035f, 1.045f, 1.055f, 1.065f };
        for (int i = 0; i < pitches.Length; i++)
        {
            sound.SetComboClipIndex(i);
            Assert.Equal(pitches[i], sound.efxSource.pitch, 4);
        }
    }

    [Fact]
    public void AnUnknownLanguageGetsEnglishAndEveryTableHoldsTheEnglishKeys()
    {
        var tables = (Dictionary<SystemLanguage, Dictionary<string, string>>)typeof(Localization)
            .GetField("Dict", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Eleven tables, each with exactly the English keys.
        Assert.Equal(11, tables.Count);
        foreach (var table in tables.Values) Assert.Equal(tables[SystemLanguage.English].Keys.OrderBy(k => k), table.Keys.OrderBy(k => k));
        EngineHost.Language = SystemLanguage.Unknown;
        Assert.Equal("BEST", Localization.GetString(Localization.Best));
    }

    [Fact]
    public void OnlyACompletedNoAdsPurchaseMakesThePlayerPremium()
    {
        Game.Start();
        var purchaser = Get<Purchaser>("GameManager");
        purchaser.OnPurchaseComplete("another.product");
        Assert.False(VoodooSauce.IsPremium());
        // Only this exact product id gives premium, and it must hold across a restart.
        purchaser.OnPurchaseComplete("io.voodoo.a.non.consumable.product.noads");
        EngineHost.Reset();
        Game.Start();
        Assert.False(Shown("NoAdsButton"));
        AdsManager.Instance.ShowInterstitial();
        // Premium shows only the banner: one banner line and no interstitial.
        Assert.Single(Output.Split('\n'), line => line.Contains("banner ad shown"));
        Assert.DoesNotContain("interstitial", Output);
    }
}
