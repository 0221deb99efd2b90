/*
 * Unit tests pin the game's rules to exact numbers: damage rolls, intercept times, the weapon
 * catalogue, target ordering, cargo capacity and the colour bands of two health HUDs. xUnit builds
 * a fresh instance for each test, so the constructor resets the engine before every fact. The
 * assembly attribute turns off parallel runs because every test shares that one engine. The
 * component tests set public fields first and then advance the engine a frame before calling into
 * the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    /// <summary>
    /// Records only the latest used and capacity pair, formatted as "used/capacity", so the cargo
    /// test can compare it with strings like "10/10".
    /// </summary>
    class CargoLog : CargoHoldListener
    {
        public string last;
        public void SetCargo(int used, int capacity) { last = used + "/" + capacity; }
    }

    public RulesTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void DamageCritsOnlyByChanceAndStaysInItsRange()
    {
        // A fixed seed makes the 50 draws repeat from run to run.
        Random.InitState(1);
        for (int i = 0; i < 50; i++)
        {
            bool critted;
            // With crit chance 0 the roll must never crit, and every result must stay within half
            // a point of the base 10.
            float never = DamageCalculator.RandomDamageWithCrit(10f, DamageCalculator.DEFAULT_RANDOM_CHANCE, 0f, 2f, out critted);
            Assert.False(critted);
            Assert.InRange(never, 9.5f, 10.5f);
            // A spread of {1, 1} and a chance of 1 leave nothing random, so every result must be
            // exactly 20, twice the base of 10.
            float always = DamageCalculator.RandomDamage(10f, new[] { 1f, 1f }, 1f, 2f);
            Assert.Equal(20f, always);
        }
    }

    [Fact]
    public void InterceptTimeCoversEachBranch()
    {
        // Still target: aim at it.
        Assert.Equal(0f, BasicCannon.FirstOrderInterceptTime(5f, new Vector3(0, 0, 10), Vector3.zero));
        // Target as fast as the shot and closing in: the linear branch.
        Assert.Equal(2.5f, BasicCannon.FirstOrderInterceptTime(2f, new Vector3(0, 0, 10), new Vector3(0, 0, -2f)), 3);
        // The comment's example: 10 ahead, 3 sideways, shot 5.
        Assert.Equal(2.5f, BasicCannon.FirstOrderInterceptTime(5f, new Vector3(0, 0, 10), new Vector3(3, 0, 0)), 3);
        // A faster target crossing can't be reached, nor one running away.
        Assert.Equal(0f, BasicCannon.FirstOrderInterceptTime(1f, new Vector3(0, 0, 10), new Vector3(3, 0, 0)));
        // A target moving away at 5 can never be caught by a shot at speed 1.
        Assert.Equal(0f, BasicCannon.FirstOrderInterceptTime(1f, new Vector3(0, 0, 10), new Vector3(0, 0, 5)));
        // A faster target coming in: both roots positive, the earlier one wins.
        Assert.Equal(10f / 6f, BasicCannon.FirstOrderInterceptTime(1f, new Vector3(0, 0, 10), new Vector3(0, 0, -5)), 3);
        // The aim point is the target's position after 2.5, so x = 3 × 2.5 = 7.5.
        Vector3 aim = BasicCannon.FirstOrderIntercept(Vector3.zero, Vector3.zero, 5f, new Vector3(0, 0, 10), new Vector3(3, 0, 0));
        Assert.Equal(7.5f, aim.x, 3);
    }

    [Fact]
    public void CatalogueHasNoneAndEachWeapon()
    {
        // NONE has no descriptor, while each real id does.
        Assert.Null(Weapons.GetWeaponDescriptor(WeaponId.NONE));
        Assert.Equal(Prefabs.DefaultCannon, Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez1).Type.PrefabName);
        Assert.Equal(Prefabs.SlowCannon, Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez2).Type.PrefabName);
        WeaponDescriptor beam = Weapons.GetWeaponDescriptor(WeaponId.SingeBeam1);
        Assert.Equal(WeaponType.Beam, beam.Type);
        Assert.Equal(0.5f, beam.BaseHitDamagePerSecond);
    }

    [Fact]
    public void TargetsSortByPriorityThenInstanceAndMatchByTransform()
    {
        Transform first = new GameObject("first").transform, second = new GameObject("second").transform;
        var player = new AdversaryTarget(second, 4f, 100);
        var mothership = new AdversaryTarget(first, 0f, 200);
        var other = new AdversaryTarget(first);
        var list = new List<AdversaryTarget> { player, other, mothership };
        // The asserts fix the sorted order as mothership, then other, then player.
        list.Sort();
        Assert.Same(mothership, list[0]);
        Assert.Same(other, list[1]);
        // Targets that share a transform count as equal, whatever their other values.
        Assert.True(other.Equals(mothership));
        Assert.False(other.Equals(player));
        second.position = new Vector3(10, 0, 0);
        // first stays at the origin, so the transforms are 10 apart, yet the expected distance is
        // 8.
        Assert.Equal(8f, player.GetDistanceTo(first));
    }

    [Fact]
    public void CargoHoldFitsExactlyRefusesWhenFullAndRetrieves()
    {
        var hold = new GameObject("hold").AddComponent<CargoHold>();
        hold.initialCapacity = 10;
        // The frame runs after initialCapacity is set and before the hold is used.
        Engine.Frame();
        var log = new CargoLog();
        hold.Listener = log;
        var ore = new MineResourceDescriptor(4);
        var cannon = Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez1);
        hold.Store(ore);
        // 4 already stored plus 6 fills the capacity of 10 exactly, so the item still fits.
        Assert.True(hold.CanStore(new MineResourceDescriptor(6)));
        hold.Store(new MineResourceDescriptor(6));
        Assert.Equal("10/10", log.last);
        // The full hold refuses the cannon, and the count of 2 below shows that Store added
        // nothing.
        Assert.False(hold.CanStore(cannon));
        hold.Store(cannon);
        Assert.Equal(2, hold.GetStorageList().Count);
        // Retrieve(0) returns the first item stored and frees its 4 units, leaving 6/10.
        Assert.Same(ore, hold.Retrieve(0));
        Assert.Equal("6/10", log.last);
        Assert.True(hold.CanStore(ore));
    }

    [Fact]
    public void HudHealthColourBands()
    {
        var go = new GameObject("hud");
        var hud = go.AddComponent<HudController>();
        hud.scoreText = go.AddComponent<Text>();
        // One Text fills every text slot, so the HUD has a value for each of its references.
        hud.restartText = hud.gameOverText = hud.creditsText = hud.cargoText = hud.scoreText;
        hud.healthSlider = go.AddComponent<Slider>();
        hud.healthSlider.maxValue = 100;
        hud.healthSliderImage = go.AddComponent<Image>();
        hud.healthSliderImage.color = Color.cyan;
        Engine.Frame();
        // The bands are red up to 15, yellow from 16 to 40, and from 41 the colour set on the
        // image above.
        var expected = new Dictionary<float, Color> { { 15, Color.red }, { 16, Color.yellow }, { 40, Color.yellow }, { 41, Color.cyan } };
        foreach (var pair in expected)
        {
            hud.SetHealth(pair.Key);
            Assert.Equal(pair.Value, hud.healthSliderImage.color);
            Assert.Equal(pair.Key, hud.healthSlider.value);
        }
    }

    [Fact]
    public void MothershipSliderColourByShareLeft()
    {
        var hud = new GameObject("hud").AddComponent<MothershipStatusHud>();
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.transform.SetParent(hud.transform);
        slider.gameObject.AddComponent<Image>();
        Image fill = new GameObject("fill").AddComponent<Image>();
        fill.transform.SetParent(slider.transform);
        hud.healthSlider = slider;
        hud.SetMaxHealth(1000);
        // 250 of 1000 is a quarter left, which reads red; exactly half reads yellow, and one point
        // over half reads green.
        hud.SetHealth(250);
        Assert.Equal(Color.red, fill.color);
        hud.SetHealth(500);
        Assert.Equal(Color.yellow, fill.color);
        hud.SetHealth(501);
        Assert.Equal(new Color(0.294f, 0.67f, 0.329f), fill.color);
        // Health above the maximum must still leave the slider at 1000.
        hud.SetHealth(5000);
        Assert.Equal(1000, slider.value);
    }
}
