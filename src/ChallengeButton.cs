/*
 * Shows one challenge button: SetUp caches the three child objects and reads the number from the
 * object's name, and Refresh then picks a mark from ChallengeManager, so SetUp must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeButton : MonoBehaviour
{
    Text numberText;
    GameObject newMark;
    GameObject checkMark;

    int challengeNumber;
    public int ChallengeNumber
    {
        get { return challengeNumber; }
        set { challengeNumber = value; }
    }
    public void SetUp()
    {
        numberText = transform.GetChild(0).GetComponent<Text>();
        newMark = transform.GetChild(1).gameObject;
        checkMark = transform.GetChild(2).gameObject;

        // Drops the first nine name characters, so "Challenge12" gives 12; a non-numeric rest
        // makes int.Parse throw.
        ChallengeNumber = int.Parse(gameObject.name.Substring(9, gameObject.name.Length - 9));
        numberText.text = ChallengeNumber.ToString();
    }

    public void Refresh()
    {
        newMark.SetActive(false);
        checkMark.SetActive(false);

        // New takes precedence: a new challenge never shows the check mark.
        if (IsNew()) newMark.SetActive(true);
        else if (IsCompleted()) checkMark.SetActive(true);
    }

    public bool IsNew()
    {
        return ChallengeManager.IsChallengeNew(ChallengeNumber);
    }

    public bool IsCompleted()
    {
        return ChallengeManager.IsChallengeCompleted(ChallengeNumber);
    }
}
