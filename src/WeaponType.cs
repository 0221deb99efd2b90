/*
 * Fixed set of weapon kinds, each pairing a component class with the prefab name WeaponFactory
 * looks up. The private constructor means only these three instances exist.
 */
using System;
using UnityEngine;

public sealed class WeaponType
{
    private WeaponType(Type monoClass, String prefab)
    {
        MonoClass = monoClass;
        PrefabName = prefab;
    }


    public static readonly WeaponType Cannon = new WeaponType(typeof(BasicCannon), Prefabs.DefaultCannon);
    public static readonly WeaponType Cannon2 = new WeaponType(typeof(BasicCannon), Prefabs.SlowCannon);
    public static readonly WeaponType Beam = new WeaponType(typeof(BasicBeam), Prefabs.DefaultBeam);

    public Type MonoClass { get; private set; }
    public String PrefabName { get; private set; }
}
