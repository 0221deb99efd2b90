using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;

    public Vector3 offset;
    public float smoothing = 5f;
    
    void Start ()
    {
        // Taken from the scene placement, so the camera keeps its starting offset from the target.
        offset = transform.position - target.position;
    }


    void FixedUpdate ()
    {
        // Stops following once the target is destroyed.
        if (target != null)
        {
            Vector3 targetCamPos = target.position + offset;

            // Use lerp to make the position of the camera "Catch up" becomes smoother and also allows for "Fun" effect
            // it lags a little bit behind by 5th of a second.
            transform.position = Vector3.Lerp( transform.position, targetCamPos, smoothing * Time.deltaTime );
        }
    }
}
