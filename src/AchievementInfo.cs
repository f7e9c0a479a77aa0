using UnityEngine;

public class AInfo
{
    /// <summary>
    /// AKey doubles as the PlayerPrefs key for stored progress and as the localization key for the
    /// text.
    /// </summary>
    public AInfo(int aNumber, string aKey, bool hasProgress = true)
    {
        ANumber = aNumber;
        AKey = aKey;
        HasProgress = hasProgress;
    }

    public string AText { get { return Localization.GetString(AKey); } }
    public int ANumber { get; set; }
    public string AKey { get; set; }
    public bool HasProgress { get; set; }

    public int GetCurrentANumber()
    {
        return PlayerPrefs.GetInt(AKey, 0);
    }

    /// <summary>
    /// A stored value of 0 counts as done when ANumber is 0 or less; overshooting still counts as
    /// completed.
    /// </summary>
    public bool IsACompleted()
    {
        return GetCurrentANumber() >= ANumber;
    }
}
