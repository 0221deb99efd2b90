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

        Game.Ship.AddCredits(200);
        GameObject.Find("ShopStation").SendMessage("BuyGun");
        GameObject.Find("ShopStation").SendMessage("UpgradeWeapon");
        Game.Run(300);
        Assert.Equal(0, Game.Count("_fire"));
        Game.Run(50, "Fire1");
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
        GameObject.Find("EnemyManager").GetComponent<EnemyManager>().spawnTime = 2f;
        Game.Run(100);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.Enemy));
        Game.Run(1);
        GameObject enemy = GameObject.FindWithTag(Tags.Enemy);
        Assert.Equal(new Vector3(20, 0, 20), enemy.transform.position - Game.Player.transform.position);
        Game.Run(100);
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
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag(Tags.Pickupable));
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

        Game.Start();
        GameObject rock = Game.Spawn("Asteroid", new Vector3(0, 0, 8));
        rock.GetComponent<Mover>().speed = 0;
        Game.Run(60);
        Game.Run(5, "Fire1");
        Game.Run(20);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag(Tags.SpaceDebris).Length - 1);
        Assert.True(rock.transform.localScale.x < 0.76f);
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
        Assert.InRange(health, 99f, 99.99f);
        Assert.True(GameObject.Find("EnemyBoss(Clone)").GetComponentInChildren<LineRenderer>().enabled);
    }

    [Fact]
    public void DeathRespawnsThenEndsTheGameAndRRestarts()
    {
        Game.Spawn("Enemy", new Vector3(0, 0, 8));
        Game.Run(1);
        PlayerController first = Game.Ship;
        for (int i = 0; i < 1000 && first != null; i++)
            Game.Run(1);
        Assert.True(Game.Slider("HealthSlider") <= 0f);
        Assert.Equal("Lives: 2", Game.Text("RestartText"));
        float died = Time.time;
        Game.Run(50);
        Assert.Equal("Killed", Game.Text("GameOverText"));
        while (Game.Player == null)
            Game.Run(1);
        Assert.Equal(2f, Time.time - died, 1);
        Game.Run(1);
        Assert.Equal(100f, Game.Slider("HealthSlider"));

        Game.Run(2000);
        Assert.Equal("Game Over!", Game.Text("GameOverText"));
        Assert.Equal("Press 'R' to Restart", Game.Text("RestartText"));
        Game.Run(1, "R");
        Game.Run(2);
        Assert.Equal("Lives: 3", Game.Text("RestartText"));
        Assert.Equal("", Game.Text("GameOverText"));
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
        GameObject full = Game.Spawn("WeaponPickup", Vector3.zero);
        Game.Run(2);
        Assert.True(full != null);
        Assert.Equal("16 / 20", Game.Text("CargoText"));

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
}
