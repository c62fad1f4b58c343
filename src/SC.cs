/// <summary>
/// Request codes that the client sends to the mahjong server (major MJ_BASE), by name.
/// </summary>
public class SC
{
	public enum C2S_MJ
	{
		QA_EXCCHANGE = MJ_BASE.PLAY_CARDS_COIN_EXCHAGEN_REQ
	}
}
