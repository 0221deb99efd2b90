/*
 * Lists the weapon identifiers as an enum.
 */
using UnityEngine;

public enum WeaponId {
	/// <summary>
	/// Value zero, so default(WeaponId) and unassigned fields read as NONE.
	/// </summary>
	NONE,
	CannonMarkez1,
	CannonMarkez2,
	SingeBeam1

}
