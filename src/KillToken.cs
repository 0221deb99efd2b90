/*
 * A credits pickup: its type is always Credits, and picking it up spawns an effect and removes the
 * token.
 */
using UnityEngine;

public class KillToken : MonoBehaviour, Pickupable
{
	public int value;
	public GameObject pickupEffect;

	public PickupableType PickupableType
	{
		get
		{
			return PickupableType.Credits;
		}
	}

	public float Health { get; set; }

	public void PickedUp() {
		Instantiate(pickupEffect, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
