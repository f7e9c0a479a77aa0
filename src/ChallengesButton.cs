/*
 * Lights a notification dot, its first child, while any challenge is still new; Unity runs Awake,
 * which sets up the list buttons, before the first OnEnable.
 */
using UnityEngine;

public class ChallengesButton : MonoBehaviour
{
    public ChallengeManager challengeManager;
    GameObject notifyPellet;

    private void Awake()
    {
        notifyPellet = transform.GetChild(0).gameObject;
        challengeManager.SetupChallengeButtons();
    }

    private void OnEnable()
    {
        if (challengeManager.HasNewChallenge())
        {
            notifyPellet.SetActive(true);
        }
        else
        {
            notifyPellet.SetActive(false);
        }
    }
}
