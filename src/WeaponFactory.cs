/*
 * Builds weapon objects from descriptors. Awake stores this component as the static instance and
 * maps prefab names to the three inspector-assigned prefabs. GetWeapon instantiates the prefab
 * named by the descriptor's WeaponType and parents it at the owner's origin. It then sets Owner
 * and the descriptor on the instance's Weapon component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponFactory : MonoBehaviour
{
    protected static WeaponFactory instance;
    public GameObject defaultCannonPrefab;
    public GameObject slowCannonPrefab;
    public GameObject defaultBeamPrefab;

    private Dictionary<String, GameObject> prefabMap;

    void Awake()
    {
        instance = this;
        this.prefabMap = new Dictionary<String, GameObject>
        {
            { Prefabs.DefaultCannon, defaultCannonPrefab },
            { Prefabs.SlowCannon, slowCannonPrefab },
            { Prefabs.DefaultBeam, defaultBeamPrefab }
        };
    }

    public static Weapon GetWeapon(WeaponDescriptor descriptor, GameObject parent)
    {
        GameObject weaponGameObject = CreateWeaponGameObject(descriptor, parent);
        Weapon weapon = weaponGameObject.GetComponent<Weapon>();
        weapon.Owner = parent;
        weapon.SetDescriptor(descriptor);
        return weapon;
    }

    private static GameObject CreateWeaponGameObject(WeaponDescriptor descriptor, GameObject parent)
    {
        GameObject weaponPrefab = CreateWeaponGameObject(descriptor);
        if (weaponPrefab)
        {
            // Setting parent keeps the world pose; zeroing localPosition then moves the weapon to
            // the parent's origin.
            weaponPrefab.transform.parent = parent.transform;
            weaponPrefab.transform.localPosition = Vector3.zero;
            return weaponPrefab;
        }

        return null;
    }


    private static GameObject CreateWeaponGameObject(WeaponDescriptor descriptor)
    {
        // Throws KeyNotFoundException when the type's prefab name is not one of the three keys
        // registered in Awake.
        GameObject weaponPrefab = instance.prefabMap[descriptor.Type.PrefabName];

        GameObject result = Instantiate(weaponPrefab);
        return result;
    }
}
