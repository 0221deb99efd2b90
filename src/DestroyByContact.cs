/*
 * Blows up this object along with whatever trigger enters it. Scenery and cases handled elsewhere
 * are filtered out first. Otherwise it spawns the explosion effect, awards scoreValue through the
 * GameController singleton and destroys both objects.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
    public GameObject explosion;
    public GameObject playerExplosion;
    public GameObject enemyHitExplosion;
    public int scoreValue;

    private GameController gameController;
    
    void Start ()
    {
        // Looked up once here; AddScore below relies on it having been found.
        gameController = Singleton<GameController>.Instance;
        if (gameController == null)
        {
            Debug.Log( "Cannot find 'GameController' script" );
        }
    }

    //asteroid collision
    void OnTriggerEnter (Collider other) 
    {              
        //uninteresting triggers:
        if (other.tag == Tags.Boundary
            || other.tag == Tags.EnemySpawnPoints
            || other.tag == Tags.Proximity
            || other.tag == Tags.EnemyInternals
            || other.tag == Tags.ShopStation
            || other.tag == Tags.MotherShip
            || (this.tag == Tags.Enemy && other.tag == Tags.Enemy)
            || (this.tag == Tags.EnemyInternals && other.tag == Tags.Enemy) // enemy collision is handled by parent
            )
        {
            return;
        }

        if (other.tag == Tags.Player)
        {
            // handled by the impact
            return;
        }

        // Untagged objects only log hits from weapon fire and survive them.
        if (this.tag == "Untagged" && other.tag == Tags.WeaponFire)
        {
            ObjectUtils.LogCollider( this, other, "DestroyByContact Untagged" );
            return;
        }

        GameObject explode = Instantiate(
            explosion,
            transform.position,
            transform.rotation ) as GameObject;
        // The effect is grouped under the shared _explosions holder.
        ObjectUtils.SetParentForExplosions( explode );

        gameController.AddScore( scoreValue );

        Debug.Log("destroying: " + this.GetInstanceID() + this + " other: " + other + other.GetInstanceID() + " coll trig: " + other.isTrigger);
        // Both objects are removed, so a shot that hits is used up along with its target.
        Destroy( other.gameObject );
        Destroy( gameObject );
    }
}
