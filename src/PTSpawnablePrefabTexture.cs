// one texture of a spawnable prefab's texture swapper, loaded only on GPUs of at least MinimumSpecToLoad
[System.Serializable]
public class PTSpawnablePrefabTexture
{
	public string ResourceFileName;
	public PerformanceManager.EPerformanceLevel MinimumSpecToLoad;
}
