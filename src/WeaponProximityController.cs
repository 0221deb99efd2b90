/*
 * Sends firing messages upward, with the colliding object as target, whenever a Player or
 * MotherShip collider interacts with this trigger. FireStart is sent on entry, Fire on every
 * physics step while it stays, and FireStop when it leaves.
 */
using UnityEngine;

public class WeaponProximityController : MonoBehaviour
{
	void OnTriggerStay(Collider other) {
		if(other.tag == Tags.Player || other.tag == Tags.MotherShip) {
			SendMessageUpwards(Messages.Fire, other.gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == Tags.Player || other.tag == Tags.MotherShip) {
			SendMessageUpwards(Messages.FireStart, other.gameObject);
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.tag == Tags.Player || other.tag == Tags.MotherShip) {
			SendMessageUpwards(Messages.FireStop, other.gameObject);
		}
	}
}
