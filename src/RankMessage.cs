/// <summary>
/// Requests the wedding blessing rank and loads each reply page into DataShortcut.M_RankData. It
/// then raises RK_MERRY_BLESS_ACK with curPage and maxPage.
/// </summary>
public class RankMessage {
	/// <summary>
	/// Holds the largest row count seen in any page so far. It is static with no reset here, and it
	/// serves as the page size for global indexes.
	/// </summary>
	private static int weddingPageSize = 0;
	public static void RKMerryBlessReq (int index = 0) {
		Singleton<ClientSocket>.instance.SendMessage(2000, 28, index);
	}

	public static void RkWeekMerryBlessReq()
	{
		// Sends sub number 30 with no page index.
		Singleton<ClientSocket>.instance.SendMessage(2000, 30);
	}

	public static void OnRKMerryBlessAck (Message message) {
		int curPage = 0;
		int maxPage = 0;
		int count = 0;
		string nickname = string.Empty;
		string couplename = string.Empty;
		int blessing = 0;
		string weddingTime = string.Empty;
		
		message.Clear();
		message.Pop (ref curPage).Pop (ref maxPage).Pop (ref count);
		if (count > weddingPageSize)
			weddingPageSize = count;
		// Page 0 empties the wedding list; other pages are added to it.
		if (curPage == 0)
			DataShortcut.M_RankData.ClearWeddingRank();
		
		for (int i = 0; i < count; i++) {
			message.Pop (ref nickname).Pop (ref couplename).Pop (ref blessing).Pop (ref weddingTime);
			// Global index uses the full page size seen so far, e.g. page 2 with 50-row pages
			// starts at 100.
			DataShortcut.M_RankData.AddWeddingRankInfo (nickname, couplename, blessing,weddingTime, i + curPage * weddingPageSize);
		}

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RK_MERRY_BLESS_ACK, curPage, maxPage);
	}
}
