using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component that only holds a weapon descriptor for HUD use; it runs no logic of its own.
/// </summary>
public class WeaponDescriptorEditor : MonoBehaviour, Descriptorable<WeaponDescriptor>
{
    public WeaponDescriptor descriptor;
    
    public void SetDescriptor(WeaponDescriptor weaponDescriptor)
    {
        descriptor = weaponDescriptor;
    }

    public WeaponDescriptor GetDescriptor()
    {
        return this.descriptor;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
