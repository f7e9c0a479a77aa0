/*
 * Shows whether the skin shop has new progress each time this button is enabled, by toggling its
 * first child as a notification dot and picking one of two sprites. When there is progress on the
 * home screen, it also asks the shop to show the next skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopButton : MonoBehaviour {

    public SkinShop skinShop;
    public Sprite sprite1;
    public Sprite sprite2;

    public bool onHome;         // 只在主界面自动展现小球

    private GameObject notifyPellet;

    private void Awake() {
        // Awake runs before OnEnable, so the dot is found before the first check uses it.
        notifyPellet = transform.GetChild(0).gameObject;
    }

    private void OnEnable() {

        if (skinShop.RefreshSkinProgress()) {
            notifyPellet.SetActive(true);
            GetComponent<Image> ().sprite = sprite2;

            if (onHome) {
                skinShop.ShowNextUnockedSkin();
            }
        }
        else {
            notifyPellet.SetActive(false);
            GetComponent<Image> ().sprite = sprite1;
        }
    }

}
