using UnityEngine;

public class CollisionEffectStick : MonoBehaviour
{
	private GameObject gameObjectToStickTo;
	private Vector3 offset = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Since offset is subtracted, it points from this object to the target; once the target is
		// destroyed, this stays put.
		if (gameObjectToStickTo != null)
			gameObject.transform.position = gameObjectToStickTo.transform.position - offset;
	}

	public void SetStickToAndOffset (GameObject gameObject, Vector3 offset)
	{
		this.gameObjectToStickTo = gameObject;
		this.offset = offset;
	}
}
