using System.Collections.Generic;

// a set of textures that can be swapped onto a spawnable prefab, loaded from SpawnablePrefabs/<TexturePath>/
[System.Serializable]
public class PTSpawnablePrefabTextureSwapper
{
	public string IDString;
	public string TexturePath;
	public List<PTSpawnablePrefabTexture> Textures = new List<PTSpawnablePrefabTexture>();
}
