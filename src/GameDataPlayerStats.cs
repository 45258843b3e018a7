// The player's statistics: GameDataPlayerStat rows take their values through StatUpdateDelegate
public class GameDataPlayerStats
{
	public delegate string StatUpdateDelegate(out bool bCompleted);
}
