/*
 * Plays the loaded game scene job by job. The constructor calls Game.Start, so each test begins
 * from a reset engine, with Random seeded with 7 and the scene freshly loaded, and some tests call
 * Game.Start again midway to start over. Tests advance frames with Game.Run while holding named
 * inputs, move the player with Game.Teleport, and read the results from UI texts and sliders, from
 * tags, and from Game.Count's child counts of containers such as _fire, _enemies and _asteroids.
 * Most tests first run 60 idle frames before acting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, through the game's scene.</summary>
public class JobTests
{
    public JobTests()
    {
        Game.Start();
    }

    [Fact]
    public void TheGameStarts()
    {
        Game.Run(1);
        GameObject player = Game.Player;
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Same(player.transform, GameObject.Find("Main Camera").GetComponent<CameraFollow>().target);
        Assert.Same(player.transform, GameObject.Find("MinimapCamera").GetComponent<CameraFollow>().target);
        Assert.Equal("Score: 0", Game.Text("ScoreText"));
        Assert.Equal("Lives: 3", Game.Text("RestartText"));
        Assert.Equal("Credits: 0", Game.Text("CreditsText"));
        Assert.Equal(100f, Game.Slider("HealthSlider"));
        Assert.Null(GameObject.Find("ShopMenuPanel"));
    }

    [Fact]
    public void FlyingThrustsTurnsAndStaysOnThePlane()
    {
        Game.Run(60);
        // Vertical moves the ship along z and Horizontal along x. The y value must stay 0 to two
        // decimals, which keeps the ship on the plane.
        Game.Run(50, "Vertical=1");
        Vector3 north = Game.Player.transform.position;
        Assert.True(north.z > 3f, "moved north: " + north);
        Game.Run(50, "Horizontal=1");
        Vector3 east = Game.Player.transform.position;
        Assert.True(east.x > 3f, "moved east: " + east);
        Assert.Equal(0f, east.y, 2);
        Game.Run(100);
        float heading = Game.Player.transform.rotation.eulerAngles.y;
        Game.Run(25, "Yaw=1");
        // 25 frames of Yaw=1 must add 100 degrees to the sampled heading. The sum is taken modulo
        // 360, so a heading past 260 wraps around, and the comparison is to the nearest degree.
        Assert.Equal((heading + 100f) % 360f, Game.Player.transform.rotation.eulerAngles.y, 0);
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Assert.True(camera.z > 3f && camera.x > 3f, "camera follows: " + camera);
    }

    [Fact]
    public void FiringAtTheCooldownOfTheUpgradeLevel()
    {
        Game.Run(60);
        Game.Run(50, "Fire1");
        Assert.Equal(2, Game.Count("_fire"));
        Game.Run(50, "Fire2");
        Assert.Equal(2, Game.Count("_fire"));

        // 200 credits pay for a second gun and a primary upgrade, and sending the messages works
        // without opening the menu. The 300 idle frames that follow let every shot expire, so the
        // count is 0 before the next volley.
        Game.Ship.AddCredits(200);
        GameObject.Find("ShopStation").SendMessage("BuyGun");
        GameObject.Find("ShopStation").SendMessage("UpgradeWeapon");
        Game.Run(300);
        Assert.Equal(0, Game.Count("_fire"));
        Game.Run(50, "Fire1");
        // The upgraded primary fires 7 shots in the same 50 frames that gave 2 before the upgrade.
        Assert.Equal(7, Game.Count("_fire"));
        Game.Run(300);
        Game.Run(50, "Fire2");
        Assert.Equal(2, Game.Count("_fire"));
    }

    [Fact]
    public void EachSpawnerMakesEnemies()
    {
        GameObject.Find("FleetSpawner").GetComponent<FleetSpawner>().initialWait = 1f;
        Game.Run(60);
        Assert.Equal(3, Game.Count("_enemies"));
        Game.Teleport(new Vector3(0, 0, 36));
        Game.Run(2);
        Assert.Equal(5, Game.Count("_enemies"));
        Game.Teleport(new Vector3(40, 0, 34));
        Game.Run(200);
        Assert.Equal(5, Game.Count("_enemies"));
        Game.Run(40);
        Assert.Equal(6, Game.Count("_enemies"));
    }

    [Fact]
    public void EnemyManagerSpawnsOffThePlayerEverySpawnTime()
    {
        // With a spawnTime of 2 s, frame 100 still has no enemy and frame 101 has one. Each spawn
        // lands 20 units along +x and +z from the player.
        GameObject.Find("EnemyManager").GetComponent<EnemyManager>().spawnTime = 2f;
        Game.Run(100);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.Enemy));
        Game.Run(1);
        GameObject enemy = GameObject.FindWithTag(Tags.Enemy);
        Assert.Equal(new Vector3(20, 0, 20), enemy.transform.position - Game.Player.transform.position);
        Game.Run(100);
        // These spawns are root objects named Enemy(Clone), so they are counted from the roots and
        // not under _enemies. The 201 frames, or 4.02 s, cover spawns at 2 s and 4 s.
        Assert.Equal(2, System.Array.FindAll(Engine.Roots(), root => root.name == "Enemy(Clone)").Length);
    }

    [Fact]
    public void AnAggressiveEnemyClosesInAndPrefersTheMothership()
    {
        GameObject enemy = Game.Spawn("Enemy", new Vector3(0, 0, 14));
        Game.Run(100);
        Assert.True(enemy.transform.position.z < 12f, "closed in: " + enemy.transform.position);

        Game.Teleport(new Vector3(0, 0, -14));
        GameObject other = Game.Spawn("Enemy", new Vector3(0, 0, -22));
        Game.Run(100);
        // The player now sits at z −14, nearer to this enemy at z −22, yet the enemy must target
        // the object tagged MotherShip.
        Assert.Equal(Tags.MotherShip, other.GetComponent<EnemyMover>().target.transform.tag);
    }

    [Fact]
    public void ShootingAnEnemyDestroysItAndScores()
    {
        GameObject enemy = Game.Spawn("Enemy", new Vector3(0, 0, 10));
        Game.Run(60);
        Game.Run(20, "Fire1");
        Slider bar = GameObject.Find("ObjectUiCanvas").GetComponentInChildren<Slider>();
        Assert.True(bar.value < 30f, "health bar: " + bar.value);
        Game.Run(400, "Fire1");
        Assert.True(enemy == null);
        Assert.Equal("Score: 10", Game.Text("ScoreText"));
        // The drop is the Pickupable object whose name ends in (Clone), which skips uncloned
        // Pickupable objects. It must lie on the y 0 plane.
        GameObject drop = System.Array.Find(GameObject.FindGameObjectsWithTag(Tags.Pickupable), g => g.name.EndsWith("(Clone)"));
        Assert.Equal(0f, drop.transform.position.y);

        Game.Run(100, "Vertical=1");
        Assert.True(drop == null, "collected");
        // The drop may be either kind, so the test only requires that credits or cargo changed
        // once the drop is gone.
        Assert.True(Game.Text("CreditsText") != "Credits: 0" || Game.Text("CargoText") != "0 / 20");
    }

    [Fact]
    public void AsteroidsComeAndSplit()
    {
        Game.Run(250);
        Assert.Equal(0, Game.Count("_asteroids"));
        Game.Run(60);
        Assert.Equal(3, Game.Count("_asteroids"));
        Transform asteroids = GameObject.Find("_asteroids").transform;
        for (int i = 0; i < asteroids.childCount; i++)
            Assert.InRange(asteroids.GetChild(i).position.z, 20f, 31f);

        // The scene restarts here. A speed of 0 keeps the new rock 8 units ahead of the player
        // while it is shot.
        Game.Start();
        GameObject rock = Game.Spawn("Asteroid", new Vector3(0, 0, 8));
        rock.GetComponent<Mover>().speed = 0;
        Game.Run(60);
        Game.Run(5, "Fire1");
        Game.Run(20);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(Tags.SpaceDebris).Length - 1);
        Assert.True(rock.transform.localScale.x < 0.76f);
        // Each roll of 10.55, with a crit or without, lies between 10 and 20.
        GameObject shot = Game.Shot(new Vector3(-80, 0, 80), new WeaponDescriptor(WeaponId.CannonMarkez1, WeaponType.Cannon, "", 10.55f, 1f, 0f, 50, 5), Game.Player);
        // The shot sits far off at (−80, 0, 80) and is applied by calling CauseDamage directly on
        // a split piece. The piece is a copy of a copy, hence the name Asteroid(Clone)(Clone).
        WeaponFireDamage damage = shot.GetComponent<WeaponFireDamage>();
        Assert.True(GameObject.Find("Asteroid(Clone)(Clone)").GetComponent<AsteroidController>().CauseDamage(shot, damage), "the piece has half the start health");
        Object.Destroy(shot);
        Game.Run(200, "Fire1");
        Assert.True(rock == null);
    }

    [Fact]
    public void EnemyTurretsHitThePlayerWithCannonOrBeam()
    {
        Game.Spawn("Enemy", new Vector3(0, 0, 8));
        Game.Run(150);
        Assert.True(Game.Slider("HealthSlider") <= 90f, "cannon: " + Game.Slider("HealthSlider"));

        Game.Start();
        Game.Spawn("EnemyBoss", new Vector3(0, 0, 8));
        Game.Run(50);
        float health = Game.Slider("HealthSlider");
        // After the restart, the boss's beam takes between 0.01 and 1 health in 50 frames, and its
        // child LineRenderer is enabled.
        Assert.InRange(health, 99f, 99.99f);
        Assert.True(GameObject.Find("EnemyBoss(Clone)").GetComponentInChildren<LineRenderer>().enabled);
    }

    [Fact]
    public void DeathRespawnsThenEndsTheGameAndRRestarts()
    {
        Game.Spawn("Enemy", new Vector3(0, 0, 8));
        Game.Run(1);
        PlayerController first = Game.Ship;
        // first == null becomes true once the PlayerController is destroyed. The cap of 1000
        // frames ends the loop if it never is.
        for (int i = 0; i < 1000 && first != null; i++)
            Game.Run(1);
        Assert.True(Game.Slider("HealthSlider") <= 0f);
        Assert.Equal("Lives: 2", Game.Text("RestartText"));
        float died = Time.time;
        Game.Run(50);
        Assert.Equal("Killed", Game.Text("GameOverText"));
        while (Game.Player == null)
            Game.Run(1);
        // The respawn must come 2 s after the death, to one decimal. One more frame restores full
        // health.
        Assert.Equal(2f, Time.time - died, 1);
        Game.Run(1);
        Assert.Equal(100f, Game.Slider("HealthSlider"));

        // 2000 frames let the enemy take the remaining lives. R held for one frame restarts, and
        // two more frames restore 3 lives and an empty game-over text.
        Game.Run(2000);
        Assert.Equal("Game Over!", Game.Text("GameOverText"));
        Assert.Equal("Press 'R' to Restart", Game.Text("RestartText"));
        Game.Run(1, "R");
        Game.Run(2);
        Assert.Equal("Lives: 3", Game.Text("RestartText"));
        Assert.Equal("", Game.Text("GameOverText"));

        // A CannonMarkez1 shot owned by a new Gunship object is applied twice to a hull of 5. That
        // must cost a life, which shows as Lives: 2 one frame later.
        GameObject shot = Game.Shot(new Vector3(-80, 0, 80), Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez1), new GameObject("Gunship"));
        WeaponFireDamage damage = shot.GetComponent<WeaponFireDamage>();
        Game.Ship.hullHealthCurrent = 5f;
        Game.Ship.CauseDamageByWeapon(shot, damage);
        Game.Ship.CauseDamageByWeapon(shot, damage);
        Game.Run(1);
        Assert.Equal("Lives: 2", Game.Text("RestartText"));
    }

    [Fact]
    public void PickupsPayStoreAndRepair()
    {
        Game.Run(1);
        Game.Spawn("KillToken", Vector3.zero);
        Game.Run(2);
        Assert.Equal("Credits: 10", Game.Text("CreditsText"));
        Game.Spawn("WeaponPickup", Vector3.zero);
        Game.Run(2);
        Game.Spawn("MineResource", Vector3.zero);
        Game.Run(2);
        Assert.Equal("16 / 20", Game.Text("CargoText"));
        // Cargo stands at 16 of 20 here, and this further WeaponPickup is not taken: the object
        // stays and cargo is unchanged.
        GameObject full = Game.Spawn("WeaponPickup", Vector3.zero);
        Game.Run(2);
        Assert.True(full != null);
        Assert.Equal("16 / 20", Game.Text("CargoText"));

        // A copy of HullRepair goes to (0, 0, −10). The scene's own is at (−10, 0, 10), where the
        // click test also finds it. From 50 health the first repair gives 75. From 90 the second
        // would give 115 but stops at 100.
        Object.Instantiate(GameObject.Find("HullRepair"), new Vector3(0, 0, -10), Quaternion.identity);
        Game.Ship.hullHealthCurrent = 50f;
        Game.Teleport(new Vector3(-10, 0, 10));
        Game.Run(2);
        Assert.Equal(75f, Game.Slider("HealthSlider"));
        Game.Ship.hullHealthCurrent = 90f;
        Game.Teleport(new Vector3(0, 0, -10));
        Game.Run(2);
        Assert.Equal(100f, Game.Slider("HealthSlider"));
    }

    [Fact]
    public void MiningDrawsTheLaserAndEjectsShardsUntilExhausted()
    {
        // The player parks at (9, 0, 0) and holds Jump to mine, which must enable its child
        // LineRenderer. Each shard must have a positive scale, with shardScaleMax set to 2.
        Mineable rock = GameObject.Find("Rock").GetComponent<Mineable>();
        rock.shardScaleMax = 2f;
        Game.Run(1);
        Game.Teleport(new Vector3(9, 0, 0));
        Game.Run(5);
        Game.Run(1, "Jump");
        Assert.True(Game.Player.GetComponentInChildren<LineRenderer>().enabled);
        Game.Run(20, "Jump");
        Assert.True(rock.mineableResourcesAmount < 5f);
        Assert.True(Game.Count("_asteroids") > 0);
        foreach (GameObject shard in GameObject.FindGameObjectsWithTag(Tags.SpaceDebris))
            Assert.True(shard.transform.localScale.x > 0f, "shard scale: " + shard.transform.localScale);
        Game.Run(200, "Jump");
        Assert.Equal(0f, rock.mineableResourcesAmount);
        System.Func<int> shards = () => System.Array.FindAll(GameObject.FindGameObjectsWithTag(Tags.SpaceDebris), g => g.name == "AsteroidShard(Clone)").Length;
        int before = shards();
        Game.Run(50, "Jump");
        // Once mineableResourcesAmount reaches 0, 50 more frames of mining add no
        // AsteroidShard(Clone).
        Assert.Equal(before, shards());
    }

    [Fact]
    public void ShopPausesSellsAndRefuses()
    {
        Game.Run(1);
        GameObject shop = GameObject.Find("ShopStation");
        // At (−19, 0, 0) the ShopActivator appears. ActivateMenu then sets timeScale to 0, and
        // each message below acts at once while the game is paused.
        Game.Teleport(new Vector3(-19, 0, 0));
        Game.Run(2);
        Assert.NotNull(GameObject.Find("ShopActivator"));
        shop.SendMessage("ActivateMenu");
        Assert.Equal(0f, Time.timeScale);
        shop.SendMessage("BuyGun");
        Assert.Equal("You don't have enough credits boy!", Game.Text("ShopStatusText"));
        Assert.Equal("Credits: 0", Game.Text("CreditsText"));

        // Starting from 200 credits, the gun, the upgrade to Level4 and a 25-point hull fix leave
        // 45 credits and raise the hull from 60 to 85. A second upgrade then leaves the credits
        // unchanged.
        Game.Ship.AddCredits(200);
        shop.SendMessage("BuyGun");
        Assert.Equal("You just added another cannon", Game.Text("ShopStatusText"));
        Assert.NotNull(Game.Ship.weapon2);
        shop.SendMessage("UpgradeWeapon");
        Assert.Equal("You just upgraded your primary weapon", Game.Text("ShopStatusText"));
        Assert.Equal(UpgradeLevel.Level4, Game.Ship.weapon.GetUpgradeLevel());
        Game.Ship.hullHealthCurrent = 60f;
        shop.SendMessage("FixHull", 25);
        Assert.Equal("You just fixed your hull by 25 points", Game.Text("ShopStatusText"));
        Assert.Equal("Credits: 45", Game.Text("CreditsText"));
        Assert.Equal(85f, Game.Slider("HealthSlider"));
        shop.SendMessage("UpgradeWeapon");
        Assert.Equal("Credits: 45", Game.Text("CreditsText"));

        shop.SendMessage("LeaveShop");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("ShopMenuPanel"));
        Game.Teleport(new Vector3(0, 0, 0));
        Game.Run(2);
        Assert.Null(GameObject.Find("ShopActivator"));
    }

    [Fact]
    public void MothershipSectionsTakeHitsAndTurretsDefend()
    {
        GameObject.Find("Mothership").GetComponent<MothershipController>().startHealth = 15f;
        Game.Run(60);
        string[] sliders = { "ScannersSlider", "FuelSlider", "EnginesSlider" };
        Vector3[] spots = { new Vector3(0, 0, -20), new Vector3(-6, 0, -30), new Vector3(0, 0, -60) };
        float[] yaws = { 180, 180, 0 };
        for (int i = 0; i < 3; i++)
        {
            Game.Teleport(spots[i], yaws[i]);
            Game.Run(50, "Fire1");
            Game.Run(50);
            Assert.True(Game.Slider(sliders[i]) < 1000f, sliders[i]);
        }
        // Yaw 270 faces −x, so firing from x 12 reaches the ship near the origin line. A
        // startHealth of 15 lets 80 frames destroy it.
        Game.Teleport(new Vector3(12, 0, -40), 270);
        Game.Run(80, "Fire1");
        Assert.Null(GameObject.Find("Mothership"));

        Game.Start();
        GameObject enemy = Game.Spawn("Enemy", new Vector3(14, 0, -28));
        enemy.GetComponent<EnemyMover>().enginesOn = false;
        Game.Run(100);
        Transform turret = GameObject.Find("Hardpoint2").transform.GetChild(0);
        Vector3 toEnemy = enemy.transform.position - turret.position;
        // A dot product above 0.99 means the turret aims within about 8.1 degrees of the enemy.
        // The enemy's engines are off, so it stays put.
        Assert.True(Vector3.Dot(turret.forward, toEnemy.normalized) > 0.99f, "turned to the enemy");
        Assert.True(GameObject.Find("ObjectUiCanvas").GetComponentInChildren<Slider>().value < 30f, "shot the enemy");

        Game.Start();
        Rigidbody ship = GameObject.Find("Mothership").GetComponent<Rigidbody>();
        ship.rotation = Quaternion.Euler(20, 90, 0);
        Game.Run(50);
        // Pitched to 20 degrees, the mothership must level to 5 or less within 50 frames and keep
        // its yaw of 90.
        Assert.True(ship.rotation.eulerAngles.x <= 5f, "levelled: " + ship.rotation.eulerAngles);
        Assert.Equal(90f, ship.rotation.eulerAngles.y, 0);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Game.Run(60);
        Game.Run(1, "Escape");
        Assert.True(GameObject.Find("PauseMenu").GetComponent<Canvas>().enabled);
        Assert.Equal(0f, Time.timeScale);
        Game.Run(20, "Vertical=1");
        Assert.Equal(Vector3.zero, Game.Player.transform.position);
        Game.Run(1);
        // The frame with no input releases Escape, so this press resumes the game instead of being
        // held over.
        Game.Run(1, "Escape");
        Assert.False(GameObject.Find("PauseMenu").GetComponent<Canvas>().enabled);
        Game.Run(20, "Vertical=1");
        Assert.True(Game.Player.transform.position.z > 0.5f);
    }

    [Fact]
    public void MinimapIconsAndHealthBarsFollow()
    {
        GameObject enemy = Game.Spawn("Enemy", new Vector3(10, 0, 30));
        Game.Run(60);
        Game.Run(30, "Horizontal=-1");
        Transform icons = GameObject.Find("MinimapCanvas").transform;
        Assert.Equal(enemy.transform.position, icons.GetChild(0).position);
        Assert.Equal(Game.Player.transform.position, icons.GetChild(1).position);
        // The health bar's anchoredPosition must equal the enemy's screen point to one decimal, so
        // the game code must set it each frame.
        RectTransform bar = (RectTransform)GameObject.Find("ObjectUiCanvas").transform.GetChild(0);
        Vector3 screen = Camera.main.WorldToScreenPoint(enemy.transform.position);
        Assert.Equal(screen.x, bar.anchoredPosition.x, 1);
        Assert.Equal(screen.y, bar.anchoredPosition.y, 1);
    }

    [Fact]
    public void ClickingAnObjectLogsIt()
    {
        string output = Game.Output(() =>
        {
            Game.Run(1);
            // The mouse is placed at the screen point of (−10, 0, 10). Holding Mouse0 for one
            // frame must log a hit on HullRepair.
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-10, 0, 10));
            Game.Run(1, "Mouse0");
            Game.Run(1);
        });
        Assert.Contains("click hit gameobject: HullRepair (UnityEngine.GameObject)", output);
    }
}
