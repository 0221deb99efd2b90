using UnityEngine;
using System.Collections.Generic;

public class DropManager :Singleton<DropManager>
{
	public GameObject killToken;
	public GameObject weaponPickup;
	public GameObject mineResource;

	List<GameObject> allPickups;

	// Use this for initialization
	void Start ()
	{
		// Built in Start, so DropRandom works only after Start has run.
		allPickups = new List<GameObject> () { killToken, weaponPickup, mineResource };
	}

	public void DropCredits (Vector3 position, int value, float sizeScale)
	{
		// Credits land on the y=0 plane whatever the height given.
		GameObject killInstance = Instantiate (killToken, new Vector3 (position.x, 0, position.z), Quaternion.identity) as GameObject;
		KillToken token = killInstance.GetComponent<KillToken> ();
		token.value = value;

		// Sets all three axes, replacing the prefab's scale.
		killInstance.transform.localScale = new Vector3 (sizeScale, sizeScale, sizeScale);
	}

	public void DropRandom (Vector3 position)
	{
		// The int overload excludes 3, so each of the three prefabs is equally likely.
		// Like credits, the pickup lands on the y=0 plane whatever the height given.
		GameObject pickup = allPickups [Random.Range (0, 3)];
		Instantiate (pickup, new Vector3 (position.x, 0, position.z), Quaternion.identity);
	}
}
