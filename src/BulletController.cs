/*
 * Turns a fired ball either into part of the moving chain or into a short-lived bouncing shot.
 * Both physics callbacks feed one handler, and that handler does nothing until BulletManager sets
 * isShooting. On the first hit with a chain ball that is not itself a projectile, the handler
 * finds that ball's slot in ballManager.balls and uses roadManager.tracks to choose the side. It
 * then hands the ball to InsertBall and removes its physics parts. The first hit on anything else
 * only sets a flag, and the second such hit spawns a colored burst and destroys the ball.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    Rigidbody rb;
    BallManager ballManager;
    RoadManager roadManager;
    [HideInInspector]
    public bool isShooting;
    /// <summary>
    /// Keeps the insertion to a single run, even if several contacts arrive in the same frame
    /// before the deferred Destroy calls take effect.
    /// </summary>
    bool isFirsCollide = false;
    bool isBounced = false;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();
        roadManager = GameObject.Find("RoadManager").GetComponent<RoadManager>();
    }

    /// <summary>
    /// BulletManager makes the collider solid when firing, and insertion turns it back into a
    /// trigger, so collision and trigger contacts both lead to the same handler.
    /// </summary>
    private void OnCollisionEnter(Collision coll)
    {
        Collided(coll.gameObject);
    }
    private void OnTriggerEnter(Collider other)
    {
        Collided(other.gameObject);
    }

    void Collided(GameObject otherGameObject)
    {
        if (isShooting)
        {
            if (otherGameObject.CompareTag("Ball") && otherGameObject.GetComponent<BulletController>() == null)
            {
                if (isFirsCollide == false)
                {
                    isFirsCollide = true;

                    // Linear search by instance ID; the value stays -1 if the hit ball is not in
                    // the list.
                    int otherIndex = -1;

                    for (int i = 0; i < ballManager.balls.Count; i++)
                    {
                        if (ballManager.balls[i].gameObject.GetInstanceID() == otherGameObject.GetInstanceID())
                        {
                            otherIndex = i;
                            break;
                        }
                    }

                    int indexToInsert = -1;

                    float distFront = Vector3.Distance(transform.position, roadManager.tracks[otherGameObject.GetComponent<BallController>().trackIndex + 10]);
                    float distBack = Vector3.Distance(transform.position, roadManager.tracks[otherGameObject.GetComponent<BallController>().trackIndex - 10]);
                    
                    // The side is chosen by comparing distances to road points 10 steps ahead of
                    // and behind the hit ball's trackIndex. For example, with trackIndex 500 the
                    // code compares tracks[510] with tracks[490], and being nearer tracks[510]
                    // puts the new ball after it.
                    if (distFront < distBack)
                    {
                        indexToInsert = otherIndex + 1;
                        // The new ball is placed one BallDistance ahead of the ball it hit, and
                        // the list slot is the one after it.
                        GetComponent<BallController>().trackIndex = ballManager.balls[otherIndex].trackIndex + BallManager.BallDistance;
                    }
                    else
                    {
                        // Behind the hit ball, the new ball takes the hit ball's list slot and
                        // sits BallDistance lower on the track.
                        indexToInsert = otherIndex;
                        GetComponent<BallController>().trackIndex = ballManager.balls[otherIndex].trackIndex - BallManager.BallDistance;
                    }

                    // With a trigger collider, no physics material and no Rigidbody, the inserted
                    // ball no longer takes part in collision response.
                    GetComponent<SphereCollider>().isTrigger = true;
                    GetComponent<SphereCollider>().material = null;

                    Destroy(rb);
                    ballManager.InsertBall(GetComponent<BallController>(), indexToInsert, otherGameObject, otherIndex);
                    // Removing this component ends all further handling of hits for the inserted
                    // ball.
                    Destroy(this);
                    Destroy(GetComponent<TrailRenderer>());

                }
            }
            else if (isBounced)
            {
                // Each of color ids 0, 1 and 2 has its own burst; any other id gets no burst, but
                // the ball is still destroyed.
                switch (GetComponent<BallController>().id)
                {
                    case 0:
                        Instantiate(ballManager.boomParticleR, transform.position, ballManager.boomParticleR.transform.rotation);
                        break;
                    case 1:
                        Instantiate(ballManager.boomParticleG, transform.position, ballManager.boomParticleG.transform.rotation);
                        break;
                    case 2:
                        Instantiate(ballManager.boomParticleB, transform.position, ballManager.boomParticleB.transform.rotation);
                        break;
                }
                Destroy(gameObject);

            }
            else
            {
                // The first hit on anything other than a chain ball only arms this flag, so the
                // ball can rebound once before the next such hit destroys it.
                isBounced = true;
            }
        }
    }
}
