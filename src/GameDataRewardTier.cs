/// <summary>
/// One online challenge reward tier; bShowFailure defaults to true when unset.
/// </summary>
public class GameDataRewardTier
{
	public bool bShowFailure = true;
	public float fPercentile;
	public int iGold;
	public int iCoins;
	public int iMods;

	public GameDataRewardTier()
	{

	}
}
