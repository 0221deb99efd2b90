/*
 * A pickup of type HullRepair; when picked up it spawns its effect at its own position and
 * rotation and destroys itself.
 */
using UnityEngine;

public class HullRepair : MonoBehaviour, Pickupable
{
	public int value;
	public GameObject pickupEffect;

 	
	#region Pickupable implementation
	public PickupableType PickupableType
	{
		get
		{
			return global::PickupableType.HullRepair;
		}
	}

	public float Health { get; set; }

	public void PickedUp()
	{
		Instantiate(pickupEffect, transform.position, transform.rotation);
		Destroy(gameObject);
	}
	#endregion
}
