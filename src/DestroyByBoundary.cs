/*
 * Destroys shots, pickups and debris that leave the boundary trigger, while anything else leaving
 * is logged with its position and pauses the editor through Debug.Break.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    void OnTriggerExit (Collider other)
    {
        if (other.tag == Tags.WeaponFire || other.tag == Tags.Pickupable || other.tag == Tags.SpaceDebris)
        {
            Destroy( other.gameObject );
        }
        else
        {
            Debug.Log( "!!!!!!!!!!!!! boundary try destroy: " + other + " pos: " + other.transform.position );
            Debug.Break();
        }
    }
}
