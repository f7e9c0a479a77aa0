/*
 * Counts gameplay events. Each event method bumps a per-round field where one exists and updates a
 * PlayerPrefs total. Every method reads ballManager.levelProgress.challengeInfo, so ballManager
 * must be assigned before any call.
 */
using UnityEngine;

/// <summary>
/// Per-round counts live in fields. Lifetime totals go to PlayerPrefs only when ChLevelType is
/// Endless, so challenges never change them.
/// </summary>
public class DataCounter : MonoBehaviour {
	public int explodeBombCount;
	public int destroyBallCount;
	public int comboCount;
	public int shootCount;
	public int explodeTimeCount;

	public BallManager ballManager;
	// Use this for initialization
	void Start () {
		// Per-round counters restart at 0 whenever the component starts.
		explodeBombCount = 0;
		destroyBallCount = 0;
		comboCount =  0;
		shootCount = 0;
		explodeTimeCount = 0;

	}

	/// <summary>
	/// Overwrites the stored total with the argument instead of adding to it.
	/// </summary>
	public void TotalScore(int totalScore) {
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalScore, totalScore);
		}
	}

	/// <summary>
	/// Overwrites, so the key keeps the most recently passed value, not the largest one.
	/// </summary>
	public void SequenceCombo(int boomNumber) {
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.SequenceComboNumber, boomNumber);
		}
	}
	
	/// <summary>
	/// Play and Revive have no per-round field and only change the stored totals.
	/// </summary>
	public void Play() {
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalPlay, PlayerPrefs.GetInt(Constants.TotalPlay, 0) + 1);
		}
	}
	
	public void Revive() {
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalRevive, PlayerPrefs.GetInt(Constants.TotalRevive, 0) + 1);
		}
	}
	
	public void ExplodeBomb() {
		explodeBombCount++;
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalExplodeBomb, PlayerPrefs.GetInt(Constants.TotalExplodeBomb, 0) + 1);
		}
	}

	/// <summary>
	/// Adds ballCount as given, so a zero or negative count changes both totals by that amount.
	/// </summary>
	public void DestroyBall(int ballCount) {
		destroyBallCount = destroyBallCount + ballCount;
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalDestroyedBall, PlayerPrefs.GetInt(Constants.TotalDestroyedBall, 0) + ballCount);
		}
	}
	
	public void Combo() {
		comboCount++;
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalCombo, PlayerPrefs.GetInt(Constants.TotalCombo, 0) + 1);
		}
	}
	
	public void Shoot() {
		shootCount++;
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalShoot, PlayerPrefs.GetInt(Constants.TotalShoot, 0) + 1);
		}
	}
	
	public void ExplodeTime() {
		explodeTimeCount++;
		if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
			PlayerPrefs.SetInt(Constants.TotalTime, PlayerPrefs.GetInt(Constants.TotalTime, 0) + 1);
		}
	}

	/// <summary>
	/// The getter reads the stored count in every mode.
	/// </summary>
	public int LevelPassed {
		get {
			return PlayerPrefs.GetInt(Constants.TotalPassedLevel, 0);
		} set {
			if(ballManager.levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {
				PlayerPrefs.SetInt(Constants.TotalPassedLevel, PlayerPrefs.GetInt(Constants.TotalPassedLevel, 0) + 1);
			}
		}
	}
}
