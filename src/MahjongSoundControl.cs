/*
 * Plays mahjong sound effects in response to game events, and raises the music-play event when the
 * sound view starts and when the control resets. Each handler picks a clip name, sometimes from
 * the event arguments and a seat's gender, and passes it to PlayEffect. PlayEffect prefixes "g_"
 * when gender casts to 0. It then asks MahjongSoundManager for a delay configured under that final
 * name. It either plays the clip at once through the main sound system or starts a coroutine on
 * the view (acn) that waits first. Any delayed clip therefore needs the view to exist.
 */
using UnityEngine;
using System.Collections;


public class MahjongSoundControl : BaseViewControl<MahjongSoundView>
{
	// 音效路径
	const string SOUNDEFFECT_PATH = "Data/Mahjong/SoundEffect";

	public MahjongSoundControl():base()
	{ }

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		// 创建事件
		AddCreateViewEvent(GameEvent.MAHJONGSOUND_VIEW_CREATE);
		// 开启事件
		AddOpenViewEvent(GameEvent.MAHJONGSOUND_VIEW_OPEN);
		// 关闭事件
		AddCloseViewEvent(GameEvent.MAHJONGSOUND_VIEW_CLOSE);

		// 自摸点炮广播
		AddSingleViewEvent(GameEvent.MAHJONG_HU_BROAD, OnHuBroad);
		// 杠牌广播
		AddSingleViewEvent(GameEvent.MAHJONG_GANG_BROAD, OnGangBroad);
		// 碰牌广播
		AddSingleViewEvent(GameEvent.MAHJONG_PENG_BROAD, OnPengBroad);
		// 计分广播
		AddSingleViewEvent(GameEvent.MAHJONG_SCORECHANGE_BROAD, OnScoreChangeBroad);
		// 出牌广播
		AddSingleViewEvent(GameEvent.MAHJONG_OUTCARD_BROAD, OnOutCardBroad);
		// 结算界面最大番显示
		AddSingleViewEvent(GameEvent.MJGAMEOVERCAL_BEST_SHOW, OnBestShow);
		// 出牌限时
		AddSingleViewEvent(GameEvent.MAHJONGEFFECT_LIMITTIME, OnLimitTime);
		// 牌点击
		AddSingleViewEvent(GameEvent.MAHJONGEFFECT_PAICLICK, OnPaiClick);
		// 游戏开始
		AddSingleViewEvent(GameEvent.MAHJONGEFFECT_GAMESTART, OnGameStart);
		// 庄家掷骰子
		AddSingleViewEvent(GameEvent.MAHJONG_ROLLTHEDICE, OnRollTheDice);
		// 下跑
		AddSingleViewEvent(GameEvent.MAHJONGEFFECT_SELECTLOST, OnSelectLostClick);
		// 发牌
		AddSingleViewEvent(GameEvent.MAHJONGEFFECT_FAPAI, OnFaPai);
		// 打牌
		AddSingleViewEvent(GameEvent.MAHJONG_PLAYCARD, OnPlayCardToDesk);
		// 游戏结束界面
		AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER, OnGameOver);
		// 打出胡牌
		AddSingleViewEvent(GameEvent.MAHJONG_PLAYCARDTOHU, OnPlayCardToHu);
	}

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
		{
			// The music-play event is raised with argument 2 only when a view is attached; without
			// one the error is logged and no event is sent.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 2);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("MahjongSound View Missing!");
		}
	}

	public override void Reset()
	{
		// Music id 5000 is removed first, so the check below reads the state after removal; only
		// if 5000 is still the playing id is the music-play event raised with argument 1.
		DataShortcut.M_MusicPlayData.RemovePlayerMusic(5000);
		if(DataShortcut.M_MusicPlayData.PlayingMusicId == 5000)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 1);
		}
	}

	///////////////////////////////////////////////////////////////////////////
	/*
	 * 事件处理
	 */
	private void OnGameStart(params object[] objs)
	{
		PlayEffect("gamestart",Gender._NONE);
	}

	private void OnRollTheDice(params object[] objs)
	{
		PlayEffect("dice",Gender._NONE);
	}

	private void OnSelectLostClick(params object[] objs)
	{
		PlayEffect("selectlost",Gender._NONE);
	}

	private void OnFaPai(params object[] objs)
	{
		PlayEffect("fapai",Gender._NONE);
	}

	/// <summary>
	/// Expects objs[0] as the seat slot that played and objs[1] as the card in server form. The
	/// clip name is the card's client form, voiced with that seat's gender, so each card maps to
	/// its own clip.
	/// </summary>
	private void OnOutCardBroad(params object[] objs)
	{
		byte out_slot = (byte)objs[1];
		byte start_slot = (byte)objs[0];
		PlayEffect(DataShortcut.M_MahjongData.FromServerPaiToClient(out_slot), DataShortcut.M_MahjongRoomData.GetRoomUser(start_slot).M_UserDetail.M_Gender);
	}

	private void OnScoreChangeBroad(params object[] objs)
	{
		
	}

	private void OnPaiClick(params object[] objs)
	{
		PlayEffect("click", Gender._NONE);
	}

	private void OnPlayCardToDesk(params object[] objs)
	{
		PlayEffect("dapai", Gender._NONE);
	}

	private void OnLimitTime(params object[] objs)
	{
		PlayEffect("daojishi", Gender._NONE);
	}

	/// <summary>
	/// Expects objs[0] as a user id, turned into a slot, and objs[2] as the hu-plus type. Unity's
	/// integer Random.Range(1,3) excludes 3, so a plain hu picks hu1 or hu2, or g_hu1 or g_hu2 when
	/// gender casts to 0. That case also plays dianji before the hu clip. Types without a case fall
	/// back to the enum member's name as the clip name. The gender prefix is chosen here, and the
	/// final call passes Gender._NONE.
	/// </summary>
	private void OnHuBroad(params object[] objs)
	{
		byte slot = (byte)DataShortcut.M_MahjongData.GetUserSlot((int)objs[0]);
		Gender gender = DataShortcut.M_MahjongRoomData.GetRoomUser(slot).M_UserDetail.M_Gender;
		HU_PLUS_TYPE hu_type = (HU_PLUS_TYPE)(int)objs[2];
		string tempStr = string.Empty;
		switch(hu_type)
		{
		case HU_PLUS_TYPE.GANGHUA_HU:
			tempStr = "ganghua";
			break;
		case HU_PLUS_TYPE.NULL:
		case HU_PLUS_TYPE.GANGPAO_HU:
		case HU_PLUS_TYPE.QIANGGANG_HU:
			tempStr = (int)gender == 0 ? "g_hu" : "hu";
			tempStr += Random.Range(1,3).ToString();
			PlayEffect("dianji", Gender._NONE);
			break;
		case HU_PLUS_TYPE.ZIMO_HU:
			tempStr = (int)gender == 0 ? "g_zimo" : "zimo";
			break;
		case HU_PLUS_TYPE.HAIDILAOYUE_HU:
			tempStr = "haidilaoyue";
			break;
		default:
			tempStr = hu_type.ToString();
			break;
		}
		PlayEffect(tempStr, Gender._NONE);
	}

	private void OnPlayCardToHu(params object[] objs)
	{
		PlayEffect("dapaihu", Gender._NONE);
	}

	private void OnPengBroad(params object[] objs)
	{
		byte slot = (byte)DataShortcut.M_MahjongData.GetUserSlot((int)objs[0]);
		PlayEffect("peng", DataShortcut.M_MahjongRoomData.GetRoomUser(slot).M_UserDetail.M_Gender);
	}

    /// <summary>
    /// Expects objs[0] as a user id and objs[1] as the combo type. Every general or added gang
    /// plays wind, a dark gang plays rain, and other types play neither. In all cases the gang clip
    /// follows, voiced with the seat's gender.
    /// </summary>
    private void OnGangBroad(params object[] objs)
    {
		byte slot = (byte)DataShortcut.M_MahjongData.GetUserSlot((int)objs[0]);
		MahjongComboEnum type = (MahjongComboEnum)(int)objs[1];
		
		// 刮风
		switch (type) {
		case MahjongComboEnum.GENERAL_GANG_CARD_0:
		case MahjongComboEnum.GENERAL_GANG_CARD_1:
		case MahjongComboEnum.GENERAL_GANG_CARD_2:
		case MahjongComboEnum.GENERAL_GANG_CARD_3:
		case MahjongComboEnum.ADD_GANG_CARD_0:
		case MahjongComboEnum.ADD_GANG_CARD_1:
		case MahjongComboEnum.ADD_GANG_CARD_2:
		case MahjongComboEnum.ADD_GANG_CARD_3:
			PlayEffect("wind", Gender._NONE);
			break;
		// 下雨
		case MahjongComboEnum.DARK_GANG_CARD:
			PlayEffect("rain", Gender._NONE);
			break;
		default:
			break;
		}
		PlayEffect("gang", DataShortcut.M_MahjongRoomData.GetRoomUser(slot).M_UserDetail.M_Gender);
    }

	private void OnGameOver(params object[] objs)
	{
		PlayEffect("gameover", Gender._NONE);
	}

	private void OnBestShow(params object[] objs)
	{
		PlayEffect("bestshow", Gender._NONE);
	}


	/*
	 * 播放音效
	 */
	private void PlayEffect(string name, Gender gender = Gender._NONE)
	{
		// Example: peng with gender 0 becomes g_peng, and both the delay lookup and the sound
		// system use g_peng, so a delay stored only under peng does not apply. A delay of exactly
		// 0, including a missing entry, plays at once. Any other delay waits on the view's
		// coroutine, which Unity stops if the view's GameObject is destroyed or deactivated first.
		name = (int)gender == 0 ? "g_" + name : name;
		Singleton<LogManager>.instance.DebugLog("soundeffect==============" + name);
		float delaytime = Singleton<MahjongSoundManager>.instance.GetDelayTime(name);
		if(delaytime == 0f)
		{
			SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(name, SOUNDEFFECT_PATH);
		}
		else
		{
			acn.StartCoroutine(PlayEffect(name, delaytime));
		}
	}

	/// <summary>
	/// Waits delaytime seconds of scaled game time, then plays the clip from the same folder as
	/// immediate playback.
	/// </summary>
	IEnumerator PlayEffect(string name, float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(name, SOUNDEFFECT_PATH);
	}

	protected override void OnUpdate()
	{
	}
}

/// <summary>
/// One configuration row; value holds a delay as text, which GetDelayTime parses.
/// </summary>
public class MahjongSoundEffectInfo
{
	public string key;
	public string value;
}

public class MahjongSoundManager : CollectionSingleton<MahjongSoundManager, MahjongSoundEffectInfo, string>
{
	protected override int indexerFieldID
	{
		get{
			return 1;
		}
	}

	/// <summary>
	/// Returns 0 for names with no entry, which PlayEffect treats as play at once. A stored value
	/// that is not a number makes float.Parse throw, and the parse follows the current culture.
	/// </summary>
	public float GetDelayTime(string name)
	{
		return _informations.ContainsKey(name) ? float.Parse(_informations[name].value) : 0f;
	}
	
}
