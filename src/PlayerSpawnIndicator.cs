/*
 * Draws a magenta 2-unit wire cube at the spawn point in the Scene view.
 */
using UnityEngine;

public class PlayerSpawnIndicator : MonoBehaviour
{
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube( transform.position, Vector3.one * 2 );
	}
}
