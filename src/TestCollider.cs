/*
 * Trigger entries from Boundary-tagged colliders are ignored. All other entries are logged through
 * ObjectUtils.LogCollider, and WeaponFire-tagged objects are also destroyed; collision entries are
 * logged too.
 */
using UnityEngine;

public class TestCollider : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Boundary)
        {
            return;
        }
        if (other.tag == Tags.WeaponFire)
        {
            Destroy(other.gameObject);
        }
        ObjectUtils.LogCollider(this, other, gameObject.name + "-TestCollider");
    }

    private void OnCollisionEnter(Collision collision)
    {
        ObjectUtils.LogCollider(this, collision.collider, gameObject.name + "-TestCollider OnCollisionEnter");
    }
}
