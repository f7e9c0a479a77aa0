/*
 * Shows how many bonus shots remain next to the bullet manager, starting at 15 per level number,
 * dropping by one per Shooted call and worth 10 points each.
 */
using UnityEngine;

public class BonusProgress : MonoBehaviour
{
    public LevelProgress levelProgress;
    public GameObject bulletManager;
    private float currentBall;
    public TextMesh textMesh;
    // Use this for initialization
    void Start()
    {
        Reset();
        Invoke("ChangePosition", 0.1f);
    }

    void ChangePosition()
    {
        transform.position = bulletManager.transform.position;
    }

    public void Reset()
    {
        transform.position = bulletManager.transform.position;
        currentBall = 15 * levelProgress.currentLevelNumber;
        Refresh();
    }

    public int GetBonusScore()
    {
        // Level 3 starts at 45, worth 450 points if none are shot.
        return (int)(currentBall * 10f);
    }

    public void Shooted()
    {
        if (currentBall > 0)
        {
            currentBall -= 1;
            Refresh();
        }
    }

    private void Refresh()
    {
        if (currentBall > 0)
        {
            // The text is emptied at 0, and Shooted never takes the count below 0.
            textMesh.text = "x" + currentBall;
        }
        else
        {
            textMesh.text = string.Empty;
        }
    }
}
