/*
 * Runs the skin shop screen. On enable it opens the ball tab and walks every skin button under the
 * three panels to count unlocked skins. It unlocks any locked skin whose achievement SkinInfo
 * reports as complete, then plays the queued unlock popups one after another. Unlock state lives
 * in PlayerPrefs under a type prefix plus skin index, with values 0 locked, 1 just unlocked, 2 new
 * and 3 already unlocked, while the current selection per type is stored under the bare prefix.
 * Per-type flags drive a badge on each tab, and the static methods read or write this state
 * without needing a shop instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinShop : MonoBehaviour {
    public enum SkinTypes {
        Ball = 0, BG = 1, Frame = 2
    }
    public const string KeySkinBall = "SkinBall";
    public const string KeySkinBg = "SkinBg";
    public const string KeySkinFrame = "SkinFrame";
    /// <summary>
    /// Per-type flags, set to 1 when a skin of that type is unlocked in CheckSkins and cleared to 0
    /// when that type's tab is opened.
    /// </summary>
    private const string PrefsBallSkinUnlocked = "BallSkinUnlocked";
    private const string PrefsBgSkinUnlocked = "BgSkinUnlocked";
    private const string PrefsFrameSkinUnlocked = "FrameSkinUnlocked";
    /// <summary>
    /// Keys for the selected index per type; they share their prefix string with the per-skin keys
    /// above, which always have an index appended.
    /// </summary>
    public const string KeyCurrentSkinBall = "SkinBall";
    public const string KeyCurrentSkinBg = "SkinBg";
    public const string KeyCurrentSkinFrame = "SkinFrame";
    /// <summary>
    /// Unlock status values stored per skin; IsSkinUnlocked treats any value above 0 as unlocked.
    /// </summary>
    const int ssLocked        = 0;
    const int ssJustUnlocked  = 1;
    const int ssNewUnlocked   = 2;
    const int ssAlreadyUnlocked = 3;

    public GameObject ballsTab;
    public GameObject bgsTab;
    public GameObject framesTab;
    public GameObject ballsPanel;
    public GameObject bgsPanel;
    public GameObject framesPanel;
    public RectTransform skinProgressIndicator;
    public Text skinProgressText;
    public SkinInfo skinInfo;

    /// <summary>
    /// Each holds the button whose Refresh returned true during CheckSkins, and later the last
    /// unlocked button clicked in OnClickSkin.
    /// </summary>
    private SkinButton sBallSkinButton;
    private SkinButton sBgSkinButton;
    private SkinButton sFrameSkinButton;
    /// <summary>
    /// Gates OnClickTab; ChangeSkinType turns it off while it assigns the tab toggles.
    /// </summary>
    private bool callChangeSkinType = false;
    /// <summary>
    /// Count of unlocked skins across all three panels, reset and rebuilt by RefreshSkinProgress.
    /// </summary>
    private int unlockedSkins = 0;
    /// <summary>
    /// Queue of buttons whose unlock popup is still to be shown, filled by CheckSkins and drained
    /// front first by ShowNextUnockedSkin.
    /// </summary>
    private System.Collections.Generic.List<SkinButton> unlockedSkinBtns = new System.Collections.Generic.List<SkinButton>();
    /// <summary>
    /// Both tab label colors use the same RGB; the inactive one has alpha 77 of 255, about 30%
    /// opacity.
    /// </summary>
    private Color tabActiveColor = new Color32(246, 238, 183, 255);
    private Color tabNotActiveColor = new Color32(246, 238, 183, 77);

    public void SetBallSkinUnlocked(int value)  { PlayerPrefs.SetInt(PrefsBallSkinUnlocked, value); }
    /// <summary>
    /// Only a stored 1 counts; the default 0 and any other value read as false.
    /// </summary>
    public bool GetBallSkinUnlocked()           { return PlayerPrefs.GetInt(PrefsBallSkinUnlocked, 0) == 1; }
    public void SetBgSkinUnlocked(int value)    { PlayerPrefs.SetInt(PrefsBgSkinUnlocked, value); }
    public bool GetBgSkinUnlocked()             { return PlayerPrefs.GetInt(PrefsBgSkinUnlocked, 0) == 1; }
    public void SetFrameSkinUnlocked(int value) { PlayerPrefs.SetInt(PrefsFrameSkinUnlocked, value); }
    public bool GetFrameSkinUnlocked()          { return PlayerPrefs.GetInt(PrefsFrameSkinUnlocked, 0) == 1; }

    /// <summary>
    /// Child 2 of each tab is the badge, shown while that type's flag is 1.
    /// </summary>
    public void RefreshTabs() {
        ballsTab.transform.GetChild(2).gameObject.SetActive(GetBallSkinUnlocked());
        bgsTab.transform.GetChild(2).gameObject.SetActive(GetBgSkinUnlocked());
        framesTab.transform.GetChild(2).gameObject.SetActive(GetFrameSkinUnlocked());
    }

	/// <summary>
	/// RefreshTabs runs last so the badges also pick up flags that RefreshSkinProgress set for
	/// newly completed achievements after ChangeSkinType cleared the ball flag.
	/// </summary>
	void OnEnable () {
        callChangeSkinType = true;
        ChangeSkinType(SkinTypes.Ball);
        if (RefreshSkinProgress()) {
            ShowNextUnockedSkin();
        }
        RefreshTabs();
    }

    /// <summary>
    /// Shows one popup per call and passes itself to ShowUnlockedInfo as the callback, so each run
    /// of that callback shows the next queued skin; an empty queue ends the chain.
    /// </summary>
    public void ShowNextUnockedSkin() {
        if (unlockedSkinBtns.Count > 0) {
            SkinButton sb = unlockedSkinBtns[0];
            // The button is moved from just unlocked to the new status before its popup is shown.
            sb.ChangeUnlockStatus(ssNewUnlocked);
            unlockedSkinBtns.RemoveAt(0);
            skinInfo.ShowUnlockedInfo(sb.GetComponent<Image>().sprite, sb.skinType, sb.SkinIndex, ShowNextUnockedSkin);
        }
    }

    /// <summary>
    /// Walks the skin buttons at child 0 of child 0 of the panel, adds each unlocked one to
    /// unlockedSkins and returns how many are just unlocked or new. Example: 2 unlocked buttons,
    /// one of them new, plus 1 locked button with a completed achievement add 3 to unlockedSkins
    /// and return 2.
    /// </summary>
    int CheckSkins(GameObject skinPanel) {
        int newSkinCount = 0;
        foreach (Transform child in skinPanel.transform.GetChild(0).GetChild(0)) {
            SkinButton sb = child.GetComponent<SkinButton>();
            sb.Setup();
            if (sb.IsUnlocked()) {
                ++unlockedSkins;
                // Just-unlocked skins are counted and queued for a popup; skins already marked new
                // are only counted.
                if (sb.IsJustUnlocked()) {
                    unlockedSkinBtns.Add(sb);
                    ++newSkinCount;
                } else if (sb.IsNew()) {
                    ++newSkinCount;
                }
            } else if (skinInfo.IsAchievementCompleted(sb.skinType, sb.SkinIndex)) {
                // Each of these three lines keeps its flag at 1 if already set and raises only the
                // flag for this skin's type; for example, a BG skin with no flags set stores 0, 1,
                // 0.
                SetBallSkinUnlocked(sb.skinType == SkinTypes.Ball || GetBallSkinUnlocked() ? 1 : 0);
                SetBgSkinUnlocked(sb.skinType == SkinTypes.BG || GetBgSkinUnlocked() ? 1 : 0);
                SetFrameSkinUnlocked(sb.skinType == SkinTypes.Frame || GetFrameSkinUnlocked() ? 1 : 0);
                sb.UnlockSkin();
                ++unlockedSkins;
                unlockedSkinBtns.Add(sb);
                ++newSkinCount;
            }

            // Refresh is called for every button, and a true result records that button as the
            // current one for its type.
            if (sb.Refresh()) {
                switch (sb.skinType) {
                    case SkinTypes.Ball:
                        sBallSkinButton = sb;
                        break;
                    case SkinTypes.BG:
                        sBgSkinButton = sb;
                        break;
                    case SkinTypes.Frame:
                        sFrameSkinButton = sb;
                        break;
                    default:
                        print("Unknown skin type = " + sb.skinType);
                        break;
                }
            }
        }
        return newSkinCount;
    }

    /// <summary>
    /// Clears the queue and count, then rebuilds them from the three panels. The total is the
    /// panels' child counts, so every child there counts as one skin. Returns true when any skin is
    /// just unlocked or new.
    /// </summary>
    public bool RefreshSkinProgress() {
        unlockedSkinBtns.Clear();
        int skinLength = ballsPanel.transform.GetChild(0).GetChild(0).childCount;
        skinLength += bgsPanel.transform.GetChild(0).GetChild(0).childCount;
        skinLength += framesPanel.transform.GetChild(0).GetChild(0).childCount;

        unlockedSkins = 0;
        int newSkinCount = CheckSkins(ballsPanel);
        newSkinCount += CheckSkins(bgsPanel);
        newSkinCount += CheckSkins(framesPanel);
        skinProgressText.text = unlockedSkins + "/" + skinLength;
        Vector2 anchoredPos = skinProgressIndicator.anchoredPosition;
        // Moves the indicator right by the unlocked fraction of its own width; for example, 9 of
        // 45 skins on a 300-wide indicator gives x = 60.
        anchoredPos.x = ((float)unlockedSkins / skinLength) * skinProgressIndicator.sizeDelta.x;
        skinProgressIndicator.anchoredPosition = anchoredPos;
        return newSkinCount > 0;
    }

    /// <summary>
    /// Shows only the chosen panel, clears that type's badge flag, matches each tab's toggle and
    /// label color to whether its panel is active, then refreshes the badges. An unknown value
    /// leaves every panel hidden and every tab inactive.
    /// </summary>
    void ChangeSkinType(SkinTypes skinType) {
        ballsPanel.SetActive(false);
        bgsPanel.SetActive(false);
        framesPanel.SetActive(false);

        switch (skinType) {
            case SkinTypes.Ball:
                ballsPanel.SetActive(true);
                SetBallSkinUnlocked(ssLocked);
                break;
            case SkinTypes.BG:
                bgsPanel.SetActive(true);
                SetBgSkinUnlocked(ssLocked);
                break;
            case SkinTypes.Frame:
                framesPanel.SetActive(true);
                SetFrameSkinUnlocked(ssLocked);
                break;
            default:
                print("Unknown skin type = " + skinType);
                break;
        }
        // Off while isOn is assigned below, so OnClickTab ignores any toggle events those
        // assignments raise.
        callChangeSkinType = false;
        ballsTab.GetComponent<Toggle>().isOn = ballsPanel.activeSelf;
        ballsTab.transform.GetChild(1).GetComponent<Text>().color = ballsPanel.activeSelf ? tabActiveColor : tabNotActiveColor;
        bgsTab.GetComponent<Toggle>().isOn = bgsPanel.activeSelf;
        bgsTab.transform.GetChild(1).GetComponent<Text>().color = bgsPanel.activeSelf ? tabActiveColor : tabNotActiveColor;
        framesTab.GetComponent<Toggle>().isOn = framesPanel.activeSelf;
        framesTab.transform.GetChild(1).GetComponent<Text>().color = framesPanel.activeSelf ? tabActiveColor : tabNotActiveColor;
        callChangeSkinType = true;
        RefreshTabs();
    }

    /// <summary>
    /// The int is cast to SkinTypes, so 0, 1 and 2 select Ball, BG and Frame.
    /// </summary>
    public void OnClickTab(int skinType) {
        if (callChangeSkinType) {
            ChangeSkinType((SkinTypes)skinType);
        }
    }

    public void OnClickBackButton() {
        GameManager.Instance.Restart();
    }

    /// <summary>
    /// Takes the clicked skin from the EventSystem's selected object. An unlocked skin's index is
    /// saved as the current one for its type, and the previously selected button is refreshed after
    /// that save before the field moves to the clicked button. A locked skin opens the info panel
    /// instead.
    /// </summary>
    public void OnClickSkin() {
        SkinButton sb = EventSystem.current.currentSelectedGameObject.GetComponent<SkinButton>();
        if (sb.IsUnlocked()) {
            switch (sb.skinType) {
                case SkinTypes.Ball:
                    PlayerPrefs.SetInt(KeyCurrentSkinBall, sb.SkinIndex);
                    sBallSkinButton.Refresh();
                    sBallSkinButton = sb;
                    break;
                case SkinTypes.BG:
                    PlayerPrefs.SetInt(KeyCurrentSkinBg, sb.SkinIndex);
                    sBgSkinButton.Refresh();
                    sBgSkinButton = sb;
                    break;
                case SkinTypes.Frame:
                    PlayerPrefs.SetInt(KeyCurrentSkinFrame, sb.SkinIndex);
                    sFrameSkinButton.Refresh();
                    sFrameSkinButton = sb;
                    break;
                default:
                    print("Unknown skin type = " + sb.skinType);
                    break;
            }
            sb.ChangeUnlockStatus(ssAlreadyUnlocked);
        } else {
            skinInfo.Show(sb.GetComponent<Image>().sprite, sb.skinType, sb.SkinIndex);
        }
    }
    #region STATIC METHODS
    /// <summary>
    /// Writes a skin's status under its type prefix plus index, so Ball index 4 goes to SkinBall4;
    /// the default status is 1, just unlocked, and an unknown type writes nothing.
    /// </summary>
    public static void UnlockSkin (SkinTypes skinType, int skinIndex, int unlockStatus = ssJustUnlocked) {
        switch (skinType) {
            case SkinTypes.Ball:
                PlayerPrefs.SetInt(KeySkinBall + skinIndex, unlockStatus);
                break;
            case SkinTypes.BG:
                PlayerPrefs.SetInt(KeySkinBg + skinIndex, unlockStatus);
                break;
            case SkinTypes.Frame:
                PlayerPrefs.SetInt(KeySkinFrame + skinIndex, unlockStatus);
                break;
        }
    }

    /// <summary>
    /// True when the stored status equals the given one, with unset keys reading as 0 (locked);
    /// index 0 always returns false, so the base skin never shows as just unlocked or new.
    /// </summary>
    public static bool CheckSkinStatus(SkinTypes skinType, int skinIndex, int status) {
        if (skinIndex == 0) {
            return false; // base is from beginning
        } else {
            switch (skinType) {
                case SkinTypes.Ball:
                    return PlayerPrefs.GetInt(KeySkinBall + skinIndex, ssLocked) == status;
                case SkinTypes.BG:
                    return PlayerPrefs.GetInt(KeySkinBg + skinIndex, ssLocked) == status;
                case SkinTypes.Frame:
                    return PlayerPrefs.GetInt(KeySkinFrame + skinIndex, ssLocked) == status;
                default:
                    return false;
            }
        }
    }

    public static bool IsSkinJustUnlocked(SkinTypes skinType, int skinIndex) {
        return CheckSkinStatus(skinType, skinIndex, ssJustUnlocked);
    }

    public static bool IsSkinNew(SkinTypes skinType, int skinIndex) {
        return CheckSkinStatus(skinType, skinIndex, ssNewUnlocked);
    }

    /// <summary>
    /// Any stored status above 0 counts as unlocked, and index 0 is unlocked without a stored key.
    /// </summary>
    public static bool IsSkinUnlocked(SkinTypes skinType, int skinIndex) {
        if (skinIndex == 0) {
            return true;// base is always unlocked
        } else {
            switch (skinType) {
                case SkinTypes.Ball:
                    return PlayerPrefs.GetInt(KeySkinBall + skinIndex, ssLocked) > ssLocked;
                case SkinTypes.BG:
                    return PlayerPrefs.GetInt(KeySkinBg + skinIndex, ssLocked) > ssLocked;
                case SkinTypes.Frame:
                    return PlayerPrefs.GetInt(KeySkinFrame + skinIndex, ssLocked) > ssLocked;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Index 0 counts as selected when nothing is stored yet, since the current-skin getters
    /// default to 0.
    /// </summary>
    public static bool IsSkinSelected(SkinTypes skinType, int skinIndex) {
        switch (skinType) {
            case SkinTypes.Ball:
                return CurrentSkinBallIndex() == skinIndex;
            case SkinTypes.BG:
                return CurrentSkinBgIndex() == skinIndex;
            case SkinTypes.Frame:
                return CurrentSkinFrameIndex() == skinIndex;
            default:
                return false;
        }
    }

    public static int CurrentSkinBallIndex() {
        return PlayerPrefs.GetInt(KeyCurrentSkinBall, 0);
    }

    public static int CurrentSkinBgIndex() {
        return PlayerPrefs.GetInt(KeyCurrentSkinBg, 0);
    }

    public static int CurrentSkinFrameIndex() {
        return PlayerPrefs.GetInt(KeyCurrentSkinFrame, 0);
    }

    /// <summary>
    /// Writes status 3 for indices 0 through 14 of each type; higher indices are left as they are.
    /// </summary>
    public static void UnlockAllSkins() {
        for (int i = 0; i < 15; i++) {
            PlayerPrefs.SetInt(KeySkinBall + i, ssAlreadyUnlocked);
        }
        for (int i = 0; i < 15; i++) {
            PlayerPrefs.SetInt(KeySkinBg + i, ssAlreadyUnlocked);
        }
        for (int i = 0; i < 15; i++) {
            PlayerPrefs.SetInt(KeySkinFrame + i, ssAlreadyUnlocked);
        }
    }
    #endregion
}
