/*
 * Hides the tip for the TapControl player cohort. Otherwise it destroys the tip once play is
 * running, the mouse button is held and balls can move.
 */
using UnityEngine;

public class TipController : MonoBehaviour {

	private BallManager ballManager;

	void Start () {
		ballManager = GameObject.Find ("BallManager").GetComponent<BallManager> ();
		if (VoodooSauce.GetPlayerCohort() == "TapControl")
			gameObject.SetActive (false);
	}

	void Update () {
		if (GameManager.Instance.IsPlay () && Input.GetMouseButton (0) && ballManager.isMoveAble) {
			Destroy (gameObject);
		}
	}

}
