using UnityEngine;

/// <summary>
/// Very dumb "AI" - based on the presence of an enemy inside its rigidbody collider, it determines that it is aggressive
/// </summary>
public class FriendlyAggressionController : MonoBehaviour
{
	public bool aggressionEnabled = true;

	void OnTriggerStay(Collider other)
	{
		// Makes sense that this would either determine the unit is an enemy or not
		if (aggressionEnabled) {
			if (other.tag == Tags.Enemy || other.tag == Tags.SpaceDebris) {
				// is expected to send down a game object by default. 
				SendMessageUpwards (Messages.FireOn, other.gameObject);
			}
		}
	}
}
