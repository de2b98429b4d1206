/*
 * Plays crowd audio. Each goal event plays the goal cheer. While the object is enabled, a loop
 * plays a random clip from rndSources and then waits for that clip's length plus 10 to 40 seconds
 * before the next one.
 */
using UnityEngine;
using System.Collections;
using System;

public class AmbientCrowd : MonoBehaviour {
	public GameManagerKF gmkf;
	public AudioSource goalAudioSource;
	public AudioSource backAmbientSource;
	[Header("Random Ambient Sounds")]
	public AudioSource[] rndSources;

	void OnEnable()
	{
		EventsKF.OnGoalEvent += GoalHappened;
		StartCoroutine (RandomSource ());
	}

	void OnDisable()
	{
		EventsKF.OnGoalEvent -= GoalHappened;
		StopAllCoroutines ();
	}

	IEnumerator RandomSource () {
		int nextRndSource = 0;
		float waitingTime = 0;

		// Seeding from the clock gives a different sequence on each enable. rndSources needs at
		// least one entry with a clip, since the index and clip length are used without checks.
		UnityEngine.Random.InitState ((int)DateTime.Now.Ticks);

		while (true) {
			waitingTime = UnityEngine.Random.Range (10.0f, 40.0f);
			nextRndSource = UnityEngine.Random.Range (0, rndSources.Length);
			rndSources [nextRndSource].Play ();
			yield return new WaitForSeconds (rndSources [nextRndSource].clip.length + waitingTime);
		}
	}	

	void GoalHappened(int whoScores, int goalScored)
	{
		goalAudioSource.Play ();
		if (whoScores == 1) {
		}
	}
		
}
