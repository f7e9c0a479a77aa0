/*
 * Wraps the Unity Social API for sign-in, score reporting and the leaderboard view, and shares a
 * screenshot with text. A successful sign-in is remembered in PlayerPrefs, so the parameterless
 * AuthenticateGameServices signs in again only for users who succeeded before. Sharing runs as a
 * coroutine that captures the screen, waits for the file and passes its path to AndroidBridge.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
    const string ScreenshotFileName = "BallShoot.png";
    const string AuthenticatedKey = "authenticated";
    const string StoreUrl = "https://play.google.com/store/apps/details?id=com.velrania.ballshoot";
    const string LeaderboardId = "";

    public void AuthenticateGameServices()
    {
        if (PlayerPrefs.GetInt(AuthenticatedKey, 0) == 1) {
            AuthenticateGameServices(success => {});
        }
    }

    /// <summary>
    /// The callback runs only on success; a failed sign-in stores nothing and never calls back.
    /// </summary>
    public void AuthenticateGameServices(System.Action<bool> callback)
    {
        Social.localUser.Authenticate(success => {
            if (success) {
                PlayerPrefs.SetInt(AuthenticatedKey, 1);
                callback(success);
            }
        });
    }

    /// <summary>
    /// The callback is optional and receives the API's success result; a failure is only logged.
    /// </summary>
    public void ReportScore(int bestScore, System.Action<bool> callback = null)
    {
        Social.ReportScore(bestScore, string.Empty, success =>
        {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            if (callback != null) { callback(success); }
        });
    }

    public void ShowLeaderboard()
    {
        // The leaderboard opens only after a successful sign-in, because the callback is skipped
        // on failure.
        AuthenticateGameServices(success => Social.ShowLeaderboardUI());
    }

    public void Share()
    {
        StartCoroutine(ShareImageAndText());
    }

    System.Collections.IEnumerator ShareImageAndText()
    {
        string screentshotPath = Path.Combine(Application.persistentDataPath, ScreenshotFileName);

        // Remove screenshot in case it already exists
        if (File.Exists(screentshotPath)) {
            // Deleting the old file first means the wait loop below ends only once the new capture
            // exists.
            File.Delete(screentshotPath);
        }

        // Take screenshot
        ScreenCapture.CaptureScreenshot(ScreenshotFileName);

        // Wait for screenshot
        float startTime = Time.time;
        // Checks once per frame and gives up without sharing after 5 seconds of Time.time.
        while (!File.Exists(screentshotPath)) {
            // 5 sec time-out
            if (Time.time - startTime > 5) {
                yield break;
            }
            yield return null;
        }

        // Share
        string shareSubject = "Beat my score! #BallShoot";
        string shareText = "Beat my score! #BallShoot " + StoreUrl;

        AndroidBridge.ShowSocialSharing(
            shareSubject,
            shareText,
            screentshotPath
        );
    }
}
