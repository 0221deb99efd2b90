/*
 * Holds the mothership's hull health plus engine, scanner and fuel levels, and mirrors each one on
 * the HUD. Section colliders report hits by section name, and the randomised damage is taken from
 * the matching level. Only the hull reaching zero destroys the ship. Start also mounts a turret on
 * every hardpoint and registers this object as the cargo hold's listener.
 */
using UnityEngine;

public class MothershipController : MonoBehaviour, CargoHoldListener
{
	public GameObject explosion;
	public MothershipStatusHud hud;
	public GameObject turretObject;
	public Transform[] turretHardpoints;

	public float startHealth = 1000f;
	float health;
	bool destroyed;

	private float healthEngines = 1000f;
	private float healthScanners = 1000f;
    private float fuel = 1000f;

	void Start()
	{
		health = startHealth;
		// The max must be set before the value, or the slider clamps it and the colour percentage
		// is computed against the old max.
		hud.SetMaxHealth(health);
		hud.SetHealth(health);
		hud.SetEngines(healthEngines);
		hud.SetScanners(healthScanners);
		hud.SetFuel(fuel);
		AddTurretsToHardpoints();

		CargoHold cargoHold = GetComponentInChildren<CargoHold>();
		if (cargoHold) {
			cargoHold.Listener = this;
		}
	}
		
	void AddTurretsToHardpoints() {
		foreach(Transform turretHardpoint in turretHardpoints) {
			GameObject weapon = Instantiate(turretObject, turretHardpoint.position, turretHardpoint.rotation) as GameObject;
			// Parenting each turret to its hardpoint makes it move and turn with the ship.
			weapon.transform.parent = turretHardpoint;
		}
	}
		
	public void RegisterHitToSection(string section, WeaponFireDamage damage)
	{
		// Section names other than the four matched below are ignored.
		if (section == "hull")
		{
			health -= CalcDamage(damage);
			hud.SetHealth(health);

			// The flag stops a second hit, arriving before Destroy takes effect, from spawning
			// another explosion.
			if (health <= 0 && !destroyed) {
				destroyed = true;
				GameObject thisExplosion =  Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
				ObjectUtils.SetParentForExplosions(thisExplosion);
				Destroy(gameObject);
			}
		}
		else if (section == "engines")
		{
			healthEngines -= CalcDamage(damage);
			hud.SetEngines(healthEngines);
		}
		else if (section == "fuel")
        {
            fuel -= CalcDamage(damage);
            hud.SetFuel(fuel);
            Debug.Log("mothership fuel: " + fuel);
		}
		else if (section == "scanners")
		{
			healthScanners -= CalcDamage(damage);
			hud.SetScanners(healthScanners);
		}
	}

	float CalcDamage(WeaponFireDamage weaponFireDamage) {
		// don't do critical damage to the mothership, just simple random damage
		float damage = DamageCalculator.RandomDamage((float)weaponFireDamage.Damage, 
			DamageCalculator.DEFAULT_RANDOM_CHANCE, 0.1f, 1.8f);
		return damage;
	}

	public void SetCargo(int used, int capacity) {
		Debug.Log("mothership cargo: " + used + " / " + capacity);
	}
}
