/*
 * Destroys any object whose collider leaves this trigger volume, clearing whatever drifts out of
 * bounds.
 */
using UnityEngine;

public class Done_DestroyByBoundary : MonoBehaviour
{
	void OnTriggerExit (Collider other) 
	{
		Destroy(other.gameObject);
	}
}
