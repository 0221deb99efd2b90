/*
 * Checks the classic shooter's scripts in small scenes each test builds itself. The constructor
 * resets the engine, seeds Random with 3 so the random rotators repeat, and keeps an inactive
 * Prefabs root holding a Bolt template: a trigger sphere with a Done_Mover at speed 20. Tests add
 * components through Make, advance time with Engine.Frames or Game.Run, and then assert on world
 * positions, on Count of root objects by name, and on captured console output. The timings assume
 * 0.02 s a frame: 75 frames carry the speed-20 bolt 30 units, which is 1.5 s.
 */
using UnityEngine;
using Xunit;

/// <summary>The classic shooter's parts, in a small scene of the tests' own.</summary>
public class ClassicTests
{
    /// <summary>
    /// Copies of its children made with Instantiate come out as root objects named with "(Clone)",
    /// and those are what Count finds.
    /// </summary>
    readonly GameObject prefabs;
    readonly GameObject bolt;

    public ClassicTests()
    {
        Engine.Reset();
        Random.InitState(3);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        bolt = Make("Bolt", Vector3.zero, Tags.WeaponFire, prefabs);
        bolt.AddComponent<Rigidbody>();
        bolt.AddComponent<SphereCollider>().isTrigger = true;
        bolt.AddComponent<Done_Mover>().speed = 20f;
    }

    /// <summary>
    /// The object is parented before it is placed, so position is applied as a world position
    /// through the parent's pose. A null parent leaves the object as a root.
    /// </summary>
    static GameObject Make(string name, Vector3 position, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name);
        go.tag = tag;
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Counts only root objects with exactly this name, so objects under another parent, such as
    /// the templates under Prefabs, are never counted.
    /// </summary>
    static int Count(string name)
    {
        return System.Array.FindAll(Engine.Roots(), root => root.name == name).Length;
    }

    [Fact]
    public void DonePlayerStaysInItsBoundaryAndFiresAtItsRate()
    {
        GameObject ship = Make("Ship", Vector3.zero);
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<AudioSource>();
        Done_PlayerController pc = ship.AddComponent<Done_PlayerController>();
        pc.speed = 10f;
        pc.tilt = 4f;
        pc.boundary = new Done_Boundary { xMin = -5, xMax = 5, zMin = -5, zMax = 5 };
        pc.shot = bolt;
        pc.shotSpawn = Make("ShotSpawn", new Vector3(0, 0, 1), "Untagged", ship).transform;
        pc.fireRate = 0.25f;
        Engine.Frames(1);
        // 100 frames is 2 s. A fireRate of 0.25 s gives 8 bolts in that time, and Horizontal=1 at
        // speed 10 drives the ship into the xMax of 5.
        Game.Run(100, "Fire1", "Horizontal=1");
        Assert.InRange(ship.transform.position.x, 5f, 5.21f);
        Assert.Equal(0f, ship.transform.position.y);
        // 320 is −40 degrees, the tilt of 4 times the speed of 10, checked to one decimal.
        Assert.Equal(320f, ship.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(8, Count("Bolt(Clone)"));
    }

    [Fact]
    public void MoversRotatorsScrollerAndTimers()
    {
        // Yaw 90 turns the bolt's forward to +x, so 1.5 s at speed 20 ends at x 30.
        GameObject shot = Object.Instantiate(bolt, Vector3.zero, Quaternion.Euler(0, 90, 0));
        GameObject tumbler = Make("Tumbler", Vector3.zero);
        tumbler.AddComponent<Rigidbody>();
        tumbler.AddComponent<Done_RandomRotator>().tumble = 2f;
        GameObject rotator = Make("Rotator", Vector3.zero);
        rotator.AddComponent<Rigidbody>();
        rotator.AddComponent<RandomRotator>().tumble = 2f;
        GameObject kinematic = Make("Kinematic", Vector3.zero);
        kinematic.AddComponent<RandomRotatorKinematic>().tumble = 90f;
        GameObject background = Make("Background", new Vector3(0, -10, 0));
        Done_BGScroller scroller = background.AddComponent<Done_BGScroller>();
        // Scrolling at 2 units a second for 1.5 s gives 3 along z, which is inside one tile of 10,
        // so the expected position is (0, −10, 3).
        scroller.scrollSpeed = 2f;
        scroller.tileSizeZ = 10f;
        // Lifetimes of 1 s and 2 s bracket the 1.5 s of the first run. Short is gone by then, and
        // Long lasts until 26 more frames bring the total to 101 frames, or 2.02 s.
        Make("Short", Vector3.zero).AddComponent<Done_DestroyByTime>().lifetime = 1f;
        Make("Long", Vector3.zero).AddComponent<DestroyByTime>().lifetime = 2f;
        GameObject homing = Make("Homing", new Vector3(10, 0, 0));
        homing.AddComponent<Rigidbody>();
        Mover mover = homing.AddComponent<Mover>();
        mover.speed = 2f;
        // At speed 2 for 1.5 s the homing object covers 3 of the 10 units toward its target, which
        // ends at (10, 0, 3).
        mover.target = Make("Target", new Vector3(10, 0, 10)).transform;

        Engine.Frames(75);
        Assert.True(Vector3.Distance(new Vector3(30, 0, 0), shot.transform.position) < 0.01f, "moved: " + shot.transform.position);
        Assert.True(Vector3.Distance(new Vector3(10, 0, 3), homing.transform.position) < 0.01f, "moved to its target: " + homing.transform.position);
        Assert.InRange(tumbler.GetComponent<Rigidbody>().angularVelocity.magnitude, 0.01f, 2f);
        Assert.InRange(rotator.GetComponent<Rigidbody>().angularVelocity.magnitude, 0.01f, 2f);
        // Tumble 90 for 1.5 s is about 135 degrees, hence the range of 133 to 136.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, kinematic.transform.rotation), 133f, 136f);
        Assert.True(new Vector3(0, -10, 3) == background.transform.position, "scrolled: " + background.transform.position);
        Assert.Equal(0, Count("Short"));
        Assert.Equal(1, Count("Long"));
        Engine.Frames(26);
        Assert.Equal(0, Count("Long"));
    }

    [Fact]
    public void DoneBoundaryDestroysWhatLeavesAndWeaponControllerFires()
    {
        GameObject boundary = Make("Boundary", Vector3.zero, Tags.Boundary);
        boundary.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        boundary.GetComponent<BoxCollider>().isTrigger = true;
        boundary.AddComponent<Done_DestroyByBoundary>();
        GameObject gun = Make("Gun", Vector3.zero);
        gun.AddComponent<AudioSource>();
        Done_WeaponController wc = gun.AddComponent<Done_WeaponController>();
        wc.shot = bolt;
        wc.shotSpawn = gun.transform;
        // A delay of 0.5 s is 25 frames, so the first bolt appears on frame 26. It leaves the
        // 10-unit box, 5 units each side of the origin, well before frame 46. A fireRate of 1 s
        // puts the second bolt at 1.5 s, which is frame 76.
        wc.delay = 0.5f;
        wc.fireRate = 1f;

        Engine.Frames(25);
        Assert.Equal(0, Count("Bolt(Clone)"));
        Engine.Frames(1);
        Assert.Equal(1, Count("Bolt(Clone)"));
        Assert.True(gun.GetComponent<AudioSource>().isPlaying);
        Engine.Frames(20);
        Assert.Equal(0, Count("Bolt(Clone)"));
        Engine.Frames(30);
        Assert.Equal(1, Count("Bolt(Clone)"));
    }

    [Fact]
    public void HitFriendlyAndTestColliderAbsorbWeaponFire()
    {
        GameObject friendly = Make("Friendly", new Vector3(0, 0, 5));
        friendly.AddComponent<SphereCollider>().isTrigger = true;
        HitFriendly hf = friendly.AddComponent<HitFriendly>();
        hf.explosionHit = Make("Spark", Vector3.zero, "Untagged", prefabs);
        GameObject wall = Make("Wall", new Vector3(0, 0, -5));
        wall.AddComponent<BoxCollider>().isTrigger = true;
        wall.AddComponent<TestCollider>();
        // Block is solid, so only Body, sent along +x at 10, meets it as a collision. The bolts
        // fly along ±z into Friendly and Wall.
        GameObject block = Make("Block", new Vector3(5, 0, 0));
        block.AddComponent<BoxCollider>();
        block.AddComponent<TestCollider>();
        Object.Instantiate(bolt, Vector3.zero, Quaternion.identity);
        Object.Instantiate(bolt, Vector3.zero, Quaternion.Euler(0, 180, 0));
        GameObject body = Make("Body", Vector3.zero);
        body.AddComponent<SphereCollider>();
        body.AddComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);

        string output = Game.Output(() => Engine.Frames(30));
        Assert.Equal(0, Count("Bolt(Clone)"));
        Assert.Equal(1, Count("Spark(Clone)"));
        Assert.Contains("Wall-TestCollider -- ", output);
        Assert.Contains("Block-TestCollider OnCollisionEnter", output);
    }

    [Fact]
    public void DestroyByContactDestroysBothAndScores()
    {
        // Game.Start resets the engine again, which drops the constructor's Prefabs and Bolt, and
        // loads the full scene seeded with 7. The rock stands 6 units ahead of the player at the
        // origin.
        Game.Start();
        GameObject rock = new GameObject("Rock");
        rock.tag = Tags.SpaceDebris;
        rock.transform.position = new Vector3(0, 0, 6);
        rock.AddComponent<SphereCollider>().isTrigger = true;
        DestroyByContact contact = rock.AddComponent<DestroyByContact>();
        contact.explosion = Game.Prefab("Explosion");
        contact.scoreValue = 5;
        Game.Run(60);
        Game.Run(20, "Fire1");
        Game.Run(20);
        // This uses UnityEngine.Object equality, which is true once the object is destroyed.
        Assert.True(rock == null);
        Assert.Equal(0, Game.Count("_fire"));
        Assert.Equal("Score: 5", Game.Text("ScoreText"));
    }
}
