/*
 * Tracks items in a hold of fixed size, keeps CapacityUsed as the sum of stored sizes, and reports
 * used and total capacity to a listener on each change. Capacity is zero until Start copies
 * initialCapacity.
 */
using UnityEngine;
using System.Collections.ObjectModel;
using System.Collections.Generic;

public class CargoHold : MonoBehaviour
{
	public int initialCapacity = 100;

	private List<CargoStorable> cargo = new List<CargoStorable> ();
	private CargoHoldListener listener;

	public int Capacity { get; private set; }

	public int CapacityUsed { get; private set; }

	public CargoHoldListener Listener
	{
		private get { return listener; }
		// Assigning a listener reports the figures at once; if this happens before Start, it
		// reports capacity 0 and Start reports again.
		set
		{
			listener = value;
			listener.SetCargo (CapacityUsed, Capacity);
		}
	}

	// Use this for initialization
	void Start ()
	{
		Capacity = initialCapacity;
		if (Listener != null)
		{
			Listener.SetCargo (CapacityUsed, Capacity);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public bool CanStore (CargoStorable cargoItem)
	{
		// An item that exactly fills the hold fits: with capacity 100 and 90 used, size 10 is
		// accepted and size 15 is rejected.
		if (cargoItem.Size + CapacityUsed > Capacity)
			return false;
		return true;
	}

	public void Store (CargoStorable cargoItem)
	{
		if (cargoItem.Size + CapacityUsed > Capacity)
		{
			Debug.Log ("TODO: not enough space to store:  " + cargoItem + " - " + cargoItem.Size + " + " + CapacityUsed + " > " + Capacity);
		} else
		{
			cargo.Add (cargoItem);
			CapacityUsed += cargoItem.Size;
			// Store and Retrieve call the listener without a null check, so one must be assigned
			// first.
			Listener.SetCargo (CapacityUsed, Capacity);
			Debug.Log ("Stored: " + cargoItem + " cap now: " + CapacityUsed + "/" + Capacity);
		}
	}

	public CargoStorable Retrieve (int index)
	{
		CargoStorable retrieved = cargo [index];
		cargo.RemoveAt (index);
		CapacityUsed -= retrieved.Size;
		Listener.SetCargo (CapacityUsed, Capacity);
		return retrieved;
	}

	public ReadOnlyCollection<CargoStorable> GetStorageList ()
	{
		return cargo.AsReadOnly ();
	}

}
