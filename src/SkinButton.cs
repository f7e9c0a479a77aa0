/*
 * Shop button for one skin: its index comes from the GameObject name, and its lock, new and check
 * marks mirror what SkinShop reports for skinType and that index. Setup must run before Refresh or
 * ChangeUnlockStatus, since it finds the marks and sets SkinIndex.
 */
using UnityEngine;

public class SkinButton : MonoBehaviour {

    public SkinShop.SkinTypes skinType;

    private GameObject lockMark, newMark, checkMark;

    public int SkinIndex {
        get;
        set;
    }

    public void Setup() {
        lockMark = transform.GetChild(0).gameObject;
        newMark = transform.GetChild(1).gameObject;
        checkMark = transform.GetChild(2).gameObject;
        // Drops the first four characters of the name and parses the rest, e.g. four letters
        // followed by 12 gives 12; a remainder that is not a number throws FormatException.
        SkinIndex = int.Parse(name.Substring(4, name.Length - 4));
    }

    public bool Refresh() {
        // Cleared first, so the new mark shows only on an unlocked skin that is new or just
        // unlocked.
        newMark.SetActive(false);
        if (IsUnlocked()) {
            lockMark.SetActive(false);
            if (IsNew() || IsJustUnlocked()) {
                newMark.SetActive(true);
            }
        } 
        else {
            lockMark.SetActive(true);
        }

        if (IsSelected()) {
            checkMark.SetActive(true);
        } 
        else {
            checkMark.SetActive(false);
        }
        return checkMark.activeSelf;
    }

    public void UnlockSkin() {
        SkinShop.UnlockSkin(skinType, SkinIndex, 1);
    }

    public void ChangeUnlockStatus(int newStatus) {
        SkinShop.UnlockSkin(skinType, SkinIndex, newStatus);
        Refresh();
    }

    public bool IsJustUnlocked() {
        return SkinShop.IsSkinJustUnlocked(skinType, SkinIndex);
    }

    public bool IsNew() {
        return SkinShop.IsSkinNew(skinType, SkinIndex);
    }

    public bool IsUnlocked() {
        return SkinShop.IsSkinUnlocked(skinType, SkinIndex);
    }

    public bool IsSelected() {
        return SkinShop.IsSkinSelected(skinType, SkinIndex);
    }
}
