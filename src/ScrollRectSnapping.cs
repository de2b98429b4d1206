/*
 * Attaches a component whose Start and Update do nothing.
 */
using UnityEngine;

public class ScrollRectSnapping : MonoBehaviour {
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

}
