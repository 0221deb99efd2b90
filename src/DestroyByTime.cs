using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
	public float lifetime;

    // Use this for initialization
    void Start ()
    {
        // Removes the object lifetime seconds after Start; 0 removes it at the end of the frame.
        Destroy(gameObject, lifetime );
    }
}
