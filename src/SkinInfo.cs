/*
 * Popup describing a skin's achievement, backed by a static table that maps each skin type and
 * index (1 to 14 per type) to an AchievementInfo. ShowUnlockedInfo announces a newly unlocked skin
 * and stores a callback. Show describes a skin's requirement and, when the entry has progress,
 * draws a bar and a count. OnClickOkButton closes either form, restores the cross-promo only after
 * the unlock form, then runs any stored callback. IsAchievementCompleted asks the same table
 * whether a skin's requirement is met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinInfo : MonoBehaviour {

    public Image skinImage;
    public Text infoTitleText, infoText;
    public GameObject progress;
    public RectTransform progressIndicator;
    public Text progressText;

    /// <summary>
    /// True only between ShowUnlockedInfo and the next OK click; decides whether closing shows the
    /// cross-promo again.
    /// </summary>
    private bool isUnlockedInfo = false;
    /// <summary>
    /// Invoked by OnClickOkButton but not cleared there; ShowUnlockedInfo replaces it and Show
    /// clears it.
    /// </summary>
    private Action onCompleteCallback;
    /// <summary>
    /// Filled once by the static constructor and only read afterward; a lookup for an unlisted type
    /// or index throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<SkinShop.SkinTypes, Dictionary<int, AchievementInfo>> AchievementDict;

    private void OnEnable() {
        VoodooSauce.HideCrossPromo();
    }

    /// <summary>
    /// Runs once before the class is first used, so the table is ready before any popup or
    /// IsAchievementCompleted call.
    /// </summary>
    static SkinInfo () {
        AchievementDict = new Dictionary<SkinShop.SkinTypes, Dictionary<int, AchievementInfo>>();
        // Each entry is built from a target number, a key (mostly Constants names, plus the
        // best-score and premium pref names) and a flag. Keys repeat across entries with different
        // targets, such as TotalPlay at 20 and at 150.
        AchievementDict.Add(SkinShop.SkinTypes.Ball, new Dictionary<int, AchievementInfo> { 
            { 1, new AchievementInfo(4, Constants.CompletedLevelsInRow, true) },
            { 2, new AchievementInfo(20, Constants.TotalPlay, true) },
            { 3, new AchievementInfo(20, Constants.TotalExplodeBomb, true) },
            { 4, new AchievementInfo(300, Constants.TotalCombo, true) },
            { 5, new AchievementInfo(8, Constants.SequenceComboNumber, true) },
            { 6, new AchievementInfo(1, Constants.MaxSeveralPlayDays, false) },
            { 7, new AchievementInfo(20, Constants.TotalRevive, true) },
            { 8, new AchievementInfo(100, Constants.TotalLevelComplete, true) },
            { 9, new AchievementInfo(30000, Constants.TotalScore, true) },
            { 10, new AchievementInfo(2000, Constants.TotalShoot, true) },
            { 11, new AchievementInfo(150, Constants.TotalPlay, true) },
            { 12, new AchievementInfo(15, Constants.TotalTime, true) },
            { 13, new AchievementInfo(40000, Constants.TotalScore, true) },
            { 14, new AchievementInfo(3000, Constants.TotalCombo, true) },
        });
        AchievementDict.Add(SkinShop.SkinTypes.BG, new Dictionary<int, AchievementInfo> { 
            { 1, new AchievementInfo(1000, ScoreManager.PrefsBestScore, true) },
            { 2, new AchievementInfo(5, Constants.TotalRevive, true) },
            { 3, new AchievementInfo(1, AdsManager.PrefsPremium, false) },
            { 4, new AchievementInfo(20000, Constants.TotalScore, true) },
            { 5, new AchievementInfo(1000, Constants.TotalDestroyedBall, true) },
            { 6, new AchievementInfo(10, Constants.TotalTime, true) },
            { 7, new AchievementInfo(50, Constants.TotalExplodeBomb, true) },
            { 8, new AchievementInfo(30, Constants.TotalPlay, true) },
            { 9, new AchievementInfo(10, Constants.SequenceComboNumber, true) },
            { 10, new AchievementInfo(15, Constants.CompletedLevelsInRow, true) },
            { 11, new AchievementInfo(2000, Constants.TotalCombo, true) },
            { 12, new AchievementInfo(200, Constants.TotalPlay, true) },
            { 13, new AchievementInfo(30, Constants.TotalRevive, true) },
            { 14, new AchievementInfo(200, Constants.TotalExplodeBomb, true) },
        });
        AchievementDict.Add(SkinShop.SkinTypes.Frame, new Dictionary<int, AchievementInfo> { 
            { 1, new AchievementInfo(5, Constants.TotalTime, true) },
            { 2, new AchievementInfo(2000, ScoreManager.PrefsBestScore, true) },
            { 3, new AchievementInfo(10000, Constants.TotalScore, true) },
            { 4, new AchievementInfo(6, Constants.SequenceComboNumber, true) },
            { 5, new AchievementInfo(10, Constants.CompletedLevelsInRow, true) },
            { 6, new AchievementInfo(500, Constants.TotalShoot, true) },
            { 7, new AchievementInfo(5000, Constants.TotalDestroyedBall, true) },
            { 8, new AchievementInfo(10, Constants.TotalRevive, true) },
            { 9, new AchievementInfo(600, Constants.TotalCombo, true) },
            { 10, new AchievementInfo(50, Constants.TotalPlay, true) },
            { 11, new AchievementInfo(150, Constants.TotalExplodeBomb, true) },
            { 12, new AchievementInfo(50000, Constants.TotalScore, true) },
            { 13, new AchievementInfo(10000, Constants.TotalDestroyedBall, true) },
            { 14, new AchievementInfo(5000, Constants.TotalCombo, true) },
        });
    }

    public void ShowUnlockedInfo(Sprite skinSprite, SkinShop.SkinTypes skinType, int skinIndex, Action callback) {
        isUnlockedInfo = true;
        skinImage.sprite = skinSprite;
        skinImage.SetNativeSize();
        // sizeDelta is a Vector2 value, so changing parentLayout leaves the parent's RectTransform
        // as it is; only the LayoutElement receives the result.
        var parentLayout = skinImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
        var skinLayout = skinImage.GetComponent<RectTransform>().sizeDelta;
        // The parent's height becomes the image height plus the horizontal gap, e.g. a parent 400
        // wide and an image 300 by 250 give 250 + 400 − 300 = 350.
        parentLayout.y = skinLayout.y + parentLayout.x - skinLayout.x;
        skinImage.transform.parent.GetComponent<LayoutElement>().preferredHeight = parentLayout.y;

        // Any other type leaves the previous title text in place.
        if (SkinShop.SkinTypes.Ball == skinType) {
            infoTitleText.text = Localization.GetString(Localization.NewBallUnlocked);
        } 
        else if (SkinShop.SkinTypes.BG == skinType) {
            infoTitleText.text = Localization.GetString(Localization.NewWallUnlocked);
        }
        else if (SkinShop.SkinTypes.Frame == skinType) {
            infoTitleText.text = Localization.GetString(Localization.NewFrameUnlocked);
        }

        // Throws KeyNotFoundException for a missing index after the image and title have already
        // been changed.
        var achievementInfo = AchievementDict[skinType][skinIndex];
        // AchievementText is a format string whose {0} receives the target, e.g. 20 for twenty
        // bombs.
        infoText.text = string.Format(achievementInfo.AchievementText, achievementInfo.AchievementNumber);
        // Show hides this text, so it is turned back on here.
        infoText.gameObject.SetActive(true);
        progress.SetActive(false);
        this.onCompleteCallback = callback;
        gameObject.SetActive(true);
    }

    public void Show(Sprite skinSprite, SkinShop.SkinTypes skinType, int skinIndex) {
        skinImage.sprite = skinSprite;
        skinImage.SetNativeSize();
        var parentLayout = skinImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
        var skinLayout = skinImage.GetComponent<RectTransform>().sizeDelta;
        parentLayout.y = skinLayout.y + parentLayout.x - skinLayout.x;
        skinImage.transform.parent.GetComponent<LayoutElement>().preferredHeight = parentLayout.y;

        var achievementInfo = AchievementDict[skinType][skinIndex];
        // In this form the achievement sentence becomes the upper-cased title instead of the body
        // text.
        infoTitleText.text = string.Format(achievementInfo.AchievementText, achievementInfo.AchievementNumber).ToUpper();
        infoText.gameObject.SetActive(false);
        // Clearing the callback keeps an OK click here from running one stored by an earlier
        // ShowUnlockedInfo.
        this.onCompleteCallback = null;

        if (achievementInfo.HasProgress) {
            progress.SetActive(true);
            var position = progressIndicator.anchoredPosition;
            // The float cast keeps integer division from cutting the ratio to zero: 10 of 20 over
            // an indicator 300 wide gives 0.5 × 300 = 150, where int division would give 0.
            position.x = achievementInfo.GetCurrentAchievementNumber() / (float)achievementInfo.AchievementNumber * progressIndicator.sizeDelta.x;
            progressIndicator.anchoredPosition = position;
            progressText.text = string.Format("{0}/{1}", achievementInfo.GetCurrentAchievementNumber(), achievementInfo.AchievementNumber);
        }
        else {
            progress.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    public void OnClickOkButton() {
        // The popup is hidden and the flag is reset before the callback runs, so a callback that
        // opens this popup again keeps the state it sets.
        gameObject.SetActive(false);
        if (isUnlockedInfo) {
            VoodooSauce.ShowCrossPromo(null, null);
        }
        isUnlockedInfo = false;
        if (onCompleteCallback != null) {
            onCompleteCallback();
        }
    }

    public bool IsAchievementCompleted(SkinShop.SkinTypes skinType, int skinIndex) {
        // Throws for a type or index missing from AchievementDict.
        var achievementInfo = AchievementDict[skinType][skinIndex];
        return achievementInfo.IsAchievementCompleted();
    }
}
