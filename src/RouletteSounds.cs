/*
 * Plays the clip given at the start of a try each time this object enters a trigger while
 * spinning, and a closing clip when the try ends.
 */
using UnityEngine;

public class RouletteSounds : MonoBehaviour
{
    AudioSource thisPlayer;
    AudioClip currentSound;

    bool isSpinning;

    private void Awake()
    {
        thisPlayer = GetComponent<AudioSource>();
    }

    public void BeginOfTry(AudioClip soundClip)
    {
        currentSound = soundClip;
        isSpinning = true;
    }

    private void OnTriggerEnter(Collider col)
    {
        // With no AudioSource on the object, nothing plays.
        if (thisPlayer == null)
            return;

        if (isSpinning)
            thisPlayer.PlayOneShot(currentSound);
    }

    public void EndOfTry(AudioClip soundClip)
    {
        isSpinning = false;
        if (thisPlayer == null)
            return;

        thisPlayer.PlayOneShot(soundClip);
    }
}
