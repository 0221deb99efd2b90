/*
 * Turns a physics collision into a damage amount from its contact normals and relative velocity,
 * scaled by collision.rigidbody's mass, and picks the last contact point for placing effects.
 */
using UnityEngine;

public class CollisionUtils
{
    public static float CalculateDamageFromCollision ( Collision collision )
    {
        int numberOfContacts = 0;
        Vector3 averageNormal = new Vector3( 0, 0, 0 );
        Vector3 averageRelVelocity = Vector3.zero;
        foreach (ContactPoint contact in collision.contacts)
        {
            numberOfContacts++;
            averageNormal = averageNormal + contact.normal;
            // Every contact adds the same collision.relativeVelocity, so the average below equals
            // it.
            averageRelVelocity = averageRelVelocity + collision.relativeVelocity;
            Debug.DrawRay( contact.point, contact.normal, Color.red );
        }
        averageNormal = averageNormal / numberOfContacts;
        averageRelVelocity = averageRelVelocity / numberOfContacts;

        // Example: normal (0,0,1), relative velocity (0,0,4) and mass 2 give 8. The sign flips
        // when the two vectors point apart.
        float hitAngle = Vector3.Dot( averageNormal, averageRelVelocity ) * collision.rigidbody.mass;

        return hitAngle;
    }

    public static Vector3 GetLastCollisionPoint ( Collision collision )
    {
        ContactPoint contactPoint = collision.contacts[ collision.contacts.Length - 1 ];
        return contactPoint.point;
    }

}
