/*
 * Builds a fever meter from shots whose boomCounter is above 1. The first such shot spawns a
 * particle effect and lights the first marker, and the second lights the next marker. The third
 * starts a timed fever that respawns the bullet, tints the frame and wall, and drains a fill
 * image. A shot reported through NextShoot with boomCounter of 1 or less resets the build-up
 * unless fever is running. Child 0 holds the markers and child 1 the timer display.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FeverMode : MonoBehaviour {
	public GameObject fever1Pref;
	public RoadManager roadManager;
	public BulletManager bulletManager;
	public SkinManager skinManager;
	public GameObject frameParticlePref;

	int severalBoomCounter;

	GameObject fever1;
	GameObject frameParticle;

	public bool isFever = false;

	/// <summary>
	/// Counted in 0.05 s ticks, so 120 ticks last about 6 seconds.
	/// </summary>
	const int FeverTime = 120;
	int feverTimeCounter;

	void Start() {
		severalBoomCounter = 0;
		isFever = false;
		
		Locate();
	}

	void Locate() {
		OutOfFever();
		for(int i = 0; i < transform.childCount; i++) {
			// Places every child at the bullet's x and y, at the current road's z plus the
			// camera's nextZ offset.
			transform.GetChild(i).transform.position = new Vector3(roadManager.GetBulletPosition().x, roadManager.GetBulletPosition().y, roadManager.bulletPositions[roadManager.roadIndex].z + Camera.main.GetComponent<CameraSizeControl>().nextZ);
		}
	}

	public void LevelCompleted() {
		// After a 1.7 s delay, Locate also calls OutOfFever, so any fever or build-up ends with
		// the relocation.
		Invoke("Locate", 1.7f);

	}

	public void Boom(int boomCounter) {
		if(boomCounter > 1) {
			severalBoomCounter++;
		}

		if(fever1 == null && severalBoomCounter > 0) {
			
			fever1 = Instantiate(fever1Pref, roadManager.GetBulletPosition(), fever1Pref.transform.rotation);
			fever1.transform.SetParent(transform);
		}
		if(fever1 != null) {
			if(severalBoomCounter > 2) {
			
				// Checking the counter keeps a second Fevering coroutine from starting while one
				// still runs. Later booms during fever only refresh the markers and timer
				// visibility.
				if(!isFever && feverTimeCounter <= 0) {
					isFever = true;
					bulletManager.ReSpawn();
					feverTimeCounter = FeverTime;
					StartCoroutine(Fevering());

					// Intensity grows with the streak. A counter of 3 gives an emission rate of
					// 300 and a size of 0.15.
					fever1.GetComponent<ParticleSystem>().emissionRate = 100 * severalBoomCounter;
					fever1.GetComponent<ParticleSystem>().startSize = 0.05f * severalBoomCounter;
					skinManager.frame.GetComponent<SpriteRenderer>().color = new Color(1, 1, 0.5f, 1);
					skinManager.wall.GetComponent<SpriteRenderer>().color = new Color(1, 1, 0.5f, 1);


					frameParticle = Instantiate(frameParticlePref, Camera.main.transform.position, frameParticlePref.transform.rotation);
				}
				ClearProgress();
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(true);

			} else {
				fever1.GetComponent<ParticleSystem>().emissionRate = 100 * severalBoomCounter;
				fever1.GetComponent<ParticleSystem>().startSize = 0.05f * severalBoomCounter;
					
				ClearProgress();
				// A counter of 1 or 2 lights marker 0 or 1, after ClearProgress hides both.
				transform.GetChild(0).GetChild(severalBoomCounter - 1).gameObject.SetActive(true);
			}

		}
	}

	IEnumerator Fevering() {
		isFever = true;
		while(feverTimeCounter > 0) {
			feverTimeCounter--;
			
			// The counter is decremented before the fill is drawn, so the first tick shows
			// 119/120, and 60 remaining shows 0.5.
			transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>().fillAmount = feverTimeCounter / ((float) FeverTime);
			yield return new WaitForSeconds(0.05f);
		}

		isFever = false;

		OutOfFever();
	}

	public void NextShoot(int boomCounter) {
		// A multi-boom shot leaves the build-up untouched.
		if(boomCounter > 1) {
			return;
		}
	
		if(fever1 != null && !isFever) {
			OutOfFever();
		}
	}

	void ClearProgress() {
		transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
	}

	public void OutOfFever() {
		Destroy(fever1);
		Destroy(frameParticle);
		fever1 =  null;

		severalBoomCounter = 0;
		isFever = false;

		// A current bullet whose BallController id is 100 is replaced when fever ends.
		if(bulletManager.bullet && bulletManager.bullet.GetComponent<BallController>().id == 100) {
			bulletManager.ReSpawn();
		}

		skinManager.frame.GetComponent<SpriteRenderer>().color = Color.white;
		skinManager.wall.GetComponent<SpriteRenderer>().color = Color.white;
		ClearProgress();
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(false);
	}
}
