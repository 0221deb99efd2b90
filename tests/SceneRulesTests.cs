/*
 * Scene tests drive the whole game through the Game helper: each test starts the game, advances
 * it, spawns objects or fires shots with a chosen owner, and then reads sliders, components or log
 * output. The checks cover friendly-fire rules, boundary cleanup, how enemies drop dead targets
 * and how mining stops.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on, in the game's scene.</summary>
public class SceneRulesTests
{
    public SceneRulesTests()
    {
        Game.Start();
        Game.Run(60);
    }

    // A still shot of a weapon owned by owner, where the target is.
    static void ShotAt(Vector3 position, GameObject owner)
    {
        // The owner passed here, not the shot's position, decides which side the shot belongs to.
        Game.Shot(position, Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez1), owner);
    }

    [Fact]
    public void WhoOwnsTheShotDecidesWhoTakesDamage()
    {
        var turret = new GameObject("FriendlyTurret");
        turret.tag = Tags.Turret;
        // A shot from a turret-tagged object at the origin leaves the player's health at 100,
        // while one from an enemy-tagged object drops it to 90.
        ShotAt(Vector3.zero, turret);
        Game.Run(2);
        Assert.Equal(100f, Game.Slider("HealthSlider"));
        var gunship = new GameObject("Gunship");
        gunship.tag = Tags.Enemy;
        ShotAt(Vector3.zero, gunship);
        Game.Run(2);
        Assert.Equal(90f, Game.Slider("HealthSlider"));

        GameObject enemy = Game.Spawn("Enemy", new Vector3(30, 0, 30));
        Game.Run(10);
        ShotAt(enemy.transform.position, gunship);
        Game.Run(2);
        Slider bar = GameObject.Find("ObjectUiCanvas").GetComponentInChildren<Slider>();
        // The enemy's bar reads 30 after another enemy's shot, and the later asserts treat 30 as
        // unchanged.
        Assert.Equal(30f, bar.value);
        // Bolts spawned on the enemy and on an asteroid must neither log an exception nor move the
        // bar.
        string output = Game.Output(() =>
        {
            Game.Spawn("Bolt", enemy.transform.position);
            Game.Spawn("Bolt", Game.Spawn("Asteroid", new Vector3(-30, 0, 30)).transform.position);
            Game.Run(2);
        });
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(30f, bar.value);
        ShotAt(enemy.transform.position, Game.Player);
        Game.Run(2);
        Assert.True(bar.value < 30f);

        Transform ownTurret = GameObject.Find("Hardpoint1").transform.GetChild(0);
        ShotAt(GameObject.Find("Scanners").transform.position, ownTurret.gameObject);
        Game.Run(2);
        ShotAt(GameObject.Find("Hull").transform.position, ownTurret.gameObject);
        Game.Run(2);
        // The turret's own shots leave the hull at 1000, yet the scanners lose health.
        Assert.Equal(1000f, Game.Slider("HullSlider"));
        Assert.True(Game.Slider("ScannersSlider") < 1000f);
    }

    [Fact]
    public void BoundaryDestroysOnlyShotsPickupsAndDebris()
    {
        GameObject token = Game.Spawn("KillToken", new Vector3(99, 0, 50));
        token.AddComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        GameObject enemy = Game.Spawn("Enemy", new Vector3(99, 0, -50));
        enemy.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Game.Run(20);
        // == null is used because Unity reports destroyed objects as equal to null.
        Assert.True(token == null);
        Assert.True(enemy != null);
    }

    [Fact]
    public void EnemiesForgetDestroyedTargets()
    {
        GameObject enemy = Game.Spawn("Enemy", new Vector3(0, 0, -22));
        Game.Run(2);
        EnemyAgressionController aggression = enemy.GetComponentInChildren<EnemyAgressionController>();
        GameObject ship = Game.Player;
        Assert.NotNull(aggression.GetCurrentTarget());
        Object.Destroy(ship);
        Object.Destroy(GameObject.Find("Mothership"));
        Game.Run(1);
        // One step after the player and the Mothership are destroyed, the aggression target is
        // already cleared, and the mover's target follows within five more.
        Assert.Null(aggression.GetCurrentTarget());
        Game.Run(5);
        Assert.Null(enemy.GetComponent<EnemyMover>().target);
    }

    [Fact]
    public void LeavingTheRockStopsTheMiningLaser()
    {
        Game.Teleport(new Vector3(9, 0, 0));
        Game.Run(2);
        Game.Teleport(new Vector3(-5, 0, 0));
        Game.Run(2);
        // After the player moves away from the rock and holds Jump, the laser is off and the rock
        // still holds 5.
        Game.Run(20, "Jump");
        Assert.False(Game.Player.GetComponentInChildren<LineRenderer>().enabled);
        Assert.Equal(5f, GameObject.Find("Rock").GetComponent<Mineable>().mineableResourcesAmount);
    }
}
