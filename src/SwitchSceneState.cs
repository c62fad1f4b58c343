/// <summary>
/// Steps of a scene switch in SwitchSceneManager; IDLE, the default, means no switch is running.
/// </summary>
public enum SwitchSceneState
{
	IDLE,
	LoadingPreload,
	LoadingSceneAsset,
	LoadingLevel,
}
