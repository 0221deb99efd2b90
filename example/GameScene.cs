/*
 * Builds the whole level in one pass, wiring every component's inspector fields by hand. Load
 * registers Build as level 0 and then loads it. Build first makes the inactive prefab root and
 * then creates each template under it through Prefab and the helpers that call it. It creates
 * every prefab before anything that points to it: the explosion is made first because most other
 * objects reference it. The scene's live roots come last and receive those prefabs, and the static
 * prefabs field is the state that Build and the helpers share.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the editor's saved scene would hold it: the objects, tags,
/// components and inspector values that the scripts look up. Prefabs are kept under an inactive
/// root, so they never run and Instantiate makes live copies of them. There is no art: meshes,
/// sprites and sounds are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The inactive parent that Prefab, and so Cannon, Asteroid and Enemy, attach their objects to.
    /// Build assigns it before its first Prefab call, and each Build replaces it with a new root.
    /// Calling the helpers before Build has run would pass a null parent into Child.
    /// </summary>
    static GameObject prefabs;

    /// <summary>Registers the scene as level 0 and loads it.</summary>
    public static void Load()
    {
        // Registering must come first, because the shown LoadLevel runs the builder stored for the
        // index. Called outside a frame, the load happens at once: Build runs, then Awake runs on
        // the active roots.
        Application.RegisterLevel(0, Build);
        Application.LoadLevel(0);
    }

    public static void Build()
    {
        prefabs = new GameObject("Prefabs");
        // The root is deactivated before anything is parented to it, so every prefab is inactive
        // in the hierarchy. The shown loader only wakes active roots, and the frame loop only
        // walks active objects. As a result, prefab scripts get no Awake, Start or Update; only
        // the copies made by Instantiate do.
        prefabs.SetActive(false);

        // Effects: explosions, hits and sparks only last a moment.
        GameObject explosion = Prefab("Explosion");
        // Explosions get a lifetime of 1 and collision sparks 0.5; the spark also carries
        // CollisionEffectStick.
        explosion.AddComponent<DestroyByTime>().lifetime = 1f;
        GameObject spark = Prefab("CollisionEffect");
        spark.AddComponent<DestroyByTime>().lifetime = 0.5f;
        spark.AddComponent<CollisionEffectStick>();

        // Weapons and their shot.
        GameObject bolt = Prefab("Bolt", Tags.WeaponFire);
        Body(bolt);
        // The bolt's collider is a trigger of radius 0.2 on its own Rigidbody.
        Sphere(bolt, 0.2f, true);
        bolt.AddComponent<Mover>();
        bolt.AddComponent<WeaponFireDamageMono>();
        // Both cannon prefabs fire the same bolt prefab and differ only in shot speed, 20 against
        // 12.
        GameObject defaultCannon = Cannon(Prefabs.DefaultCannon, bolt, 20f);
        GameObject slowCannon = Cannon(Prefabs.SlowCannon, bolt, 12f);
        GameObject defaultBeam = Prefab(Prefabs.DefaultBeam);
        defaultBeam.AddComponent<BasicBeam>();
        // The beam's line starts disabled.
        defaultBeam.AddComponent<LineRenderer>().enabled = false;

        // Pickups.
        GameObject killToken = Prefab("KillToken", Tags.Pickupable);
        Sphere(killToken, 0.5f, true);
        KillToken token = killToken.AddComponent<KillToken>();
        token.value = 10;
        token.pickupEffect = explosion;
        GameObject weaponPickup = Prefab("WeaponPickup", Tags.Pickupable);
        Sphere(weaponPickup, 0.5f, true);
        WeaponPickup pickup = weaponPickup.AddComponent<WeaponPickup>();
        // This pickup always carries CannonMarkez2, and every pickup here shows the shared
        // explosion as its effect.
        pickup.weaponId = WeaponId.CannonMarkez2;
        pickup.pickupEffect = explosion;
        GameObject ore = Prefab("MineResource", Tags.Pickupable);
        // Body hands back the Rigidbody, so drag can be set in the same expression; the ore gets a
        // drag of 1.
        Body(ore).drag = 1f;
        Sphere(ore, 0.3f, true);
        ore.AddComponent<MineResource>().pickupEffect = explosion;

        // Asteroids: the hazard that comes in waves, and the shards that mining knocks off.
        GameObject asteroid = Asteroid("Asteroid", 20f, explosion);
        // Only the wave asteroid gets a Mover (speed -3). The shard instead gets drag 1 on the
        // body that Asteroid already added.
        asteroid.AddComponent<Mover>().speed = -3f;
        // Asteroid and shard share one recipe and differ in start health, 20 against 5.
        GameObject shard = Asteroid("AsteroidShard", 5f, explosion);
        Body(shard).drag = 1f;

        // HUD icons and health bars that follow their objects.
        GameObject icon = Prefab("MinimapIcon");
        // This is built by hand rather than through Prefab, because Child makes plain objects and
        // the health bar holder needs a RectTransform.
        GameObject holder = new GameObject("HealthBarHolder", typeof(RectTransform));
        holder.transform.SetParent(prefabs.transform);
        Child(holder, "Slider").AddComponent<Slider>();
        Child(holder, "DamageText").AddComponent<Text>();

        // Enemies: a fighter with a cannon turret and a boss with a beam.
        GameObject enemy = Enemy("Enemy", WeaponId.CannonMarkez1, explosion, holder, icon);
        GameObject boss = Enemy("EnemyBoss", WeaponId.NONE, explosion, holder, icon);

        // The player's ship.
        GameObject player = Prefab("Player", Tags.Player);
        Body(player);
        // The ship's sphere is solid (not a trigger), radius 1, unlike the trigger spheres on
        // pickups and sensors.
        Sphere(player, 1f, false);
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.speed = 25f;
        pc.tilt = 5f;
        // The muzzle sits 1.8 units ahead of the ship along its local z axis.
        pc.shotSpawn = Child(player, "ShotSpawn", new Vector3(0, 0, 1.8f)).transform;
        pc.playerExplosion = explosion;
        pc.hitExplosion = explosion;
        pc.collisionEffectPrebab = spark;
        // The ship's hold starts with a capacity of 20.
        player.AddComponent<CargoHold>().initialCapacity = 20;
        player.AddComponent<IconMinimap>().spritePrefab = icon;
        // The laser's own kinematic body keeps its wide trigger from reporting to the ship's scripts.
        GameObject laser = Child(player, "MiningLaser", Vector3.zero, Tags.Proximity);
        laser.AddComponent<MiningLaserController>();
        laser.AddComponent<LineRenderer>().enabled = false;
        laser.AddComponent<AudioSource>();
        Body(laser).isKinematic = true;
        // The laser's reach is a trigger sphere of radius 6, tagged Proximity.
        Sphere(laser, 6f, true);

        // The mothership's turret.
        GameObject turret = Prefab("Turret", Tags.Turret);
        // The turret prefab is never placed here. The mothership controller receives it through
        // turretObject together with the hardpoints set further down.
        TurretController tc = turret.AddComponent<TurretController>();
        tc.shotSpawn = Child(turret, "ShotSpawn", new Vector3(0, 0, 1.5f)).transform;
        GameObject turretRange = Child(turret, "Aggression", Vector3.zero, Tags.Proximity);
        // The turret's aggression range is a trigger of radius 15, the same as the enemies'
        // aggression sphere.
        Sphere(turretRange, 15f, true);
        turretRange.AddComponent<FriendlyAggressionController>();

        // The HUD starts before the GameController, which writes to it.
        GameObject hud = Canvas("HUD", Tags.Hud);
        HudController hc = hud.AddComponent<HudController>();
        hc.scoreText = Label(hud, "ScoreText");
        hc.restartText = Label(hud, "RestartText");
        hc.gameOverText = Label(hud, "GameOverText");
        hc.creditsText = Label(hud, "CreditsText");
        hc.cargoText = Label(hud, "CargoText");
        hc.healthSlider = Bar(hud, "HealthSlider", 100f);
        // Index 1 picks the fill. The slider object has no Image of its own, and Bar adds
        // Background before Fill, so the children are searched in the order [Background, Fill].
        // Changing the order in Bar would hand the HUD the background instead.
        hc.healthSliderImage = hc.healthSlider.GetComponentsInChildren<Image>()[1];
        // These canvases are created with no scripts or children.
        Canvas("ObjectUiCanvas", null);
        Canvas("MinimapCanvas", null);
        Canvas("PauseMenu", null).AddComponent<PauseManager>();
        new GameObject("Clicker").AddComponent<Clicker>();

        GameObject shopCanvas = Canvas("ShopCanvas", null);
        GameObject activator = Child(shopCanvas, "ShopActivator");
        // The shop activator starts hidden.
        activator.SetActive(false);
        // The panel's tag is a literal string, not a Tags constant.
        GameObject menu = Child(shopCanvas, "ShopMenuPanel", Vector3.zero, "ShopStationPanel");
        Text status = Label(menu, "ShopStatusText");

        GameObject mothershipHud = Canvas("MothershipHud", null);
        MothershipStatusHud msh = mothershipHud.AddComponent<MothershipStatusHud>();
        // Each of the four mothership bars has a maximum of 1000 and starts full, since Bar sets
        // the value to the maximum.
        msh.healthSlider = Bar(mothershipHud, "HullSlider", 1000f);
        msh.enginesSlider = Bar(mothershipHud, "EnginesSlider", 1000f);
        msh.fuelSlider = Bar(mothershipHud, "FuelSlider", 1000f);
        msh.scannersSlider = Bar(mothershipHud, "ScannersSlider", 1000f);
        msh.healthSliderImage = msh.healthSlider.GetComponentsInChildren<Image>()[1];

        GameObject boundary = new GameObject("Boundary");
        boundary.tag = Tags.Boundary;
        // The boundary is a trigger box 200 by 250 by 200 centred on the origin, so it reaches 100
        // units out along x and z.
        boundary.AddComponent<BoxCollider>().size = new Vector3(200, 250, 200);
        boundary.GetComponent<BoxCollider>().isTrigger = true;
        boundary.AddComponent<DestroyByBoundary>();

        GameObject spawn = new GameObject("PlayerSpawn");
        spawn.AddComponent<PlayerSpawnIndicator>();

        GameObject controller = new GameObject("GameController");
        controller.tag = Tags.GameController;
        GameController gc = controller.AddComponent<GameController>();
        gc.hazard = asteroid;
        // These are the wave settings: three hazards per wave, half a second apart, with 5 before
        // the first wave and 10 between waves.
        gc.spawnValues = new Vector3(10, 0, 30);
        gc.hazardCount = 3;
        gc.spawnWait = 0.5f;
        gc.startWait = 5f;
        gc.waveWait = 10f;
        gc.totalLives = 3;
        // The controller receives the inactive player prefab and spawns the ship itself; no player
        // is placed in the scene.
        gc.playerPrefab = player;
        gc.playerSpawn = spawn.transform;
        gc.hudController = hc;
        DropManager dm = controller.AddComponent<DropManager>();
        dm.killToken = killToken;
        dm.weaponPickup = weaponPickup;
        dm.mineResource = ore;
        WeaponFactory wf = controller.AddComponent<WeaponFactory>();
        wf.defaultCannonPrefab = defaultCannon;
        wf.slowCannonPrefab = slowCannon;
        wf.defaultBeamPrefab = defaultBeam;
        // The factory and the drop manager both get the same ore prefab.
        controller.AddComponent<MineResourceFactory>().mineResourcesPrefab = ore;

        // The cameras look down on the play plane and follow the player.
        Camera("Main Camera", 30f).tag = "MainCamera";
        Camera("MinimapCamera", 100f);

        // The shop station to the west.
        GameObject shop = Root("ShopStation", new Vector3(-25, 0, 0), Tags.ShopStation);
        Sphere(shop, 5f, true);
        PlayerShopController psc = shop.AddComponent<PlayerShopController>();
        psc.guiActivator = activator;
        psc.menuPanel = menu;
        psc.statusText = status;
        // The shop's list holds a single weapon name.
        psc.weaponNames = new[] { Weapons.WEAPON_MARKEZ_2 };
        shop.AddComponent<ShopStationBodyController>();
        shop.AddComponent<ShopStationController>();

        // The big mineable asteroid to the east.
        GameObject big = Root("BigAsteroid", new Vector3(18, 0, 0));
        // The big asteroid's root carries no tag; the tag, the collider and all the scripts are on
        // its Rock child.
        GameObject rock = Child(big, "Rock", Vector3.zero, Tags.SpaceDebris);
        Mineable mineable = rock.AddComponent<Mineable>();
        // The rock starts with 5 resource units, and its shards are scaled at most 0.5.
        mineable.mineableResourcesAmount = 5f;
        mineable.shardScaleMax = 0.5f;
        mineable.asteroidShardPrefab = shard;
        mineable.orePrefab = ore;
        mineable.particlesPrefab = explosion;
        var mesh = new Mesh { name = "RockMesh" };
        // The mesh has six vertices, 4 units out on each axis, and no triangles; its tips touch
        // the rock's trigger sphere of radius 4.
        mesh.vertices = new[] { new Vector3(4, 0, 0), new Vector3(-4, 0, 0), new Vector3(0, 0, 4), new Vector3(0, 0, -4), new Vector3(0, 4, 0), new Vector3(0, -4, 0) };
        rock.AddComponent<MeshFilter>().mesh = mesh;
        rock.AddComponent<AudioSource>();
        Sphere(rock, 4f, true);
        rock.AddComponent<MineableAsteroidCollider>().weaponImpactedOnSurfacePrefab = explosion;
        rock.AddComponent<BigAsteroidController>().enemyHitExplosion = explosion;

        // Unlike the other pickups, this repair is placed directly in the scene rather than kept
        // as a prefab; it restores a value of 25.
        GameObject repair = Root("HullRepair", new Vector3(-10, 0, 10), Tags.Pickupable);
        Sphere(repair, 0.5f, true);
        HullRepair hr = repair.AddComponent<HullRepair>();
        hr.value = 25;
        hr.pickupEffect = explosion;

        // The mothership to the south, with its sections, turrets and cargo bay.
        GameObject mothership = Root("Mothership", new Vector3(0, 0, -40), Tags.MotherShip);
        // A mass of 100, against the default of 1 on the other bodies here.
        Body(mothership).mass = 100f;
        // The mothership's solid box is 8 by 2 by 16; its sections below are triggers.
        mothership.AddComponent<BoxCollider>().size = new Vector3(8, 2, 16);
        MothershipController mc = mothership.AddComponent<MothershipController>();
        mc.explosion = explosion;
        mc.hud = msh;
        mc.turretObject = turret;
        mothership.AddComponent<MothershipMover>();
        // Each section gets a trigger box at a local offset. The hull box matches the ship's own
        // box and sits at its centre; the engines sit 10 back and the scanners 10 forward.
        GameObject hull = Section(mothership, "hull", new Vector3(0, 0, 0), new Vector3(8, 2, 16), mc, explosion);
        Section(mothership, "engines", new Vector3(0, 0, -10), new Vector3(6, 2, 4), mc, explosion);
        Section(mothership, "fuel", new Vector3(-6, 0, -4), new Vector3(2, 2, 4), mc, explosion);
        Section(mothership, "scanners", new Vector3(0, 0, 10), new Vector3(4, 2, 4), mc, explosion);
        // Two hardpoints at x of -5 and 5, 5 units forward, in the hull's local space.
        mc.turretHardpoints = new[] { Child(hull, "Hardpoint1", new Vector3(-5, 0, 5)).transform, Child(hull, "Hardpoint2", new Vector3(5, 0, 5)).transform };
        // The nested calls make the chain Hull, then Bridge, then Radar, with the rotation script
        // on Radar.
        Child(Child(hull, "Bridge"), "Radar").AddComponent<MothershipRotation>();
        Child(mothership, "Turret");
        // The cargo bay's hold gets no initial capacity, unlike the player's 20.
        Child(mothership, "CargoBay").AddComponent<CargoHold>();

        // Enemy spawners: a ring to the north, one that spawns while the player stays, a fleet and a manager.
        GameObject ring = Root("EnemySpawner", new Vector3(0, 0, 40), Tags.EnemySpawnPoints);
        // The ring spawner sits 40 north with a trigger of radius 5 and is set for 2 enemies.
        Sphere(ring, 5f, true);
        EnemySpawner es = ring.AddComponent<EnemySpawner>();
        es.enemy = enemy;
        es.numberEnemies = 2;

        GameObject presence = Root("EnemySpawnWithPresence", new Vector3(40, 0, 40), Tags.EnemySpawnPoints);
        Sphere(presence, 8f, true);
        EnemySpawnWithPresence esp = presence.AddComponent<EnemySpawnWithPresence>();
        esp.enemyPrefab = enemy;
        esp.spawnWait = 5f;
        esp.numberOfEnemies = 1;
        // The spawn point lies 12 units further north of this spawner, at world position (40, 0,
        // 52).
        Child(presence, "SpawnPoint", new Vector3(0, 0, 12));

        GameObject fleet = Root("FleetSpawner", new Vector3(-40, 0, 60));
        FleetSpawner fs = fleet.AddComponent<FleetSpawner>();
        fs.initialWait = 60f;
        fs.timeBetweenWaves = 60f;
        // The fleet spawner waits 60 before the first wave and 60 between waves. It has no
        // collider.
        fs.enemiesBossPerWave = 3;
        fs.width = 2;
        fs.enemyBoss = boss;
        fs.enemyFigher = enemy;

        GameObject manager = new GameObject("EnemyManager");
        EnemyManager em = manager.AddComponent<EnemyManager>();
        em.enemy = enemy;
        em.spawnTime = 30f;
        // The manager's only spawn point is its own transform, which stays at the origin.
        em.spawnPoints = new[] { manager.transform };
    }

    static GameObject Prefab(string name, string tag = null)
    {
        // The object is placed at local zero under the inactive root, so it is inactive from the
        // start.
        return Child(prefabs, name, Vector3.zero, tag);
    }

    static GameObject Root(string name, Vector3 position, string tag = null)
    {
        // A scene root with no parent, placed at a world position; the tag is set only when one is
        // given.
        var go = new GameObject(name);
        go.transform.position = position;
        if (tag != null)
            go.tag = tag;
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition = default(Vector3), string tag = null)
    {
        var go = new GameObject(name);
        // After parenting, the local position is set explicitly. The default argument leaves the
        // object at the parent's origin.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        if (tag != null)
            go.tag = tag;
        return go;
    }

    static Rigidbody Body(GameObject go)
    {
        // Returning any existing body means repeated calls never add a second one. For example,
        // Body(ore).drag after no earlier call adds the body and sets drag on it.
        return go.GetComponent<Rigidbody>() ?? go.AddComponent<Rigidbody>();
    }

    static SphereCollider Sphere(GameObject go, float radius, bool trigger)
    {
        // Unlike Body, this always adds a new collider, so calling it twice on one object gives
        // two spheres.
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        return sphere;
    }

    static GameObject Canvas(string name, string tag)
    {
        // Canvases are created with a RectTransform from the start.
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        if (tag != null)
            go.tag = tag;
        return go;
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    // A slider with its background and fill images.
    static Slider Bar(GameObject parent, string name, float max)
    {
        GameObject go = Child(parent, name);
        Slider slider = go.AddComponent<Slider>();
        // The maximum must be set before the value, because the value is clamped to min..max. With
        // the default maximum of 1, setting 100 first would store 1.
        slider.maxValue = max;
        slider.value = max;
        Child(go, "Background").AddComponent<Image>();
        // Only the fill is tinted green; the background keeps the default colour.
        Child(go, "Fill").AddComponent<Image>().color = new Color(0.294f, 0.67f, 0.329f);
        return slider;
    }

    static GameObject Camera(string name, float height)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(0, height, 0);
        // A 90 degree turn about x points the camera's forward axis straight down the y axis, onto
        // the play plane.
        go.transform.rotation = Quaternion.Euler(90, 0, 0);
        go.AddComponent<Camera>();
        go.AddComponent<CameraFollow>();
        return go;
    }

    static GameObject Cannon(string name, GameObject shot, float shotSpeed)
    {
        GameObject go = Prefab(name);
        BasicCannon cannon = go.AddComponent<BasicCannon>();
        cannon.shot = shot;
        cannon.shotSpeed = shotSpeed;
        // Every cannon carries its own AudioSource.
        go.AddComponent<AudioSource>();
        return go;
    }

    static GameObject Asteroid(string name, float health, GameObject explosion)
    {
        GameObject go = Prefab(name, Tags.SpaceDebris);
        Body(go);
        // All asteroids get a Rigidbody, a trigger sphere of radius 1 and tumble 1.
        Sphere(go, 1f, true);
        AsteroidController ac = go.AddComponent<AsteroidController>();
        ac.startHealth = health;
        ac.explosion = explosion;
        ac.enemyHitExplosion = explosion;
        go.AddComponent<RandomRotator>().tumble = 1f;
        return go;
    }

    static GameObject Enemy(string name, WeaponId weaponId, GameObject explosion, GameObject holder, GameObject icon)
    {
        GameObject go = Prefab(name, Tags.Enemy);
        Body(go);
        Sphere(go, 1f, false);
        EnemyMover mover = go.AddComponent<EnemyMover>();
        // Every enemy moves at speed 150, turns with smoothing 5 and keeps a target distance of 6.
        mover.speed = 150f;
        mover.turnSmoothing = 5f;
        mover.minTargetDistance = 6f;
        // Both fighter and boss start with 30 health.
        go.AddComponent<EnemyController>().startHealth = 30f;
        go.AddComponent<HealthDisplayBar>().holderPrefab = holder;
        go.AddComponent<IconMinimap>().spritePrefab = icon;

        GameObject internals = Child(go, "Internals", Vector3.zero, Tags.EnemyInternals);
        // The enemy has three trigger spheres around its solid body of radius 1: internals at
        // radius 1, aggression at 15 and the turret's range at 10.
        Sphere(internals, 1f, true);
        HitEnemy hit = internals.AddComponent<HitEnemy>();
        hit.explosion = explosion;
        hit.enemyHitExplosion = explosion;
        // Each hit on the internals carries a score value of 10.
        hit.scoreValue = 10;

        GameObject aggression = Child(go, "AggressionControl", Vector3.zero, Tags.Proximity);
        Sphere(aggression, 15f, true);
        aggression.AddComponent<EnemyAgressionController>();

        // The turret child is tagged Enemy, like its ship.
        GameObject turret = Child(go, "Turret", Vector3.zero, Tags.Enemy);
        WeaponController wc = turret.AddComponent<WeaponController>();
        wc.weaponId = weaponId;
        wc.shotSpawn = Child(turret, "ShotSpawn", new Vector3(0, 0, 1.8f)).transform;
        GameObject range = Child(turret, "Proximity", Vector3.zero, Tags.Proximity);
        Sphere(range, 10f, true);
        range.AddComponent<WeaponProximityController>();
        return go;
    }

    static GameObject Section(GameObject ship, string section, Vector3 position, Vector3 size, MothershipController mc, GameObject explosion)
    {
        // Only the first letter is capitalised for the object's name, so "engines" becomes
        // "Engines", while sectionName keeps the lowercase form. An empty section name would throw
        // here.
        GameObject go = Child(ship, char.ToUpper(section[0]) + section.Substring(1), position, Tags.MotherShip);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Sections are triggers inside the ship's solid box.
        box.isTrigger = true;
        ShipSectionCollider sc = go.AddComponent<ShipSectionCollider>();
        sc.sectionName = section;
        sc.mothershipController = mc;
        sc.hitExplosion = explosion;
        return go;
    }
}
