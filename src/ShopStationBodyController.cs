using UnityEngine;

/// <summary>
/// This is so the shop station bobbing stops when go up close to it,
/// so it doesn't take off.
/// </summary>
public class ShopStationBodyController : MonoBehaviour
{
    private Vector3 startPosition;
	private Quaternion startRotation;

	// Use this for initialization
	void Start()
	{
	    startPosition = transform.position;
	    startRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update()
	{

	}

    /// <summary>
    /// Eases position and rotation back toward the values captured in Start, at a rate of three
    /// times the frame delta per step, so anything that pushes the station drifts back.
    /// </summary>
    void FixedUpdate()
    {
        if (transform.position != startPosition)
        {
            transform.position = Vector3.Lerp(transform.position, startPosition, Time.deltaTime * 3);
        }
        if (Quaternion.Angle(transform.rotation, startRotation) != 0)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, startRotation, Time.deltaTime * 3);
        }
    }
}
