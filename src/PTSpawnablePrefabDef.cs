using System.Collections.Generic;

// the definition of a spawnable prefab, loaded from SpawnablePrefabs/<ResourceFileName>
[System.Serializable]
public class PTSpawnablePrefabDef
{
	public string ResourceFileName;
	public int NumToPreInstantiate;
	public List<PTSpawnablePrefabTextureSwapper> TextureSwappers = new List<PTSpawnablePrefabTextureSwapper>();
}
