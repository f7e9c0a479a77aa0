/*
 * Counts combos up to five, shows the count as "x" plus the number, and when the count is full
 * drops one power-up onto a random chain ball. UpdateComboProgress raises the count. CheckFull,
 * which is called separately, spends a full count: it picks a target, spawns a power-up at the
 * time-bomb marker's x and z, and marks the target with a bomb or a time flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBar : MonoBehaviour
{
    const int MaxComboCount = 5;

    public GameObject[] powerUps;
    public BallManager ballManager;
    public TextMesh comboNumberEndlessText;
    public GameObject comboBarTimeBomb;
    int count;




    private void Start()
    {
        // Removes the SpriteMask, hides every child, then shows only the combo text and the bomb
        // marker again.
        Destroy(GetComponent<SpriteMask>());

        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }
        comboNumberEndlessText.gameObject.SetActive(true);
        comboBarTimeBomb.SetActive(true);

        // Sorting order -1 draws the text behind renderers at order 0 in the same sorting layer.
        comboNumberEndlessText.GetComponent<Renderer>().sortingOrder = -1;
        comboNumberEndlessText.text = "x0";
    }

    public void UpdateComboProgress()
    {
        count++;
        // The count stays at 5 however many further combos arrive.
        count = Mathf.Min(count, MaxComboCount);
        Refresh();
    }

    public void CheckFull()
    {
        if (count >= MaxComboCount)
        {
            // Tries up to five times to find a free target. The first success spawns one power-up
            // and resets the count; if every try fails, the count stays full for the next call.
            for (int i = 0; i < MaxComboCount; i++)
            {
                BallController target = GetTargetBall();
                if (target)
                {
                    int randomPowerUp;
                    // && binds tighter than ||, so index 0 is chosen when moveSpeed is 3, or when
                    // there are fewer than 40 balls and moveSpeed is below 6. For example, 30
                    // balls at speed 5 gives index 0, while 50 balls at speed 5 gives a random
                    // pick.
                    if (ballManager.moveSpeed == 3 || ballManager.balls.Count < 40 && ballManager.moveSpeed < 6)
                    {
                        randomPowerUp = 0;
                    }
                    else
                    {
                        randomPowerUp = Random.Range(0, powerUps.Length);
                    }

                    GameObject go = Instantiate(powerUps[randomPowerUp]);
                    go.transform.position = new Vector3(comboBarTimeBomb.transform.position.x, go.transform.position.y, comboBarTimeBomb.transform.position.z);
                    go.GetComponent<PowerUp>().Show(target);

                    // Index 0 marks the target with a bomb; every other index gives it a time
                    // mark.
                    if (randomPowerUp == 0)
                    {
                        target.isWithBomb = true;
                    }
                    else
                    {
                        target.isWithTime = true;
                    }

                    ResetCount();
                    break;
                }
            }
        }
    }

    BallController GetTargetBall()
    {
        int c = ballManager.balls.Count;
        if (c == 0)
        {
            return null;
        }
        else
        {
            // Random.Range with ints excludes its maximum, so the last ball is never chosen; with
            // a single ball, Range(0, 0) returns 0.
            BallController result = ballManager.balls[Random.Range(0, ballManager.balls.Count - 1)];
            // Balls that already carry a mark, or whose trackIndex is above 9150, are rejected and
            // count as a failed try.
            if (result.isWithBomb || result.isWithTime || result.trackIndex > 9150)
            {
                return null;
            }
            return result;
        }
    }

    void ResetCount()
    {
        count = 0;

        Refresh();
    }

    void Refresh()
    {
        // Both branches show "x" followed by the count, so zero shows as "x0".
        if (count == 0)
        {
            comboNumberEndlessText.text = "x0";
        }
        else
        {
            comboNumberEndlessText.text = "x" + count.ToString();
        }
    }
}
