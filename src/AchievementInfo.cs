using UnityEngine;

public class AchievementInfo
{
    /// <summary>
    /// AchievementKey doubles as the PlayerPrefs key for stored progress and as the localization
    /// key for the text.
    /// </summary>
    public AchievementInfo(int achievementNumber, string achievementKey, bool hasProgress = true)
    {
        AchievementNumber = achievementNumber;
        AchievementKey = achievementKey;
        HasProgress = hasProgress;
    }

    public string AchievementText { get { return Localization.GetString(AchievementKey); } }
    public int AchievementNumber { get; set; }
    public string AchievementKey { get; set; }
    public bool HasProgress { get; set; }

    public int GetCurrentAchievementNumber()
    {
        return PlayerPrefs.GetInt(AchievementKey, 0);
    }

    /// <summary>
    /// A stored value of 0 counts as done when AchievementNumber is 0 or less; overshooting still
    /// counts as completed.
    /// </summary>
    public bool IsAchievementCompleted()
    {
        return GetCurrentAchievementNumber() >= AchievementNumber;
    }
}
