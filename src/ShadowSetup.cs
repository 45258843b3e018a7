/*
 * At scene start, turns off shadow casting and receiving on every renderer in the scene except
 * those tagged DontDisableShadows. It then turns receiving back on only for the renderers of the
 * listed receiver objects; casting stays off for them.
 */
using System;
using UnityEngine;

public class ShadowSetup : MonoBehaviour
{
	public GameObject[] ShadowRecievers;

	private void Start()
	{
		Renderer[] aRenderers = UnityEngine.Object.FindObjectsOfType(typeof(Renderer)) as Renderer[];
		for (int i = 0; i < aRenderers.Length; i++)
		{
			Renderer renderer = aRenderers[i];
			if (renderer.gameObject.tag != "DontDisableShadows")
			{
				renderer.castShadows = false;
				renderer.receiveShadows = false;
			}
		}
		if (this.ShadowRecievers != null)
		{
			for (int j = 0; j < this.ShadowRecievers.Length; j++)
			{
				GameObject receiver = this.ShadowRecievers[j];
				// Null entries and objects with no Renderer are skipped without error.
				if (receiver != null)
				{
					Renderer rend = receiver.GetComponent<Renderer>();
					if (rend != null)
					{
						rend.receiveShadows = true;
					}
				}
			}
		}
	}
}
