/*
 * Every half second reads the first ball's trackIndex. It shrinks child 0's vertical scale
 * linearly from 1 at index 0 to 0 at 800, so 400 gives 0.5. Around index 2000 it switches
 * ballManager.tmpMoveSpeed between 0 and -1, leaving any other value alone.
 */
using System.Collections;
using UnityEngine;

public class GateController : MonoBehaviour {
	const float OpenIndex = 800;

	BallManager ballManager;

	void Awake() {
		// Requires a scene object named BallManager that carries the component.
		ballManager = GameObject.Find("BallManager").GetComponent<BallManager>();	
	}

	void Start () {
		StartCoroutine(Check());
	}

	IEnumerator Check() {
		while(true) {
			if(ballManager.balls.Count > 0) {
				if(ballManager.balls[0].trackIndex <= OpenIndex) {
					float k = ballManager.balls[0].trackIndex / OpenIndex;

					transform.GetChild(0).localScale = new Vector3(1, 1 - k, 1);
				} else {
					transform.GetChild(0).localScale = new Vector3(1, 0, 1);
				}

				if(ballManager.balls[0].trackIndex <= 2000) {
					if(ballManager.tmpMoveSpeed == 0) {
						ballManager.tmpMoveSpeed = -1;
					}
				} else {
					if(ballManager.tmpMoveSpeed == -1) {
						ballManager.tmpMoveSpeed = 0;
					}
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
