/*
 * Holds the PlayerPrefs key names shared across the game, and on Start updates a streak of
 * consecutive play days from the stored last play day. ComeBackTomorrow and MaxSeveralPlayDays
 * hold the same key string, so both name one stored value.
 */
using UnityEngine;
using System;

public class Constants : MonoBehaviour {
	public static string TotalCombo = "TotalCombo";
	public static string TotalExplodeBomb = "TotalExplodeBomb";
	public static string TotalTime = "TotalTime";
	public static string TotalLevelComplete = "TotalLevelComplete1";
	public static string TotalPassedLevel = "TotalPassedLevel";
	public static string CompletedLevelsInRow = "CompletedLevelsInRow";
	public static string TotalRevive = "TotalRevive";
	public static string TotalClearAllBalls = "TotalClearAllBalls";
	public static string RemoveAds = "RemoveAds";
	public static string TotalScore = "TotalScore";
	public static string TotalShoot = "TotalShoot1";
	public static string TotalDestroyedBall = "TotalDestroyedBall";
	public static string TotalPlay = "TotalPlay";
	public static string ComeBackTomorrow = "MaxSeveralPlayDays";
	static string LastPlayDay = "LastPlayDay";
	public static string MaxSeveralPlayDays = "MaxSeveralPlayDays";
	static string CurrentSeveralPlayDays = "CurrentSeveralPlayDays";
	public static string SequenceComboNumber = "SequenceComboNumber";
	// Use this for initialization
	void Start () {
		// Counts whole days since DateTime's default date (year 1), so consecutive calendar days
		// differ by exactly 1. A stored value one less than today therefore means the last play
		// was yesterday.
		double today = (DateTime.Today - new DateTime()).TotalDays;
		// A last play exactly yesterday extends the run and may raise the maximum, and one today
		// keeps it. Otherwise the current run resets to 0.
		if(PlayerPrefs.GetInt(LastPlayDay, 0) == today - 1) {
			PlayerPrefs.SetInt(CurrentSeveralPlayDays, PlayerPrefs.GetInt(CurrentSeveralPlayDays, 0) + 1);
			// The maximum only rises when the just-incremented current run is higher than it.
			if(PlayerPrefs.GetInt(CurrentSeveralPlayDays, 0) > PlayerPrefs.GetInt(MaxSeveralPlayDays, 0)) {
				PlayerPrefs.SetInt(MaxSeveralPlayDays, PlayerPrefs.GetInt(CurrentSeveralPlayDays, 0));
			}
		} else if(PlayerPrefs.GetInt(LastPlayDay, 0) != today) {
			PlayerPrefs.SetInt(CurrentSeveralPlayDays, 0);
		}
		// Written on every Start. A second launch on the same day then matches neither reset
		// condition and leaves the run unchanged.
		PlayerPrefs.SetInt(LastPlayDay, (int)today);
	}
}
