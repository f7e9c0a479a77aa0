/*
 * Drives a chain of balls along a precomputed road path. Each ball's position is an integer index
 * into roadManager.tracks, and index 0 is the end where the game is lost. Each frame, Update calls
 * MoveAndSpawn to advance the chain and add balls at the rear, while shots arrive through
 * InsertBall, which either blasts nearby balls or slides the shot into the list. After a shot,
 * PushBack, CheckBoom and Boom keep calling one another through coroutines: close a matching gap,
 * look for three or more of a kind, destroy them and repeat, with boomCounter counting the booms
 * of one shot as a combo. isMoveAble pauses normal movement during this cycle and MoveAble
 * restores it; GoHole and Revive animate losing and continuing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BallManager : MonoBehaviour
{
    public ComboBar comboBar;
    public RoadManager roadManager;
    public GameObject[] ballPrefabs;
    int speedLine = 150;
    /// <summary>
    /// Ordered from the front of the chain (lowest trackIndex, nearest index 0) to the rear; most
    /// methods rely on trackIndex increasing toward higher list positions.
    /// </summary>
    public List<BallController> balls = new List<BallController>();
    /// <summary>
    /// Gap in track indices between the centers of two touching balls; spawning, pushing and
    /// inserting all keep neighbors at least this far apart.
    /// </summary>
    public const int BallDistance = 125;

    public BulletManager bulletManager;
    /// <summary>
    /// Gates Update's movement; cleared while an insert, gap closing or spawn push-back runs, and
    /// set again by MoveAble, FirstMove or Revive.
    /// </summary>
    public bool isMoveAble;

    public GameObject bombBoomParticle;
    public GameObject boomParticleR;
    public GameObject boomParticleG;
    public GameObject boomParticleB;
    public GameObject boomParticleRainbow;

    public GameObject comboGlow;
    public GameObject comboScore;
    public GameObject comboEffect;

    public LevelProgress levelProgress;
    /// <summary>
    /// Base number of track indices the chain advances per movement step; SetMoveSpeed raises it
    /// from 3 as the score grows.
    /// </summary>
    public int moveSpeed;
    /// <summary>
    /// Added to moveSpeed: large and positive during FirstMove for a fast entry, negative during
    /// the time power-up to slow the chain.
    /// </summary>
    public int tmpMoveSpeed;
    Canvas canvas;
    public GameObject tip;
    public DataCounter dataCounter;
    public FeverMode feverMode;
    public GameObject feverBoom;

    /// <summary>
    /// Set while Revive runs; GoHole's loop checks it, so the losing animation stops once a revive
    /// begins.
    /// </summary>
    bool isReviving;
    /// <summary>
    /// Seconds left of the time power-up slowdown; a new time ball resets it to 10 rather than
    /// adding to it.
    /// </summary>
    int timeCounter;
    /// <summary>
    /// Booms since the last InsertBall; 1 is a plain match, and 2 or more is a combo.
    /// </summary>
    int boomCounter;
    /// <summary>
    /// True while Inserting spaces balls apart, which keeps Update from declaring game over during
    /// that step.
    /// </summary>
    bool isInserting;

    // Use this for initialization
    void Start()
    {
        // Combo texts are parented to this canvas and positioned in its coordinates.
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        moveSpeed = 3;
    }

    /// <summary>
    /// Plays the chain's entry: restarts road tracking, then moves 123 indices per 0.02 s tick
    /// until the front ball is at or below 6500, then slows. The first MoveAndSpawn must add a
    /// ball, since balls[0] is read right after it.
    /// </summary>
    public IEnumerator FirstMove()
    {
        balls.Clear();
        StartCoroutine(roadManager.FirstTracking());
        MoveAndSpawn();
        tmpMoveSpeed = 120;

        while (balls[0].trackIndex > 6500)
        {
            yield return new WaitForSeconds(0.02f);
            MoveAndSpawn();
        }

        // Bullets are reset and spawned only once the chain has entered far enough.
        bulletManager.Reset();
        bulletManager.SpawnBullet();
        feverMode.OutOfFever();

        // Deceleration runs 40 ticks with tmpMoveSpeed at 117, 114, and so on down to 0, the last
        // tick at base speed alone.
        while (tmpMoveSpeed >= 3)
        {
            tmpMoveSpeed -= 3;
            yield return new WaitForSeconds(0.02f);
            MoveAndSpawn();
        }

        if (tip)
        {
            tip.SetActive(true);
        }
        tmpMoveSpeed = 0;
        isMoveAble = true;
    }

    /// <summary>
    /// Losing animation: every 0.02 s all balls slide 50 indices toward index 0, and the rearmost
    /// ball that is still visible has its children hidden, so the chain vanishes from the back one
    /// ball per tick. Balls at index 0 or below are hidden as well. The loop ends after a pass
    /// finds no visible ball, or once isReviving is set.
    /// </summary>
    IEnumerator GoHole()
    {
        SoundManager.Instance.PlayDieClip();
        int goHoleSpeed = 50;
        isMoveAble = false;
        bool isDisabled = false;
        while (!isDisabled && !isReviving)
        {
            isDisabled = true;
            for (int i = balls.Count - 1; i >= 0; i--)
            {
                balls[i].trackIndex -= goHoleSpeed;
                if (balls[i].transform.GetChild(0).gameObject.activeSelf == true && isDisabled == true)
                {
                    foreach (Transform child in balls[i].transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                    isDisabled = false;
                }

                if (balls[i].trackIndex <= 0 && balls[i].transform.GetChild(0).gameObject.activeSelf == true)
                {
                    foreach (Transform child in balls[i].transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                UpdatePositionByTrack(balls[i]);
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void StartRevive()
    {
        dataCounter.Revive();
        StartCoroutine(Revive());
    }

    /// <summary>
    /// Shows every ball again and moves the whole chain away from index 0 by 150 per tick until the
    /// front ball reaches 4000; from 100 that takes 26 ticks. Play then resumes at base speed.
    /// </summary>
    IEnumerator Revive()
    {
        isReviving = true;
        int reviveBackSpeed = 150;

        for (int i = 0; i < balls.Count; i++)
        {
            foreach (Transform child in balls[i].transform)
            {
                child.gameObject.SetActive(true);
            }
        }

        while (balls[0].trackIndex < 4000)
        {
            for (int i = 0; i < balls.Count; i++)
            {
                balls[i].trackIndex += reviveBackSpeed;
                UpdatePositionByTrack(balls[i]);
            }
            yield return new WaitForSeconds(0.02f);
        }
        tmpMoveSpeed = 0;
        isMoveAble = true;
        GameManager.Instance.GameState = GameManager.States.Play;
        isReviving = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Game over fires when the front ball is at index 150 or less, unless an insert is spacing
        // balls or MoveAndSpawn has just paused movement for a spawn push-back this frame.
        if (GameManager.Instance.IsPlay() && isMoveAble)
        {
            MoveAndSpawn();
            if (balls.Count > 0 && balls[0].trackIndex <= 150 && !(isInserting || isMoveAble == false))
            {
                StartCoroutine(GoHole());
                GameManager.Instance.GameOver();
            }
        }
    }

    /// <summary>
    /// Advances the chain, then fills the track behind the rear ball, where a ball fits while the
    /// rear index plus BallDistance is still on the track. If the rear ball is at trackCount - 250
    /// or lower, the new ball goes to the track end instead, movement pauses and PushBack decides
    /// whether that gap closes. With trackCount 10000, a rear ball at 9800 gets a neighbor at 9925,
    /// while one at 9700 leads to a ball at 9999 and a push-back. SpawnBall may add nothing.
    /// </summary>
    void MoveAndSpawn()
    {
        int ballCount = balls.Count;
        if (ballCount > 0)
        {
            MoveBalls(ballCount);
            if (balls[ballCount - 1].trackIndex + BallDistance <= roadManager.trackCount - 1)
            {
                if (balls[ballCount - 1].trackIndex <= roadManager.trackCount - 250)
                {
                    SpawnBall(roadManager.trackCount - 1);
                    isMoveAble = false;
                    StartCoroutine(PushBack());
                }
                else
                {
                    SpawnBall(balls[ballCount - 1].trackIndex + BallDistance);
                }
            }
        }
        else
        {
            SpawnBall(roadManager.trackCount - 1);
        }
    }

    /// <summary>
    /// For a non-negative step, only the rear ball is moved directly, and each ball ahead is pushed
    /// only if it would come closer than BallDistance, stopping at the first gap. Example: step 3,
    /// rear at 1000 and next at 880 gives 997 and 872, while a ball further ahead at 500 stays put.
    /// A negative total moves every ball back by the same amount.
    /// </summary>
    private void MoveBalls(int ballCount)
    {
        if (moveSpeed + tmpMoveSpeed < 0)
        {
            for (int i = 0; i < ballCount; i++)
            {
                balls[i].trackIndex -= moveSpeed + tmpMoveSpeed;
                UpdatePositionByTrack(balls[i]);
            }
        }
        else
        {
            balls[ballCount - 1].trackIndex -= (moveSpeed + tmpMoveSpeed);
            UpdatePositionByTrack(balls[ballCount - 1]);

            for (int i = ballCount - 2; i >= 0; i--)
            {
                if (balls[i].trackIndex >= balls[i + 1].trackIndex - BallDistance)
                {
                    balls[i].trackIndex = balls[i + 1].trackIndex - BallDistance;
                    UpdatePositionByTrack(balls[i]);
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Entry point for a shot that reached the chain. It resets boomCounter so combos count from
    /// this shot, pauses movement and re-parents the shot under this object. A shot with id 100
    /// destroys the balls around it; any other is slid into balls at insertIndex, moving toward the
    /// track point of its current trackIndex.
    /// </summary>
    public void InsertBall(BallController insertBall, int insertIndex, GameObject collidedBall, int collidedBallIndex)
    {
        SoundManager.Instance.PlayBetweenClip();
        boomCounter = 0;
        isMoveAble = false;
        insertBall.transform.SetParent(transform);

        if (insertBall.id == 100)
        {
            DestroyFireBall(collidedBallIndex, insertBall);
        }
        else
        {
            StartCoroutine(Inserting(insertBall, insertIndex));
        }
    }

    private void DestroySingle(int collidedBallIndex, BallController insertBall)
    {
        List<BallController> sameBalls = GetSameBalls(collidedBallIndex);
        Destroy(insertBall.gameObject);
        Boom(sameBalls);
    }

    /// <summary>
    /// Gathers every ball within 1 world unit of the shot, whatever its color, and booms them; each
    /// scores 5 extra on top of Boom's 1. The shot's transform can still be read after Destroy
    /// because Unity defers destruction to the end of the frame.
    /// </summary>
    private void DestroyFireBall(int collidedBallIndex, BallController insertBall)
    {
        List<BallController> sameBalls = new List<BallController>();

        for (int i = 0; i < balls.Count; i++)
        {
            if (Vector3.Distance(insertBall.transform.position, balls[i].transform.position) < 1f)
            {
                sameBalls.Add(balls[i]);
            }
        }
        Destroy(insertBall.gameObject);
        Boom(sameBalls);
        AddScore(sameBalls.Count * 5);
        Instantiate(feverBoom, insertBall.transform.position, insertBall.transform.rotation);
    }

    /// <summary>
    /// Extends a match with every ball within 1.4 world units of each bomb ball in it, adding each
    /// ball once. The loop rereads sameBalls.Count, so bombs pulled in this way are expanded too,
    /// giving chain explosions. The list passed in is modified and returned.
    /// </summary>
    private List<BallController> GetBombBalls(List<BallController> sameBalls)
    {
        for (int i = 0; i < sameBalls.Count; i++)
        {
            if (sameBalls[i].isWithBomb)
            {
                Vector3 bombBoomPosition = sameBalls[i].transform.position;
                bombBoomPosition.y = 1f;
                GameObject bombBoom = Instantiate(bombBoomParticle, bombBoomPosition, bombBoomParticle.transform.rotation);

                bombBoom.GetComponent<ParticleSystem>().emissionRate = 0;
                bombBoom.transform.localScale = new Vector2(1f, 1f);
                bombBoom.GetComponent<ParticleSystem>().startSize = 0.1f;

                dataCounter.ExplodeBomb();
                TapticManager.Impact(ImpactFeedback.Heavy);
                int ballsCount = balls.Count;
                for (int j = 0; j < ballsCount; j++)
                {
                    if (Vector3.Distance(sameBalls[i].transform.position, balls[j].transform.position) < 1.4f && !sameBalls.Contains(balls[j]))
                    {
                        sameBalls.Add(balls[j]);
                    }
                }
            }
        }
        return sameBalls;
    }

    /// <summary>
    /// Collects the run of matching, touching balls around beginIndex, walking first toward the
    /// rear and then toward the front, with the starting ball first in the list. Neighbors count as
    /// touching when their indices differ by less than 250, which leaves no room for another ball
    /// between them. Id 100 matches any color, and while a side's color is still 100 it takes the
    /// first real color met.
    /// </summary>
    private List<BallController> GetSameBalls(int beginIndex)
    {
        List<BallController> sameBalls = new List<BallController>();
        sameBalls.Add(balls[beginIndex]);

        int indexAddFirst = 1;
        int firstPartColor = sameBalls[0].id;
        int secondPartColor = sameBalls[0].id;

        while (beginIndex + indexAddFirst < balls.Count)
        {
            if ((balls[beginIndex + indexAddFirst].id == firstPartColor || firstPartColor == 100 || balls[beginIndex + indexAddFirst].id == 100) && balls[beginIndex + indexAddFirst].trackIndex < balls[beginIndex + indexAddFirst - 1].trackIndex + 250)
            {
                if (firstPartColor == 100)
                {
                    firstPartColor = balls[beginIndex + indexAddFirst].id;
                }
                sameBalls.Add(balls[beginIndex + indexAddFirst]);
            }
            else
            {
                break;
            }
            indexAddFirst++;
        }

        int firstPartCount = sameBalls.Count - 1;
        indexAddFirst = 1;

        while (beginIndex - indexAddFirst > -1)
        {
            if ((balls[beginIndex - indexAddFirst].id == secondPartColor || secondPartColor == 100 || balls[beginIndex - indexAddFirst].id == 100) && balls[beginIndex - indexAddFirst].trackIndex + 250 > balls[beginIndex - indexAddFirst + 1].trackIndex)
            {
                if (secondPartColor == 100)
                {
                    secondPartColor = balls[beginIndex - indexAddFirst].id;
                }
                sameBalls.Add(balls[beginIndex - indexAddFirst]);
            }
            else
            {
                break;
            }

            indexAddFirst++;
        }

        int secondPartCount = sameBalls.Count - firstPartCount - 1;
        // When a wildcard start has different colors on its two sides, only the longer side is
        // kept, and a tie keeps the front side. Example: 2 reds behind and 3 blues ahead give
        // counts 2 and 3, so the reds at list positions 1 and 2 are removed, leaving the wildcard
        // and three blues.
        if (sameBalls[0].id == 100 && sameBalls.Count > 2 && sameBalls[1].id != sameBalls[sameBalls.Count - 1].id)
        {
            if (firstPartCount > secondPartCount)
            {
                for (int i = 0; i < secondPartCount; i++)
                {
                    sameBalls.RemoveAt(sameBalls.Count - 1);
                }
            }
            else
            {
                for (int i = 0; i < firstPartCount; i++)
                {
                    sameBalls.RemoveAt(1);
                }
            }
        }

        return sameBalls;
    }

    /// <summary>
    /// Slows the chain while timeCounter counts down once per second: the net step is 1 at base
    /// speed 3, and moveSpeed - 3 otherwise. Boom refreshes timeCounter instead of starting a
    /// second coroutine, so one run covers every time ball.
    /// </summary>
    IEnumerator PowerUpTime()
    {
        if (moveSpeed == 3)
        {
            tmpMoveSpeed = -2;
        }
        else
        {
            tmpMoveSpeed = -3;
        }
        while (timeCounter > 0)
        {
            yield return new WaitForSeconds(1);
            timeCounter--;
        }
        tmpMoveSpeed = 0;
    }
    /// <summary>
    /// Destroys a matched set, then resumes the gap-closing cycle. Each call raises boomCounter, so
    /// the second and later booms of one shot are combos with extra sound, ripple, score and
    /// haptics. Everything that needs the doomed balls' positions or list indices is computed
    /// before they are removed.
    /// </summary>
    private void Boom(List<BallController> sameBalls, bool isInertio = false)
    {
        int ballDestroyCount = sameBalls.Count;
        int firstBallIndex = -1;
        int lastDestroyedTrackIndex = -1;

        boomCounter++;
        feverMode.Boom(boomCounter);
        if (boomCounter == 1)
        {
            SoundManager.Instance.PlayExplodeClip();
        }
        else
        {
            // Combo clip index is 0 for the second boom and rises to a cap of 6 from the eighth
            // boom on.
            SoundManager.Instance.SetComboClipIndex(Mathf.Min((boomCounter - 2), 6));
        }

        // The ripple reaches 2 * (boomCounter - 1) balls past each end of the match, clamped to
        // the list; on the third boom, four balls on each side get an effect.
        if (boomCounter > 1)
        {
            int lastSameBallIndex = -1;
            int firstSameBallIndex = balls.Count;
            foreach (BallController ball in sameBalls)
            {
                int index = balls.IndexOf(ball);
                if (index > lastSameBallIndex)
                {
                    lastSameBallIndex = index;
                }
                if (index < firstSameBallIndex)
                {
                    firstSameBallIndex = index;
                }
            }
            List<BallController> backBalls = new List<BallController>();
            List<BallController> forwardBalls = new List<BallController>();

            int lastRippleIndex = Mathf.Min(lastSameBallIndex + 2 * (boomCounter - 1), balls.Count - 1);
            int firstRippleIndex = Mathf.Max(firstSameBallIndex - 2 * (boomCounter - 1), 0);

            lastSameBallIndex++;
            firstSameBallIndex--;
            for (int i = lastSameBallIndex; i <= lastRippleIndex; i++)
            {
                backBalls.Add(balls[i]);
            }

            for (int i = firstSameBallIndex; i >= firstRippleIndex; i--)
            {
                forwardBalls.Add(balls[i]);
            }

            StartCoroutine(StartComboParticle(backBalls, forwardBalls));
        }

        AddScore(ballDestroyCount);
        dataCounter.DestroyBall(ballDestroyCount);

        Vector3 comboPosition = GetComboPosition(sameBalls);
        // firstBallIndex ends as the front index of the destroyed run, assuming the run is
        // contiguous: rearmost at 9 with 3 destroyed gives 7. After removal, index 7 holds the
        // first survivor behind the gap, which PushBackInertio bounces.
        lastDestroyedTrackIndex = sameBalls.Max(item => item.trackIndex);
        firstBallIndex = balls.FindIndex(item => item.trackIndex == lastDestroyedTrackIndex);
        firstBallIndex = firstBallIndex - ballDestroyCount + 1;

        bool isHaveTime = false;
        for (int i = 0; i < ballDestroyCount; i++)
        {
            if (sameBalls[i].isWithTime)
            {
                dataCounter.ExplodeTime();
                sameBalls[i].transform.GetComponentInChildren<PowerUp>().TimeUp();
                isHaveTime = true;
            }
            switch (sameBalls[i].id)
            {
                case 0:
                    Instantiate(boomParticleR, sameBalls[i].transform.position, boomParticleR.transform.rotation);
                    break;
                case 1:
                    Instantiate(boomParticleG, sameBalls[i].transform.position, boomParticleG.transform.rotation);
                    break;
                case 2:
                    Instantiate(boomParticleB, sameBalls[i].transform.position, boomParticleB.transform.rotation);
                    break;
                case 100:
                    Instantiate(boomParticleRainbow, sameBalls[i].transform.position, boomParticleRainbow.transform.rotation);
                    break;
                default:
                    break;
            }

            Destroy(sameBalls[i].gameObject);
            balls.Remove(sameBalls[i]);
        }

        // A time ball starts the slowdown only if none is running; otherwise it restarts the
        // 10-second count.
        if (isHaveTime)
        {
            if (timeCounter <= 0)
            {
                timeCounter = 10;
                StartCoroutine(PowerUpTime());
            }
            else
            {
                timeCounter = 10;
            }
        }

        // Haptics scale with the combo: the second boom is light, the third medium and later ones
        // heavy, while a single boom is light.
        if (boomCounter > 1)
        {
            if (boomCounter > 3)
            {
                TapticManager.Impact(ImpactFeedback.Heavy);
            }
            else if (boomCounter > 2)
            {
                TapticManager.Impact(ImpactFeedback.Medium);
            }
            else
            {
                TapticManager.Impact(ImpactFeedback.Light);
            }
            Combo(comboPosition, sameBalls[0].color);
            // The glow takes the first destroyed ball's color, with half alpha for _Color1 and
            // zero alpha for _Color2.
            GameObject go = Instantiate(comboGlow, new Vector3(comboPosition.x, comboGlow.transform.position.y, comboPosition.z), comboGlow.transform.rotation);

            Color glowColor1 = sameBalls[0].color;
            glowColor1.a = 0.5f;

            Color glowColor2 = sameBalls[0].color;
            glowColor2.a = 0f;
            go.GetComponent<MeshRenderer>().material.SetColor("_Color1", glowColor1);
            go.GetComponent<MeshRenderer>().material.SetColor("_Color2", glowColor2);
        }
        else
        {
            TapticManager.Impact(ImpactFeedback.Light);
        }

        // Booms that follow a gap closure bounce the rear segment first; other booms go straight
        // to PushBack.
        if (isInertio)
        {
            StartCoroutine(PushBackInertio(firstBallIndex, lastDestroyedTrackIndex));
        }
        else
        {
            StartCoroutine(PushBack());
        }
    }

    /// <summary>
    /// Every 0.03 s attaches one combo effect to the next ball on each side, walking outward from
    /// the match so the ripple spreads both ways at once. Circle scale grows by 0.2 per combo step,
    /// giving 1.4 on the third boom, and is read when StartCoroutine runs the coroutine up to its
    /// first yield.
    /// </summary>
    IEnumerator StartComboParticle(List<BallController> backBalls, List<BallController> forwardBalls)
    {
        int i = 0, j = 0;
        float circleScale = 1f + (boomCounter - 1) * 0.2f;
        while (i < backBalls.Count || j < forwardBalls.Count)
        {
            yield return new WaitForSeconds(0.03f);
            if (i < backBalls.Count)
            {
                GameObject go = Instantiate(comboEffect);
                go.GetComponent<ComboEffect>().SetUp(backBalls[i].color);
                go.name = "psback";
                go.transform.SetParent(backBalls[i].transform);
                go.transform.localPosition = new Vector3(0f, 0.4f, 0);
                go.transform.localScale = new Vector3(circleScale, circleScale, circleScale);
            }
            if (j < forwardBalls.Count)
            {
                GameObject go = Instantiate(comboEffect);
                go.GetComponent<ComboEffect>().SetUp(forwardBalls[j].color);
                go.name = "psForward";
                go.transform.SetParent(forwardBalls[j].transform);
                go.transform.localPosition = new Vector3(0f, 0.4f, 0);
                go.transform.localScale = new Vector3(circleScale, circleScale, circleScale);
            }
            i++;
            j++;
        }
    }

    /// <summary>
    /// Returns the world position at the middle of the matched balls in track order: the middle
    /// ball for an odd count, or the midpoint of the two middle balls for an even one, such as
    /// positions 1 and 2 of four. Sorting builds a new list, so the caller's order is unchanged.
    /// </summary>
    private Vector3 GetComboPosition(List<BallController> sameBalls)
    {
        Vector3 comboTextPosition;

        sameBalls = sameBalls.OrderBy(x => x.trackIndex).ToList();
        int tmpBoomCount = sameBalls.Count;
        if (tmpBoomCount % 2 == 0)
        {
            comboTextPosition = (sameBalls[tmpBoomCount / 2].transform.position + sameBalls[(tmpBoomCount / 2) - 1].transform.position) / 2f;
        }
        else
        {
            comboTextPosition = sameBalls[(tmpBoomCount / 2)].transform.position;
        }
        return comboTextPosition;
    }

    private void AddScore(int addingScore)
    {
        GameManager.Instance.ScoreMngr.AddLevelScore(addingScore);
        SetMoveSpeed();
    }

    /// <summary>
    /// Speed grows with score through integer division: score 400 gives 3 + 400 / 200 = 5, and
    /// score 10000 gives 3 + 10000 / 2600 = 6. For non-negative scores it never passes 6, since
    /// score / (100 + score / 4) stays below 4. DestroyTime levels keep their speed.
    /// </summary>
    private void SetMoveSpeed()
    {
        if (levelProgress.challengeInfo.ChLevelType != LevelType.DestroyTime)
        {
            moveSpeed = 3 + GameManager.Instance.ScoreMngr.Score / (100 + GameManager.Instance.ScoreMngr.Score / 4);
        }
    }

    /// <summary>
    /// Awards 10 points per combo step beyond the first boom (+10 on the second, +20 on the third)
    /// and shows a text at the match's screen position, outlined in the match color. A new best
    /// sequence length is reported to dataCounter when it beats the value saved in PlayerPrefs.
    /// </summary>
    private void Combo(Vector3 comboTextPosition, Color comboColor)
    {
        dataCounter.Combo();
        comboBar.UpdateComboProgress();
        int comboRate = (boomCounter - 1) * 10;
        AddScore(comboRate);

        GameObject comboText = Instantiate(comboScore);
        comboText.transform.SetParent(canvas.transform);
        comboText.transform.localScale = Vector3.one;
        comboText.transform.GetChild(0).GetComponent<Text>().text = Localization.GetString(Localization.Combo) + "\n+" + comboRate;
        comboText.transform.GetChild(0).GetComponent<Outline>().effectColor = comboColor;
        comboText.GetComponent<RectTransform>().anchoredPosition3D = GetScreenPosition(comboTextPosition, canvas, Camera.main);

        if (PlayerPrefs.GetInt(Constants.SequenceComboNumber, 0) < boomCounter - 1)
        {
            dataCounter.SequenceCombo(boomCounter - 1);
        }
    }

    /// <summary>
    /// Converts a world point to anchoredPosition3D on a canvas whose origin is its center. The
    /// screen point is scaled to 0..1 of the screen and then to the canvas size, so the screen
    /// center maps to (0, 0) and the right edge to half the canvas width. The projection uses
    /// Camera.main.
    /// </summary>
    private Vector3 GetScreenPosition(Vector3 comboTextPosition, Canvas canvas, Camera cam)
    {
        float cw = canvas.GetComponent<RectTransform>().sizeDelta.x;
        float ch = canvas.GetComponent<RectTransform>().sizeDelta.y;
        float wx = Camera.main.WorldToScreenPoint(comboTextPosition).x / Screen.width;
        float wy = Camera.main.WorldToScreenPoint(comboTextPosition).y / Screen.height;

        return new Vector3(cw * wx - (cw / 2), wy * ch - (ch / 2));
    }

    /// <summary>
    /// Bounces the segment behind a cleared gap away from index 0 before regular gap closing. The
    /// bounce is skipped when nothing lies behind the gap or when the first ball there was not
    /// touching the destroyed run. Otherwise the speed drops by 7 before each 0.02 s step (43, 36,
    /// 29, 22, 15, 8) for 153 indices in total, with balls further back pushed to keep
    /// BallDistance.
    /// </summary>
    IEnumerator PushBackInertio(int lastDestroyedIndex, int lastDestroyedTrackIndex)
    {
        int inertioSpeed = 50;
        int ballCount = balls.Count;
        if (lastDestroyedIndex == ballCount)
        {
            inertioSpeed = -1;
        }
        else if (lastDestroyedTrackIndex + BallDistance < balls[lastDestroyedIndex].trackIndex)
        {
            inertioSpeed = -1;
        }
        while (inertioSpeed > 10)
        {
            yield return new WaitForSeconds(0.02f);
            inertioSpeed -= 7;
            balls[lastDestroyedIndex].trackIndex += inertioSpeed;

            UpdatePositionByTrack(balls[lastDestroyedIndex]);
            for (int i = lastDestroyedIndex + 1; i < ballCount; i++)
            {
                if (balls[i].trackIndex < balls[i - 1].trackIndex + BallDistance)
                {
                    balls[i].trackIndex = balls[i - 1].trackIndex + BallDistance;
                    UpdatePositionByTrack(balls[i]);
                }
            }
        }
        StartCoroutine(PushBack());
    }

    /// <summary>
    /// Reports whether PushBack would find a gap to close: scanning from the rear, a gap wider than
    /// BallDistance whose two bordering balls share an id or include id 100.
    /// </summary>
    bool IsPushBack()
    {
        int targetTrackIndex = -1;
        int beginBallIndex = -1;

        for (int i = balls.Count - 1; i > 0; i--)
        {
            if (balls[i].trackIndex > balls[i - 1].trackIndex + BallDistance)
            {
                if (balls[i].id == balls[i - 1].id || balls[i].id == 100 || balls[i - 1].id == 100)
                {
                    targetTrackIndex = balls[i].trackIndex - BallDistance;
                    beginBallIndex = i - 1;
                    break;
                }
            }
        }
        if (targetTrackIndex != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Closes the rearmost matching gap by moving the ball in front of it away from index 0 until
    /// it touches the ball behind, then checks that spot for a match with the inertia bounce.
    /// Without such a gap it checks around insertIndex, which is -1 unless called right after an
    /// insert.
    /// </summary>
    IEnumerator PushBack(int insertIndex = -1)
    {
        int backSpeed = 35;
        int targetTrackIndex = -1;
        int beginBallIndex = -1;

        for (int i = balls.Count - 1; i > 0; i--)
        {
            if (balls[i].trackIndex > balls[i - 1].trackIndex + BallDistance)
            {
                if (balls[i].id == balls[i-1].id || balls[i].id == 100 || balls[i-1].id == 100)
                {
                    targetTrackIndex = balls[i].trackIndex - BallDistance;
                    beginBallIndex = i - 1;
                    break;
                }
            }
        }

        if (targetTrackIndex != -1)
        {
            while (targetTrackIndex != balls[beginBallIndex].trackIndex)
            {
                yield return new WaitForSeconds(0.02f);

                // Speed starts at 35 and rises by 2 per tick up to 65; the last step is cut to the
                // remaining distance so the ball lands exactly on targetTrackIndex.
                if (balls[beginBallIndex].trackIndex + backSpeed >= targetTrackIndex)
                {
                    backSpeed = targetTrackIndex - balls[beginBallIndex].trackIndex;
                }

                // This ball Backing
                balls[beginBallIndex].trackIndex += backSpeed;
                UpdatePositionByTrack(balls[beginBallIndex]);

                // Other Balls Backing
                for (int i = beginBallIndex - 1; i >= 0; i--)
                {
                    // A ball further forward follows when it was exactly touching before this
                    // step, shares the id of the ball behind it, or either of the two is id 100;
                    // the first ball that fails stops the group.
                    if (balls[i].trackIndex + BallDistance == balls[i + 1].trackIndex - backSpeed || balls[i].id == balls[i + 1].id || balls[i].id == 100 || balls[i + 1].id == 100)
                    {
                        balls[i].trackIndex += backSpeed;
                        UpdatePositionByTrack(balls[i]);
                    }
                    else
                    {
                        break;
                    }
                }

                if (backSpeed < 65)
                {

                    backSpeed += 2;
                }
            }

            CheckBoom(beginBallIndex, true);
        }
        else
        {
            CheckBoom(insertIndex);
        }
    }

    /// <summary>
    /// Hub of the cycle: three or more matching balls at beginIndex, expanded by bombs, are
    /// destroyed; otherwise any remaining matching gap is closed, and when nothing is left MoveAble
    /// ends the shot. A beginIndex of -1 skips the match check.
    /// </summary>
    private void CheckBoom(int beginIndex, bool isInertio = false)
    {
        if (beginIndex != -1)
        {
            List<BallController> sameBalls = GetSameBalls(beginIndex);
            if (sameBalls.Count > 2)
            {
                sameBalls = GetBombBalls(sameBalls);
                Boom(sameBalls, isInertio);
            }
            else if (IsPushBack())
            {
                StartCoroutine(PushBack());
            }
            else
            {
                MoveAble();
            }
        }
        else if (IsPushBack())
        {
            StartCoroutine(PushBack());
        }
        else
        {
            MoveAble();
        }
    }

    /// <summary>
    /// Ends a shot: a full level progress completes the level and leaves movement paused; otherwise
    /// movement resumes and fever mode learns how many booms the shot made.
    /// </summary>
    private void MoveAble()
    {
        if (levelProgress.IsLevelProgressFull())
        {
            feverMode.isFever = false;
            levelProgress.CompleteCurrentLevel();
            feverMode.LevelCompleted();
        }
        else
        {
            comboBar.CheckFull();
            isMoveAble = true;
            feverMode.NextShoot(boomCounter);
        }
    }

    /// <summary>
    /// Places a ball at its track point, clamping only the lookup to 0..trackCount-1, so negative
    /// indices during GoHole or large ones during Revive sit at the track ends without changing
    /// trackIndex.
    /// </summary>
    private void UpdatePositionByTrack(BallController tmpBall)
    {
        if (tmpBall.trackIndex > 0)
        {
            if (tmpBall.trackIndex >= roadManager.trackCount)
            {
                tmpBall.transform.position = roadManager.tracks[roadManager.trackCount - 1];
            }
            else
            {
                tmpBall.transform.position = roadManager.tracks[tmpBall.trackIndex];
            }
        }
        else
        {
            tmpBall.transform.position = roadManager.tracks[0];
        }
    }

    /// <summary>
    /// Adds the shot to balls at insertIndex, then every 0.02 s slides it 0.15 world units toward
    /// its track point. On each pass, every ball from tmpInsertIndex toward the front that is
    /// closer than BallDistance to the ball behind it moves forward by up to 50: a gap of 40
    /// becomes 90, then 125. The loop stops once a pass moves nothing, after which the shot snaps
    /// onto the track and PushBack checks around it.
    /// </summary>
    IEnumerator Inserting(BallController inserBall, int insertIndex)
    {
        isInserting = true;
        balls.Insert(insertIndex, inserBall);

        bool isForward = true;
        int forwardSpeed = 50;

        int tmpInsertIndex = insertIndex;
        // When the shot is inserted at the rear, the loop starts one lower because it compares
        // each ball with balls[i + 1].
        if (tmpInsertIndex == balls.Count - 1)
        {
            tmpInsertIndex--;
        }

        while (isForward)
        {
            inserBall.transform.position = Vector3.MoveTowards(inserBall.transform.position, roadManager.tracks[inserBall.trackIndex], 0.15f);
            isForward = false;
            for (int i = tmpInsertIndex; i >= 0; i--)
            {
                int distance = balls[i + 1].trackIndex - balls[i].trackIndex;
                if (distance < BallDistance)
                {
                    if (distance + forwardSpeed <= BallDistance)
                    {
                        balls[i].trackIndex -= forwardSpeed;
                    }
                    else
                    {
                        balls[i].trackIndex -= (BallDistance - distance);
                    }

                    UpdatePositionByTrack(balls[i]);
                    isForward = true;
                }
            }
            yield return new WaitForSeconds(0.02f);
        }
        UpdatePositionByTrack(inserBall);
        isInserting = false;
        StartCoroutine(PushBack(insertIndex));
    }

    /// <summary>
    /// Adds a random prefab at the rear of balls at the given index, only while levelProgress
    /// allows more balls.
    /// </summary>
    private void SpawnBall(int trackIndex)
    {
        if (levelProgress.IsBallSpawn())
        {
            GameObject ball = Instantiate(ballPrefabs[Random.Range(0, ballPrefabs.Length - 1)]);
            ball.transform.SetParent(transform);
            BallController bc = ball.GetComponent<BallController>();
            bc.trackIndex = trackIndex;
            UpdatePositionByTrack(bc);
            balls.Add(bc);
        }
    }
}
