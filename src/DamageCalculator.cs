/*
 * Rolls a damage value as base damage times a uniform random multiplier times a crit multiplier
 * picked by chance, and the second method also reports whether the crit happened.
 */
using UnityEngine;

public class DamageCalculator
{
    /// <summary>
    /// Default multiplier range, from 5% below base damage to 5% above it.
    /// </summary>
    public static float[] DEFAULT_RANDOM_CHANCE = new float[] {0.95f, 1.05f};

    public static float RandomDamage ( float baseDamage, float[] randomDamageMultiplierRange, float critChance, float critMultiplier )
    {
        // Random.value lies in [0,1], so critChance 0.2 crits only when the roll exceeds 0.8.
        float critMult = 1f;
        // crit
        if (Random.value > (1 - critChance))
        {
            critMult = critMultiplier;
        }
                
        float randomMultiplier = Random.Range( randomDamageMultiplierRange[0], randomDamageMultiplierRange[1] );
        // Example: base 10, random multiplier 1.02 and crit multiplier 2 give 20.4.
        float totalDamage = baseDamage * randomMultiplier * critMult;

        return totalDamage;
    }

    /// <summary>
    /// Same roll as RandomDamage, with critted set true only when the crit multiplier was applied.
    /// </summary>
    public static float RandomDamageWithCrit( float baseDamage, float[] randomDamageMultiplierRange, float critChance, float critMultiplier, out bool critted )
    {
        critted = false;
        float critMult = 1f;
        // crit
        if (Random.value > (1 - critChance))
        {
            critMult = critMultiplier;
            critted = true;
        }
                
        float randomMultiplier = Random.Range( randomDamageMultiplierRange[0], randomDamageMultiplierRange[1] );
        float totalDamage = baseDamage * randomMultiplier * critMult;

        return totalDamage;
    }
}
