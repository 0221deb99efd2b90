using UnityEngine;

// eek, not like this
public class MothershipRotation : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void FixedUpdate()
	{
		// Relies on a fixed hierarchy three levels up containing a child named "Turret"; another
		// layout throws here.
		GameObject gameObject = transform.parent.gameObject.transform.parent.transform.parent.gameObject;
		GameObject turretGameObject = gameObject.transform.Find("Turret").gameObject;
		// Copies this object's world rotation onto that turret every physics step.
		turretGameObject.transform.rotation = transform.rotation;
	}
}
