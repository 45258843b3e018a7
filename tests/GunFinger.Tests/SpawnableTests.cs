/*
 * Builds a zombie prefab definition whose single texture swapper offers one skin per performance
 * level. An empty PNG is written for each skin under the resources folder so every load finds a
 * file. The test then checks which skins a device with the given memory loads and how
 * GetShuffledTexture deals them out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnableTests
{
	[Theory]
	[InlineData(512, "Skin_Low")]
	[InlineData(4096, "Skin_Low,Skin_Medium,Skin_High")]
	public void J49_SpawnablePrefab_LoadsTheTextureSwapsTheGPUCanTake_DealtInShuffledRounds(int iMemoryMB, string strLoaded)
	{
		TestGame.Start();
		SystemInfo.s_iSystemMemoryMB = iMemoryMB;
		string strFolder = Path.Combine(AppContext.BaseDirectory, "Resources", "SpawnablePrefabs", "ZombieSkins");
		Directory.CreateDirectory(strFolder);
		PTSpawnablePrefabTextureSwapper swapper = new PTSpawnablePrefabTextureSwapper { IDString = "Body", TexturePath = "ZombieSkins" };
		foreach (PerformanceManager.EPerformanceLevel eLevel in Enum.GetValues<PerformanceManager.EPerformanceLevel>())
		{
			File.WriteAllBytes(Path.Combine(strFolder, "Skin_" + eLevel + ".png"), new byte[0]);
			swapper.Textures.Add(new PTSpawnablePrefabTexture { ResourceFileName = "Skin_" + eLevel, MinimumSpecToLoad = eLevel });
		}
		PTSpawnablePrefabDef def = new PTSpawnablePrefabDef { ResourceFileName = "Enemies/Zombie", NumToPreInstantiate = 4 };
		def.TextureSwappers.Add(swapper);
		SpawnablePrefab spawnable = new SpawnablePrefab(def);
		Assert.Equal("Zombie", spawnable.strName);
		SpawnablePrefabTextureSwaps swaps = Assert.Single(spawnable.textureSwaps);
		Assert.Equal("Body", swaps.strID);
		Assert.Equal(strLoaded, string.Join(",", swaps.textures.Select(t => t.name)));
		Assert.Equal(swaps.textures.Count, spawnable.iTexturesLoaded);
		// Four rounds, each drawing as many textures as were loaded; every round must hold each
		// loaded texture exactly once, and with more than one texture at least one round must
		// differ from load order.
		Texture[][] aRounds = Enumerable.Range(0, 4).Select(i => swaps.textures.Select(t => swaps.GetShuffledTexture()).ToArray()).ToArray();
		Assert.All(aRounds, aRound => Assert.Equal(swaps.textures.OrderBy(t => t.name), aRound.OrderBy(t => t.name)));
		Assert.True(swaps.textures.Count == 1 || aRounds.Any(aRound => !aRound.SequenceEqual(swaps.textures)));
	}
}
