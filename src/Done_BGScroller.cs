/*
 * Scrolls the object forward from its start and wraps back every tileSizeZ units; speed 2 and tile
 * 10 give an offset of 2 at time 6.
 */
using UnityEngine;

public class Done_BGScroller : MonoBehaviour
{
	public float scrollSpeed;
	public float tileSizeZ;

	private Vector3 startPosition;

	void Start ()
	{
		startPosition = transform.position;
	}

	void Update ()
	{
		float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileSizeZ);
		transform.position = startPosition + Vector3.forward * newPosition;
	}
}
