/*
 * Shows one song slot. The grid content is a song id, and 0 marks an empty slot. A filled slot
 * takes title, CD, new/hot sprite and difficulty from MusicInfoManager, and play count and singer
 * from the room data cached in Awake. The cell then sets widget transparency by emptiness, marks
 * the selection, and lights the star and play-count sprite rows.
 */
using UnityEngine;

public class SongStarInfoResourceCell : ResourceCell 
{
	[SerializeField]
	private UILabel m_labelSongName = null;
	[SerializeField]
	private UILabel m_labelPlayCount = null;
	[SerializeField]
	private UILabel m_labelSonger = null;
    [SerializeField]
    private GameObject m_ShowFengGeXian = null;
	[SerializeField]
	private UILabel m_labelSongDiffText = null;
	[SerializeField]
	private UISprite m_spriteNormalBg = null;
	[SerializeField]
	private UISprite m_spriteRandBg = null;
	[SerializeField]
	private UISprite m_spriteSelected = null;
	[SerializeField]
	private UISprite m_spriteCDPic = null;
	[SerializeField]
	private UISprite m_spriteNewHot = null;
	[SerializeField]
	private UISprite[] m_spriteStarNum = null;
	[SerializeField]
	private UISprite[] m_spritePlayCount = null;
	
	private RoomData m_roomData;
	
	private void Awake()
	{
		m_roomData = DataShortcut.M_RoomData;
	}
	
	public override void RefreshValue()
	{
		int songId = (int)_ResourceGridReadReceiver.content;
		int songStarDiff = 0;
		int songPlayCount = 0;
		
		// An empty slot keeps difficulty and play count at 0, so both sprite rows go dark. Its old
		// texts are kept but made transparent.
		bool isEmpty = (songId == 0);
		if(!isEmpty)
		{
			m_labelSongName.text = Singleton<MusicInfoManager>.instance.GetSongTitleByID(songId);
			m_spriteCDPic.spriteName = Singleton<MusicInfoManager>.instance.GetSongCDByID(songId);
			m_spriteNewHot.spriteName = Singleton<MusicInfoManager>.instance.GetSongNewHotByID(songId);
			
			songStarDiff = Singleton<MusicInfoManager>.instance.GetSongDiffByID(songId);
			
			SongStarInfo songStarInfo = m_roomData.GetSongStarInfo(songId);
			songPlayCount = songStarInfo.m_playCount;
			
			m_labelPlayCount.text = songStarInfo.m_playCountText;
			m_labelSonger.text = songStarInfo.M_Singer;
            m_ShowFengGeXian.SetActive(!string.IsNullOrEmpty(songStarInfo.M_Singer));
		}
		
		m_spriteNormalBg.transparent = isEmpty;
		m_spriteRandBg.transparent = !isEmpty;
		// The cell counts as selected when the grid's selection index equals this transform's
		// index in the grid.
		m_spriteSelected.opaque = (_ResourceGrid.selectionIndex == _ResourceGrid.IndexOf(transform));
		
		m_labelSongName.transparent = isEmpty;
		m_labelPlayCount.transparent = isEmpty;
		m_labelSonger.transparent = isEmpty;
		m_labelSongDiffText.transparent = isEmpty;
		m_spriteCDPic.transparent = isEmpty;
		m_spriteNewHot.transparent = isEmpty;
		
		RefreshSpriteGroup(m_spriteStarNum, songStarDiff);
		RefreshSpriteGroup(m_spritePlayCount, songPlayCount);
	}
	
	/// <summary>
	/// Makes the first num sprites opaque, e.g. num 3 in a row of 5 lights 0 to 2. A num of 0 or
	/// below lights none, and a num above the length lights all.
	/// </summary>
	private void RefreshSpriteGroup(UISprite[] spriteGroup, int num)
	{
		for(int i = 0; i != spriteGroup.Length; ++i)
		{
			spriteGroup[i].opaque = (i < num);
		}
	}
}
