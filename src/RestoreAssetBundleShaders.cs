/*
 * On wake, each renderer's materials and shared material get the shader looked up again by its own
 * name.
 */
using UnityEngine;

public class RestoreAssetBundleShaders:MonoBehaviour
{
	private void Awake()
	{
		Renderer[] renderers=this.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer in renderers)
		{
			foreach(Material material in renderer.materials)
			{
				material.shader=Shader.Find(material.shader.name);
			}
			renderer.sharedMaterial.shader=Shader.Find(renderer.sharedMaterial.shader.name);
		}
	}
}
