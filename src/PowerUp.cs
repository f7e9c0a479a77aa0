using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public AudioClip timeClip;

    private BallController ball;
    private Vector3 spawnPos;
    private bool locating = false;
    private bool timeUp = false;
    private AudioSource audioSource;
    private float t = 0; //for lerp

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The parent changes now but the world position stays put. Update then moves the effect from
    /// this spot onto the ball.
    /// </summary>
    public void Show(BallController randomBall)
    {
        ball = randomBall;
        transform.SetParent(randomBall.transform);
        spawnPos = transform.position;
        t = 0;
        locating = true;
    }

    public void TimeUp()
    {
        transform.SetParent(null);
        transform.GetChild(0).gameObject.SetActive(true);//show shockwave
        t = 0;
        timeUp = true;
        audioSource.PlayOneShot(timeClip,0.4f);
        GetComponent<Animator>().SetTrigger("PowerUpTime");

        //change sprite sortinglayerid so that timefx and crackedball is behind
        transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        // Only some effects have a sprite on this grandchild, so the layer is set only when one
        // exists.
        if (transform.GetChild(2).transform.GetChild(0).GetComponent<SpriteRenderer>())
        {
            transform.GetChild(2).transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Default";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (locating)
        {
            if (ball)//if the ball still exists
            {
                //Lerp position from a cracked spot to the current ball position
                t += 1.3f* Time.deltaTime;
                // The height is held at 1 to match the local offset used once the effect is
                // attached.
                Vector3 ballPos = new Vector3(ball.transform.position.x, 1, ball.transform.position.z);
                transform.position = Vector3.Lerp(spawnPos, ballPos, t);
                if (Vector3.Distance(transform.position, ballPos) < 0.01f)//arrived
                {
                    //set ball as parent
                    transform.SetParent(ball.transform);
                    transform.localPosition = new Vector3(0, 1, 0);

                    //shockwave
                    transform.GetChild(0).gameObject.SetActive(false);

                    //timer start
                    locating = false;

                    //change sprite sortinglayerid
                    transform.GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName = "Ball";
                    if (transform.GetChild(2).transform.GetChild(0).GetComponent<SpriteRenderer>())
                    {
                        transform.GetChild(2).transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Ball";
                    }
                }
            }
            else //the ball was destroyed during the locate phase
            {
                Destroy(gameObject);
            }
        }

        if (timeUp)
        {
            // TimeUp reset t to 0, so t now counts seconds since time ran out. The move toward the
            // camera runs for the first 0.2 s.
            t += 1f * Time.deltaTime;

            //shockwave goes towards the screen to cover it
            if (t < 0.2f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(Camera.main.transform.position.x, 2, Camera.main.transform.position.z), t/2);
            }

            if(t>=1)//animation is finished
            {
                Invoke("DestroyTime", 1);
            }
        }
    }

    void DestroyTime()
    {
        Destroy(gameObject);
    }
}
