/*
 * Drives the player ship on each physics step. Keyboard axes push the rigidbody, the nose turns
 * toward the mouse point or the movement direction, and a yaw axis spins the ship. Correction
 * steps then damp the spin, pull the ship back to the y=0 plane and level it. Fire buttons shoot a
 * primary weapon built in Start and an optional second weapon bought at a shop. Hits lower hull
 * health through UpdateDamage, which destroys the ship at zero, and pickups add credits, cargo or
 * hull repair.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour, BuyerInteractionDelegate, DamageReceiver
{
	/// <summary>
	/// Force per unit of axis input in Move.
	/// </summary>
	public float speed;
    [Header( "Movement" )]
    public float turnSmoothing = 50f;
    /// <summary>
    /// Velocity is multiplied by this on every physics step. At 0.95, a 10 m/s drift drops to 9.5
    /// on the next step.
    /// </summary>
    public float velocityBleed = 0.95f;
    public float tilt;
    /// <summary>
    /// Starts far in the past so auto-turning is allowed from the first frame.
    /// </summary>
    private float lastYawTime = - 99999f;

    [Header( "Weapons" )]
	public Transform shotSpawn;
	public Weapon weapon;
	public Weapon weapon2;

    [Header( "Health & Death" )]
    public float hullHealth = 100f;
    /// <summary>
    /// Starts equal to hullHealth and has no lower clamp.
    /// </summary>
    public float hullHealthCurrent;

    public GameObject playerExplosion;
    public GameObject hitExplosion;
    public GameObject collisionEffectPrebab;

    [Header( "Other" )]
    public int credits;
    private GameController gameController;
    private HudController hudController;
    /// <summary>
    /// Used with timeLastMovedMouse to choose between mouse aim and steering by movement keys.
    /// </summary>
    private Vector3 lastMousePosition;
    private float timeLastMovedMouse;
    private bool destroyed;
    
    void Start ()
    {
        hullHealthCurrent = hullHealth;
        gameController = Singleton<GameController>.Instance;
        hudController = ObjectUtils.GetController<HudController>( Tags.Hud );
        hudController.SetHealth( hullHealthCurrent );

        CargoHold cargoHold = GetComponentInChildren<CargoHold>();
        if ( cargoHold )
        {
            // The HUD is told about cargo hold changes.
            cargoHold.Listener = hudController;
        }
        
        // Replaces any inspector-assigned weapon with a new one built on this ship from the
        // CannonMarkez1 descriptor.
        weapon = WeaponFactory.GetWeapon( Weapons.GetWeaponDescriptor( WeaponId.CannonMarkez1 ), gameObject );
        weapon.SetProjectileSpawn( shotSpawn );
        weapon.Owner = gameObject;

        // Goes through the setter so the inspector's starting credits appear on the HUD. This
        // needs hudController, which is set above.
        Credits = credits;
    }

    
    void Update ()
    {
	    // A held button calls ShootOnce every frame. Fire2 does nothing until weapon2 is set by a
	    // shop purchase or SetWeapon2.
	    if ( Input.GetButton( "Fire1" ) )
	    {
	        weapon.ShootOnce( null );
	    }

	    if ( Input.GetButton( "Fire2" ) && weapon2 != null)
	    {
	        weapon2.ShootOnce( null );
	    }
    }

    void FixedUpdate ()
    {
        float horizontal = Input.GetAxis( "Horizontal" );
        float vertical = Input.GetAxis( "Vertical" );
        float yaw = Input.GetAxis( "Yaw" );
     
        // Player input runs first and the correction steps after it, so damping and levelling act
        // on this step's result.
        Move( horizontal, vertical );
        RotateByUserPoint();
        YawRotate( yaw );

        CalmAngularSpinning();
        FixYMovement();
        FixXZRotation();
    }

    void CalmAngularSpinning()
    {
        // Lerping by deltaTime removes that fraction of the spin each step: at 0.02 s, a spin of 5
        // rad/s becomes 4.9.
        GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp( GetComponent<Rigidbody>().angularVelocity, Vector3.zero,
            Time.deltaTime );
    }

    private void FixXZRotation()
    {
        Vector3 rotation = GetComponent<Rigidbody>().rotation.eulerAngles;
        // Only pitch or roll above 5 degrees either way is corrected (Euler angles run 0 to 360);
        // yaw is kept and the ship eases back toward level.
        if ((rotation.x > 5f && rotation.x < 355f) || (rotation.z > 5f && rotation.z < 355f))
        {
            // A lerp factor of 0.5 * deltaTime is 1% per step at 0.02 s, so levelling is gradual.
            var correctedRotation = Quaternion.Euler( 0f, rotation.y, 0f );
            var slerpRotation = Quaternion.Lerp( 
                GetComponent<Rigidbody>().rotation, correctedRotation, 0.5f * Time.deltaTime );
            GetComponent<Rigidbody>().MoveRotation( slerpRotation );
        }
    }

    private void FixYMovement()
    {
        // Outside ±0.1, the ship moves 20% of the way back to y = 0 each step, so y = 1 becomes
        // 0.8.
        if (GetComponent<Rigidbody>().position.y < - 0.1f || GetComponent<Rigidbody>().position.y> 0.1f)
        {
            GetComponent<Rigidbody>().position = 
                Vector3.Lerp( GetComponent<Rigidbody>().position,
                new Vector3( GetComponent<Rigidbody>().position.x, 0, GetComponent<Rigidbody>().position.z ),
                0.2f );
        }
    }

    void Move (float h, float v)
	{
	    // Input lies in the x-z plane, with the vertical axis mapped to z.
	    Vector3 movement = new Vector3 (h, 0.0f, v);
		GetComponent<Rigidbody>().AddForce (movement * speed );
		// The bleed is applied after the force each step, so under constant input the speed levels
		// off instead of growing without bound.
		GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * velocityBleed;
	}

    private void RotateByUserPoint()
    {
        Vector3 mousePosition = Input.mousePosition;
        // Mouse aim holds for one second after the cursor last moved. After that the ship turns
        // toward the movement keys.
        if (Time.time - timeLastMovedMouse < 1.0f)
        {
            // The plane is horizontal and passes through the ship, so the aim point sits at the
            // ship's height.
            Plane playerPlane = new Plane( Vector3.up, transform.position );
            Ray ray = Camera.main.ScreenPointToRay( mousePosition );

            float hitdist = 0f;
            float rotationSpeed = 10f;

            // If the player plane is hit by the raycast, get the hit point
            if (playerPlane.Raycast( ray, out hitdist ))
            {
                Vector3 targetPoint = ray.GetPoint( hitdist );
                Quaternion targetRotation = Quaternion.LookRotation( targetPoint - transform.position );
                // This sets transform.rotation directly. A t of 10 * deltaTime is 0.2 per step at
                // 0.02 s.
                transform.rotation = Quaternion.Slerp( transform.rotation, targetRotation, rotationSpeed *Time.deltaTime );
            }   
        }
        else
        {
            float horizontal = Input.GetAxis( "Horizontal" );
            float vertical = Input.GetAxis( "Vertical" );
            RotatingTowardsMovement( horizontal, vertical, false );
        }

        // The timestamp updates after the branch, so aiming switches to the mouse on the step
        // after the cursor first moves.
        if (lastMousePosition != mousePosition)
        {
            timeLastMovedMouse = Time.time;
            lastMousePosition = mousePosition;
        }
    }

    void RotatingTowardsMovement (float horizontal, float vertical, bool strafing)
    {
        // The only call here passes false, so the branch below always runs.
        if (!strafing)
		{
		    if (horizontal != 0f || vertical != 0f)
		    {
		        // Skipped for 1.5 s after manual yaw, so the yaw input is not undone at once.
		        if (Time.time - lastYawTime >= 1.5)
		        {
                    // Create a new vector of the horizontal and vertical inputs.
		            Vector3 targetDirection = new Vector3 (horizontal, 0f, vertical);

                    // Rotate to intercept the direction the player is pressing
		            if (targetDirection != Vector3.zero)
		            {
		                // Dot product with the ship's right axis: 1 when pressing toward its
		                // right, -1 when pressing toward its left.
		                float leftRightness = Vector3.Dot( targetDirection.normalized, transform.right.normalized );

		                float tiltMult = 20f;
		                // Banks the target by up to 20 degrees. Full input to the right gives a
		                // -20 degree roll around z.
		                Quaternion tilt = Quaternion.Euler( 0f, 0f, - leftRightness * tiltMult );
		                Quaternion trg = Quaternion.LookRotation( targetDirection, Vector3.up );

                        // Multiplying on the right applies the roll in the target rotation's own
                        // frame.
                        trg = trg * tilt;
                        
		                Quaternion targetRotation = Quaternion.Lerp( GetComponent<Rigidbody>().rotation, trg, turnSmoothing * Time.deltaTime );
		                GetComponent<Rigidbody>().MoveRotation( targetRotation );
                    }
                }
            }
        }
    }

    void YawRotate (float rotate)
    {
        // Degrees per second at full axis, which is 4 degrees per step at a 0.02 s step.
        float yawSpeed = 200f;
        if (rotate != 0f)
        {
            Vector3 rotDirection = new Vector3( 0f, rotate * yawSpeed, 0f );
            Quaternion rotation = Quaternion.Euler( rotDirection * Time.deltaTime );
            GetComponent<Rigidbody>().MoveRotation( GetComponent<Rigidbody>().rotation * rotation );

            // Holds off RotatingTowardsMovement for the next 1.5 s.
            lastYawTime = Time.time;
        }
    }




    //uses COllider trigger
    void OnTriggerEnter (Collider other) 
	{
        //uninteresting triggers:
        if (other.tag == Tags.Boundary 
            || other.tag == Tags.Proximity
            || other.tag == Tags.EnemySpawnPoints 
            || other.tag == Tags.EnemyInternals
            || other.tag == Tags.ShopStation)
	    {
	        // Scenery and other sensor triggers neither damage the ship nor give pickups.
	        return;
	    }
        

        if (other.tag == Tags.WeaponFire)
	    {
	        ObjectUtils.LogCollider( this, other, "weap hit player");
	        WeaponFireDamage weaponFireDamage = other.gameObject.GetComponent<WeaponFireDamage>();
	        // Weapon fire must carry a WeaponFireDamage component.
	        CauseDamageByWeapon( other.gameObject, weaponFireDamage );
	    }
        else if (other.tag == Tags.Pickupable)
	    {
            // weapons / health
            PickupItems(other.gameObject.GetComponent<Pickupable>());
	    }
        else
        {
	        // Any other tag is logged and otherwise ignored.
	        ObjectUtils.LogCollider( this, other, "PlayerController not anticipated" );
	    }
        
	}

    public void CauseDamageByWeapon(GameObject damagedBy, WeaponFireDamage weaponFireDamage)
    {
        // Shots owned by an object tagged Turret are skipped here.
        if (weaponFireDamage.Weapon.Owner.tag == Tags.Turret)
        {
            // this has been handled by the turret controller
            return;
        }

        if (weaponFireDamage.DamageType == WeaponFireDamageType.Single )
	    {
            // A single hit deals Damage once, tells the shot it struck this ship and spawns
            // hitExplosion halfway between the ship and the shot.
            UpdateDamage( weaponFireDamage.Damage, damagedBy.transform.position );
            weaponFireDamage.Impacted( gameObject );

	        GameObject explode = Instantiate(
	            hitExplosion,
	            Vector3.Lerp( transform.position, damagedBy.transform.position, 0.5f ),
	            damagedBy.transform.rotation ) as GameObject;

            ObjectUtils.SetParentForExplosions( explode );
	    }
	    else if (weaponFireDamage.DamageType == WeaponFireDamageType.OverTime)
	    {
            // Over-time damage applies DamagePerSecond as one amount per call and shows
            // collisionEffectPrebab facing the source.
            UpdateDamage( weaponFireDamage.DamagePerSecond, damagedBy.transform.position );

	        GameObject explode = Instantiate( collisionEffectPrebab, 
	            transform.position, 
	            Quaternion.LookRotation( damagedBy.transform.position - transform.position ) ) as GameObject;

	        ObjectUtils.SetParentForExplosions( explode );
	    }

	    if (weaponFireDamage.CausesForceOnImpact())
	    {
	        // Pushes the ship with the shot's velocity times its mass, so the shot needs a
	        // Rigidbody.
	        GetComponent<Rigidbody>().AddForce( damagedBy.GetComponent<Rigidbody>().velocity * damagedBy.GetComponent<Rigidbody>().mass );
	    }
	}

    /// <summary>
    /// No upper clamp here. The first time it reaches 0 or below the explosion spawns,
    /// GameController.Killed runs and the ship is destroyed.
    /// </summary>
    private void UpdateDamage( float damage, Vector3 position )
    {        
        hullHealthCurrent -= damage;
        hudController.SetHealth( hullHealthCurrent );
               
	    // The destroyed flag stops a second lethal hit from exploding the ship again or calling
	    // Killed twice. Such a hit can arrive before Destroy takes effect at the end of the frame.
	    if (hullHealthCurrent <= 0 && !destroyed)
	    {
	        destroyed = true;
	        GameObject explode = Instantiate(
	            playerExplosion,
	            position,
	            Quaternion.identity ) as GameObject;
            ObjectUtils.SetParentForExplosions( explode );

            gameController.Killed();

            Destroy( gameObject );
        }
    }

    void OnCollisionEnter (Collision collision)
    {
        // A negative result, from a normal and relative velocity pointing apart, raises
        // hullHealthCurrent instead.
        float dmg = CollisionUtils.CalculateDamageFromCollision( collision );
        UpdateDamage( dmg, transform.position );
        CollisionEffect( collision );
    }

    void CollisionEffect(Collision collision)
    {
        Vector3 sparkPos = CollisionUtils.GetLastCollisionPoint( collision );

        // make effect
        Vector3 up = (sparkPos - transform.position).normalized;
        // The effect points from the ship's centre out through the contact point.
        GameObject collEffect =
            Instantiate( collisionEffectPrebab, sparkPos, Quaternion.LookRotation( up ) ) as GameObject;

        // stick it to player
        CollisionEffectStick stickScript = collEffect.GetComponent<CollisionEffectStick>();
        // The offset from the spark to the ship's centre lets the effect keep its place on the
        // moving ship.
        stickScript.SetStickToAndOffset( gameObject, transform.position - sparkPos );

    }

    /// <summary>
    /// Returns true and calls PickedUp only when the item was taken. A full or missing cargo hold
    /// leaves the pickup in the world.
    /// </summary>
    private bool PickupItems(Pickupable pickupable)
    {
        Debug.Log( "pickup" );

        bool storedToCargoHold = false;
        switch (pickupable.PickupableType)
        {
            case PickupableType.Credits:
                Debug.Log( "creditss" );
                // Credits items are read as KillToken to get their value.
                KillToken killToken = pickupable as KillToken;
                AddCredits(killToken.value);
                storedToCargoHold = true;
                break;
            case PickupableType.MineResource:
                CargoHold cargoHold = GetComponentInChildren<CargoHold>();
                if (cargoHold)
                {
                    // Mine resources go to the first CargoHold among the children, and only when
                    // it reports room.
                    var descriptorable = pickupable as Descriptorable<MineResourceDescriptor>;
                    if (cargoHold.CanStore( descriptorable.GetDescriptor() ))
                    {
                        cargoHold.Store( descriptorable.GetDescriptor() );
                        storedToCargoHold = true;
                    }
                }
                break;
            case PickupableType.Weapon:
                Debug.Log("PICKUP Weapon NOT IMPLEMENTED YET");
                var cargoHoldW = GetComponentInChildren<CargoHold>();
                var descriptorableW = pickupable as Descriptorable<WeaponDescriptor>;
                // Weapons likewise need a cargo hold with room.
                if (cargoHoldW && cargoHoldW.CanStore( descriptorableW.GetDescriptor() ))
                {
                    cargoHoldW.Store( descriptorableW.GetDescriptor() );
                    storedToCargoHold = true;
                }

                break;
            case PickupableType.HullRepair:
                Debug.Log("hull");
                // Repairs are always taken, even at full hull, and FixHull caps the result.
                HullRepair repair = pickupable as HullRepair;
                FixHull(repair.value);
                storedToCargoHold = true;
                break;
        }

        if (storedToCargoHold)
        {
            pickupable.PickedUp();
        }

        return storedToCargoHold;
    }

    public void AddCredits(int amount)
    {
        Credits = Credits + amount;
    }
    
    /// <summary>
    /// The setter is private, so outside code changes credits only through AddCredits and
    /// RemoveCredits. Every change is pushed to the HUD.
    /// </summary>
    public int Credits
    {
        get
        {
            return credits;
        }
        private set
        {
            credits = value;
            hudController.SetCredits( credits );
        }
    }

    public void RemoveCredits(int amount)
    {
        // There is no balance check here; the shop calls CheckCanPay first.
        Credits = Credits - amount;
    }
    public void TransferGoodsToBuyer( Component c )
    {
        // Only Weapon components are taken. They become the Fire2 weapon and fire from shotSpawn,
        // and anything else is ignored.
        if (c is Weapon)
        {
            weapon2 = c as Weapon;
            weapon2.SetProjectileSpawn( shotSpawn );
        }
    }

    public void TransferGoodsFromBuyer( Component c )
    {
        // not implemented. 
    }

    public void SetWeapon2(Weapon weapon)
    {
        weapon2 = weapon;
        weapon2.SetProjectileSpawn( shotSpawn );
    }

    public void UpgradeWeapon(UpgradeLevel level)
    {
        // Upgrades apply only to the primary weapon.
        weapon.SetUpgradeLevel(level);
    }

    public void FixHull ( int hullPoints )
    {
        // Example: hullHealth 100, current 80 and a repair of 30 give 110, which is capped to 100.
        hullHealthCurrent += hullPoints;

        // Caps at the ship's hullHealth.
        if (hullHealthCurrent > hullHealth)
        {
            hullHealthCurrent = hullHealth;
        }

        hudController.SetHealth( hullHealthCurrent );
    }

    public GameObject GetBuyerGameObject()
    {
        // Lets the shop build purchased weapons on this ship.
        return gameObject;
    }
}
