/*
 * Sets the attached Text once at start to the localized string for keyString.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour {

	public string keyString;

	void Start () {
		GetComponent<Text> ().text = Localization.GetString (keyString);
	}

}
