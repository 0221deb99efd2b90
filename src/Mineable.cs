/*
 * Makes an object minable. Each Mine call spends part of a finite resource pool and plays the
 * mining sound. At the hit point it ejects asteroid shards, sometimes an ore chunk, and a particle
 * burst aimed back toward the laser. Shards and ore both go through PropelRigidbody, which jitters
 * the direction and applies a random force. GetNearestMinePoint lets the laser choose its hit
 * point by searching mesh vertices near the world Y plane.
 */
using UnityEngine;

public class Mineable : MonoBehaviour
{
	/// <summary>
	/// Pool drained by Mine; once it is 0 or below, further calls do nothing.
	/// </summary>
	public float mineableResourcesAmount = 100;
	public float mineDifficulty = .5f;

	public int asteroidsMin;
	public int asteroidsMax = 4;

	public float shardScaleMin = .1f;
	public float shardScaleMax = 2f;

	public float forceMin = 100f;
	public float forceMax = 1000f;

	public float asteroidDirectionRandRange = .5f;

    public GameObject asteroidShardPrefab;
	public GameObject orePrefab;
	public GameObject particlesPrefab;
	private AudioSource miningSound;

	// Use this for initialization
	void Start ()
	{
		miningSound = GetComponent<AudioSource>();
	}

	public void Mine(float power, Vector3 mineableHitPoint, Vector3 miningLaserOrigin)
	{

		if (mineableResourcesAmount <= 0)
		{
			Debug.Log("out of mining resources");
			return;
		}

		if (!miningSound.isPlaying)
		{
			miningSound.Play();
		}

		// Example: with 100, power 1 and difficulty 0.5, each call removes 0.5, so 200 calls
		// succeed before the pool reaches 0.
		mineableResourcesAmount -= power * mineDifficulty;

		// spawn position for asteroids, etc
		Vector3 spawnPoint = mineableHitPoint;
		// Shards and ore start at the hit point flattened to Y 0, while particles use the
		// unflattened point.
		Vector3 spawnPosition = new Vector3(spawnPoint.x, 0.0f, spawnPoint.z);

		// direction for particles (and for asteroid spin and propel)
		Vector3 directionMinPointToLaser = (miningLaserOrigin - mineableHitPoint).normalized;
		
		EjectAsteroids(spawnPosition, directionMinPointToLaser);
		EjectRandomOre(spawnPosition, directionMinPointToLaser);
		ParticlesEffect(spawnPoint, directionMinPointToLaser);
	}

	private void EjectAsteroids(Vector3 spawnPosition, Vector3 directionMinPointToLaser)
	{
		// Integer Random.Range excludes the max, so the defaults 0 and 4 give 0 to 3 shards per
		// call.
		int count = Random.Range(asteroidsMin, asteroidsMax);
		for (int i = 0; i < count; i++)
        {
            GameObject asteroidShard = Instantiate(asteroidShardPrefab, spawnPosition, new Quaternion()) as GameObject;
            ObjectUtils.SetParentForAsteroids(asteroidShard);
            Vector3 parentSize = asteroidShard.transform.localScale;

            float scaleDown = Random.Range(shardScaleMin, shardScaleMax);
            // The shard is the prefab's scale times a draw between shardScaleMin and shardScaleMax.
            asteroidShard.transform.localScale = parentSize * scaleDown;

            Rigidbody asteroidShardRigidBody = asteroidShard.GetComponent<Rigidbody>();
			PropelRigidbody(asteroidShardRigidBody, directionMinPointToLaser);
		}
	}

	private void EjectRandomOre(Vector3 spawnPosition, Vector3 directionMinPointToLaser)
	{
		// About a 10% chance per call; the size draw from 1 to 5 excludes 5, so sizes run from 1
		// to 4.
		if (Random.value > .9f)
		{
			MineResource mineResource = MineResourceFactory.CreateMineResource(new MineResourceDescriptor(Random.Range(1, 5)), ObjectUtils.GetParentForAsteroids());
            GameObject obj = mineResource.gameObject;
			obj.transform.position = spawnPosition;

            Rigidbody rigidBody = obj.GetComponent<Rigidbody>();
			PropelRigidbody(rigidBody, directionMinPointToLaser);
		}
	}
	
	private void PropelRigidbody(Rigidbody rigidBody, Vector3 direction)
	{
		//make directionMinPointToLaser slightly vary by asteroidDirectionRandRange (to left/right and front/back)
		float rng = asteroidDirectionRandRange;
		// Each horizontal component is jittered within ±rng and Y is zeroed; e.g. direction (0.6,
		// 0, 0.8) with 0.5 gives x in [0.1, 1.1] and z in [0.3, 1.3]. The vector is not normalised
		// again, so its length also scales the force.
		Vector3 dir = new Vector3(Random.Range(direction.x - rng, direction.x + rng), 0f, Random.Range(direction.z - rng, direction.z + rng));	
		//propel rigidbody on its new dir
		rigidBody.AddForce(dir * Random.Range(forceMin, forceMax));
	}

	void ParticlesEffect(Vector3 spawnPosition, Vector3 directionMinPointToLaser)
	{
		// Particles face along the direction from the hit point to the laser.
		Instantiate(particlesPrefab, spawnPosition, Quaternion.LookRotation(directionMinPointToLaser));
	}

	public Transform GetTransformForSurfaceCollider()
	{
		// Returns the parent's transform, not this object's.
		return transform.parent.transform;
	}

	public Vector3 GetNearestMinePoint(Vector3 nearTo)
	{ 
		// The search runs in this object's local space to match the untransformed mesh vertices.
		nearTo = transform.InverseTransformPoint(nearTo);

		GameObject parentForAsteroids = transform.parent.gameObject;
		// Uses the first MeshFilter found under the parent, which may be on the parent itself or
		// on a sibling.
		Mesh mesh = parentForAsteroids.GetComponentInChildren<MeshFilter>().mesh;
		Debug.Log("mesh: " + mesh.name + " " + parentForAsteroids.GetComponentInChildren<MeshFilter>().gameObject);
		float minDistanceSqr = Mathf.Infinity;
		Vector3 nearestVertex = Vector3.zero;

		foreach (Vector3 vertex in mesh.vertices)
		{
			Vector3 diff = nearTo - vertex;
			float distSqr = diff.sqrMagnitude;
			float vertexToWorldSpaceY = transform.TransformPoint(vertex).y;
			// Only vertices whose world Y is strictly between -1 and 1 compete, which keeps the
			// hit point on the play plane.
			if (distSqr < minDistanceSqr && 
				vertexToWorldSpaceY > -1f && vertexToWorldSpaceY < 1f) // y axis hack
			{
				minDistanceSqr = distSqr;
				nearestVertex = vertex;
			}
		}

		// If no vertex passes the Y filter, nearestVertex stays zero and this object's origin is
		// returned in world space.
		return transform.TransformPoint(nearestVertex);
	}
}
