/*
 * Static helpers for finding scene objects, logging collider pairs and parenting spawned objects.
 * Spawned shots, enemies, asteroids, weapons and explosions are grouped under named holder
 * objects, which are found by name or created on first use. UI objects go under canvases that must
 * already exist.
 */
using UnityEngine;

public class ObjectUtils
{
    /// <summary>
    /// Finds the first object with the tag and returns its T. It returns null when no object has
    /// the tag or the object lacks the component.
    /// </summary>
    public static T GetController<T>(string tag) where T : Component
    {
        T result = null;
        GameObject gameControllerObject = GameObject.FindWithTag( tag );
        if (gameControllerObject != null)
        {
            result = gameControllerObject.GetComponent<T>();
        }

        return result;
    }

    public static void LogCollider ( Component component, Collider collider )
    {
        Debug.Log( CompileLogString( component, collider ) );
    }
    
    public static void LogCollider(Component component, Collider collider, string prefix)
    {
        Debug.Log( prefix + " -- " + CompileLogString( component, collider ) );
    }

    /// <summary>
    /// Builds one line with the instance id, name, tag and parent of both sides, so objects sharing
    /// a name can be told apart.
    /// </summary>
    private static string CompileLogString ( Component component, Collider collider )
    {
        return "component: " + component.GetInstanceID() + "-" + component + " TAG: [" + component.tag + "] parent: " +
                GetParent(component.gameObject) +
               " other collider: " + collider.GetInstanceID() + "-" + collider + " TAG: [" + collider.tag + "] parent: " + GetParent(collider.transform.gameObject);
    }

    private static GameObject GetParent (GameObject gameObject)
    {
        Transform parent = gameObject.transform.parent;
        if (parent)
        {
            return parent.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Walks up the parents recursively until it reaches an object with none, and returns that top
    /// object.
    /// </summary>
    private static GameObject GetRoot (GameObject gameObject)
    {
        GameObject parent = GetParent( gameObject );
        if (parent)
        {
            return GetRoot( parent );
        }
        return gameObject;
    }

    public static void SetParentForShot (GameObject gameObject)
    {
        SetParentGameObject( gameObject, "_fire" );
    }

    public static void SetParentForEnemies( GameObject gameObject )
    {
        SetParentGameObject( gameObject, "_enemies" );
    }

    public static void SetParentForAsteroids ( GameObject gameObject )
    {
        SetParentGameObject( gameObject, "_asteroids" );
    }

    public static GameObject GetParentForAsteroids ()
    {
        return GetOrCreateGameObject( "_asteroids" );
    }

    public static void SetParentForWeapons ( GameObject gameObject )
    {
        SetParentGameObject( gameObject, "_weapons" );
    }

    public static void SetParentForExplosions ( GameObject gameObject )
    {
        SetParentGameObject( gameObject, "_explosions" );
    }

    /// <summary>
    /// Throws a UnityException when no object named ObjectUiCanvas exists, rather than creating
    /// one.
    /// </summary>
    public static void SetParentForHealthUi (GameObject gameObject)
    {
        GameObject canvasGo = GameObject.Find( "ObjectUiCanvas" );
        if (!canvasGo)
        {
            throw new UnityException( "must have a ObjectUiCanvas" );
        }

        gameObject.transform.SetParent( canvasGo.transform );
    }

    /// <summary>
    /// Same rule as above, for MinimapCanvas.
    /// </summary>
    public static void SetParentForMinimap ( GameObject gameObject )
    {
        GameObject canvasGo = GameObject.Find( "MinimapCanvas" );
        if (!canvasGo)
        {
            throw new UnityException( "must have a MinimapCanvas" );
        }

        gameObject.transform.SetParent( canvasGo.transform );
    }

    /// <summary>
    /// Every group helper above ends here. SetParent keeps the world position by default, so
    /// spawned objects do not jump when regrouped.
    /// </summary>
    public static void SetParentGameObject (GameObject gameObject, string parentName)
    {
        GameObject asteroidsGameObject = GetOrCreateGameObject( parentName );
        gameObject.transform.SetParent( asteroidsGameObject.transform );
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so an inactive holder with this name leads to a
    /// second one being created.
    /// </summary>
    private static GameObject GetOrCreateGameObject ( string gameObjectName )
    {
        GameObject gameObject = GameObject.Find( gameObjectName );

        if (!gameObject)
        {
            gameObject = new GameObject( gameObjectName );
        }
        return gameObject;
    }

}
