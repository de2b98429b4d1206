/*
 * Drives one footballer, which is the human player or the CPU depending on isCpu. Awake finds the
 * child check points, the ball, the opposing player, the goal and the shadow by name or tag, and
 * match events switch playingMatch on and off. For the human, Update turns keys into h_Direction
 * and v_Input and aims the arrow. FixedUpdate clamps that direction to an x range and passes it to
 * PlatformerCharacter2D.Move. For the CPU, the CpuLogic coroutine runs CpuMoves repeatedly to set
 * the same inputs, and FixedUpdate calls Shoot when the ball is in range. AnimationShootEvent
 * applies the actual kick impulse.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

namespace UnityStandardAssets._2D {
	public class CharacterAction : MonoBehaviour {
		public Transform m_GoalTarget;
		public Transform arrowObj;
		[Tooltip("ShootForce = forceBallFactor * BallMass")]
		public int forceBallFactor;
		PlatformerCharacter2D pltChar;
		Transform m_charTrf;
		Transform m_CeilingCheck;
		Transform m_MidBodyCheck;
		Transform m_FeetCheck;
		Transform m_BallCheck;
		Transform m_Head;
		GameObject m_Body;
		GameObject shootGo;
		Transform m_OwnGoal;
		GameObject m_canShootObject;

		bool m_isPlayerOne;

		[Header ("Human Params")]
		public float maxBallAngle = 45f;
		float ballAngle;
		[Header ("Common Params")]
		public float minDistanceToBall = 2.5f;
		public float maxDistanceToBall = 5f;
		bool m_Hit;
		bool v_Input;


		public float maxPosition;
		public float minPosition;
		[Header ("CPU Params")]
		public bool isCpu;
		public float cpuReactionTime;
		float sinAngleGoal;



		/// <summary>
		/// Recomputed every physics step during a match. The human is ready when the ball is closer
		/// than maxDistanceToBall; the CPU is ready when the distance lies between
		/// minDistanceToBall and maxDistanceToBall.
		/// </summary>
		public bool m_readyToShoot;
		float h_Direction;
		[Space]
		public float shootReloadTime;

		Vector2 shotForce = Vector2.zero;
		Vector2 forcePosition = Vector2.zero;
		int forceDirectionX = 1;
		float xOffset;
		bool hasArrived;
		/// <summary>
		/// Target x the CPU walks toward. For the CPU it is replaced in OnEnable and again by
		/// CalculateParameters.
		/// </summary>
		float xFinal = 10000f;
		public bool autoMove = true;

		bool playingMatch;

		bool isStunned;

		Coroutine cpuRoutine;

		[SerializeField]
		private GameObject theOtherPlayer;
		CharacterAction theOtherPlayerCA;

		Rigidbody2D ballRgbd;
		Rigidbody2D p2Rgbd;	

		[Header ("Sounds and FX")]
		public AudioClip jumpSound;
		public AudioClip shootSound;
		public AudioClip attackSound;
		public AudioClip stunnedSound;
		[Space]
		public GameObject hitFx;
		public GameObject groundFx;
		AudioSource m_soundPlayer;
		public LayerMask m_WhatIsOthers;
		Transform shadowPlayer;
		Vector3 originalScale = Vector3.zero;
		/// <summary>
		/// Seconds since the CPU last shot. It only grows in the CPU branch of FixedUpdate, and
		/// Shoot resets it.
		/// </summary>
		float cTime;



		void Awake()
		{
			pltChar = GetComponent<PlatformerCharacter2D> ();
			// The CPU takes the object tagged Player as its opponent, and the human takes Player2.
			// The goal target and shadow lookups below follow the same split.
			theOtherPlayer = isCpu ? GameObject.FindGameObjectWithTag ("Player") : GameObject.FindGameObjectWithTag ("Player2");

			theOtherPlayerCA = theOtherPlayer.GetComponent<CharacterAction> ();
			shootGo = transform.Find ("FeetTrigger").gameObject;
			m_CeilingCheck = transform.Find ("CeilingCheck");
			m_FeetCheck = transform.Find ("GroundCheck");
			m_MidBodyCheck = transform.Find ("MidBodyCheck");
			m_Head = transform.Find ("Head");
			m_Body = transform.Find ("Body").gameObject;
			m_canShootObject = transform.Find ("CanShoot").gameObject;
			m_BallCheck = GameObject.FindGameObjectWithTag ("Ball").transform;
			m_charTrf = transform;
			m_soundPlayer = GetComponent<AudioSource> ();

			m_GoalTarget = isCpu ? GameObject.FindGameObjectWithTag ("GoalPlayer1").transform : GameObject.FindGameObjectWithTag ("GoalPlayer2").transform ;
			shadowPlayer = isCpu ? GameObject.FindGameObjectWithTag ("ShadowPlayerTwo").transform : GameObject.FindGameObjectWithTag ("ShadowPlayerOne").transform ;

			ballRgbd = m_BallCheck.gameObject.GetComponent<Rigidbody2D> ();


			originalScale = m_charTrf.localScale;
		}

		void OnEnable()
		{
			EventsKF.OnMatchStarts += MatchStarts;
			EventsKF.OnGoalEvent += GoalHappened;
			EventsKF.OnMatchEnds += MatchEnds;
			// A start x of 8 or -8 gives 16. The value is used to scale ball-to-goal distances and
			// is refreshed on every enable.
			dTotal = Mathf.Abs (m_charTrf.position.x) * 2.0f;

			if (isCpu) {
				// Gives the CPU a first target 2.5 units right of the ball, before CpuLogic
				// computes its own.
				xFinal = m_BallCheck.position.x + 2.5f;
			}

		}

		void OnDisable()
		{
			EventsKF.OnMatchStarts -= MatchStarts;
			EventsKF.OnGoalEvent -= GoalHappened;
			EventsKF.OnMatchEnds -= MatchEnds;
		}

		// Use this for initialization
		void Start () {
			m_canShootObject.SetActive(false);
			m_isPlayerOne = tag == "Player" ? true: false;
			m_Hit = isCpu ? true : false;

		}



		void Update()
		{

			shadowPlayer.position = new Vector3 (m_charTrf.position.x, shadowPlayer.position.y);
			// The shadow shrinks as the player rises: a local y of 0.68 gives scale 1, and 1.36
			// gives 0.5. This runs even when no match is being played.
			shadowPlayer.localScale = Vector3.one * (0.68f / m_charTrf.localPosition.y);

			if (!playingMatch)
				return;

			if (isStunned)
				return;

			//human player commands
			if (!autoMove) {
				if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) {
					h_Direction = -1f;
				}

				if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) {
					h_Direction = 1.0f;
				}

				// Releasing any of the four horizontal keys stops the player, even if a key for
				// the other direction is still held.
				if (Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp (KeyCode.D) || Input.GetKeyUp (KeyCode.RightArrow)) {
					h_Direction = 0f;
				}

				if (Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.UpArrow)) {
					// Stays true until the next FixedUpdate passes it to Move and clears it, so
					// each key press is one jump request.
					v_Input = true;
					UIManager.instance.Jump ();
				}

				if (Input.GetKeyUp (KeyCode.W) || Input.GetKeyUp (KeyCode.UpArrow)) {
					v_Input = false;
				}

				if (Input.GetKeyUp (KeyCode.Space)) {
					m_Hit = false;
				}


			}


			if (!isCpu && m_readyToShoot) {

				// Angle falls linearly with horizontal distance to the ball's shadow. With the
				// defaults 45 and 5, a distance of 0 gives 45 degrees, 2.5 gives 22.5, and 5 gives
				// 0.
				ballAngle = maxBallAngle - Mathf.Abs (BallKF.instance.shadowBall.position.x - m_charTrf.position.x) * (maxBallAngle / maxDistanceToBall);

				// The arrow is only placed and shown when the ball is to the player's right.
				if (m_BallCheck.position.x > m_charTrf.position.x) {
					arrowObj.position = m_BallCheck.position;
					arrowObj.eulerAngles = new Vector3 (0, 0, ballAngle);
					arrowObj.gameObject.SetActive (true);
				}

				if (GameGlobals.firstTime) {
					TutorialManager.instance.tutStep = TutorialManager.TutorialStep.Shoot;
				}
			} else {
				arrowObj.gameObject.SetActive (false);
			}


		}

		void FixedUpdate () {

			if (!playingMatch)
				return;

			if (isStunned)
				return;

			if (!isCpu) {
				m_readyToShoot = Vector2.Distance (m_BallCheck.position, m_charTrf.position) < maxDistanceToBall;
				//human player movement
				if (h_Direction < 0f) {
					// Human movement is stopped when it goes past x -17 on the left or x -1.6 on
					// the right.
					if (m_charTrf.position.x < -17f) {
						h_Direction = 0f;
					}
				}

				if (h_Direction > 0f) {
					if (m_charTrf.position.x > -1.6f) {
						h_Direction = 0f;
					}
				}
			} else {
				m_readyToShoot = Vector2.Distance (m_charTrf.position, m_BallCheck.position) > minDistanceToBall && Vector2.Distance (m_charTrf.position, m_BallCheck.position) < maxDistanceToBall;
				// The reload timer only advances for the CPU, and Shoot checks it against
				// shootReloadTime.
				cTime += Time.deltaTime;
				if (m_readyToShoot) {
					Shoot ();
				}

				//cpu player movement
				if (h_Direction < 0f) {
					// CPU movement is stopped when it goes past x 1.6 on the left or x 17 on the
					// right.
					if (m_charTrf.position.x < 1.6f) {
						h_Direction = 0f;
					}
				}

				if (h_Direction > 0f) {
					if (m_charTrf.position.x > 17f) {
						h_Direction = 0f;
					}
				}
			}
			// v_Input is cleared right after Move, so jump requests from Update, Jump or the CPU
			// logic last a single physics step.
			pltChar.Move (h_Direction, false, v_Input);
			v_Input = false;
		}

		float anticipation;
		float otherDistance;

		float cDistance;

		float xFactor;
		[Space]
		public float dTotal;

		void CalculateParameters()
		{
			// Ball-to-goal distance as a fraction of dTotal. For example, a goal at 16 and a ball
			// at 8 with dTotal 16 give 0.5.
			xFactor = Mathf.Abs(((m_GoalTarget.localPosition.x - m_BallCheck.transform.localPosition.x))/dTotal);
			xOffset = 1.5f;
			// Half the ball's rightward speed when the character faces right, otherwise 0.
			anticipation = ballRgbd.velocity.x > 0f && pltChar.m_FacingRight ? ballRgbd.velocity.x * 0.5f : 0f;
			xFinal = m_BallCheck.localPosition.x + xOffset;
			otherDistance = Mathf.Abs (m_BallCheck.localPosition.x - theOtherPlayer.transform.localPosition.x);
		}

		IEnumerator CpuLogic()
		{
			// Computed once each time the coroutine starts, so xFinal stays fixed for the whole
			// loop.
			CalculateParameters ();
			while (playingMatch) {
				v_Input = false;
				while (!hasArrived) {
					yield return StartCoroutine (CpuMoves ());
					// Arrival means standing just right of the target. With xFinal 5.5, x must lie
					// strictly between 5.5 and 6.0. Each CpuMoves pass lasts one frame.
					hasArrived = (m_charTrf.position.x - xFinal) < 0.5f && (m_charTrf.position.x - xFinal) > 0f;
				}


				// Turns the CPU to face left before it pauses.
				if (pltChar.m_FacingRight) {
					pltChar.Flip ();
				}

				hasArrived = false;
				// The outer loop checks playingMatch again only after this pause.
				yield return new WaitForSeconds (cpuReactionTime);
			}
		}

		IEnumerator CpuMoves()
		{

			cDistance = (m_charTrf.localPosition.x - m_BallCheck.localPosition.x);
			// The ball is left of the CPU, on the positive-x side, and slower than 20 rightward.
			// The CPU walks left until minPosition, and it jumps if the jump flag is set and the
			// ball is within the min–max distance band.
			if (cDistance > 0f && ballRgbd.velocity.x < 20f && m_BallCheck.localPosition.x > 0f) {
				h_Direction = m_charTrf.localPosition.x < minPosition ? 0f : -1;
				v_Input = HaveToJump.instance.haveToJumpFlag && cDistance > minDistanceToBall && cDistance < maxDistanceToBall ? true : false;
			}
			else if (m_BallCheck.localPosition.x < 0f && ballRgbd.velocity.x > 0f) {
				// The ball is on the negative-x side and moving right, so the CPU advances until
				// maxPosition.
				h_Direction = m_charTrf.localPosition.x >= maxPosition ? 0f : 1f;
			} else {
				h_Direction = 0f;
			}


			// The ball is ahead within maxDistanceToBall on the positive side and moving right;
			// here the jump flag alone decides the jump.
			if (cDistance > 0f && cDistance < 1 * maxDistanceToBall) {
				if (m_BallCheck.localPosition.x > 0f) {
					if (ballRgbd.velocity.x > 0f) {
						v_Input = HaveToJump.instance.haveToJumpFlag;
					}
				}
			}

			// The ball is to the CPU's right on the positive side, so the CPU steps right and may
			// jump within the distance band.
			if (cDistance < 0f) {
				if (m_BallCheck.localPosition.x > 0f) {
					float absDistance = Mathf.Abs (cDistance);
					h_Direction = 1f;
					v_Input = HaveToJump.instance.haveToJumpFlag && absDistance > minDistanceToBall && absDistance < maxDistanceToBall ? true : false;
				}
			}
			// This overrides the cases above when the ball is nearly still. CeilToInt gives 0 for
			// velocities from just above -1 up to 0, for example -0.5, while 0.3 gives 1. The CPU
			// then walks toward the ball.
			if (Mathf.CeilToInt(ballRgbd.velocity.x) == 0) {
				h_Direction = m_BallCheck.position.x < m_charTrf.position.x ? -1f : 1f;
			}

			// Ends the pass at the end of the frame, so CpuLogic re-checks arrival once per frame.
			yield return new WaitForEndOfFrame ();
		}

		public void Left(bool isDown)
		{
			// Releasing either direction zeroes movement, regardless of the other direction.
			h_Direction = isDown ? -1 : 0;
		}

		public void Right(bool isDown)
		{
			h_Direction = isDown ? 1 : 0;
		}

		public void Jump()
		{
			v_Input = true;
		}

		public void Shoot()
		{
			// The CPU must wait shootReloadTime between shots.
			if (isCpu && cTime < shootReloadTime) {
				return;
			}

			// The CPU only shoots when the ball is at or left of its own x.
			if (isCpu && m_BallCheck.position.x > m_charTrf.position.x) {
				return;
			}

			pltChar.Shoot ();
			// Sound and effect play only when hitFx is assigned, but the reload timer resets
			// either way.
			if (hitFx) {
				
				m_soundPlayer.PlayOneShot (shootSound);
				hitFx.SetActive (true);
			}
			cTime = 0.0f;
		}

		public void AnimationShootEvent()
		{

			// The impulse is applied only if the ball is still in range when this runs, apart from
			// the Shoot call that started the kick.
			if (m_readyToShoot) {
				forceDirectionX = pltChar.m_FacingRight ? 1 : -1;
				if (!isCpu) {
					// Uses the same distance-to-angle rule as the aiming arrow in Update.
					ballAngle = maxBallAngle - Mathf.Abs (BallKF.instance.shadowBall.position.x - m_charTrf.position.x) * (maxBallAngle / maxDistanceToBall);
				} else {
							otherDistance = Mathf.Abs (m_BallCheck.localPosition.x - theOtherPlayer.transform.localPosition.x);
							float divFactor = 0f;
							// The angle grows with the opponent's distance from the ball: a
							// distance equal to maxDistanceToBall gives 10 degrees.
							ballAngle = (otherDistance/maxDistanceToBall) * 10f;
							divFactor = (m_BallCheck.position.x - m_GoalTarget.position.x) / dTotal;
							sinAngleGoal *= divFactor;
				}
				sinAngleGoal = Mathf.Abs (Mathf.Sin (Mathf.Deg2Rad * ballAngle));

				// The x component depends on ball mass and facing, and the y component does not.
				// With factor 10, mass 1, facing right and a 30 degree angle, the impulse is (10,
				// 5).
				shotForce = new Vector2(forceBallFactor * ballRgbd.mass * forceDirectionX, forceBallFactor * sinAngleGoal);
				ballRgbd.AddForceAtPosition (shotForce, m_BallCheck.position, ForceMode2D.Impulse);
			}
		}

		void MatchStarts()
		{
			playingMatch = true;
			if (isCpu) {
				// The handle is stored so MatchEnds can stop this coroutine.
				cpuRoutine = StartCoroutine (CpuLogic ());
			}
		}

		void GoalHappened(int player, int goal)
		{
			// Stops input and movement handling until MatchStarts runs again.
			playingMatch = false;

			h_Direction = 0f;
			v_Input = false;

			GetComponentInChildren<Animator> ().SetFloat ("Speed", 0);
			m_charTrf.localScale = originalScale;

			// Restores the starting facing: the human faces right and the CPU faces left.
			pltChar.m_FacingRight = isCpu ? false : true;

			// Player 1 scoring counts for the human and player 2 for the CPU; any other case plays
			// the conceding reaction.
			if ( (player == 1 && !isCpu) || (player == 2 && isCpu)) {
				pltChar.GoalScored ();
			} else {
				pltChar.GoalReceived ();
			}

		}

		void MatchEnds()
		{
			playingMatch = false;
			if (isCpu && cpuRoutine != null) {
				StopCoroutine (cpuRoutine);
			}
		}


		public void ToStunned()
		{
			// Repeated calls while stunned are ignored, so the sound and Stun run once per stun.
			if (isStunned)
				return;

			Debug.Log ("ToStunned");
			m_soundPlayer.PlayOneShot (stunnedSound);


			// While stunned, Update and FixedUpdate skip input and movement; ToWakeUp clears the
			// flag.
			isStunned = true;
			h_Direction = 0;
			v_Input = false;
			pltChar.Stun ();		
		}

		public void ToWakeUp()
		{
			m_Hit = false;
			isStunned = false;
		}

		public void GroundHitFX()
		{
			// Moves the ground effect to the player and shows it.
			groundFx.transform.position = m_charTrf.position;
			groundFx.SetActive (true);
		}
	}
}
