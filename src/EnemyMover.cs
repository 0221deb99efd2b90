using System;
using UnityEngine;

/// <summary>
/// Drives enemy physics: chases a target while aggressive, keeps the ship on the y=0 plane, and
/// tumbles when destroyed.
/// </summary>
public class EnemyMover : MonoBehaviour
{
	public float speed = 1;
	public float turnBankAmount = 100;
	public float turnSmoothing;
	public bool enginesOn = true;
	public bool aggressive;
	public float minTargetDistance;
	public AdversaryTarget target;

	bool deathThroes;
	bool createdCf;
	EnemyAgressionController enemyAgressionController;
	Rigidbody rigidBody;

	void Awake() {
	}

	void Start()
	{
		enemyAgressionController = GetComponentInChildren<EnemyAgressionController>();
		rigidBody = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if (aggressive && enginesOn)
		{
			// update the target based on aggression
			AdversaryTarget newTarget = enemyAgressionController.GetCurrentTarget();
			// A null from the aggression controller keeps the previous target instead of clearing
			// it.
			if (newTarget != null) {
				target = newTarget;
			}

			// A destroyed target's Transform compares equal to null in Unity, so the stale target
			// is dropped here before it is dereferenced.
			if (target != null && target.transform == null) {
				target = null;
			}

			if (target != null)
			{
				Vector3 targetDirection = target.transform.position - transform.position;
				float distance = target.GetDistanceTo(transform);
				// Thrust stops inside minTargetDistance, but the ship still keeps turning to face
				// the target.
				if (distance > minTargetDistance) {
					MoveWithForce(targetDirection);
				}

				RotateTowardsPlayer(targetDirection);
			}
		}

		// Stabilising is skipped once engines are off, so a destroyed ship can leave the plane and
		// spin freely.
		if (enginesOn) {
			FixYMovement();
			CalmAngularSpinning();
		}

		if (deathThroes)
		{
			DeathThroes2();
		}
	}

	/// <summary>
	///  Rotates with banking towards the players direction
	/// </summary>
	/// <param name="targetDirection"></param>
	void RotateTowardsPlayer(Vector3 targetDirection)
	{
		if (targetDirection != Vector3.zero)
		{
			// get angle on x to the right axis of the ship
			float dotProduct = Vector3.Dot(targetDirection.normalized, transform.right.normalized);

			// build a rotation for the bank, from -dotProduct
			Quaternion rotationBank = Quaternion.Euler(0, 0, -dotProduct * turnBankAmount);

			Quaternion rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
			rotation = rotation * rotationBank;
			Quaternion newRotation = Quaternion.Lerp(rigidBody.rotation, rotation, turnSmoothing * Time.deltaTime);
			rigidBody.MoveRotation(newRotation);
		}
	}

	void MoveWithForce(Vector3 targetDirection) {
		Vector3 targetForward = targetDirection.normalized * speed;
		rigidBody.AddForce(targetForward);
		ClampSpeed();		
	}
	
	void MoveWithVelocity(Vector3 targetDirection) {
		rigidBody.velocity = targetDirection.normalized * speed;
		ClampSpeed();
	}
		
	void ClampSpeed()
	{
		// http://answers.unity3d.com/questions/351673/objects-movement-drag-and-speed.html
		// Thus we can interpret drag as terminal velocity: 
		// if we reach a speed V such that 
		// force = drag * V, then we have dynamically reached terminal velocity. 
		// Because of this, with a drag constant we can never accelerate to higher speeds. 
		// Solving this equation, we have V = force / drag. 
		// So, if you have a desired terminal velocity Vt and a typical force F, 
		// then you'll want to set the drag accordingly, so F / drag = Vdesired, or drag = F / Vdesired. 
		float speedCap = 10f;
		float initialDragSpeedMax = 0.3f;
		float force = speedCap / initialDragSpeedMax;
		// With speedCap 10 and 0.3, force is about 33.3; at a 0.02 fixed step drag becomes 33.3 /
		// 1.67, roughly 20.
		rigidBody.drag = force / (force * Time.fixedDeltaTime + 1f);
	}

	void CalmAngularSpinning()
	{
		rigidBody.angularVelocity = Vector3.Lerp(rigidBody.angularVelocity, Vector3.zero, Time.deltaTime);
	}

	void FixYMovement()
	{
		// A dead zone of plus or minus 0.1 avoids nudging the body every step; outside it, 20% of
		// the gap closes per step.
		if(rigidBody.position.y < -0.1f || rigidBody.position.y > 0.1f)
		{
			rigidBody.position = Vector3.Lerp(rigidBody.position, new Vector3(rigidBody.position.x, 0, rigidBody.position.z), 0.2f);
		}
	}

	void DeathThroes()
	{
		rigidBody.constraints = RigidbodyConstraints.None;
		Quaternion downRotation = transform.rotation * Quaternion.AngleAxis(90, new Vector3(1, 1, 1));
		Quaternion newRotation = Quaternion.Lerp(rigidBody.rotation, downRotation, turnSmoothing * rigidBody.mass * Time.deltaTime);
		rigidBody.MoveRotation(newRotation);

		float r1 = -5f;
		float r2 = 5f;
		float power = 1f;
		rigidBody.AddExplosionForce(power, new Vector3(transform.position.x + UnityEngine.Random.Range(r1, r2), transform.position.y + UnityEngine.Random.Range(r1, r2), transform.position.z + UnityEngine.Random.Range(r1, r2)), 5f, 0.1f);
	}

	void DeathThroes2()
	{
		// The random torque component and downward impulse must be added only once, otherwise a
		// new ConstantForce would pile up every physics step.
		if (!createdCf)
		{
			createdCf = true;
			float r1 = -5f;
			float r2 = 5f;
			Vector3 torque;
			ConstantForce cf = gameObject.AddComponent<ConstantForce>();
			torque.x = UnityEngine.Random.Range(r1, r2);
			torque.y = UnityEngine.Random.Range(r1, r2);
			torque.z = UnityEngine.Random.Range(r1, r2);
			cf.torque = torque;

			rigidBody.AddForce(-Vector3.up * (float)UnityEngine.Random.Range(5, 10),  ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Reached through SendMessageUpwards from HitEnemy; a drag of 1 replaces the computed chase
	/// drag so the wreck drifts.
	/// </summary>
	void Destroyed()
	{
		enginesOn = false;
		deathThroes = true;
		rigidBody.drag = 1;
		rigidBody.angularDrag = 1;
	}
}
