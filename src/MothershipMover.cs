using UnityEngine;

public class MothershipMover : MonoBehaviour
{
	void Start()
	{
	}

	/// <summary>
	/// Keeps the mothership upright by damping spin and pulling x and z rotation back toward level.
	/// </summary>
	void FixedUpdate()
	{
		CalmAngularSpinning();
		FixXZRotation();
	}
		

	void CalmAngularSpinning()
	{
		GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp(GetComponent<Rigidbody>().angularVelocity, Vector3.zero, Time.deltaTime);
	}

	// fix rotation on x and z - should only be rotated around y
	void FixXZRotation() {
		Vector3 euler = GetComponent<Rigidbody>().rotation.eulerAngles;
		// Euler angles run 0 to 360, so a small negative tilt reads near 360.
		if ((euler.x > 5f && euler.x < 355f) || (euler.z > 5f && euler.z < 355f)) {
			// The target keeps the heading (y) and levels x and z.
			Quaternion qOld = Quaternion.Euler(0f, euler.y, 0f);
			Quaternion qNew = Quaternion.Lerp(GetComponent<Rigidbody>().rotation, qOld, 20f * Time.deltaTime);
			GetComponent<Rigidbody>().MoveRotation(qNew);
		}
	}
}
