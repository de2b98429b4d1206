/*
 * Sets haveToJumpFlag while any collider enters this trigger, and clears it on any exit or
 * re-enable. The static field holds the last instance to awake.
 */
using UnityEngine;

public class HaveToJump : MonoBehaviour
{
    public static HaveToJump instance;

    public bool haveToJumpFlag;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        haveToJumpFlag = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        haveToJumpFlag = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        haveToJumpFlag = false;
    }
}
