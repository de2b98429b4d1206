/*
 * Marks isTouchingHead when a 3D collision with a Ball-tagged object begins or continues. Any
 * collision ending clears it, whatever the other object was.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
    public bool isTouchingHead;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        Debug.Log(col.gameObject.name);

        if (col.gameObject.tag == "Ball")
        {
            isTouchingHead = true;
        }
    }

    private void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Ball")
        {
            isTouchingHead = true;
        }
    }

    private void OnCollisionExit(Collision col)
    {
        isTouchingHead = false;
    }
}
