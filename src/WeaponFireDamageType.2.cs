using UnityEngine;

/// <summary>
/// Whether a weapon's hit deals its damage at once or spread over time.
/// </summary>
public enum WeaponFireDamageType {
	Single,
	OverTime
}
