/*
 * A pickupable ore chunk whose type and size come from its descriptor. The factory sets the
 * descriptor right after instantiation, before Start runs; without one, Start supplies a size-1
 * descriptor. Picking it up spawns the effect and destroys the object.
 */
using UnityEngine;

public class MineResource : MonoBehaviour, Descriptorable<MineResourceDescriptor>, Pickupable
{
	MineResourceDescriptor descriptor;
	public GameObject pickupEffect;

	#region Pickupable implementation
	public PickupableType PickupableType
	{
	 	get
		{
			return descriptor.PickupableType;
		}
	}

  public float Health { get; set; }
	#endregion
	
	public int Size
	{
		get
		{
			return descriptor.Size;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (descriptor == null)
		{
			descriptor = new MineResourceDescriptor(1);
		}
	}

	public void SetDescriptor (MineResourceDescriptor descriptor)
	{
		this.descriptor = descriptor;
	}

	public MineResourceDescriptor  GetDescriptor ()
	{
		return descriptor;
	}

	#region Pickupable implementation
	public void PickedUp ()
    {
		Instantiate(pickupEffect, transform.position, transform.rotation);
		Destroy(gameObject);
	}
	#endregion

	void OnDestroy()
	{
		descriptor = null;
	}
}
