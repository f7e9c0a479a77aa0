/*
 * Fills the game-over screen each time it is enabled with this round's score, then either a
 * new-best label or the best score, and the level number. It shows the restart button after one
 * second, and the button calls GameManager.Restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour {
	public Text scoreText;
	public Text bestScoreText;
	public Text levelNumberText;

	public GameObject restartButton;

	public LevelProgress levelProgress;

	void OnEnable () {
		scoreText.text = "" + GameManager.Instance.ScoreMngr.Score;

		if(GameManager.Instance.ScoreMngr.IsNewBest) {
			bestScoreText.text = Localization.GetString(Localization.NewBest);
			bestScoreText.color = new Color32(253, 200, 68, 255);
		} else {
			bestScoreText.text =  Localization.GetString(Localization.Best) + " " + GameManager.Instance.ScoreMngr.GetBestScore();
		}

		// Shows one more than the stored passed-level count.
		levelNumberText.text = Localization.GetString(Localization.Level) + " " + (levelProgress.ballManager.dataCounter.LevelPassed + 1);

		Invoke("ShowRestartButton", 1f);
	}

	void ShowRestartButton() {
		restartButton.SetActive(true);
	}

	public void OnClickRestartButton() {
		GameManager.Instance.Restart();
	}
}
