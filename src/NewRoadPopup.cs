using UnityEngine;
using UnityEngine.UI;

public class NewRoadPopup : MonoBehaviour
{
    public Sprite[] roadsSprites;
    public Image roadImage;
    public static int newRoadIndex = 0; //index of the new road to display

    void OnEnable()
    {
        // newRoadIndex must be set before this object is enabled, because the sprite is chosen
        // only here.
        roadImage.sprite = roadsSprites[newRoadIndex];
    }

    //Button OK is clicked
    public void OnClickOkButton()
    {
        gameObject.SetActive(false);
    }
}
