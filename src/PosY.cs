/*
 * Each time this object is enabled and CameraSizeControl.IsLongScreen() is true, sets its anchored
 * Y to y and keeps X.
 */
using UnityEngine;

public class PosY : MonoBehaviour
{
    public float y = 0;

    void OnEnable()
    {
        if (CameraSizeControl.IsLongScreen())
        {
            Vector2 pos = GetComponent<RectTransform>().anchoredPosition;
            pos.y = y;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }

}
