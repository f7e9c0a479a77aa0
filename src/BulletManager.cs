/*
 * Runs the shooter: it aims the loaded ball with the mouse, draws a guide line, fires, and loads
 * the next ball. Update drives two state values: cannonStat records whether a press is aiming, and
 * bulletStat records whether the loaded ball is still growing into place or ready. Firing hands
 * the ball to its BulletController and then calls SpawnBullet at once. SpawnBullet picks a color,
 * builds the new ball and its preview, and restarts the grow animation that Update advances. Reset
 * has to run before SpawnBullet, because it sets the spawn and rest positions that the animation
 * moves between.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BulletManager : MonoBehaviour
{
    public GameObject[] bulletPrefabs;
    public Transform trajectory;
    public BonusProgress bonusProgress;
    public LevelProgress levelProgress;
    public GameObject rainBow;
    BallManager ballManager;
    RoadManager roadManager;
    /// <summary>
    /// Holds the last fired ball. A new shot waits until this ball no longer has a
    /// BulletController, meaning it has joined the chain or been destroyed.
    /// </summary>
    GameObject shootedBullet;
    public GameObject bullet;
    public FeverMode feverMode;

    Vector3 bulletSpawnPos;

    Vector3 bulletSpawnScale = Vector3.zero;
    Vector3 bulletScale = Vector3.one;
    Vector3 bulletPos;
    /// <summary>
    /// These values are shared by cannonStat and bulletStat. ReadyToSpawn and Spawning are used
    /// only for bulletStat, and Aimging only for cannonStat.
    /// </summary>
    const int ReadyToSpawn = 0;
    const int Spawning = 1;
    const int ReadyToShoot = 2;
    const int Aimging = 3;
    int cannonStat = ReadyToShoot;
    int bulletStat;
    /// <summary>
    /// Grow progress for the loaded ball; it starts at 0 and reaches 1 after about a quarter of a
    /// second.
    /// </summary>
    float t;



    private void Awake()
    {
        ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();
        roadManager = GameObject.Find("RoadManager").GetComponent<RoadManager>();
    }

    private void Start()
    {
        Reset();
    }

    public void Reset()
    {
        transform.position = roadManager.GetBulletPosition();
        bulletPos = bulletSpawnPos = transform.position;
        // The loaded ball grows from a point one unit below its rest position.
        bulletSpawnPos.y = bulletPos.y - 1f;

        // Unity's bool check is also false for an object that has already been destroyed, so a
        // stale reference is skipped.
        if (bullet)
            Destroy(bullet);
    }

    public void ReSpawn()
    {
        Reset();
        SpawnBullet();
    }

    /// <summary>
    /// Replaces the loaded ball's look with a rainbow prefab instance and sets its id to 100. It
    /// then puts a small rainbow copy in place of the preview ball at the end of the guide. The new
    /// look is placed 0.01 above the old "Ball" visuals, and the old ones are removed half a second
    /// later.
    /// </summary>
    public void ChangeToRainBow()
    {
        for (int i = 0; i < bullet.transform.childCount; i++)
        {
            if (bullet.transform.GetChild(i).gameObject.name == "Ball")
            {
                GameObject ball = Instantiate(rainBow, bullet.transform);
                ball.transform.localPosition = new Vector3(bullet.transform.GetChild(i).localPosition.x, bullet.transform.GetChild(i).localPosition.y + 0.01f, bullet.transform.GetChild(i).localPosition.z);
                ball.transform.localRotation = bullet.transform.GetChild(i).localRotation;
                ball.transform.localScale = bullet.transform.GetChild(i).localScale;
                bullet.GetComponent<BallController>().id = 100;

                StartCoroutine(DestroyChild(bullet));

                GameObject rainBowProj = Instantiate(rainBow);
                rainBowProj.transform.SetParent(trajectory.GetChild(0).GetChild(0));
                rainBowProj.transform.localPosition = Vector3.zero;
                rainBowProj.transform.localScale = new Vector3(0.175f, 0.175f, 0.175f);
                // Removing the Animator leaves the preview copy without the prefab's animation.
                Destroy(rainBowProj.GetComponent<Animator>());

                Transform proj = trajectory.GetChild(0).GetChild(0);

                for (int j = 0; j < proj.childCount; j++)
                {
                    if (proj.GetChild(j).gameObject.name == "Ball")
                    {
                        Destroy(proj.GetChild(j).gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits half a second, then destroys the bullet's "Ball" children; it does nothing if the
    /// bullet was destroyed during the wait.
    /// </summary>
    IEnumerator DestroyChild(GameObject bullet)
    {
        yield return new WaitForSeconds(0.5f);
        if (bullet)
        {
            for (int i = 0; i < bullet.transform.childCount; i++)
            {
                if (bullet.transform.GetChild(i).gameObject.name == "Ball")
                {
                    Destroy(bullet.transform.GetChild(i).gameObject);
                }
            }
        }

    }

    void ChangeDir()
    {
        // Aiming turns only around the vertical axis. Atan2(x, z) gives the angle from +Z toward
        // +X, so aiming straight along +X gives 90 degrees.
        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, angle, 0);

        // This direction uses the marker where the previous call left it, before the marker is
        // reset to local z 9.
        Vector3 dirV3 = trajectory.GetChild(0).position - transform.position;
        trajectory.GetChild(0).localPosition = new Vector3(0, 0, 9);
        Vector3 projectionBallPos = trajectory.GetChild(0).position;

        RaycastHit hit;

        // Sweeps a sphere of radius 0.25 up to 9 units. On a hit, the marker moves to the contact
        // point and is then pulled 0.2 back along local z, so the preview stops just short of the
        // obstacle.
        if (Physics.SphereCast(transform.position, 0.25f, dirV3.normalized, out hit, 9f))
        {
            projectionBallPos = hit.point;
        }

        trajectory.GetChild(0).position = projectionBallPos;
        trajectory.GetChild(0).localPosition = new Vector3(0, 0, trajectory.GetChild(0).localPosition.z - 0.2f);

        trajectory.GetChild(0).gameObject.SetActive(true);

        // Each guide dot i sits at local z 0.4 × (i + 1), so dot 1 is at 0.8 and dot 5 at 2.4. A
        // dot is hidden once it comes within 0.3 of the marker's distance from the cannon, so no
        // dot reaches the preview.
        for (int i = 1; i < trajectory.childCount; i++)
        {
            Vector3 temp = trajectory.GetChild(i).localPosition;
            temp.z = 0.4f * (i + 1);
            trajectory.GetChild(i).localPosition = temp;

            if (Vector3.Distance(transform.position, trajectory.GetChild(i).position) + 0.3f >= Vector3.Distance(transform.position, trajectory.GetChild(0).position))
            {
                trajectory.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                trajectory.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// When the selected UI object is named PauseButton, aiming and firing are blocked, so pressing
    /// pause does not also shoot.
    /// </summary>
    bool IsPauseClicked()
    {
        return EventSystem.current.currentSelectedGameObject != null &&
               EventSystem.current.currentSelectedGameObject.name == "PauseButton";
    }

    private void Update()
    {
        if (GameManager.Instance.IsPlay())
        {
            if (!IsPauseClicked())
            {
                // A new press always starts aiming, even while the ball is still growing; holding
                // the button updates the aim only once the ball is ready.
                if (Input.GetMouseButtonDown(0))
                {
                    cannonStat = Aimging;
                    ChangeDir();
                }
                else if (Input.GetMouseButton(0) && cannonStat == Aimging && bulletStat == ReadyToShoot)
                {
                    ChangeDir();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // The guide is hidden on every release, even when no shot follows.
                    DisableArrowBalls();

                    if (cannonStat == Aimging && bulletStat == ReadyToShoot)
                    {
                        if (ballManager.isMoveAble || feverMode.isFever)
                        {
                            // Only one ball can be in flight: the next shot waits until the last
                            // fired ball has lost its BulletController or no longer exists.
                            if (shootedBullet == null || shootedBullet.GetComponent<BulletController>() == null)
                            {
                                cannonStat = ReadyToShoot;
                                bulletStat = ReadyToSpawn;
                                // The shot launches toward the marker at 18 units per second, so
                                // it follows the drawn guide.
                                Vector3 dirV3 = trajectory.GetChild(0).position - transform.position;
                                bullet.transform.SetParent(null);
                                bullet.GetComponent<BulletController>().isShooting = true;
                                bullet.GetComponent<Collider>().isTrigger = false;
                                bullet.GetComponent<Rigidbody>().velocity = dirV3.normalized * 18f;
                                SoundManager.Instance.PlayShootClip();
                                // Layer 0 is Unity's Default layer, so the fired ball leaves
                                // whatever layer its prefab used.
                                bullet.layer = 0;
                                shootedBullet = bullet;

                                bonusProgress.Shooted();
                                ballManager.dataCounter.Shoot();

                                // The next ball is created right away, so from here on bullet
                                // refers to the new one.
                                SpawnBullet();
                            }
                        }
                    }
                }
            }


            if (bulletStat == Spawning)
            {
                // Lerp clamps t at 1, and the snap below finishes the move once the ball is within
                // 0.1 of its rest point. Since t rises by 4 per second, this takes about 15 frames
                // at 60 frames per second.
                t += 4 * Time.deltaTime;
                bullet.transform.position = Vector3.Lerp(bulletSpawnPos, bulletPos, t);
                bullet.transform.localScale = Vector3.Lerp(bulletSpawnScale, bulletScale, t);
                if (Vector3.Distance(bullet.transform.position, bulletPos) <= 0.1f)
                {
                    bullet.transform.position = bulletPos;
                    bullet.transform.localScale = bulletScale;
                    bulletStat = ReadyToShoot;
                }
            }
        }
        else
        {
            // The guide stays hidden whenever the game is not in play.
            DisableArrowBalls();
        }
    }

    public void SpawnBullet()
    {
        // This index selects from both bulletPrefabs and ballManager.ballPrefabs, so the two
        // arrays must line up.
        int bulletNum = -1;

        switch (levelProgress.challengeInfo.ChLevelType)
        {
            case LevelType.LimitedBall:
                {
                    // Random.Range with ints excludes its maximum, so Length - 1 leaves the last
                    // prefab out of random picks. For example, with 5 prefabs the pick is 0 to 3.
                    if (ballManager.balls.Count > 10)
                    {
                        bulletNum = UnityEngine.Random.Range(0, bulletPrefabs.Length - 1);
                    }
                    else
                    {
                        // With 10 or fewer balls left, the color comes from a ball still in the
                        // chain. The code redraws until it finds one with id 0 to 2, then uses the
                        // prefab with the same id.
                        var randomBullet = ballManager.balls[UnityEngine.Random.Range(0, ballManager.balls.Count)];
                        while (randomBullet.id > 2)
                            randomBullet = ballManager.balls[UnityEngine.Random.Range(0, ballManager.balls.Count)];

                        // find bullet id
                        for (int i = 0; i < bulletPrefabs.Length - 1; i++)
                        {
                            if (randomBullet.id == bulletPrefabs[i].GetComponent<BallController>().id)
                            {
                                bulletNum = i;
                                break;
                            }
                        }

                    }
                    break;
                }
            default:
                {
                    bulletNum = UnityEngine.Random.Range(0, bulletPrefabs.Length - 1);
                    break;
                }
        }


        if (feverMode.isFever)
        {
            // Fever mode sets the prefab index to 3, whatever was chosen above.
            bulletNum = 3;
        }

        bullet = Instantiate(bulletPrefabs[bulletNum], bulletSpawnPos, Quaternion.identity);

        SpawnProjectionBall(ballManager.ballPrefabs[bulletNum]);

        // A temporary copy of the chain-ball prefab supplies the color and id. Its "Ball" children
        // are moved onto the bullet at local (0, -0.1, 0), and the copy is then destroyed.
        GameObject temp = Instantiate(ballManager.ballPrefabs[bulletNum]);
        bullet.GetComponent<BallController>().color = temp.GetComponent<BallController>().color;
        bullet.GetComponent<BallController>().id = temp.GetComponent<BallController>().id;
        foreach (Transform t in temp.transform)
        {
            if (t.gameObject.name == "Ball")
            {
                t.transform.SetParent(bullet.transform);
                t.transform.localPosition = new Vector3(0, -0.1f, 0);
            }
        }


        // In fever mode the ball starts at full size; otherwise it starts at bulletSpawnScale,
        // which is zero, and grows.
        if (feverMode.isFever)
        {
            bullet.transform.localScale = bulletScale;
        }
        else
        {
            bullet.transform.localScale = bulletSpawnScale;
        }
        Destroy(temp);

        // Restarts the grow animation that Update advances while bulletStat is Spawning.
        t = 0;
        bulletStat = Spawning;
    }

    GameObject SpawnProjectionBall(GameObject projectionBall)
    {
        // The marker keeps a single preview child, so the old one is destroyed before the new one
        // is added.
        Destroy(trajectory.GetChild(0).GetChild(0).gameObject);

        GameObject go = Instantiate(projectionBall);
        go.transform.SetParent(trajectory.GetChild(0));
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(2f, 2f, 2f);



        return go;
    }

    /// <summary>
    /// Hides the marker and every guide dot.
    /// </summary>
    private void DisableArrowBalls()
    {
        for (int i = 0; i < trajectory.childCount; i++)
        {
            trajectory.GetChild(i).gameObject.SetActive(false);
        }
    }
}
