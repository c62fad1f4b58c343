/// <summary>
/// Values of the game settings' stop-camera flag (GameSettingData.M_StopCameraFlag); the saved
/// default 0 lets the dance camera play.
/// </summary>
public class GetGameSettingData
{
	public enum StopCameraFlag
	{
		Close = 0,
		Open = 1,
	}
}
