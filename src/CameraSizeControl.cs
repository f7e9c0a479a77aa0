/*
 * Fits the orthographic camera to tall screens and, when a level is cleared, scrolls the camera
 * forward by a fixed distance. After the scroll it resets the bonus and starts the chain's opening
 * move again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraSizeControl : MonoBehaviour
{
    public BonusProgress bonusProgress;
    BallManager ballManager;

    public const float LevelDistance = 10f;

    public float nextZ;

    private void Awake()
    {
        if (IsLongScreen())
        {
            // Keep the visible width fixed on tall screens
            float halfWidth = 2.925f;
            // Orthographic size is half the visible height, so keeping the half width at 2.925
            // sets the height from the aspect ratio. For example, 1080×2340 gives 2.925 / 1080 ×
            // 2340 = 6.3375.
            float halfHeight = halfWidth / Screen.width * Screen.height;
            Camera.main.orthographicSize = halfHeight;
        }


        ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();

        nextZ = 10.9f;
    }

    public static bool IsLongScreen()
    {
        // For example, 1080×2340 (ratio 2.17) counts as long, but 1080×1920 (ratio 1.78) does not.
        return (float)Screen.height / Screen.width > 1.8f;
    }

    public void LevelUp()
    {
        StartCoroutine(MoveUp());
    }

    public IEnumerator MoveUp()
    {
        nextZ = Camera.main.transform.position.z + LevelDistance;

        // The camera moves 0.5 every 0.016 seconds, so 10 units takes 20 steps; the line after the
        // loop snaps it exactly to nextZ.
        while (nextZ > Camera.main.transform.position.z)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + 0.5f);
            yield return new WaitForSeconds(0.016f);
        }

        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, nextZ);

        // This runs only after the camera has reached its new position.
        bonusProgress.Reset();
        StartCoroutine(ballManager.FirstMove());
    }
}
