/*
 * Highlights the selected body parts in the shop preview. On each part selection, rig parts whose
 * layer is outside the mask are tinted toColor and the rest are set to white.
 */
using UnityEngine;
using System.Collections;

public class RenderShop : MonoBehaviour {
	public Camera renderCamera;
	public GameObject charRender;

	public GameObject fx;

	public Color toColor = Color.white;

	private Transform chTrf;
	private Anima2D.SpriteMeshInstance[] chParts;

	void Awake ()
	{
		chTrf = charRender.transform;
		chParts = chTrf.GetComponentsInChildren<Anima2D.SpriteMeshInstance> ();
	}

	void OnEnable ()
	{
		EventsKF.OnPartSelected += ChangeColor;
	}

	void OnDisable ()
	{
		EventsKF.OnPartSelected -= ChangeColor;
	}

	void ChangeColor (LayerMask lm)
	{
		StartCoroutine (ChangeColorWithStyle (lm));
	}

	void RestoreColor ()
	{
		foreach (Anima2D.SpriteMeshInstance smi in chParts) {
			smi.color = Color.white;
		}
	}

	IEnumerator ChangeColorWithStyle (LayerMask lm)
	{
		if (fx) {
			fx.SetActive (true);
		}
		foreach (Anima2D.SpriteMeshInstance smi in chParts) {
			smi.color = ((1 << smi.gameObject.layer & lm) != 0) ? Color.white : toColor;
			// Parts are recolored one at a time, 0.02 seconds apart, so ten parts take about 0.2
			// seconds.
			yield return new WaitForSeconds (0.02f);
		}
	}

}
