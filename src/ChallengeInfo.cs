/*
 * Describes one challenge: its number, a goal type compared with LevelType values, a target amount
 * and a road number. It also builds the goal sentence shown for that challenge.
 */
using UnityEngine;

public class ChallengeInfo
{

    /// <summary>
    /// The values are stored exactly as passed, with no range checks; levelType stays a raw int.
    /// </summary>
    public ChallengeInfo(int challengeNumber, int levelType, int challengeAmount, int roadNumber)
    {
        ChallengeNumber = challengeNumber;
        ChLevelType = levelType;
        ChallengeAmount = challengeAmount;
        RoadNumber = roadNumber;
    }

    public int ChallengeNumber { get; set; }
    public int ChallengeAmount { get; set; }
    public int ChLevelType { get; set; } // 챌린지 타입. 1 공 제거, 2 점수, 3 폭탄, 4 시간, 5 발사, 6 콤보

    public int RoadNumber { get; set; }

    /// <summary>
    /// ChallengeAmount fills the localized format string. Types outside LimitedBall to Combo return
    /// fixed text that is not localized.
    /// </summary>
    public string ChallengeText
    {
        get
        {
            // Each branch fetches a format string by key and passes ChallengeAmount as the only
            // format argument, so a Score challenge with amount 500 shows 500.
            if (ChLevelType == LevelType.LimitedBall)
            {
                return string.Format(Localization.GetString(Constants.TotalDestroyedBall), ChallengeAmount);
            }
            else if (ChLevelType == LevelType.Score)
            {
                return string.Format(Localization.GetString(Constants.TotalScore), ChallengeAmount);
            }
            else if (ChLevelType == LevelType.DestroyBomb)
            {
                return string.Format(Localization.GetString(Constants.TotalExplodeBomb), ChallengeAmount);
            }
            else if (ChLevelType == LevelType.DestroyTime)
            {
                return string.Format(Localization.GetString(Constants.TotalTime), ChallengeAmount);
            }
            else if (ChLevelType == LevelType.ShootBullet)
            {
                return string.Format(Localization.GetString(Constants.TotalShoot), ChallengeAmount);
            }
            else if (ChLevelType == LevelType.Combo)
            {
                return string.Format(Localization.GetString(Constants.TotalCombo), ChallengeAmount);
            }


            return "Unknown Challenge ";
        }
    }
}
