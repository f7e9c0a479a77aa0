/*
 * The play button resumes the game through GameManager, then hides this popup.
 */
using UnityEngine;

public class PausePopup : MonoBehaviour
{
    public void OnClickPlay()
    {
        GameManager.Instance.Unpause();
        gameObject.SetActive(false);
    }
}
