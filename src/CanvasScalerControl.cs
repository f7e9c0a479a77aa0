/*
 * On long screens, sets this object's CanvasScaler to scale by width alone, during Awake.
 */
using UnityEngine;

public class CanvasScalerControl : MonoBehaviour
{

    private void Awake()
    {
        if (CameraSizeControl.IsLongScreen())
        {
            GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0;
        }
    }
}
