/*
 * Shows the lifetime score as progress through levels that cost 1000, 3000, 5000, 7000 and 9000
 * points, then 10000 each. RefreshProgress animates the bar from the total before this round up to
 * the stored total. It calls DrawIndicator at each step and opens a popup whenever the level
 * changes, then reveals the restart text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ContinuesLevelProgress : MonoBehaviour {
	public RectTransform progressBarIndicator;
	public Text levelNumberText;
	public GameObject levelNumberTextExt;

	private int levelNumber = 1;

	public BallManager ballManager;

	public  Text beginNumberText;
	public  Text nextNumberText;
	public  Text restartText;

	private const float maxWidth = 440;

	public ScoreManager scoreManager;
	/// <summary>
	/// Enabling this component deactivates its parent object.
	/// </summary>
	void OnEnable() {
		transform.parent.gameObject.SetActive(false);
	}

	IEnumerator RefreshProgress() {
	

		// Treats the stored total as already including this round's score, so subtracting the
		// round's score gives the starting point.
		int beginScore = PlayerPrefs.GetInt(Constants.TotalScore, 0) - scoreManager.Score;
		int tmpLevelNumber = DrawIndicator(beginScore);
		int firstLevelNumber = tmpLevelNumber;
		// Each step adds min(level, 5) × 10 points. Starting at level 2 steps by 20, and any level
		// from 5 up steps by 50. A round score of 0 skips the loop.
		tmpLevelNumber = tmpLevelNumber > 5 ? 5 : tmpLevelNumber;

		yield return new WaitForSeconds(0.6f);

		int tmpCurrentLevelNumber;
		for(int i = 0; i < scoreManager.Score; i = i + tmpLevelNumber * 10) {
			yield return new WaitForSeconds(0.02f);

			tmpCurrentLevelNumber = DrawIndicator(beginScore + i);

			if(firstLevelNumber != tmpCurrentLevelNumber) {
				firstLevelNumber = tmpCurrentLevelNumber;
				GameManager.Instance.PanelMngr.ShowNewRoadPopup(firstLevelNumber);
			}
		}
		// Steps can overshoot or fall short of the exact total, so one last draw lands on the true
		// final score.
		tmpCurrentLevelNumber = DrawIndicator(beginScore + scoreManager.Score);

		if(firstLevelNumber != tmpCurrentLevelNumber) {
			firstLevelNumber = tmpCurrentLevelNumber;
			GameManager.Instance.PanelMngr.ShowNewRoadPopup(firstLevelNumber);
		}

		restartText.gameObject.SetActive(true);
	}

	public int DrawIndicator(int score = -1) {
		if(score == -1) {
			score = PlayerPrefs.GetInt(Constants.TotalScore, 0);
		}

		// Beyond 25000 total points no branch sets max, so it stays 10000.
		float max = 10000;
		if(score <= 1000) {
			max = 1000;
			levelNumber = 1;
		} else {
			score = score - 1000;


			if(score <= 3000) {
				max = 3000;
				levelNumber = 2;
			} else {
				score = score - 3000;


				if(score <= 5000) {
					max = 5000;
					levelNumber = 3;
				} else {
					score = score - 5000;
					
					
					if(score <= 7000) {
						max = 7000;
						levelNumber = 4;
					} else {
						score = score - 7000;
						
						
						if(score <= 9000) {
							max = 9000;
							levelNumber = 5;
						} else {
							score = score - 9000;
							
							
							levelNumber = 6;
						}
					}
				}
			}
		}

		// Adds the number of whole max-sized spans left over. Exactly 1000 points gives level 1 +
		// 1 = 2 with the bar at its left edge. 5000 points leaves 1000 of max 5000, which gives
		// level 3.
		levelNumber = levelNumber + score / (int)max;

		levelNumberText.text = Localization.GetString(Localization.Level) + " " + levelNumber;
		// Maps the remainder onto a 440-wide bar centered at 0, from -220 to 220. For 1000 of 5000
		// the position is 0.2 × 440 − 220 = −132.
		progressBarIndicator.anchoredPosition = new Vector2(score % max / max * maxWidth - 220, progressBarIndicator.anchoredPosition.y);
		
		beginNumberText.text = levelNumber.ToString();
		nextNumberText.text = "" + (levelNumber + 1);

		return levelNumber;
	}
}
