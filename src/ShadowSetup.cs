using System;
using UnityEngine;

public class ShadowSetup : MonoBehaviour
{
	public GameObject[] ShadowRecievers;

	private void Start()
	{
		Renderer[] array = UnityEngine.Object.FindObjectsOfType(typeof(Renderer)) as Renderer[];
		Renderer[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Renderer renderer = array2[i];
			if (renderer.gameObject.tag != "DontDisableShadows")
			{
				renderer.castShadows = false;
				renderer.receiveShadows = false;
			}
		}
		if (this.ShadowRecievers != null)
		{
			GameObject[] shadowRecievers = this.ShadowRecievers;
			for (int j = 0; j < shadowRecievers.Length; j++)
			{
				GameObject gameObject = shadowRecievers[j];
				if (gameObject != null)
				{
					Renderer component = gameObject.GetComponent<Renderer>();
					if (component != null)
					{
						component.receiveShadows = true;
					}
				}
			}
		}
	}
}
