/*
 * Keeps the targets an enemy has sensed and picks the one to pursue. A player or mothership
 * entering the trigger makes the parent EnemyMover aggressive and adds a target, ignoring
 * duplicates by transform. GetCurrentTarget drops destroyed targets, sorts the rest by priority
 * and returns the first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AdversaryTarget : System.IEquatable<AdversaryTarget>, System.IComparable<AdversaryTarget>
{
	public Transform transform;
	private float size;
	public int priority = 100;

	public AdversaryTarget (Transform transform)
	{
		this.transform = transform;
	}

	public AdversaryTarget (Transform transform, float size, int priority)
	{
		this.transform = transform;
		this.size = size;
		this.priority = priority;
	}

	public float GetDistanceTo (Transform from)
	{
		float distance = Vector3.Distance (transform.position, from.position);
		// Measures to the target's rough edge: 10 units from a target of size 4 gives 8.
		distance -= size * 0.5f;
		return distance;
	}

	public override string ToString ()
	{
		string value = this.transform.gameObject.ToString ();
		return value;
	}

	/// <summary>
	/// Hash and equality use only the transform, so two entries for one object with different
	/// priorities count as the same target.
	/// </summary>
	public override int GetHashCode ()
	{
		return transform.GetHashCode ();
	}

	#region IEquatable implementation
	public bool Equals (AdversaryTarget other)
	{
		if (other == null) {
			return false;
		}
            
		AdversaryTarget p = other;
		return transform.Equals (p.transform);            
	}
	#endregion

	#region IComparable implementation

	public int CompareTo (AdversaryTarget that)
	{
		// Higher priority sorts first, so a mothership at 200 comes before a player at 100; equal
		// priorities fall back to instance ID for a fixed order.
		if (priority > that.priority)
			return -1;
		else if (priority == that.priority)
			return transform.GetInstanceID ().CompareTo (that.transform.GetInstanceID ());
		else
			return 1;
	}

	#endregion
}

public class EnemyAgressionController : MonoBehaviour
{
	private EnemyMover enemyMover;

	List<AdversaryTarget> targets = new List<AdversaryTarget> ();

	// Use this for initialization
	void Start ()
	{
		enemyMover = GetComponentInParent<EnemyMover> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == Tags.Player)
		{
			enemyMover.aggressive = true;
			TargetDetected (new AdversaryTarget(other.transform,GetColliderSize(other), 100));
		}
		if (other.tag == Tags.MotherShip)
		{
			enemyMover.aggressive = true;
			TargetDetected (new AdversaryTarget(other.transform,GetColliderSize(other), 200));
		}
	}

	public AdversaryTarget GetCurrentTarget ()
	{
		if (targets.Count > 0)
		{
			targets = targets.FindAll (delegate(AdversaryTarget obj) {
				// Unity's null check is true for destroyed objects, so this drops targets that no
				// longer exist.
				return (obj.transform != null);
			});

			targets.Sort ();
			return targets.Count > 0 ? targets [0] : null;
		}
		return null;
	}

	private float GetColliderSize (Collider collider)
	{
		// Uses the larger horizontal extent of the world-space bounds and ignores height.
		return Mathf.Max (collider.bounds.size.x, collider.bounds.size.z);
	}

	public void TargetDetected (AdversaryTarget newTarget)
	{
		if (!targets.Contains (newTarget))
			targets.Add (newTarget);
	}

	private string DebugStringTargets ()
	{
		string result = string.Empty;
		targets.ForEach (delegate(AdversaryTarget obj) {
			result = result + " [" + obj.ToString () + "]";
		});
		return result;
	}
}
