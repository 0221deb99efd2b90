/*
 * Plain data for a mined resource: a size fixed at construction, the MineResource pickup type, and
 * a PickedUp method that only logs.
 */
using UnityEngine;

public class MineResourceDescriptor : Descriptor, CargoStorable, Pickupable
{
	public int Size { get; private set; }

	public MineResourceDescriptor(int size)
	{
		Size = size;
	}

	#region Pickupable implementation
	public PickupableType PickupableType
	{
	 	get
		{
			return global::PickupableType.MineResource;
		}
	}

  public float Health { get; set; }

  public void PickedUp()
	{
		Debug.Log("EVER GET HERE???? picked up descriptor");
	}
	#endregion
}
