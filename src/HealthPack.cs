/*
 * Collectable holding only a health recovery amount.
 */
using UnityEngine;

public class HealthPack : Collectable
{
    public float healthPercentageRecovered;
}
