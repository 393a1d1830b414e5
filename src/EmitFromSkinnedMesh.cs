using UnityEngine;

/// <summary>
/// Emits a burst of particles from the particle system under the character's model.
/// </summary>
public class EmitFromSkinnedMesh : MonoBehaviour
{
	public void Emit(float count)
	{
		GetComponentInChildren<ParticleSystem>().Emit(Mathf.CeilToInt(count));
	}
}
