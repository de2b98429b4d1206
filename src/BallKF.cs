/*
 * Handles how the ball looks and sounds. Each late update it turns the trail on or off with the
 * match state, tints a child sprite cyan while the ball moves right and magenta otherwise, and
 * keeps a shadow under the ball that shrinks with height. Hitting an object tagged Limits moves an
 * effect to the first contact point and shows it. Each collision exit plays the ball sound, and a
 * static instance lets other scripts reach the shadow.
 */
using UnityEngine;

public class BallKF : MonoBehaviour {
	public static BallKF instance;
	public GameObject fx;
	[HideInInspector] public Transform shadowBall;

	GameManagerKF gm;
	TrailRenderer tr;
	AudioSource bSound;
	SpriteRenderer fxColorSprite;
	int lastPlayer;
	int cPlayer = -1;
	Color cColor = Color.white;
	Rigidbody2D bRgbd;
	Vector3 ballShadowScale = Vector3.one;

	void Awake()
	{
		// The last Awake to run owns instance. The object needs a SpriteRenderer on child 0, and
		// the scene needs an object tagged ShadowBall.
		instance = this;
		bSound = GetComponent<AudioSource> ();
		tr = GetComponent <TrailRenderer> ();
		fxColorSprite = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer> ();
		bRgbd = GetComponent<Rigidbody2D> ();
		gm = FindObjectOfType<GameManagerKF> ();
		shadowBall = GameObject.FindGameObjectWithTag ("ShadowBall").transform;

		ballShadowScale = shadowBall.localScale;
	}

	void StartTween()
	{
		// Fades the sprite's alpha to 0 over 0.8 seconds and back, looping. StopTween finds the
		// tween by the name ColorFade.
		iTween.ColorTo (fxColorSprite.gameObject, iTween.Hash ("name", "ColorFade", "time", 0.8f, "a", 0.0f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}

	void StopTween()
	{
		iTween.StopByName ("ColorFade");
	}

	void RestartTween()
	{
		// Zero or leftward x velocity counts as 2, so the tint only changes when the direction of
		// travel flips.
		cPlayer = (bRgbd.velocity.x) > 0 ? 1 : 2;

		if (cPlayer == lastPlayer) {
			return;
		}

		if (cPlayer != -1) {
			StopTween ();
		}

		fxColorSprite.color = (bRgbd.velocity.x) > 0 ? Color.cyan : Color.magenta;
		lastPlayer = cPlayer;
	}
		
	void LateUpdate()
	{
		
		tr.enabled = gm.matchStarts;

		RestartTween ();

		fxColorSprite.enabled = !(lastPlayer == 0);

		shadowBall.position = new Vector3 (transform.position.x, shadowBall.position.y);
		// A local y of 1.7 keeps the original shadow scale, and 3.4 halves it.
		shadowBall.localScale = ballShadowScale * (1.7f / transform.localPosition.y);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Limits") {
			
			if (fx) {
				fx.transform.position = col.contacts [0].point;
				fx.SetActive (true);
			}
		}
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		bSound.Play ();
	}
		
		
}
