/*
 * Keeps the current round's score and level score in memory, and the accumulated points and best
 * score in PlayerPrefs. Every score change goes through the Score setter, which redraws scoreText.
 * AddLevelScore also refreshes levelProgress before adding to the score. StorePoints and
 * SetBestScore fold the round's score into the stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public const string PrefsBestScore = "BestScore", PrefsPoints = "Points";

    public Text scoreText;
    public LevelProgress levelProgress;

    private int score = 0, levelScore = 0;
    private bool isNewBest = false;

    public void SetPoints(int value) {
        PlayerPrefs.SetInt(PrefsPoints, value);
    }

    public void StorePoints() {
        // Adds the whole current score to the stored total, e.g. 50 stored plus 30 scored gives
        // 80; a second call adds the 30 again.
        PlayerPrefs.SetInt(PrefsPoints, GetPoints() + score);
    }

    public int GetPoints() {
        return PlayerPrefs.GetInt(PrefsPoints, 0);
    }

    public bool IsNewBest {
        get { return isNewBest; }
    }

    public void SetBestScore() {
        // Strictly greater, so tying the best leaves isNewBest false; once set, nothing here
        // clears it.
        if (score > PlayerPrefs.GetInt(PrefsBestScore, 0)) {
            isNewBest = true;
            PlayerPrefs.SetInt(PrefsBestScore, score);
        }
    }

    public int GetBestScore() {
        return PlayerPrefs.GetInt(PrefsBestScore, 0);
    }

    public int LevelScore {
        get {
            return levelScore;
        }

        set {
            levelScore = value;
        }
    }

    public void AddLevelScore(int addingScore) {
        LevelScore += addingScore;
        levelProgress.RefreshProgress();
        AddScore(addingScore);
    }

    public void AddScore(int addingScore) {
        Score += addingScore;
    }

    public int Score {
        get {
            return score;
        }

        set {
            score = value;
            RefreshScoreText();
        }
    }

    private void RefreshScoreText() {
        scoreText.text = score.ToString();
    }
}
