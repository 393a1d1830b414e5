/*
 * Empty base type that HealthPack and PowerUp derive from.
 */
using UnityEngine;

public class Collectable : OptimizedGameObject
{
}
