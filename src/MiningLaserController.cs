/*
 * Drives the mining laser while Jump is held. It tracks the Mineable the trigger is touching, asks
 * it for the nearest hit point, calls Mine mineFrequency times per second, and flashes a line
 * renderer from the laser to that point. Trigger events or outside callers set and clear the
 * current target, and releasing the button stops the sound and the line.
 */
using UnityEngine;

public class MiningLaserController : MonoBehaviour
{
	private Mineable currentMineable;
	private LineRenderer miningLaserLine;
	private AudioSource laserSound;

	private float effectsTimer = 0;
	private float mineTimer = 0;
	private float mineCallsTime;
	private float timeBetweenEffects = .05f;
	private float effectsDisplayTime = .25f;

    public float minePower = 1;
	public int mineFrequency = 5; // per second

	// Use this for initialization
	void Start ()
	{
		miningLaserLine = GetComponent<LineRenderer>();
		// At 5 per second this is 0.2s; a frequency of 0 makes it infinite, so Mine never fires.
		mineCallsTime = 1f / mineFrequency;
		laserSound = GetComponent<AudioSource>();
	}

	void Update ()
	{
		effectsTimer += Time.deltaTime;
		mineTimer += Time.deltaTime;

		if (Input.GetButton("Jump"))
		{
			Vector3 mineableHitPoint = transform.position;
			if (currentMineable)
			{
				if (!laserSound.isPlaying)
					laserSound.Play();

				mineableHitPoint = currentMineable.GetNearestMinePoint(transform.position);
			}

			// Effects are skipped while the game is paused with timeScale 0.
			if (effectsTimer >= timeBetweenEffects && Time.timeScale != 0)
			{
				MineEffects(mineableHitPoint);
			}
			if (mineTimer >= mineCallsTime)
			{
				Mine(mineableHitPoint);
			}
		}
		else
		{
			if (laserSound.isPlaying)
				laserSound.Stop();

			StopMineEffects();
		}

		// The line hides once effectsTimer passes 0.05 × 0.25 = 0.0125s and reappears at 0.05s, so
		// the beam flickers; in a frame that called MineEffects the timer was just reset, so the
		// line stays on for that frame.
		if (effectsTimer >= timeBetweenEffects * effectsDisplayTime)
		{
			StopMineEffects();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == Tags.SpaceDebris)
		{
			CheckMineableEntered(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == Tags.SpaceDebris)
        {
            ObjectUtils.LogCollider(this, other, "MiningLaserController OnTriggerExit");
			CheckMineableExit(other.gameObject);
		}
	}

	/// <summary>
    /// Called from other Enterable OnEnter
    /// </summary>
    /// <param name="gameObject"></param>
    public void CheckMineableEntered(GameObject gameObject)
    {
		Mineable mineable = gameObject.GetComponent<Mineable>();
		if (mineable)
		{
			Debug.Log("entered mineable: " + mineable.gameObject.name);
			// The most recently entered mineable replaces any earlier one.
			this.currentMineable = mineable;
		}
    }

	/// <summary>
    /// Called from other Enterable OnExit
    /// </summary>
    /// <param name="gameObject"></param>
    public void CheckMineableExit(GameObject gameObject)
    {
		Mineable mineable = gameObject.GetComponent<Mineable>();
		// Only leaving the current target clears it, so exiting an older mineable keeps the newer
		// target.
		if (mineable && mineable == this.currentMineable)
		{
			Debug.Log("mineable set to null");
			this.currentMineable = null;
		}
    }
	#region mine calls
	void Mine(Vector3 mineableHitPoint)
	{
		// Reset even when there is no target, so the interval restarts either way.
		mineTimer = 0;
		if (currentMineable)
		{
		    currentMineable.Mine(minePower, mineableHitPoint, transform.position);
		}
	}
	#endregion

	#region effects
	void MineEffects(Vector3 mineableHitPoint)
	{
		if (currentMineable)
		{
			effectsTimer = 0;
			miningLaserLine.enabled = true;
			miningLaserLine.SetPosition(0, transform.position);
			miningLaserLine.SetPosition(1, mineableHitPoint);
		}
		else
		{
			StopMineEffects();
		}
	}

	void StopMineEffects()
	{
		miningLaserLine.enabled = false;
	}
	#endregion
}
