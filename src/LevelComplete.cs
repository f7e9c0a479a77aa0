/*
 * Fills the level-complete panel, and StartChangeMap advances to the next map. SetUp must run
 * first, because it stores the level progress, challenge manager and bonus that StartChangeMap
 * reads. In Endless mode the bonus is added to the score and the skin, road and camera level up.
 * In other modes an interstitial ad is queued and the challenge is ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

	public Text levelText;
	public Text completeText;
	public Text bonusScore;
	public Text bonusScoreText;

	ChallengeManager challengeManager;

	SkinManager skinManager;
	RoadManager roadManager;
	LevelProgress levelProgress;
	int mBonusScore;
	void Awake() {
		skinManager = GameObject.Find("SkinManager").GetComponent<SkinManager>();
		roadManager = GameObject.Find("RoadManager").GetComponent<RoadManager>();
	}

	// Use this for initialization
	void Start () {
		completeText.text = Localization.GetString(Localization.Completed);
	}
	
	public void SetUp(int completedLevelNumber, int bonusScore, LevelProgress levelProgress, ChallengeManager challengeManager) {
		this.levelProgress = levelProgress;
		this.challengeManager = challengeManager;

		if(levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {		
			mBonusScore = bonusScore;

			// Shows the stored passed-level count itself, with nothing added.
			levelText.text = Localization.GetString(Localization.Level) + " " + levelProgress.ballManager.dataCounter.LevelPassed;
			if(bonusScore > 0) {
				this.bonusScore.text = "+" + bonusScore;
				bonusScoreText.text = Localization.GetString(Localization.BonusScore);
			} else {
				// The label is hidden for a zero or negative bonus, but mBonusScore still holds
				// that value and StartChangeMap adds it.
				this.bonusScore.gameObject.SetActive(false);
			}
		} else {
			levelText.text = Localization.GetString(Localization.Challenge) + " " + levelProgress.challengeInfo.ChallengeNumber;
			this.bonusScore.gameObject.SetActive(false);
		}


	}

	public void StartChangeMap() {
		if(levelProgress.challengeInfo.ChLevelType == LevelType.Endless) {

			GameManager.Instance.ScoreMngr.AddScore(mBonusScore);

			skinManager.LevelUp();

			roadManager.LevelUp();

			Camera.main.GetComponent<CameraSizeControl>().LevelUp();
		
		} else {
			AdsManager.Instance.StartShowInterstitialDelayed();
			challengeManager.ChallengeOver(levelProgress.challengeInfo);
		}
	}
}
