/*
 * Inherits EmitFromSkinnedMesh unchanged, giving Hero a distinct component type to emit from.
 */
using UnityEngine;

public class GlowWithParticles : EmitFromSkinnedMesh
{

}
