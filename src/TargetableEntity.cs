/*
 * Wraps a Transform so entities can be compared: two are equal when their transforms are equal,
 * and they sort by the transform's instance ID.
 */
using System;
using UnityEngine;

/// <summary>
/// https://stackoverflow.com/a/38320818 cheers!
/// </summary>
public class TargetableEntity : IEquatable<TargetableEntity>, IComparable<TargetableEntity>
{
    public Transform transform;

	public bool Equals(TargetableEntity other)
	{
		if (other == null)
		{
			return false;
		}
		TargetableEntity entity = other;
		return transform.Equals(entity.transform);
	}

    public int CompareTo(TargetableEntity that)
    {
        return transform.GetInstanceID().CompareTo(that.transform.GetInstanceID());
   }
}
