/*
 * Builds a runtime record from a prefab definition. It loads the prefab from under
 * SpawnablePrefabs, and for each texture swapper loads only the textures whose minimum spec the
 * current GPU level meets, counting them as it goes. Each swapper gets one
 * SpawnablePrefabTextureSwaps entry, even when none of its textures load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SpawnablePrefab
{
	public string strName;

	public string strResourceFileName;

	public GameObject prefab;

	public int iNumToPreInstantiate;

	public List<SpawnablePrefabTextureSwaps> textureSwaps = new List<SpawnablePrefabTextureSwaps>();

	public int iTexturesLoaded;

	public SpawnablePrefab(PTSpawnablePrefabDef def)
	{
		string path = "SpawnablePrefabs/" + def.ResourceFileName;
		// The name is the file-name part of the resource path; for example, "Enemies/Bat" gives
		// "Bat".
		this.strName = Path.GetFileName(def.ResourceFileName);
		this.strResourceFileName = def.ResourceFileName;
		this.iNumToPreInstantiate = def.NumToPreInstantiate;
		this.prefab = Resources.Load(path) as GameObject;
		// If the load fails, the assert fires and prefab is left null.
		DebugUtil.Assert(this.prefab != null, "Failed to load '" + path + "'!");
		foreach (PTSpawnablePrefabTextureSwapper swapper in def.TextureSwappers)
		{
			SpawnablePrefabTextureSwaps spawnablePrefabTextureSwaps = new SpawnablePrefabTextureSwaps();
			spawnablePrefabTextureSwaps.strID = swapper.IDString;
			foreach (PTSpawnablePrefabTexture swapTexture in swapper.Textures)
			{
				// A texture whose MinimumSpecToLoad is above the current GPU level is skipped and
				// only logged, so weaker devices get shorter texture lists.
				if (PerformanceManager.GetGPUPerfLevel() >= swapTexture.MinimumSpecToLoad)
				{
					PTLog.Log("Texture swap [" + swapTexture.ResourceFileName + "] loaded", "SpawnablePrefabManager");
					path = "SpawnablePrefabs/" + swapper.TexturePath + "/" + swapTexture.ResourceFileName;
					Texture texture = Resources.Load(path) as Texture;
					DebugUtil.Assert(texture != null, "Failed to load texture swap '" + path + "'");
					spawnablePrefabTextureSwaps.textures.Add(texture);
					// This count covers all swappers together, not each one separately.
					this.iTexturesLoaded++;
				}
				else
				{
					PTLog.Log("Texture swap [" + swapTexture.ResourceFileName + "] NOT loaded", "SpawnablePrefabManager");
				}
			}
			this.textureSwaps.Add(spawnablePrefabTextureSwaps);
		}
	}
}
