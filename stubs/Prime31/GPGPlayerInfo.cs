// Stand-in for Prime31's Google Play Game Services GPGPlayerInfo, written for this project: the local player's
// details that PlayGameServices.getLocalPlayerInfo answers (a run or test fills them, see PlayGameServices.cs).
public class GPGPlayerInfo
{
	public string playerId;
	public string name;
	public string avatarUri;
}
