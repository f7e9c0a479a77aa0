/*
 * Plays a one-off burst on child sphere 0 and its own child glow. SetUp colors both materials and
 * starts a fast, smoothed scale-up from zero. Update then fades both alphas to zero while
 * shrinking the sphere, and finally destroys the whole object. Nothing animates until SetUp is
 * called, because Start only zeroes the scale.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour {

	GameObject sphere;

	Material sphereMaterial;
	Material glowMaterial;

	Color sphereColor;
	Color glowColor;

	Color targetSphereColor;
	Color targetGlowColor;

	/// <summary>
	/// At 1/30 s, a frame of about 1/60 s adds 0.5 to t, so the scale-up lasts roughly two frames.
	/// </summary>
	float scaleUpDuration = 1f/30;
	float fadeOutDuration = 0.3f;

	Vector3 targetScale = new Vector3(0.5f, 0.5f, 0.5f);

	Vector3 targetScale2 = new Vector3(0.2697186f,0.2697186f,0.2697186f);

	float t = 0f;

	bool scaleUp = false;
	bool fadeOut = false;

	void Awake() {
		sphere = transform.GetChild(0).gameObject;
		// Renderer.material gives this object its own material instance, so the color changes
		// below do not reach other objects that share the asset.
		sphereMaterial = sphere.GetComponent<Renderer>().material;
		glowMaterial = transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material;
	}

	void Start() {
		sphere.transform.localScale = Vector3.zero;
	}

	public void SetUp(Color comboColor) {
		sphereMaterial.color = comboColor;
		sphereMaterial.SetColor("_EmissionColor", comboColor);
		glowMaterial.SetColor("_TintColor", comboColor);

		sphereColor = comboColor;
		glowColor = comboColor;

		targetSphereColor = comboColor;
		targetSphereColor.a = 0;

		targetGlowColor = comboColor;
		targetGlowColor.a = 0;

		scaleUp = true;
	}

	void Update() {
		if(scaleUp) {
			t += Time.deltaTime/scaleUpDuration;
			
			sphere.transform.localScale = Vector3.Lerp(Vector3.zero, targetScale, Mathf.SmoothStep(0f, 1f, t));

			if(t >= 1) {
				// t restarts at 0 so the fade phase can reuse it as its own 0-to-1 progress.
				t = 0;
				scaleUp = false;
				fadeOut = true;
			}
		} else if(fadeOut) {
			t += Time.deltaTime/fadeOutDuration;

			// Scale moves linearly while the colors below are eased with SmoothStep. At t = 0.5
			// the scale sits halfway, about 0.385, and the alpha is also at half.
			sphere.transform.localScale = Vector3.Lerp(targetScale, targetScale2, t);

			sphereMaterial.color = Color.Lerp(sphereColor, targetSphereColor, Mathf.SmoothStep(0f, 1f, t));
			glowMaterial.SetColor("_TintColor", Color.Lerp(glowColor, targetGlowColor, Mathf.SmoothStep(0f, 1f, t)));

			if(t >= 1) {
				Destroy(this.gameObject);
			}
		}
	}
}
