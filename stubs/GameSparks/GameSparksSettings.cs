// Stand-in for the GameSparks SDK's GameSparksSettings (global namespace), written for this project.
// Control: GameSparksSettings.PreviewBuild (true = the dev/preview servers and files); default false.
public static class GameSparksSettings
{
	public static bool PreviewBuild = false;
}
