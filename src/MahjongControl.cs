/*
 * Drives a mahjong table view from game events. It builds and lays out the tile wall, rolls dice
 * and deals, and moves tiles between wall, hands, desk and combo rows as draws, discards, peng,
 * gang and hu are broadcast. It also sends the local player's actions through MahjongMsg and loads
 * the tile materials. Tile lists live in the shared MahjongData reached through _data, and
 * animations run as coroutines started on the view. The flags _canOperate and cantOperate gate
 * local input while tiles move or action buttons are pending. RollTheDice must run before DealCard
 * or SetDeskPais, because both read the dice through GetRollDicePaiIndex.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;



/// <summary>
/// Controller bound to MahjongView. Handlers are registered in AddEvent and receive their arguments
/// as params object[], so each handler's casts fix the argument order that senders must use.
/// </summary>
public class MahjongControl : BaseViewControl<MahjongView>

{
    /// <summary>
    /// Every view call goes through this property, and coroutines here are started on the view
    /// object rather than on this controller.
    /// </summary>
    MahjongView viewControl { get { return acn; } }

    /// <summary>
    /// Sum of both dice, set by SetDice. GetRollDicePaiIndex uses it to choose the wall segment
    /// where dealing starts.
    /// </summary>
    private int m_rolleNum = 0;

    /// <summary>
    /// Smaller of the two dice. GetRollDicePaiIndex multiplies it by two to get the tile offset
    /// inside the chosen segment.
    /// </summary>
    private int m_smallRollNum = 0;



    /// <summary>
    /// Local player's seat index. Only its initializer assigns it, so it is 0 and checks against 0
    /// and against this field agree.
    /// </summary>
    private int _myplayerindex = 0;



    /// <summary>
    /// Cleared while a discard request, a drop animation or a broadcast discard is in progress, and
    /// set again when the tile lands or an ack or check arrives. IsMeRound, waitPlayOverShowPengUI
    /// and the game-over coroutine all wait on it.
    /// </summary>
    private bool _canOperate = false;



    /// <summary>
    /// Set when the round ends and cleared by InitMj and OnReset. While it is set, OnPlayCardToDesk
    /// skips re-sorting the hand, and the ShowEvdevanShui element is hidden.
    /// </summary>
    private bool _gameEnd = false;



    /// <summary>
    /// Tile the local player has raised with a first click. A second click on the same tile sends
    /// the discard request.
    /// </summary>
    private MjPai _choosePai = null;

    /// <summary>
    /// Tile sent in the last discard request. OnOutCardBroad uses it to pick the right object when
    /// the broadcast value matches, and clears it.
    /// </summary>
    private MjPai _myOutPai = null;

    /// <summary>
    /// Tile that OnGangClick sends. It is overwritten by each discard broadcast and by the an-gang
    /// and bu-gang checks.
    /// </summary>
    private MjPai _gangPai = null;





    /// <summary>
    /// Seat whose turn it is, taken from MAHJONG_NEXTPLAYER. IsMeRound compares it to the local
    /// seat.
    /// </summary>
    private int _nowPlayindex = 0;













    /// <summary>
    /// Seat whose hand supplies the tile in GetQiangGangHuPai. OnQiangGangHuBroad sets it before
    /// the hu broadcast uses it.
    /// </summary>
    private int m_QiangGangHuPlayerIndex = 0;



    /// <summary>
    /// Accumulates frame time so that OnUpdate lowers the countdown once per second.
    /// </summary>
    private float tmpTime;



	/// <summary>
	/// Action kinds. Hu is explicitly 1, so Peng through ZiMo take the values 2 to 5.
	/// </summary>
	private enum MjState

	{

		Hu = 1,

		Peng,

		MingGang,

		AnGang,

		ZiMo

	

	}





	/// <summary>
	/// Tag passed with each material load so LoadFinish knows which field to fill.
	/// </summary>
	private enum MatrialEnum

	{

		White,

		Blue,

		Grey

	

	}



	/// <summary>
	/// The three tile materials filled by LoadFinish. White is the normal face, blue highlights
	/// visible tiles matching the raised tile, and grey marks lost-suit tiles and the local hand
	/// after hu.
	/// </summary>
	private Material _MatGrey;

	private Material _MatBlue;

	private Material _MatWhite;

	private string _matNameWhite;

	private string _matNameBlue;

	private string _matNameGrey;



    /// <summary>
    /// Pending waitPlayOverShowPengUI coroutine. OnPengOperate stops it before starting a new one,
    /// so only one delayed button display can be waiting.
    /// </summary>
    private Coroutine waitCoroutine = null;





    /// <summary>
    /// True while peng, gang or hu buttons are offered. IsMeRound then refuses, so the local player
    /// cannot discard until the choice is cleared.
    /// </summary>
    private bool cantOperate = false;

    /// <summary>
    /// Toggled by each click after the local player has won, switching the hand between face down
    /// and face up.
    /// </summary>
    private bool isTurnDown = false;

    //发牌数

    private int pickCnt = 3;

    //单句牌数

    private int perPickNum = 4;



    //庄家额外发牌

    private int bankerPickExNum = 2;

    //闲家额外发牌

    private int playerPickExNum = 1;



    //骰子数

    private int diceCnt = 2;

    //最大值

    private int diceMaxNum = 6;

    //最小值

    private int diceMinNum = 1;





    //桌上的牌几排

    private int PaiOfRowOnTheDesk = 6;





    /// <summary>
    /// Tiles turned blue by ChangeDeskPaiMaterial. ReverseDeskPaiMaterial restores them to white
    /// and replaces the list.
    /// </summary>
    private List< MjPai> _ChangeMaterialPais = new List<MjPai>();



    /// <summary>
    /// Extra tile objects cloned for multiple winners in OnYiPaoDuoXiang. OnReset destroys them.
    /// </summary>
    private List<GameObject> tmpGo = new List<GameObject>();



    /// <summary>
    /// Card-back item code whose materials are loaded. ChangeMaterial returns early when the code
    /// is unchanged, and -1 forces the next call to load.
    /// </summary>
    private int mjItemCode = -1; 



    /// <summary>
    /// Shared game state. Wall, hands, desks, combo rows, banker and countdown are all read and
    /// written through this.
    /// </summary>
    private MahjongData _data

    {

        get { return DataShortcut.M_MahjongData; }

    }



    private int m_playersNum {

        get { return _data.GetPlayerCount(); }

    }



    private int m_banker {

        get { return _data.GetBanker(); }

    }



    /// <summary>
    /// Last discarded tile, stored in the shared data. Peng, hu, pass and the hu and peng checks
    /// all act on it.
    /// </summary>
    private MjPai _LastMj {

        get { return _data.GetLastMj(); }

        set { _data.SetLastMj(value); }

    }





    /// <summary>
    /// Shorthand for firing a GameEvent on the global event singleton.
    /// </summary>
    private void TriggerEvent(GameEvent gEvent, params object[] objs) {

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gEvent, objs);

    }



    protected override void OnInit ()

	{

	}

	

    /// <summary>
    /// Registers the view lifecycle events and binds each mahjong GameEvent to its handler.
    /// </summary>
    protected override void AddEvent ()

	{



        AddCreateViewEvent(GameEvent.MAHJONG_VIEW_CREATE);



        AddOpenViewEvent(GameEvent.MAHJONG_VIEW_OPEN);



        AddCloseViewEvent(GameEvent.MAHJONG_VIEW_CLOSE);



		// Each binding routes one GameEvent to one handler. Changing a handler's casts changes the
		// contract for every sender of that event.
		AddSingleViewEvent(GameEvent.MAHJONG_RESETMJ, MjReset);

		

		AddSingleViewEvent(GameEvent.MAHJONG_ROLLTHEDICE, RollTheDice);

		

		AddSingleViewEvent(GameEvent.MAHJONG_DEALTHECARD, DealingTheCard);



		AddSingleViewEvent(GameEvent.MAHJONG_NEXTPLAYER, OnNextPlayer);



		AddSingleViewEvent(GameEvent.MAHJONG_SELECTLOST_CLICK, OnSelectLostClick);



		AddSingleViewEvent(GameEvent.MAHJONG_SELECTLOST_ACK, OnSelectLostAck);



		AddSingleViewEvent(GameEvent.MAHJONG_SELECTLOST_END, OnSelectLostEnd);





		AddSingleViewEvent(GameEvent.MAHJONG_SELECTLOST, SelectLost);



        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_INITDATA, OnInitData);



        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_START, OnProcessStart);



        AddSingleViewEvent(GameEvent.MAHJONG_PICKUP, OnPickUp);



        AddSingleViewEvent(GameEvent.MAHJONG_LISTEN_JUDGE, JudgeListen);



        AddSingleViewEvent(GameEvent.MAHJONG_OUTCARD_BROAD, OnOutCardBroad);



        AddSingleViewEvent(GameEvent.MAHJONG_QIANGGANGHU_BROAD, OnQiangGangHuBroad);



        AddSingleViewEvent(GameEvent.MAHJONG_REMAINTIME, OnRemainTimeRefresh);





        AddSingleViewEvent(GameEvent.MAHJONG_PENG, OnPengClick);



        AddSingleViewEvent(GameEvent.MAHJONG_PENG_BROAD, OnPengBroad);



        AddSingleViewEvent(GameEvent.MAHJONG_OUTCARD_CLICK, OnDragPaiClick);



        AddSingleViewEvent(GameEvent.MAHJONG_OUTCARD_ACK, OnOutCardAck);



        AddSingleViewEvent(GameEvent.MAHJONG_GANG_CLICK, OnGangClick);



        AddSingleViewEvent(GameEvent.MAHJONG_GANG_BROAD, OnGangBroad);





        AddSingleViewEvent(GameEvent.MAHJONG_HU_CLICK, OnHuClick);







        AddSingleViewEvent(GameEvent.MAHJONG_HU_BROAD, OnHuBroad);



        AddSingleViewEvent(GameEvent.MAHJONG_YIPAODUOXIANG_BROAD, OnYiPaoDuoXiang);



        AddSingleViewEvent(GameEvent.MAHJONG_GUO_CLICK, OnGuoClick);







        AddSingleViewEvent(GameEvent.MAHJONG_PENG_OPERATE, OnPengOperate);



        AddSingleViewEvent(GameEvent.MAHJONG_PENG_OPERATE_PARENT_HIDE, OnHidePengParent);

        AddSingleViewEvent(GameEvent.MAHJONG_CHECK_ANGANG_HU, OnCheckHuAndAnGang);



        AddSingleViewEvent(GameEvent.MAHJONG_PLAYCARDTODESK, OnPlayCardToDesk);



        AddSingleViewEvent(GameEvent.MAHJONGROOM_VIEW_RESET, OnReset);



        AddSingleViewEvent(GameEvent.MAHJONGPLAYER_SORTCARD_END, SortCardEnd);



        AddSingleViewEvent(GameEvent.MAHJONG_SETGANG, SetGangPai);



        AddSingleViewEvent(GameEvent.MJGAMEOVERCAL_BEST_END, BestShowEnd);



        AddSingleViewEvent(GameEvent.MAHJONG_PLAYCARDTOHU, playCardToDeskHu);



        AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER_DELAY, OnMahjongDelayOver);





        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_RECONNECT, SetAllAfterReContinue);



        AddSingleViewEvent(GameEvent.MAHJONGEFFECT_PLAY_END_MOTION, OnPlayEndMotion);







	}



    protected override void OnCreateView (params object[] objs)

    {

    }



    /// <summary>
    /// Hides the action buttons and the countdown when the view is built, and logs an error when no
    /// view is bound.
    /// </summary>
    protected override void OnInitView(params object[] objs)

    {

        if (viewControl != null)

        {

            OnPengOperate(false, false, false);

            viewControl.ShowCutDownNumber(false);

        }

        else

        {

            Singleton<LogManager>.instance.DebugLogError("Mahjong View Missing!");

        }

    }



	/// <summary>
	/// Counts the server countdown down by one every whole second of frame time. Resetting tmpTime
	/// to 0 drops any overshoot, so 1.3 s of accumulated time still lowers the count by only one.
	/// When no seconds remain it calls SetActive(false), and OnRemainTimeRefresh turns it back on.
	/// </summary>
	protected override void OnUpdate()

	{

        if (_data.HaveCountDownSeconds(  ))

        {

            tmpTime += Time.deltaTime;

            if (tmpTime >= 1.0f)

            {

                tmpTime = 0;

                _data.ReduceCountDownSeconds();

                viewControl.SetCutDownNumber(_data.GetCountDownSeconds() );

            }

        }

        else

        {

            SetActive(false);

        }

	}



	/// <summary>
	/// Full reset: clears the table, reopens the protocol filter and lets the room accept player
	/// messages again.
	/// </summary>
	public override void Reset()

	{

        OnReset();



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET);

        DataShortcut.M_MahjongRoomData.SetIsRecevicePlayerMsg(true);

	}



    /// <summary>
    /// Returns the table to an empty state. Tile objects are destroyed before _data.Reset and
    /// ClearTotalMj, because afterwards they can no longer be reached. Materials are unloaded and
    /// mjItemCode is set to -1, so the next ChangeMaterial reloads even the same card back.
    /// </summary>
    void OnReset(params object[] objs)

    {

		viewControl.RotateESWN(0);

        OnPengOperate(false, false, false);

        viewControl.ShowCutDownNumber(false);



        for (int i = 0; i < _data.GetTotalMJCount(); i++)

        {

            GameObject.DestroyImmediate(_data.GetTotalMJ(i).gameObject, false);

        }



        for (int i = 0; i < tmpGo.Count; i++)

        {

            GameObject.DestroyImmediate(tmpGo[i], false);

        }



        tmpGo.Clear();



        _data.Reset();

        _data.ClearTotalMj();



        _data.SetSeqId(0);

        _data.SetCountDownSeconds(0);



        

        //set false

        SetActive(false);



        UnLoadMaterial();



        mjItemCode = -1;



        _gameEnd = false;

		

		// Shown while _gameEnd is false, which is always the case right after a reset.
		viewControl.ShowEvdevanShui(!_gameEnd );



    }



    /// <summary>
    /// Loads the tile materials for the card back chosen by the room master.
    /// MAHJONG_PROCESS_INITDATA_LOADED fires from the white material's load callback.
    /// </summary>
    public void OnInitData(params object[] objs)

    {

        /// <summary>

        /// 同步麻将的背景

        /// </summary>





        int MJBackItemID = DataShortcut.M_MahjongRoomData.GetMaster().GetItemCodeByType(MahJongProp.CardBack);



        ChangeMaterial(MJBackItemID, () =>

        {

            TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_LOADED);

        });

    }



    /// <summary>
    /// Rotates the compass so the seat mapped from index 0 faces the local player.
    /// </summary>
    public void OnProcessStart(params object[] objs)

    {

		viewControl.RotateESWN(_data.GetPlayerIndex(0));

    }



	/// <summary>
	/// Prepares a new hand: clears the selection and end flags, recolors existing tiles, rebuilds
	/// the wall list in ShuffleCard, then lays it out in InitMjPos.
	/// </summary>
	private void InitMj()

	{

		viewControl.ShowCutDownNumber(false);



		// Runs before ShuffleCard, so tiles left from the previous round take the current white
		// material before they are re-added to the wall.
		ReverserAllMaterail();



        _gameEnd = false;

		viewControl.ShowEvdevanShui(!_gameEnd );

		_choosePai = null;



        _myOutPai = null;

		

		isTurnDown = false;







		_ChangeMaterialPais = new List<MjPai>();



		ShuffleCard();



		InitMjPos();

	}



    /// <summary>
    /// Rebuilds the wall, then signals MAHJONG_RESETMJ_END two seconds later to leave time for the
    /// wash animation.
    /// </summary>
    public void MjReset(params object[] objs)

	{

        

        

        InitMj();



        viewControl.StartCoroutine(ResetMjEnd());

    }



    /// <summary>
    /// Marks the game as ended and hides the countdown, then starts the game-over sequence.
    /// </summary>
    void OnMahjongDelayOver(params object[] objs)

    {

        Singleton<LogManager>.instance.DebugLogError("end");

        /// <summary>

        /// 游戏结束延时

        /// </summary>

        _gameEnd = true;

        SetActive(false);



        viewControl.StartCoroutine(OnMahjongDelayOver());

		viewControl.ShowEvdevanShui(!_gameEnd);

    }



    /// <summary>
    /// Polls every frame until no animation holds _canOperate false. It then fires the game-over
    /// effect, reveals all hands after 1 s, fires MAHJONG_GAMEOVER, and after another 1.5 s fires
    /// the draw effect and switches the protocol filters.
    /// </summary>
    IEnumerator OnMahjongDelayOver()

    {

        while (!_canOperate)

        {

            yield return new WaitForEndOfFrame();

        }



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_GAMEOVER_BEGIN, true);



        yield return new WaitForSeconds(1f);



        OnMahjongOver();



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_GAMEOVER);



        yield return new WaitForSeconds(1.5f);

        

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_GAMEOVER_LIUJU);



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_PLAYER_OPEN, false);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_OPEN, true);



    }



    /// <summary>
    /// Reveals every hand. Each hand is laid out without the extra-tile gap, and every tile is
    /// turned face up and moved back to its origin. Seat 0's tiles are also moved to the "3D" layer
    /// and made white, as are the local player's combo tiles.
    /// </summary>
    void OnMahjongOver(params object[] objs)

    {

        for (int i = 0; i < m_playersNum; i++)

        {

            SortPos(i, false);

            List<MjPai> pais = _data.GetPlayerMj(i);

            

            for (int j = 0; j < pais.Count; j++)

            { 

                if (i == 0)

                {

                    pais[j].SetLayer("3D");

                    pais[j].ChangeMaterial(_MatWhite);



                }

                pais[j].FaceUp();

                pais[j].MoveOrigin();

            }

        }

        List<MahjongPengInfo> pengPais = _data.GetPengPai(_myplayerindex);

        for (int i = 0; i < pengPais.Count; i++)

        {

            for (int j = 0; j < pengPais[i].M_MjPai.Count; j++)

            {

                pengPais[i].M_MjPai[j].SetLayer("3D");

            }

            

        }



    }





    /// <summary>
    /// Receives the delay, as a float, before the end-of-game motion starts.
    /// </summary>
    void OnPlayEndMotion(params object[] objs)

    {

        float delayTime = (float)objs[0];



        Singleton<LogManager>.instance.DebugLogError(" ===================  OnPlayEndMotion  delayTime " + delayTime + " Time " + Time.time);



        viewControl.StartCoroutine(StartPlayEndMotion(delayTime));

    }



    

    /// <summary>
    /// When GetMVP returns 255 the best-player display is skipped and BestShowEnd runs at once.
    /// Otherwise BestShowEnd is expected to arrive later as MJGAMEOVERCAL_BEST_END.
    /// </summary>
    IEnumerator StartPlayEndMotion(float delayTime)

    {

        yield return new WaitForSeconds(delayTime);



        Singleton<LogManager>.instance.DebugLogError(" ------------------ StartPlayEndMotion    delayTime " + delayTime + " Time " + Time.time);



        if (_data.GetMVP() != 255)

        {

            TriggerEvent(GameEvent.MJGAMEOVERCAL_BEST_SHOW);

        }

        else

        {

            BestShowEnd();

        }

    }



	

	/// <summary>
	/// Opens the settlement view, whether it is reached directly or after the best-player display.
	/// </summary>
	void BestShowEnd(params object[] objs)

    {

        Singleton<LogManager>.instance.DebugLog("Best End Event");

        TriggerEvent(GameEvent.MJGAMEOVERCAL_VIEW_SHOW, true);

    }



	/// <summary>
	/// Waits two seconds so the wash animation can play before the reset is reported as finished.
	/// </summary>
	IEnumerator ResetMjEnd()

	{

		yield return new WaitForSeconds (2.0f);



		TriggerEvent (GameEvent.MAHJONG_RESETMJ_END);

	}







	/// <summary>
	/// Returns the live hand list of any seat, not only the local one. Callers modify it in place.
	/// </summary>
	List<MjPai> GetMyPais(int playerindex)

	{

        return _data.GetPlayerMj(playerindex);

	}



    /// <summary>
    /// Picks a tile for a seat to play. Scanning from the newest tile backwards, it returns the
    /// first tile in the seat's lost suit. Otherwise it returns the AI choice when isAI is set, or
    /// else the newest tile. The hand must not be empty, because the newest tile is read first.
    /// </summary>
    public MjPai GetPlayerPai(int playerIndex, bool isAI = false)

    {



        int index = _data.GetPlayerMj(playerIndex).Count - 1;



        MjPai pai = _data.GetPlayerMj(playerIndex)[index];

        for (int i = index; i >= 0; i--)

        {

            if (_data.GetPlayerMj(playerIndex)[i].M_PType == _data.GetLostPaiType(playerIndex))

            {

                return _data.GetPlayerMj(playerIndex)[i];

            }

        }



        if (isAI)

        {

            return MjHuJudge.SelectPaiAI(_data.GetPlayerMj(playerIndex));

        }



        return pai;

    }





    public void DealingTheCard(params object[] objs)

    {

        viewControl.StartCoroutine(DealCard());



    }



    /// <summary>
    /// Finds the wall index where dealing starts. The dice sum picks a segment: with 4 players and
    /// a sum of 6, 6 % 4 - 1 = 1. A sum of 8 gives -1, which wraps to 3. The lengths of all earlier
    /// segments are added, then twice the smaller die. So a sum of 6 with a small die of 2 gives
    /// GetPerInPos(0) + 4.
    /// </summary>
    int GetRollDicePaiIndex()

    {

        int rolleIndex = m_rolleNum % m_playersNum - 1;



        if (rolleIndex == -1)

        {

            rolleIndex = m_playersNum - 1;

        }



        int paiIndex = 0;

        for (int i = 0; i < rolleIndex; i++)

        {



            // Segments are summed by position 0..rolleIndex-1, so the segment lengths must match
            // the layout InitMjPos used.
            paiIndex += _data.GetPerInPos(i);



        }

        paiIndex += m_smallRollNum * 2;

        return paiIndex;

    }







    /// <summary>
    /// Deals from the wall starting at the dice index. pickCnt rounds give perPickNum tiles to each
    /// seat, starting at the banker, then each seat gets one more and the banker an extra. With the
    /// defaults that is 13 tiles, or 14 for the banker. Only seat 0's tiles receive real values, in
    /// deal order. Finally the wall is rotated so it begins at the deal start, and every dealt tile
    /// is removed from it.
    /// </summary>
    IEnumerator DealCard()

    {

        // Yielding a plain value waits one frame before dealing starts.
        yield return 1;



        int mjLength = _data.GetMJList().Count;



        int paiIndex = GetRollDicePaiIndex();



        int index = paiIndex;



        int myPaiIndex = 0;



        for (int i = 0; i < pickCnt; i++)

        {

            for (int j = 0; j < m_playersNum; j++)

            {

                // Seats are served in order starting from the banker, wrapping past the last seat.
                int playerIndex = AddNum(m_banker,j,m_playersNum);



                for (int k = 0; k < perPickNum; k++)

                {

                    MjPai mj = _data.GetMJList(index);



                    // Only the local seat's tiles are given server values. The other seats keep
                    // whatever data the tile objects already had.
                    if (playerIndex == 0)

                    {

                        mj.SetData(DataShortcut.M_MahjongData.GetMyServerPai(myPaiIndex));

                        myPaiIndex++;

                    }



                    AddToPlayerList(mj, playerIndex,false);

                    mj.FaceDown();

                    // The tile is placed face down and flipped face up 0.1 s later by FaceFront,
                    // which gives the dealing flip.
                    viewControl.StartCoroutine(FaceFront(mj));





                    // Advances through the wall with wraparound, so a start index near the end
                    // continues from index 0.
                    index = AddNum(index, 1, mjLength);

                }

                if (playerIndex == 0)

                {

                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_FAPAI);

                }

                // Pauses 0.1 s after each seat's block of four, so blocks appear one at a time.
                yield return new WaitForSeconds(0.1f);

            }

        }



        yield return new WaitForSeconds(0.2f);



        for (int i = 0; i < m_playersNum; i++)

        {

            int playerIndex = AddNum(m_banker, i, m_playersNum);



            MjPai mj = _data.GetMJList(index);

			AddToPlayerList(mj, playerIndex,false);

            mj.FaceFront();





            if (playerIndex == 0)

            {

                mj.SetData(DataShortcut.M_MahjongData.GetMyServerPai(myPaiIndex));

                myPaiIndex++;

            }



            index = AddNum(index, 1, mjLength);



            // The banker's extra tile is taken three places beyond the next draw index without
            // advancing it. With four players that is the tile right after the other three
            // players' single tiles, so no tile is dealt twice.
            if (m_banker == playerIndex)

            {

                MjPai exMj = _data.GetMJList(AddNum(index, 3, mjLength));



                AddToPlayerList(exMj, playerIndex, true);

                exMj.FaceFront();



                if (playerIndex == 0)

                {

                    exMj.SetData(DataShortcut.M_MahjongData.GetMyServerPai(myPaiIndex));

                    myPaiIndex++;

                }



            }



            if (playerIndex == 0)

            {

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_FAPAI);

            }



            yield return new WaitForSeconds(0.2f);



        }



        // Moves the tiles before the deal start to the end of the wall. Index 0 is then the next
        // tile to draw, matching OnPickUp's front draw.
        List<MjPai> pai = _data.GetMJList().GetRange(0, paiIndex);



        _data.GetMJList().RemoveRange(0, paiIndex);



        _data.GetMJList().AddRange(pai);



        //remove mj

        for (int i = 0; i < m_playersNum; i++)

        {

            // Removes every dealt tile from the wall list, so its count is the number of tiles
            // left to draw.
            int cnt = _data.GetPlayerMj(i).Count;

            for (int j = 0; j < cnt; j++)

            {

                _data.RemoveMJFromMjList(_data.GetPlayerMj(i)[j]);

            }

        }

        

        DebugPlayersLog("发牌---->\n 庄家:" + m_banker);



        // Flips all hands down, sorts them, and flips them up again.
        SortMjPai(true);



        TriggerEvent(GameEvent.MAHJONG_DEALTHECARD_END);



        viewControl.ShowCutDownNumber(true);



    }



    /// <summary>
    /// Flips a tile face up after 0.1 s.
    /// </summary>
    IEnumerator FaceFront(MjPai pai)

    {

        yield return new WaitForSeconds(0.1f);



        pai.FaceFront();

    }





    /// <summary>
    /// Appends a tile to a seat's hand and places it at the slot for its new count. With haveEx set
    /// it is pushed 0.02 further left, so the third tile sits at -(3 × 0.041) - 0.02 = -0.143
    /// instead of -0.123. With haveMove set it also plays the drop animation.
    /// </summary>
    void AddToPlayerList(MjPai mj,int playerIndex, bool haveEx ,bool haveMove = false)

    {

        _data.AddMjToPlayer(playerIndex, mj);



		int count = _data.GetPlayerMj(playerIndex).Count;

		

		float x = CheckSortPosX(count - 1);



		x+= haveEx ? -0.02f : 0;



		viewControl.SetInitPlayerPsParent(mj, playerIndex, new Vector3(x, 0, 0));



		if (haveMove)

		{

			viewControl.StartCoroutine(PaiTurnDown(mj));

		}

    }



	/// <summary>
	/// Lifts the tile 0.057 and lowers it in 0.01 steps every 0.01 s, which takes six steps from
	/// 0.057 to 0. _canOperate stays false for the whole drop, so the local player cannot discard
	/// mid-animation.
	/// </summary>
	IEnumerator PaiTurnDown(MjPai pai)

	{

        _canOperate = false;

        pai.cachedTransform.localPosition += new Vector3(0,0.057f,0);

		

		float move = 0.01f;



		while (pai.cachedTransform.localPosition.y > 0) 

		{

			// The next height is computed before the wait and clamped at 0, so the loop ends
			// exactly on the table.
			float tmp = pai.cachedTransform.localPosition.y - move > 0 ? pai.cachedTransform.localPosition.y - move : 0;



			yield return new WaitForSeconds(0.01f);



			pai.SetPosition(pai.cachedTransform.localPosition.x, tmp, 0);

		}



        _canOperate = true;

	}



    /// <summary>
    /// Logs each seat's hand by tile description after the given prefix.
    /// </summary>
    void DebugPlayersLog(string str)

    {

        for (int i = 0; i < m_playersNum; i++)

        {

            str += "\n 玩家"+i+"的牌＿";

            

            foreach (var item in _data.GetPlayerMj(i))

            {

                str += " "+item.M_Destribe;

            }

        }



        Debug.Log(str);

    }



    /// <summary>
    /// Wraps one step past length back into range: AddNum(3, 2, 4) = 1. It subtracts length only
    /// once, so init + index must stay below 2 × length.
    /// </summary>
    int AddNum(int init, int index, int length)

    {



        return init+index >= length ? init + index - length : init + index;

    }



    /// <summary>
    /// Empties every seat's hand list without destroying the tile objects.
    /// </summary>
    void ClearPlayersPai()

    {

        for (int i = 0; i < m_playersNum; i++)

        {

            _data.GetPlayerMj(i).Clear();

        }

    }



    /// <summary>
    /// needDown sorts every seat with the flip animation. Otherwise only the local hand is
    /// force-sorted. A log of all hands follows in both cases.
    /// </summary>
    void SortMjPai(bool needDown = false)

    {

        if (needDown)

        {

            viewControl.StartCoroutine(SortMyMjPai());

        }

        else

        {

            SortMjPai(_myplayerindex);

        }



        DebugPlayersLog("排序");

    }



    IEnumerator SortMyMjPai()

    {

        for (int i = 0; i < m_playersNum; i++)

        {

            List<MjPai> pai = GetMyPais(i);



            for (int j = 0; j < pai.Count; j++)

            {

                pai[j].FaceDown();

            }

        }



        yield return new WaitForSeconds(0.1f);



        for (int i = 0; i < m_playersNum; i++)

        {

            SortMjPai(i);

        }



        yield return new WaitForSeconds(0.1f);



        for (int i = 0; i < m_playersNum; i++)

        {

            List<MjPai> pai = GetMyPais(i);



            for (int j = 0; j < pai.Count; j++)

            {

                pai[j].FaceFront();

            }

        }

    }



    /// <summary>
    /// motion inserts only the newest tile into place with animation. Otherwise the whole hand is
    /// re-sorted, and the banker gets the gap before the last tile.
    /// </summary>
    void SortMjPai(int playerIndex, bool motion = false)

    {

        if (motion)

        {

            List<MjPai> pai = _data.GetPlayerMj(playerIndex);

            CheckSortPosIndex(pai,playerIndex);

        }

        else

        {

            ForceSortMjPai(playerIndex, playerIndex == DataShortcut.M_MahjongData.GetBanker());

        }

    }



    /// <summary>
    /// Sorts tiles of the same type by value. Between types, the seat's lost type is mapped to 4 so
    /// it sorts after the suit values 1..3 that CheckLost uses. The hand is then laid out again.
    /// </summary>
    void ForceSortMjPai(int playerIndex, bool haveEx)

    {



        List<MjPai> pai = _data.GetPlayerMj(playerIndex);



        pai.Sort((x, y) =>

        {

            PaiType type1 = x.M_PType;

            PaiType type2 = y.M_PType;

            if (x.M_PType == y.M_PType)

            {

                return x.M_PVal - y.M_PVal;

            }

            else

            {

                type1 = _data.GetLostPaiType(playerIndex) == type1 ? (PaiType)4 : (PaiType)(int)type1;

                type2 = _data.GetLostPaiType(playerIndex) == type2 ? (PaiType)4 : (PaiType)(int)type2;



                return (int)type1 - (int)type2;

            }



        });



        SortPos(playerIndex, haveEx);



    }



    /// <summary>
    /// Moves the newest tile, the last in the list, into place. For the local seat it goes right
    /// after the last tile that is smaller by the mapped type order. For other seats it goes to a
    /// random place. Example: with hand 3,7,2b and a new 5 of the first type, i = 0 qualifies and i
    /// = 1 and i = 2 do not, so the new tile lands at index 1, giving 3,5,7,2b.
    /// </summary>
    void CheckSortPosIndex(List<MjPai> pai,int playerIndex)

    {

        MjPai mj = pai[pai.Count - 1];



        int modelIndex = -1;



        if (playerIndex == _myplayerindex)

        {

            PaiType type = mj.M_PType;

            type = _data.GetLostPaiType(playerIndex) == type ? (PaiType)4 : (PaiType)(int)type;



            for (int i = 0; i < pai.Count - 1; i++)

            {

                PaiType modelType = pai[i].M_PType;

                modelType = _data.GetLostPaiType(playerIndex) == modelType ? (PaiType)4 : (PaiType)(int)modelType;



                // && binds tighter than ||, so this reads as (same type and new value ≥ this
                // value) or (new type later than this type).
                if (type == modelType && mj.M_PVal >= pai[i].M_PVal || (int)type > (int)modelType)

                {



                    modelIndex = i;

                }

            }

        }else

        {



            // The integer Random.Range excludes its maximum, so this gives 0..Count-2, and after
            // the increment below the tile never stays at index 0.
            modelIndex = UnityEngine.Random.Range(0, pai.Count - 1);

        }



        modelIndex++;



        // A one-tile hand always takes index 0. The increment above would otherwise produce 1.
        if (pai.Count == 1)

        {

            modelIndex = 0;

        }



        pai.Remove(mj);

        pai.Insert(modelIndex, mj);



        // When seat 0's tile stays last, every tile just snaps to its slot. That also closes the
        // drawn-tile gap.
        if (playerIndex == 0 && modelIndex == pai.Count - 1)

        {

            for (int j = 0; j < pai.Count; j++)

            {

                pai[j].SetPosition(CheckSortPos(j));

            }

        }

        else

        {

            for (int j = 0; j < pai.Count; j++)

            {

                if (modelIndex != j)

                {

                    pai[j].SetPosition(CheckSortPos(j));

                }

            }



            float target = CheckSortPosX(modelIndex);



            if (playerIndex == 0)

            {

                viewControl.StartCoroutine(PosMove(mj, target));

            }

            else

            {

                // Other seats' moves are animated by whoever handles MAHJONGPLAYER_SORTCARD. That
                // handler answers with MAHJONGPLAYER_SORTCARD_END, which SortCardEnd receives.
                TriggerEvent(GameEvent.MAHJONGPLAYER_SORTCARD, playerIndex, mj, target);

            }

        }

    }



    /// <summary>
    /// Re-parents a sorted tile once another seat's sort animation reports the target x.
    /// </summary>
    void SortCardEnd(params object[] objs)

    {

        int playerIndex = (int)objs[0];

        MjPai pai = (MjPai)objs[1];

        float target = (float)objs[2];

        viewControl.SetInitPlayerPsParent(pai, playerIndex, new Vector3(target, 0, 0));



    }



    /// <summary>
    /// Waits two seconds, then places the tile at the target x in the seat's hand.
    /// </summary>
    IEnumerator PosMove(int playerIndex,MjPai pai,float target)

    {

        yield return new WaitForSeconds(2.0f);



        viewControl.SetInitPlayerPsParent(pai,playerIndex,new Vector3(target,0,0));

    }





    /// <summary>
    /// Animates a tile into a new hand slot in 0.02 steps every 0.01 s: lift to 0.057, slide along
    /// x, then lower to 0. Moving from -0.041 to -0.164 covers 0.123, which takes six full steps
    /// and a clamped seventh.
    /// </summary>
    IEnumerator PosMove(MjPai pai,float x)

    {

        float move = 0.02f;



        //y

        float y = 0.057f;

        while (pai.cachedTransform.localPosition.y < y)

        {

            float tmp = pai.cachedTransform.localPosition.y+move<y ? pai.cachedTransform.localPosition.y + move : y;



            yield return new WaitForSeconds(0.01f);



            pai.SetPosition(pai.cachedTransform.localPosition.x, tmp, 0);

        }



        //x

        if (pai.cachedTransform.localPosition.x < x)

        {

            // Each step is clamped to the target, so the exact comparison is eventually met.
            while (pai.cachedTransform.localPosition.x != x)

            {

                float tmp = pai.cachedTransform.localPosition.x + move < x ? pai.cachedTransform.localPosition.x + move : x;



                yield return new WaitForSeconds(0.01f);



                pai.SetPosition(tmp, y, 0);

            }

        }

        else

        {

            while (pai.cachedTransform.localPosition.x > x)

            {

                float tmp = pai.cachedTransform.localPosition.x - move > x ? pai.cachedTransform.localPosition.x - move : x;



                yield return new WaitForSeconds(0.01f);



                pai.SetPosition(tmp, y, 0);

            }

        }



        while (pai.cachedTransform.localPosition.y > 0)

        {

            float tmp = pai.cachedTransform.localPosition.y - move > 0 ? pai.cachedTransform.localPosition.y - move : 0;



            yield return new WaitForSeconds(0.01f);



            pai.SetPosition(pai.cachedTransform.localPosition.x, tmp, 0);

        }

    }





    /// <summary>
    /// Hand slots run leftwards one tile length apart: index 0 is at -0.041 and index 3 at -0.164.
    /// </summary>
    float CheckSortPosX(int index)

    {

        return -(index + 1) * m_PaiLength;

    }



    Vector3 CheckSortPos(int index)

    {

        return new Vector3(CheckSortPosX(index), 0, 0);

    }



    /// <summary>
    /// Places each hand tile in its slot. haveEx pushes only the last tile 0.02 further left, so
    /// the drawn tile stands apart.
    /// </summary>
    void SortPos(int playerIndex, bool haveEx )

    {

        List<MjPai> tmp = _data.GetPlayerMj( playerIndex );



        for (int i = 0; i < tmp.Count; i++)

        {

            float x = CheckSortPosX(i);

            x += haveEx && i == tmp.Count - 1 ? -0.02f : 0;

            tmp[i].SetPosition(x, 0, 0);

        }

    }



    /// <summary>
    /// Both dice arrive as bytes. The values are stored at once, but the dice display updates after
    /// 0.7 s.
    /// </summary>
    public void RollTheDice(params object[] objs)

    {

        

        byte roll1 = (byte)objs[0];

        byte roll2 = (byte)objs[1];

        SetDice(roll1, roll2);

        viewControl.StartCoroutine(playShaiZi(roll1, roll2));

    }





    void SetDice(byte roll1,byte roll2)

    {

        m_rolleNum = roll1 + roll2;



        // Keeps the smaller die: 2 and 5 give m_rolleNum 7 and m_smallRollNum 2.
        m_smallRollNum = roll2 < roll1 ? roll2 : roll1;



        Debug.Log("摇色zi" + roll1 + "+" + roll2 + "=" + m_rolleNum);

    }





    IEnumerator playShaiZi(int roll1,int roll2)

    {

        yield return new WaitForSeconds(0.7f);

        viewControl.SetShuaiZi(roll1, roll2);

    }



    /// <summary>
    /// Builds the wall for a new hand. Tile objects are created from the prefab only on the first
    /// call and reused afterwards. All tiles are refilled into the wall list and given click, press
    /// and drag handlers and the white material, and the wall count and current white material are
    /// announced.
    /// </summary>
    void ShuffleCard()

    {

        //first init mjs



        if (_data.GetTotalMJCount() == 0)

        {

            // GetMjCount decides how many tile objects exist for the whole session.
            for (int i = 0; i < _data.GetMjCount(); i++)

            {

                GameObject MjObj = GameObject.Instantiate(viewControl.m_MjPaiPrefab);

                MjPai mjPai = MjObj.GetComponent<MjPai>();



                _data.AddMJToTotal(mjPai);

            }

        }



        _data.AddMJToListFromAll();



        for (int i = 0; i < _data.GetMJList().Count; i++)

        {

            MjPai pai = _data.GetMJList(i);

            // Handlers are reassigned every hand, which also replaces the after-win click handler
            // set by MeHuPaiOperate.
            pai.onClick = OnPaiClick;

            pai.onPress = OnPaiPress;

            pai.onDrag = OnPaiDrag;



            pai.ChangeMaterial(_MatWhite);

        }





        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_LAST_PAI_COUNT, _data.GetMJList().Count);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTOOL_PAI_CHANGEMATERIL, _MatWhite);



    }



    /// <summary>
    /// Tile dimensions in local units. Length spaces tiles along a row, height spaces desk rows,
    /// and width offsets the upper tile of a wall stack.
    /// </summary>
    float m_PaiLength

	{

		get{return 0.041f;}

	}



	float m_PaiHigh

	{

		get{return 0.055f;}

	}





	float m_PaiWidth

	{

		get{return 0.0273f;}

	}







    /// <summary>
    /// Lays out the wall around the table. For each seat, beginning at the one mapped from index 0,
    /// it places that seat's segment in stacks of two. An even list index advances x by one length,
    /// and an odd index sits on the same x offset by the tile width in z. So indexes 0 and 1 share
    /// x 0.041 and index 2 moves to 0.082. x restarts for each seat, but index parity carries on.
    /// </summary>
    void InitMjPos()

    {

        Debug.Log("放牌" +m_playersNum);



        int playerCnt = m_playersNum;



        int index = 0;

        

        int playerIndex = _data.GetPlayerIndex(0);

        for (int i = 0; i < playerCnt; i++)

        {

            float x = 0;



            // Seats wrap modulo a fixed 4, not m_playersNum.
            int playerindex = AddNum(playerIndex, i, 4);

            int playerIndex2c = _data.GetPlayerIndex(playerindex);



            int limit = _data.GetPerInPos(playerIndex2c);

            for (int j = 0; j < limit; j++)

            {

                int j2 = index + j;



                float z = 0;

                if (j2 % 2 == 0)

                {

                    x += m_PaiLength;

                }

                else

                {

                    z = m_PaiWidth;

                }



                viewControl.SetInitPsParent(_data.GetMJList(j2), playerindex, new Vector3(x, 0, z));

            }



            // The next seat's segment begins where this one ended in the wall list.
            index += limit;

        }



        viewControl.PlayWashDesk();





        

    }



    /// <summary>
    /// A draw broadcast: seat, tile value and draw end.
    /// </summary>
    void OnPickUp(params object[] objs)

    {

        int playerIndex = (int)objs[0];

        byte server = (byte)objs[1];

        byte pickPos = (byte)objs[2];



        // pickPos 0 draws from the front of the wall. Any other value draws from index
        // GetMJList().Count-1, the last tile of the current wall.
        MjPai mj = PickPai(playerIndex, pickPos == 0 ? 0 : (_data.GetMJList().Count - 1));



        // The tile object takes the broadcast value, whichever seat drew it.
        mj.SetData(server);



        if (playerIndex == _myplayerindex)

        {

            // A drawn tile in the local player's lost suit is greyed at once.
            if (mj.M_PType == _data.GetLostPaiType(_myplayerindex))

            {

                mj.ChangeMaterial(_MatGrey);

            }



            // After a local draw the hand is checked for self-drawn hu and gang, which also opens
            // or hides the action buttons.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_CHECK_ANGANG_HU);



        }



    }



    /// <summary>
    /// Moves the wall tile at index into a seat's hand with the extra-tile gap and drop animation,
    /// then removes it from the wall list.
    /// </summary>
    public MjPai PickPai(int playerIndex, int index = 0)

    {



        MjPai mj = _data.GetMJList(index);



       AddToPlayerList(mj, playerIndex, true,true);



        _data.RemoveMJFromMjList(mj);



        return mj;

    }





    /// <summary>
    /// Gives the desk slot for that seat's next discard, in rows of 6. With 8 tiles already down, x
    /// = -(8 % 6) × 0.041 = -0.082 and y = -(8 / 6) × 0.055 = -0.055. It must be read before the
    /// new tile is added to the desk list.
    /// </summary>
    Vector3 CheckDeskPaiPos(int playerIndex)

    {

		int instProdCount = _data.GetDeskPai(playerIndex).Count;

        float x = -(instProdCount % PaiOfRowOnTheDesk) * m_PaiLength;

        float y = -(instProdCount / PaiOfRowOnTheDesk) * m_PaiHigh;



        return new Vector3(x, y,0);

    }



    /// <summary>
    /// Stores the seat whose turn it is and points the compass at it.
    /// </summary>
    void OnNextPlayer(params object[] objs)

    {

        _nowPlayindex = (int)objs[0];



        Singleton<LogManager>.instance.DebugLog("_nowPlayindex" + _nowPlayindex);

        viewControl.SetESWN(_data.GetUserSlot(_nowPlayindex));



    }



    /// <summary>
    /// The local player may discard only on their own turn, with no animation or request pending,
    /// and with no action buttons offered.
    /// </summary>
    private bool IsMeRound()

    {

        Singleton<LogManager>.instance.DebugLog("_nowPlayindex" + (_nowPlayindex == _myplayerindex) + "opreate: + " + _canOperate + "canOpreta:" + cantOperate);

        return _nowPlayindex == _myplayerindex && _canOperate && !cantOperate;

    }



    /// <summary>
    /// Forwards press state and tile to the drag tool.
    /// </summary>
    void OnPaiPress(GameObject go,bool isPressed)

    {

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTOOL_PAI_PRESS, isPressed, go.GetComponent<MjPai>());

    }



    /// <summary>
    /// Forwards drag movement to the drag tool.
    /// </summary>
    void OnPaiDrag(GameObject go,Vector2 delta)

    {

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTOOL_PAI_DRAG, delta);

    }



    /// <summary>
    /// Plays the click effect, then routes to the select-or-discard logic.
    /// </summary>
    void OnPaiClick(GameObject go)

    {

        MjPai pai = go.GetComponent<MjPai>();





        Debug.Log("click pai" + pai.M_Destribe);



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PAICLICK);



        MePlayPai(pai);

    }



    /// <summary>
    /// A nonzero first argument returns the pending tile to its origin, clears _myOutPai and
    /// re-enables operation. Every ack hides the action buttons.
    /// </summary>
    void OnOutCardAck(params object[] objs)

    {

        int playerindex = (int)objs[0];





        if (playerindex != 0)

        {

            if (_myOutPai != null)

            {

                _myOutPai.MoveOrigin();

                _myOutPai = null;

            }

            _canOperate = true;

        }





        OnPengOperate(false, false, false);



    }



    /// <summary>
    /// First click on a tile lowers any previously raised tile still in hand and raises the new
    /// one. A second click on the raised tile sends a discard when IsMeRound allows it, and
    /// otherwise just lowers it. Both paths clear the blue highlight and the selection.
    /// </summary>
    void MePlayPai(MjPai pai)

    {

        if (pai != _choosePai)

        {

            if (_choosePai != null && _data.GetPlayerMj(_myplayerindex).Contains(_choosePai))

            {

                ReverseDeskPaiMaterial();

                _choosePai.MoveOrigin();

            }



            OnSelectPai(_myplayerindex, pai);



        }

        else

        {

            if (IsMeRound())

            {

                PlayPaiReq(pai);



            }else

            {

                _choosePai.MoveOrigin();

            }

            ReverseDeskPaiMaterial();

            _choosePai = null;

        }

    }



    /// <summary>
    /// A drag released as a discard goes straight to PlayPaiReq. Otherwise it selects like a first
    /// click, but it never discards on a repeat.
    /// </summary>
    void OnDragPaiClick(params object[] objs)

    {

        MjPai pai = (MjPai)objs[0];

        bool isOutCard = (bool)objs[1];



        if (isOutCard)

        {

            PlayPaiReq(pai);

        }

        else

        {

            if (pai != _choosePai)

            {

                if (_choosePai != null && _data.GetPlayerMj(_myplayerindex).Contains(_choosePai))

                {

                    ReverseDeskPaiMaterial();

                    _choosePai.MoveOrigin();

                }



                OnSelectPai(_myplayerindex, pai);



            }

        }





        

    }



    /// <summary>
    /// Sends a discard only when IsMeRound allows it. _canOperate stays false until the broadcast's
    /// tile lands or a nonzero ack arrives, which blocks double sends.
    /// </summary>
    void PlayPaiReq(MjPai pai)

    {

        if (IsMeRound())

        {

            _canOperate = false;

            _myOutPai = pai;



            MahjongMsg.OnOutCardReq(pai, MahjongActionEnum.CHU_ACTION);



        }



    }



    /// <summary>
    /// A discard broadcast: server seat and tile value.
    /// </summary>
    void OnOutCardBroad(params object[] objs)

    {

        byte playerserver = (byte)objs[0];//user



        byte server = (byte)objs[1];//pai server



        int playerindex = _data.GetPlayerIndex(playerserver);



        Vector3 pos = CheckDeskPaiPos(playerindex);



        



        // Decides which tile object leaves the hand. For the local seat it is the requested tile
        // if its value matches the broadcast, otherwise the tile found by that value. For other
        // seats a random hand tile is taken and given the broadcast value.
        if (_myOutPai != null)

        {

            if (server != _myOutPai.M_ServerNum)

            {

                _myOutPai = null;



            }

        }



        //get mj card



        MjPai outCardPai = playerindex == _myplayerindex ? (_myOutPai == null ? _data.GetPlayerMjByServerNum(playerindex, server) : _myOutPai) : (_data.GetRandomPlayerMj(playerindex));



        _LastMj = outCardPai;



        _myOutPai = null;



        // Every discard also becomes the gang candidate, which is what an exposed gang on it
        // needs.
        SetGangPai(_LastMj);



        // Input stays blocked until the tile reaches the desk in OnPlayCardToDesk.
        _canOperate = false;

        // Restores white after 0.5 s, which clears grey or blue from the discarded tile.
        viewControl.StartCoroutine(DelayChangeMaterail(outCardPai, 0.5f));



        if (playerindex != _myplayerindex)

        {

            outCardPai.SetData(server);

        }





        // The tile moves from hand to desk in the data now, while the visual move is left to the
        // MAHJONGPLAYER_PLAYCARD handler, using the slot computed before the add.
        _data.AddMjFromPlayerToDesk(playerindex, outCardPai);





        Singleton<LogManager>.instance.DebugLogError("玩家" + playerindex + ":" + server);



        Singleton<LogManager>.instance.DebugLogError("玩家" + playerindex + "打出" + outCardPai.M_Destribe);



        

        TriggerEvent(GameEvent.MAHJONGPLAYER_PLAYCARD, playerindex, outCardPai, pos);





        // After the local player discards, the waiting tiles are recomputed and highlights
        // cleared.
        if (playerindex == _myplayerindex)

        {

            JudgeListen();

            ReverseDeskPaiMaterial();

        }



        





    }





    /// <summary>
    /// Stores the seat whose hand will give up the robbed gang tile.
    /// </summary>
    void OnQiangGangHuBroad(params object[] objs)

    {

        m_QiangGangHuPlayerIndex = (int)objs[0];

        Singleton<LogManager>.instance.DebugLog("OnQiangGangHuBroad playerIndex " + m_QiangGangHuPlayerIndex);

    }



    /// <summary>
    /// Sets the tile to the white material loaded at the time the delay ends.
    /// </summary>
    IEnumerator DelayChangeMaterail(MjPai pai,float delay)

    {

        yield return new WaitForSeconds(delay);



        pai.ChangeMaterial(_MatWhite);



    }



    /// <summary>
    /// Called when a discard animation ends. The tile is parented to the desk only if it is still
    /// in that seat's desk list. Input is re-enabled, and the drawn tile, now last in the hand, is
    /// sorted into place unless the game has ended.
    /// </summary>
    void OnPlayCardToDesk(params object[] objs)

    {

        int playerindex = (int)objs[0];

        MjPai pai = (MjPai)objs[1];

        Vector3 pos = (Vector3)objs[2];



        if (_data.DeskContainMjPai(playerindex, pai))

        {

            viewControl.SetPlayerPaiPsParent(pai, playerindex, pos);

        }



        TriggerEvent(GameEvent.MAHJONGEFFECT_SHOW_ARROW, pai);



        _canOperate = true;





        if (!_gameEnd)

        {

            SortMjPai( playerindex,true);

        }

    }



    /// <summary>
    /// Selects only a tile that is in the seat's hand. It raises the tile if it is at its origin,
    /// turns matching visible tiles blue and opens the waiting-tile tip for that tile.
    /// </summary>
    void OnSelectPai(int playerIndex,MjPai pai)

    {





        if (_data.GetPlayerMj(playerIndex).Contains(pai))

        {

            _choosePai = pai;



            if (_choosePai.IsOrigin())

            {

                _choosePai.MoveUp();

            }



            ChangeDeskPaiMaterial(_MatBlue);





            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_OPEN_LISTEN,pai.M_ServerNum );



        }



    }



    /// <summary>
    /// Loads the white, blue and grey tile materials for a card-back item code. Names are the item
    /// code plus MahjongConfig.MATERIAL_WHITE_MJ, with "_blue" or "_grey" added. The previous set
    /// is unloaded first, and act is passed only with the white load.
    /// </summary>
    public void ChangeMaterial(int itemCode,Action act = null)

    {



        if (mjItemCode == itemCode)

        {

            return;

        }



        mjItemCode = itemCode;



        UnLoadMaterial();



        _matNameWhite = itemCode + MahjongConfig.MATERIAL_WHITE_MJ;



        _matNameBlue = _matNameWhite + "_blue";



        _matNameGrey = _matNameWhite + "_grey";



        // The folder is set on the shared asset manager, so it applies to any later Material load
        // through that singleton.
        Singleton<AssetManager<Material>>.instance.folder = "Data/Mahjong/MJMat";





        Singleton<AssetManager<Material>>.instance.LoadAsset(viewControl, _matNameWhite, LoadFinish, MatrialEnum.White,act);

		Singleton<AssetManager<Material>>.instance.LoadAsset(viewControl, _matNameGrey, LoadFinish, MatrialEnum.Grey);

		Singleton<AssetManager<Material>>.instance.LoadAsset(viewControl, _matNameBlue, LoadFinish, MatrialEnum.Blue);



    }



    /// <summary>
    /// Stores a loaded material in the field named by its tag. More than one tag argument means a
    /// callback was passed, which runs after the white material is stored. A null material changes
    /// nothing and skips the callback.
    /// </summary>
    void LoadFinish(Material material,params object[] objs)

    {



        if (material != null)

        {

            MatrialEnum matrial = (MatrialEnum)objs[0];

            if (matrial == MatrialEnum.Blue)

            {

                _MatBlue = material;

            }else if (matrial == MatrialEnum.Grey)

            {

                _MatGrey = material;

            }else if (matrial == MatrialEnum.White)

            {

                _MatWhite = material;

            }





            if (objs.Length > 1)

            {

                Action act = (Action)objs[1];



                act();



            }





        }



    }



    /// <summary>
    /// Releases the three materials by their current names, then blanks the names.
    /// </summary>
    void UnLoadMaterial()

    {





        Singleton<AssetManager<Material>>.instance.Unload(_matNameWhite, LoadFinish);

        Singleton<AssetManager<Material>>.instance.Unload(_matNameGrey, LoadFinish);

        Singleton<AssetManager<Material>>.instance.Unload(_matNameBlue, LoadFinish);



        _matNameBlue = string.Empty;

        _matNameWhite = string.Empty;

        _matNameGrey = string.Empty;



    }





    /// <summary>
    /// Recolors every visible tile matching the raised tile and remembers them for
    /// ReverseDeskPaiMaterial.
    /// </summary>
    void ChangeDeskPaiMaterial(Material mat)

    {



        List<MjPai> pais = GetSamePaiOnDesk(_choosePai);



        for (int i = 0; i < pais.Count; i++)

        {

            _ChangeMaterialPais.Add(pais[i]);

            pais[i].ChangeMaterial(mat);

        }



    }



    /// <summary>
    /// Collects visible copies of a tile from all seats. Desk tiles match on M_PVal, while combo
    /// tiles must match on both M_PVal and M_PType. A null tile gives an empty list.
    /// </summary>
    List<MjPai> GetSamePaiOnDesk(MjPai thePai)

    {

        List<MjPai> pais = new List<MjPai>();



        if (thePai != null)

        {

            for (int i = 0; i < m_playersNum; i++)

            {

                List<MjPai> __pais = _data.GetDeskPai(i);



                for (int j = 0; j < __pais.Count; j++)

                {

                    if (__pais[j] != null && __pais[j].M_PVal == thePai.M_PVal)

                    {

                        pais.Add(__pais[j]);

                    }

                }



                List<MahjongPengInfo> pengPais = _data.GetPengPai(i);



                for (int j = 0; j < pengPais.Count; j++)

                {

                    MahjongPengInfo mjInfo = pengPais[j];

                    mjInfo.ForeachMjPai((pai) =>

                    {

                        if (pai.M_PVal == thePai.M_PVal && pai.M_PType == thePai.M_PType)

                        {

                            pais.Add(pai);

                        }





                    });



                }



            }

        }



        return pais;







    }



    /// <summary>
    /// Returns highlighted tiles to white. A fresh list replaces the old one instead of clearing
    /// it.
    /// </summary>
    void ReverseDeskPaiMaterial()

    {

        if (_ChangeMaterialPais != null)

        {

            for (int i = 0; i < _ChangeMaterialPais.Count; i++)

            {

                _ChangeMaterialPais[i].ChangeMaterial(_MatWhite);

            }



            _ChangeMaterialPais = new List<MjPai>();

        }



    }



    /// <summary>
    /// Sets every tile object to the current white material.
    /// </summary>
    void ReverserAllMaterail()

    {

        if( _data.GetTotalMJ()!=null )

            for (int i = 0; i < _data.GetTotalMJCount(); i++)

            {

                _data.GetTotalMJ(i).ChangeMaterial(_MatWhite);

            }



    }



    /// <summary>
    /// Runs after a local draw. Both checks use the non-short-circuit |, so each runs and may set
    /// _gangPai, and a bu-gang found by CheckBuGag wins because it runs second. More than one
    /// an-gang candidate opens the gang choice. Otherwise the buttons show gang and self-drawn hu.
    /// Waiting tiles are recomputed unless the hand already wins.
    /// </summary>
    void OnCheckHuAndAnGang(params object[] objs)

    {

        bool zimo = CheckZiMo( _myplayerindex);

        Singleton<LogManager>.instance.DebugLog("zimo:" + zimo + " count:" + GetMyPais(_myplayerindex).Count);

        List<byte> servers;

        bool angang = CheckAnGang(_myplayerindex, out servers) | CheckBuGag(_myplayerindex);



        _canOperate = true;



        if (servers.Count > 1)

        {



            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_SELECTGANG, servers, zimo);

        }

        else

        {

            OnPengOperate(false, angang, zimo);

        }







        if (!zimo)

        {

            JudgeListen();

        }





    }



	/// <summary>
	/// Shows the action panel unless the local user's sub-status is trusteeship.
	/// </summary>
	void OnHidePengParent(params object[] objs)

	{

		MahjongRoomData data = DataShortcut.M_MahjongRoomData;



        MahjongRoomUser user = data.GetRoomUser(data.M_MySlot);



        if (user != null)

        {

            viewControl.SetPengParent(user.M_PlayerSubStatus != MJPlayerSubStatus.TrusteeShip);



        }

	}







    /// <summary>
    /// Takes three bools: peng, gang and hu. Any true value blocks discarding and shows the buttons
    /// once _canOperate is true. All false hides them at once. A previous pending display is always
    /// cancelled first.
    /// </summary>
    void OnPengOperate( params object[] objs)

    {



		OnHidePengParent();



        bool ispeng = (bool)objs[0];

        bool isgang = (bool)objs[1];

        bool ishu = (bool)objs[2];



        cantOperate = ispeng | isgang | ishu;

        if (waitCoroutine != null)

        {

            viewControl.StopCoroutine(waitCoroutine);

            waitCoroutine = null;

        }

        if (ispeng  | isgang | ishu)

        {



            waitCoroutine = viewControl.StartCoroutine(waitPlayOverShowPengUI(ispeng, isgang, ishu));





        }else

        {

            viewControl.SetPengUIOrder( ishu | isgang | ispeng  ,ispeng, isgang, ishu);

        }



    }



    /// <summary>
    /// Polls every 0.1 s until input is open, then shows the buttons.
    /// </summary>
    IEnumerator waitPlayOverShowPengUI(bool isPeng,bool isgang,bool ishu)

    {

        while (!_canOperate)

        {

            yield return new WaitForSeconds(0.1f);

        }



        viewControl.SetPengUIOrder(ishu | isgang | isPeng, isPeng, isgang, ishu);

        waitCoroutine = null;



    }



    /// <summary>
    /// Counts hand tiles whose M_PVal equals the last discard. An empty hand or no discard gives 0.
    /// </summary>
    byte CheckMyPaiWhenOtherPlayPai(int playerindex)

    {

        byte dataNum = 0;

        List<MjPai> mjs = _data.GetPlayerMj(playerindex);



        if (mjs.Count > 0 && _LastMj != null)

        {

            for (int i = 0; i < mjs.Count; i++)

            {

                if (_LastMj.M_PVal == mjs[i].M_PVal)

                {

                    dataNum++;

                }

            }

        }



        return dataNum;

    }



    /// <summary>
    /// Tests the seat's hand as it is. The lost suit always comes from the local seat.
    /// </summary>
    public bool CheckZiMo(int playerindex)

    {

        List<MjPai> mjs = GetMyPais(playerindex);



        return mjs == null ? false : MjHuJudge.JudgeHu(mjs, _data.GetLostPaiType(_myplayerindex));



    }



    /// <summary>
    /// Finds a peng that a tile in hand can upgrade to a gang by matching the peng's first tile
    /// value, and records that tile. With an empty wall it always returns false.
    /// </summary>
    bool CheckBuGag(int playerindex)

    {

        if (_data.GetMJList().Count == 0)

        {

            return false;

        }



        List<MjPai> mys = GetMyPais(playerindex);

        List<MahjongPengInfo> mjs = _data.GetPengPai(playerindex);



        for (int i = 0; i < mjs.Count; i++)

        {



            // Only peng combos can be upgraded. Gang combos are skipped.
            if (mjs[i].M_ComboEnum >= MahjongComboEnum.PENG_CARD_0 && mjs[i].M_ComboEnum <= MahjongComboEnum.PENG_CARD_3)

            {

                for (int j = 0; j < mys.Count; j++)

                {

                    if (mjs[i].M_MjPai[0].M_ServerNum == mys[j].M_ServerNum)

                    {

                        SetGangPai(mys[j]);

                        return true;

                    }

                }

            }

        }



        return false;



    }



    /// <summary>
    /// Tests the hand plus the last discard on a copy, so the real hand is untouched.
    /// </summary>
    public bool CheckHu(int playerindex)

    {

        List<MjPai> mjs = GetMyPais(playerindex);



        if (mjs == null || _LastMj == null)

        {

            return false;

        }



        List<MjPai> cards = new List<MjPai>(mjs);

        cards.Add(_LastMj);



        return MjHuJudge.JudgeHu(cards, _data.GetLostPaiType(_myplayerindex));





    }



    /// <summary>
    /// Exactly two matching tiles allow a peng.
    /// </summary>
    public bool CheckPeng(int playerindex)

    {

        return CheckMyPaiWhenOtherPlayPai(playerindex) == 2;

    }



    /// <summary>
    /// Exactly three matching tiles allow an exposed gang.
    /// </summary>
    public bool CheckMingGang(int playerindex)

    {



        return CheckMyPaiWhenOtherPlayPai(playerindex) == 3;

    }



    /// <summary>
    /// Lists values held four times in hand outside the local lost suit, and records each as the
    /// gang tile. The list is created before the empty-wall return, so callers can always read its
    /// Count. Four copies give one entry, because duplicates are skipped.
    /// </summary>
    bool CheckAnGang(int playerindex,out List<byte> servers)

    {



        List<MjPai> mjs = GetMyPais(playerindex);



        int cnt = 0;



        servers = new List<byte>();



        if (_data.GetMJList().Count == 0)

        {

            return false;

        }



        if (mjs != null)

        {

            for (int i = 0; i < mjs.Count; i++)

            {

                cnt = 0;

                if (mjs[i].M_PType != _data.GetLostPaiType(_myplayerindex))

                {



                    for (int j = 0; j < mjs.Count; j++)

                    {



                        if (mjs[i].M_PVal == mjs[j].M_PVal)

                        {

                            cnt++;

                        }





                    }



                    if (cnt == 4)

                    {

                        SetGangPai(mjs[i]);

                        if( !servers.Contains( mjs[i].M_ServerNum ) )

                            servers.Add(mjs[i].M_ServerNum);

                    }



                }

            }

        }





        return servers.Count > 0;



    }







    void SetGangPai(params object[] objs)

    {

        _gangPai = (MjPai)objs[0];

    }



    public void JudgeListen(params object[] objs)

    {

        List<int> tingPIs;



        // Gets the tiles that would complete the current hand.
        MjHuJudge.JudgeListen(GetMyPais(_myplayerindex), out tingPIs, _data.GetLostPaiType(_myplayerindex));

		

		string log = "直接听：";

		for (int i = 0; i < tingPIs.Count; i++) 

        {

			

			log += MJMode.CheckMJNameX ((byte)tingPIs[i]) + ",";

		}



		Singleton<LogManager>.instance.DebugLogWarning (log);





        #region 听



		MahjongTingPaiData tingpai = DataShortcut.M_MahjongTingPaiData;

        tingpai.Reset();





        for (int i = 0; i < tingPIs.Count; i++)

        {

            byte server = DataShortcut.M_MahjongData.FromClientToServer(tingPIs[i]);



            // Remaining copies are 4 minus those visible on desks, in combos and in the local
            // hand.
            int lastNum = 4 - GetDeskCount(server);



            tingpai.AddInfo(0,server, lastNum, CheckPaiFan(server));

        }



        Singleton<LogManager>.instance.DebugLogWarning("==============>");







        TriggerEvent( GameEvent.MAHJONGROOM_CARD_TINGPAI, tingPIs.Count > 0 );







		Dictionary<int,List<int>> listDic;



		// For each possible discard, lists the tiles that would complete the hand after discarding
		// it. These are stored under the discard's server value.
		MjHuJudge.JudegeOutCardListen(GetMyPais(_myplayerindex),out listDic, _data.GetLostPaiType(_myplayerindex));



        foreach (KeyValuePair<int, List<int>> lists in listDic)

        {

            byte out_server = DataShortcut.M_MahjongData.FromClientToServer(lists.Key);

            for (int i = 0; i < lists.Value.Count; i++)

            {



                byte server = DataShortcut.M_MahjongData.FromClientToServer(lists.Value[i]);



                tingpai.AddInfo(out_server, server, 4 - GetDeskCount(server), CheckPaiFan(server, out_server));

            }

        }





        TriggerEvent(GameEvent.MAHJONGTINGPAI_OPEN_LISTEN_TIP);







		string log2 = "打了再听：";



		foreach (KeyValuePair<int,List<int>> keys in listDic)

		{

			log2 += "打" +MJMode.CheckMJNameX ((byte)keys.Key) +":";

			

			for (int i = 0; i < keys.Value.Count; i++)

			{

				log2 += MJMode.CheckMJNameX ((byte)keys.Value[i]) + ",";

			}

		}





		Singleton<LogManager>.instance.DebugLogWarning (log2);



        #endregion





    }



    /// <summary>
    /// Scores a winning hand: the local hand, with removeServer taken out when nonzero, plus the
    /// candidate tile. Before sequence 5 it returns 32. Otherwise the first pattern that scores
    /// other than 1 is used, in the order qi dui, jin gou diao (times the jiang factor), dui dui
    /// hu, then one-nine. Qing yi se and geng then multiply the result, so values 2, 4 and 2 from
    /// dui dui hu, qing yi se and geng give 16.
    /// </summary>
    int CheckPaiFan(byte server,byte removeServer = 0)

    {



        List<MahjongPengInfo> pengs = _data.GetPengPai(_myplayerindex);

        List<byte> servers = MjHuJudge.ChangeToServersInts(GetMyPais(_myplayerindex));



        if (removeServer != 0)

            servers.Remove(removeServer);



        servers.Add(server);



        int ret = 1;



        string response = "pai:" + server;



        if (DataShortcut.M_MahjongData.GetSeqId() < 5)

        {

            Singleton<LogManager>.instance.DebugLogWarning("天,地胡");

            return 32;

        }





        ret = MjHuJudge.CheckQiDui(servers, pengs);



        if (ret != 1)

        {

            response += "七对:" + ret;

        }



        if (ret == 1)

        {

            ret = MjHuJudge.CheckJinGouDiao(servers);

            response += "金钩钓:" + ret;



            if (ret != 1)

            {

                ret *= MjHuJudge.CheckJiangJinGouDiao(servers, pengs);

                response += "将:" + ret;

            }

        }



        if (ret == 1)

        {

            ret = MjHuJudge.CheckDuiDuiHu(servers, pengs);

            response += "对对胡:" + ret;

        }



        if (ret == 1)

        {

            ret = MjHuJudge.CheckOneNine(servers, pengs);

            response += "幺舅:" + ret;

        }



        ret *= MjHuJudge.CheckQingYiSe(servers,pengs);

        response += "清一色:" + ret;



        ret *= MjHuJudge.CheckGeng(servers,pengs);

        response += "根:" + ret;



        Singleton<LogManager>.instance.DebugLogWarning(response);



        return ret;



    }





    /// <summary>
    /// Counts copies of a tile value on all desks, in all combo rows and in the local hand.
    /// </summary>
    int GetDeskCount(int card)

    {

        int index = 0;



		for (int k = 0; k < m_playersNum; k++) 

		{



			List<MjPai> pais = _data.GetDeskPai(k);

			for (int i = 0; i < pais.Count; i++)

			{

				if (pais[i].M_ServerNum == card)

				{

					index++;

				}

			}



			List<MahjongPengInfo> pengPais = _data.GetPengPai(k);



			for (int i = 0; i < pengPais.Count; i++)

			{

	            MahjongPengInfo mjInfo = pengPais[i];



	            mjInfo.ForeachMjPai((pai) => 

	                {

	                    if (pai.M_ServerNum == card)

	                    {

	                        index++;

	                    }

	                }



	            );



			}

		}



        List<MjPai> mys = _data.GetPlayerMj(_myplayerindex);



        for (int i = 0; i < mys.Count; i++)

        {

            if (mys[i].M_ServerNum == card)

            {

                index++;

            }

        }





        return index;



    }



    ///// 碰 ///////



    public void OnPengClick(params object[] objs)

    {

        // Requests a peng on the last discard, and does nothing when there is none.
        if (_LastMj != null)

        {

            Singleton<LogManager>.instance.DebugLogError("peng:" + _LastMj.M_ServerNum);

            MahjongMsg.OnOutCardReq(_LastMj, MahjongActionEnum.PENG_ACTION);

        }



    }





    ///// 杠 ///////



    public void OnGangClick(params object[] objs)

    {

        // Sends whichever tile was last recorded as the gang candidate.
        MahjongMsg.OnOutCardReq(_gangPai, MahjongActionEnum.GANG_ACTION);



    }



    public void OnGuoClick(params object[] objs)

    {

        // Passes on the last discard and hides the buttons.
        MahjongMsg.OnOutCardReq(_LastMj, MahjongActionEnum.GUO_ACTION);



        OnPengOperate(false, false, false);

    }



    //peng



    public void OnPengBroad(params object[] objs)

    {

        int playerIndex = (int)objs[0];

        MahjongComboEnum combo = (MahjongComboEnum)objs[1];

        byte card = (byte)objs[2];





        Singleton<LogManager>.instance.DebugLogError("Client Peng:" + playerIndex + " combo:" + combo + " card :" + card + " -->" + MJMode.CheckMJName(card));



        // Moves the tiles into a combo row, then recomputes waiting tiles if the combo is the
        // local player's.
        OnPengPaiOperate(playerIndex, card, combo);



		if (playerIndex == _myplayerindex)

		{

			JudgeListen();

		}



    }



    /// <summary>
    /// Builds a peng (num 2) or exposed gang (num 3) from num hand tiles plus the last discard. The
    /// discard is removed from every desk and added last. For peng the hand gets the drawn-tile
    /// gap, since a discard must follow.
    /// </summary>
    void OnPengPaiOperate( int playerIndex, byte card, MahjongComboEnum combo,int num = 2)

    {

		List<MjPai> pai = new List<MjPai> ();

        if (playerIndex == _myplayerindex)

        {

            pai = GetMjFromMyPai(card, playerIndex, num);

        }

        else

        {

            pai = GetMjFromOtherPai(card, playerIndex, num);

        }



        

        MahjongPengInfo info = new MahjongPengInfo();

        info.SetComboEnum(combo);



		//remove pai from player

		for (int i = 0; i < pai.Count; i++)

		{

            _data.RemoveMjFromPlayer(playerIndex, pai[i]);

            info.AddMjPai( pai[i]);

		}



		for (int i = 0; i < m_playersNum; i++) 

		{

            _data.RemoveMjFromDesk(i,_LastMj);

		}



		info.AddMjPai (_LastMj);

        _data.AddMjToPeng(playerIndex, info);



        if (num == 2)

        {

            Singleton<LogManager>.instance.DebugLogError("碰:" + _LastMj.M_Destribe);

        }else

        {

            Singleton<LogManager>.instance.DebugLogError("杠:" + combo);



            Singleton<LogManager>.instance.DebugLogError(info.M_ComboEnum + "-->" + info.M_MjPai[0] + "," + info.M_MjPai[1] + "," + info.M_MjPai[2] + "," + info.M_MjPai[3]);

        }

        

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_HIDE_ARROW);





        RebuildPengPaiPos(playerIndex);



        SortPos(playerIndex, (num == 2));



    }



	/// <summary>
	/// Takes up to num hand tiles matching the card value. Fewer are returned if the hand holds
	/// fewer.
	/// </summary>
	List<MjPai> GetMjFromMyPai(byte card,int playerIndex,int num)

	{

		List<MjPai> pai = new List<MjPai> ();



		List<MjPai> mjs = _data.GetPlayerMj(playerIndex);



		for (int i = 0; i < mjs.Count; i++)

		{

			if (card == mjs[i].M_ServerNum)

			{

				MjPai mj = mjs[i];



				pai.Add (mj);



				if (pai.Count == num)

				{

					break;

				}



			}

		}



		return pai;

	}



	/// <summary>
	/// Other seats' tiles carry no real values, so the first num hand tiles are taken and given the
	/// card value. The hand must hold at least num tiles.
	/// </summary>
	List<MjPai> GetMjFromOtherPai(byte card,int playerIndex,int num)

	{

		List<MjPai> pai = new List<MjPai> ();



        List<MjPai> mjs = _data.GetPlayerMj(playerIndex);



        Debug.Log("playerindex:" + playerIndex + " count:" + mjs.Count); 



        for (int i = 0; i < num; i++)

        {

            pai.Add(mjs[i]);



            pai[i].SetData(card);



        }



		



		return pai;

	}



    ///// 杠 ///////



    public void OnGangBroad(params object[] objs)

    {

        int playerIndex = (int)objs[0];

        MahjongComboEnum combo = (MahjongComboEnum)objs[1];



        byte card = (byte)objs[2];



        Debug.Log("gang:---------->" + combo);

        // Combos up to the last general gang kind are exposed gangs on the discard, the dark gang
        // is concealed, and the rest are treated as bu-gang upgrades.
        if (combo <= MahjongComboEnum.GENERAL_GANG_CARD_3)

        {

            OnPengPaiOperate(playerIndex, card, combo , 3);

        }

        else if (combo == MahjongComboEnum.DARK_GANG_CARD)

        {

            OnAnGangOperate(playerIndex, card);

        }

        else

        {

            OnBuGangOperate(playerIndex, card, combo);

        }

		



		if (playerIndex == _myplayerindex)

		{

			JudgeListen();

		}



    }



    /// <summary>
    /// Finds the added tile by value, or for other seats relabels the first hand tile. It then
    /// turns every matching peng into the given gang kind and appends the tile. The new tile
    /// anchors the effect.
    /// </summary>
    void OnBuGangOperate(int playerIndex, byte card, MahjongComboEnum combo)

    {

        MjPai mj = _data.GetPlayerMjByServer(playerIndex, card);



        if (mj == null)

        {

            mj = GetMjFromOtherPai(card, playerIndex, 1)[0];

        }



        List<MahjongPengInfo> infos = _data.GetPengPai(playerIndex);



        for (int i = 0; i < infos.Count; i++)

        {

            if (infos[i].M_ComboEnum <= MahjongComboEnum.PENG_CARD_3 && infos[i].M_ComboEnum >= MahjongComboEnum.PENG_CARD_0)

            {

                if (infos[i].M_MjPai[0].M_ServerNum == card)

                {

                    infos[i].SetComboEnum(combo);

                    infos[i].AddMjPai(mj);

                    _data.RemoveMjFromPlayer(playerIndex, mj);

                }

            }

        }



        RebuildPengPaiPos(playerIndex, mj);

        ForceSortMjPai(playerIndex, false);



    }





    /// <summary>
    /// Takes four tiles of the value. SetMjPais runs only when exactly four are found, and removal
    /// and layout run only when info.HasMjPai().
    /// </summary>
    void OnAnGangOperate(int playerIndex, byte card)

    {

        List<MjPai> pai;



        if (playerIndex == _myplayerindex)

        {

            pai = GetMjFromMyPai(card, playerIndex, 4);

        }

        else

        {

            pai = GetMjFromOtherPai(card, playerIndex, 4);

        }



        MahjongPengInfo info = new MahjongPengInfo();

        info.SetComboEnum(MahjongComboEnum.DARK_GANG_CARD);



        List<MjPai> mjs = new List<MjPai>();

        for (int i = 0; i < pai.Count; i++)

        {

            mjs.Add(pai[i]);

        }



        if (mjs.Count == 4)

        {

            info.SetMjPais(mjs);

        }





        if (info.HasMjPai())

        {

            for (int i = 0; i < mjs.Count; i++)

            {

                _data.RemoveMjFromPlayer(playerIndex, mjs[i]);

            }



            _data.AddMjToPeng(playerIndex, info);



            RebuildPengPaiPos(playerIndex);

            ForceSortMjPai(playerIndex, false);

        }



    }



    /// <summary>
    /// Places one combo tile and returns the new running x. A horizontal tile, or one after a
    /// horizontal tile, advances by 0.0275 + 0.0205 = 0.048 instead of 0.041. Horizontal tiles drop
    /// by (0.055 - 0.0273) / 4 to sit on the row line. x grows negative, so the tile is placed at
    /// -x.
    /// </summary>
    float SetPengPos(float x,bool isHeng,int playerIndex,MjPai pai,ref bool lastIsHeng)

    {

        viewControl.SetPengPaiPsParent(pai, playerIndex, Vector3.zero);



        x -= isHeng || lastIsHeng ? m_PaiHigh / 2 + m_PaiLength / 2 : m_PaiLength;



        float y = 0;

        if (isHeng)

        {

            y = -(m_PaiHigh - m_PaiWidth) / 4;



            pai.FaceHorizal();



        }



        pai.SetPosition(-x, y, 0);



        lastIsHeng = isHeng;



        return x;



    }



    /// <summary>
    /// Lays out a seat's combo rows left to right with a 0.01 gap between combos. For peng and
    /// exposed gang, the combo kind and seat pick which tile lies horizontal. Dark gang shows all
    /// four upright with all but the first face back. Bu-gang stacks the fourth tile on the
    /// horizontal one. A particle effect then plays on the newest combo.
    /// </summary>
    void RebuildPengPaiPos(int playerIndex, MjPai gangPai = null)

    {

        float x = 0;

        List<MahjongPengInfo> infos = _data.GetPengPai(playerIndex);



        bool lastIsHeng = false;



        for (int i = 0; i < infos.Count; i++)

        {

            Singleton<LogManager>.instance.DebugLogError("playerindex Peng List:" + playerIndex + " combo:" + infos[i].M_ComboEnum);

            MahjongPengInfo info = infos[i];



            int index;



            switch (info.M_ComboEnum)

            {

                case MahjongComboEnum.PENG_CARD_0:

                case MahjongComboEnum.PENG_CARD_1:

                case MahjongComboEnum.PENG_CARD_2:

                case MahjongComboEnum.PENG_CARD_3:

                    // Example: a peng kind with value 1 gives index 3, and for seat 2, AddNum(3,
                    // 2, 4) = 1, so the second tile lies horizontal.
                    index = 4 - (int)info.M_ComboEnum;



                    index = AddNum(index, playerIndex, 4);



                    info.Foreach((index_i, pai) =>

                        {

                            x = SetPengPos(x, index_i == index, playerIndex, pai,  ref lastIsHeng);

                        });



                    break;

                case MahjongComboEnum.GENERAL_GANG_CARD_0:

                case MahjongComboEnum.GENERAL_GANG_CARD_1:

                case MahjongComboEnum.GENERAL_GANG_CARD_2:

                case MahjongComboEnum.GENERAL_GANG_CARD_3:

                    index = 8 - (int)info.M_ComboEnum;



                    index = AddNum(index, playerIndex, 4);



                    // For a general gang, an index of 2 moves to 3.
                    if ( index == 2 )

                    {

                        //如果面对你，则是第三张牌

                        index = 3;

                    }

                    

                    info.Foreach((index_i, pai) =>

                        {

                            x = SetPengPos(x, index_i == index, playerIndex, pai, ref lastIsHeng);

                        });



                    break;

	            case MahjongComboEnum.DARK_GANG_CARD:



                    info.Foreach((index_i, pai) =>

                        {

                            Debug.LogWarning("DRAK index:" + index_i);



                            x = SetPengPos(x, false, playerIndex, pai,  ref lastIsHeng);



                            if (index_i != 0)

                            {



                                pai.FaceBack();



                            }



                        });







                    break;



                case MahjongComboEnum.ADD_GANG_CARD_0:

                case MahjongComboEnum.ADD_GANG_CARD_1:

                case MahjongComboEnum.ADD_GANG_CARD_2:

                case MahjongComboEnum.ADD_GANG_CARD_3:



                    index = 12 - (int)info.M_ComboEnum;



                    index = AddNum(index, playerIndex, 4);



                    MjPai sourcePai = null;

                        

                    info.Foreach((index_i, pai) =>

                        {

                            // The fourth tile is placed horizontal, one tile length above the
                            // horizontal source tile recorded earlier in the same loop.
                            if (index_i == 3)

                            {

                                //临时的杠牌位置

                                viewControl.SetPengPaiPsParent(pai, playerIndex, Vector3.zero);

                                pai.FaceHorizal();

                                pai.SetPosition(  sourcePai.cachedTransform.localPosition.x,m_PaiLength+ sourcePai.cachedTransform.localPosition.y,  0 );



                            }

                            else

                            {

                                x = SetPengPos(x, index_i == index, playerIndex, pai,  ref lastIsHeng);



                                if (index_i == index)

                                {

                                    sourcePai = pai;

                                }





                            }



                        });





                    break;

            }



            x -= 0.01f;

        }





        // Effect choice: peng kinds use PengGang, dark gang Xiayu, and any other kind GuaFeng. The
        // anchor is gangPai, or the combo's second tile when none is given.
        if (infos.Count > 0)

        {

            List<MjPai> mjs = infos[infos.Count - 1].M_MjPai;

            MahjongComboEnum combo = infos[infos.Count - 1].M_ComboEnum;

            MahjongParticleEffect effect = MahjongParticleEffect.PengGang;



            switch (combo)

            {

                case MahjongComboEnum.PENG_CARD_0:

                case MahjongComboEnum.PENG_CARD_1:

                case MahjongComboEnum.PENG_CARD_2:

                case MahjongComboEnum.PENG_CARD_3:

                    effect = MahjongParticleEffect.PengGang;



                    break;

                case MahjongComboEnum.DARK_GANG_CARD:



                    effect = MahjongParticleEffect.Xiayu;



                    break;

                default:

                    effect = MahjongParticleEffect.GuaFeng;



                    break;

            }

                

			if (gangPai == null)

			{

				gangPai = mjs[1];

			}



            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PLAY_PARTICLE_SYSTEM, gangPai, playerIndex, effect);



        }







    }



    ///// 胡 ///////

    public void OnHuClick(params object[] objs)

    {

		// Requests hu on the last discard.
		MahjongMsg.OnOutCardReq(_LastMj, MahjongActionEnum.HU_ACTION);

    }



    /// <summary>
    /// A hu broadcast: seat, base type, plus type, giver, hu tile and a sixth integer. Unless the
    /// plus type is self-drawn, last-tile or after-gang, the winning tile is taken from the robbed
    /// gang seat or from the desks, and the discard effect plays. In those three cases the newest
    /// hand tile is the winning tile. The tile is then sent on to be placed in the hu area.
    /// </summary>
    public void OnHuBroad(params object[] objs)

    {

        int playerIndex = (int)objs[0];

        HU_BASE_TYPE hu_base = (HU_BASE_TYPE)objs[1];

        HU_PLUS_TYPE hu_plus = (HU_PLUS_TYPE)objs[2];

        byte giveServer = (byte)objs[3];

        byte huServer = (byte)objs[4];

		int flower = (int)objs[5];



        // Runs before the winning tile is chosen, so for a self-drawn hu that tile is still in the
        // hand when it is greyed or turned down.
        HuPaiOperate(playerIndex);



        _canOperate = false;



        MjPai pai = null;



        if (hu_plus != HU_PLUS_TYPE.ZIMO_HU 

			&& hu_plus != HU_PLUS_TYPE.HAIDILAOYUE_HU 

			&& hu_plus != HU_PLUS_TYPE.GANGHUA_HU)

        {



            if (hu_plus == HU_PLUS_TYPE.QIANGGANG_HU)

            {

                pai = GetQiangGangHuPai(huServer);

            }

            else

            {

                // The last discard is removed from every desk list, so it appears only in the hu
                // area.
                for (int i = 0; i < m_playersNum; i++)

                {

                    _data.RemoveMjFromDesk(i, _LastMj);

                }

                pai = _LastMj;



            }



            MahjongParticleEffect effect = MahjongParticleEffect.DianPao;



            if (hu_plus == HU_PLUS_TYPE.HAIDILAOYUE_HU)

            {

                effect = MahjongParticleEffect.HaiDiLao;

            }



            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PLAY_PARTICLE_SYSTEM, pai, playerIndex, effect);



        }

        else

        {



            List<MjPai> mjs = GetMyPais(playerIndex);





            pai = mjs[mjs.Count - 1];



            _data.RemoveMjFromPlayer(playerIndex, pai);



        }





        if (playerIndex == _myplayerindex)

        {

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_CLOSE_LISTEN);



        }



        Singleton<LogManager>.instance.DebugLogError("Hu Pai Type:" + hu_plus);



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PLAYCARDTOHU_CLICK, playerIndex, pai);



    }



    /// <summary>
    /// Places the winning tile in the seat's hu area, shows the arrow, re-enables input and plays
    /// the hu effect.
    /// </summary>
    void playCardToDeskHu(params object[] objs)

    {

        int playerIndex = (int)objs[0];



        MjPai pai = (MjPai)objs[1];



        viewControl.SetHuPaiPsParent(pai, playerIndex, Vector3.zero);



        TriggerEvent(GameEvent.MAHJONGEFFECT_SHOW_ARROW, pai);



        _canOperate = true;



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PLAY_PARTICLE_SYSTEM, pai, playerIndex, MahjongParticleEffect.Hu);



    }







    /// <summary>
    /// Several seats win on one tile. The first winner receives the actual tile, and each later
    /// winner gets a copy of the previous winner's tile, tracked in tmpGo so OnReset can destroy
    /// it.
    /// </summary>
    void OnYiPaoDuoXiang(params object[] objs)

    {

        List<int> playerIndexs = (List<int>)objs[0];



        HU_PLUS_TYPE hu_plus = (HU_PLUS_TYPE)objs[1];



        byte huSever = (byte)objs[2];



        MjPai pai = null;



        for (int i = 0; i < playerIndexs.Count; i++)

        {



            if (i == 0)

            {



                if (hu_plus == HU_PLUS_TYPE.QIANGGANG_HU)

                {

                    pai = GetQiangGangHuPai(huSever);

                }

                else

                {



                    pai = _LastMj;



                    for (int j = 0; j < m_playersNum; j++)

                    {

                        _data.RemoveMjFromDesk(j, _LastMj);

                    }





                }







            }

            else

            {



                GameObject paiObj = GameObject.Instantiate(pai.gameObject);



                pai = paiObj.GetComponent<MjPai>();





                tmpGo.Add(paiObj);





            }



            viewControl.SetHuPaiPsParent(pai, playerIndexs[i], Vector3.zero);



            HuPaiOperate(playerIndexs[i]);



        }







    }



    /// <summary>
    /// Takes the robbed tile from the gang seat's hand, by value for the local seat or by
    /// relabeling the first tile otherwise. The hand is then re-sorted.
    /// </summary>
    MjPai GetQiangGangHuPai(byte card)

    {

        MjPai pai = null;



        if (m_QiangGangHuPlayerIndex == _myplayerindex)

        {

            pai = _data.GetPlayerMjByServer(m_QiangGangHuPlayerIndex, card);

        }

        else

        {

            pai = GetMjFromOtherPai(card, m_QiangGangHuPlayerIndex, 1)[0];

        }



        _data.RemoveMjFromPlayer(m_QiangGangHuPlayerIndex, pai);



        ForceSortMjPai(m_QiangGangHuPlayerIndex, false);



        return pai;



    }





    /// <summary>
    /// Locks the local hand after a win, or turns another seat's hand face down.
    /// </summary>
    void HuPaiOperate(params object[] objs)

    {

        int playerindex = (int)objs[0];





        if (playerindex == _myplayerindex)

        {

            MeHuPaiOperate(playerindex);

        }

        else

        {

            OtherOperate(playerindex);

        }

    }



    /// <summary>
    /// Greys the hand and replaces each tile's click with the face-down toggle.
    /// </summary>
    void MeHuPaiOperate(int playerindex)

    {

        List<MjPai> mjs = GetMyPais(playerindex);





        for (int i = 0; i < mjs.Count; i++)

        {

            mjs[i].onClick = OnPaiClickAfterHupai;

            mjs[i].ChangeMaterial(_MatGrey);



        }



    }



    void OnPaiClickAfterHupai(GameObject go)

    {

        MjPai pai = go.GetComponent<MjPai>();



        List<MjPai> mjs = GetMyPais(_myplayerindex);



        // Each click flips the state, so an odd number of clicks leaves the hand face down.
        isTurnDown = !isTurnDown;



        if (isTurnDown)

        {



            for (int i = 0; i < mjs.Count; i++)

            {

                mjs[i].MoveOrigin();

                mjs[i].FaceDown();



            }





        }

        else

        {



            for (int i = 0; i < mjs.Count; i++)

            {

                mjs[i].MoveOrigin();

                mjs[i].FaceFront();

            }



        }





    }



    /// <summary>
    /// Turns every tile of another seat's hand face down.
    /// </summary>
    void OtherOperate(int playerindex)

    {

        List<MjPai> mjs = GetMyPais(playerindex);



        for (int j = 0; j < mjs.Count; j++)

        {

            mjs[j].FaceDown();



        }



    }





    /// <summary>
    /// Recommends the suit, among types 1 to 3, with the fewest tiles. Ties keep the earlier type,
    /// and a count of 0 ends the search. Counts 5, 3, 5 give type 2. The first type always replaces
    /// the initial value, so Wang is never returned.
    /// </summary>
    public PaiType CheckLost(int playerindex)

    {

        List<MjPai> mjs = _data.GetPlayerMj(playerindex);

        PaiType lostpai = PaiType.Wang;



        int lostPaiNum = -1;



        for (int i = 1; i < 4; i++)

        {

            int suitTileCount = 0;



            PaiType pai = (PaiType)i;



            for (int j = 0; j < mjs.Count; j++)

            {



                if (pai == mjs[j].M_PType)

                {

                    suitTileCount++;

                }



            }





            if (lostPaiNum > suitTileCount || lostPaiNum == -1)

            {

                lostpai = pai;

                lostPaiNum = suitTileCount;





            }



            if (lostPaiNum == 0)

            {

                break;

            }



        }







        return lostpai;

    }



    public void SelectLost(params object[] objs)

    {

       viewControl.ShowSelectLost(true);

        // The recommendation is computed from seat 0's hand.
        viewControl.SetSelectLostTuijie((int)CheckLost(0));

    }





    public void OnSelectLostClick(params object[] objs)

    {



        // Sends the chosen suit index as a PaiType.
        MahjongMsg.OnSelectLostReq((PaiType)((int)objs[0]));

    }



    public void OnSelectLostAck(params object[] objs)

    {

        viewControl.ShowSelectLost(false);





    }



    /// <summary>
    /// Hides the suit chooser, greys the local player's lost-suit tiles and re-sorts the local
    /// hand.
    /// </summary>
    public void OnSelectLostEnd(params object[] objs)

    {





		viewControl.ShowSelectLost(false);





        List<MjPai> mjs = GetMyPais(_myplayerindex);



        if (mjs != null)

        {





            for (int i = 0; i < mjs.Count; i++)

            {







                if (mjs[i].M_PType == _data.GetLostPaiType(_myplayerindex))

                {



                    mjs[i].ChangeMaterial(_MatGrey);

                }



            }





        }



        SortMjPai();



    }



    public void OnRemainTimeRefresh(params object[] obj)

    {

        // Reactivates the controller when a remaining-time update arrives.
        SetActive(true);

    }



    /// <summary>
    /// Rebuilds the table after reconnecting. The wall is rebuilt before the dice are set, and the
    /// dice before SetDeskPais, because it computes the deal start from them.
    /// </summary>
    void SetAllAfterReContinue(params object[] objs) {



        //Set Dice

        //Init Mj

        //Distribute The Mj



        byte dice1 = DataShortcut.M_MahjongData.GetDice1();

        byte dice2 = DataShortcut.M_MahjongData.GetDice2();



        viewControl.RotateESWN(_data.GetPlayerIndex(0));



        InitMj();



        SetDice(dice1, dice2);





        SetDeskPais();



    }



    int GetPos(int limit , int index)

    {



        // SetDeskPais passes limit -1, so every call there returns 0 and tiles are taken from the
        // front of the wall.
        return index > limit ? 0 : _data.GetMJList().Count - 1;

    }





    /// <summary>

    /// 重连时发牌

    /// </summary>

    void SetDeskPais()

    {



        // Rotates the wall to the dice start as DealCard does. It then takes tiles from its front
        // to rebuild each seat's hand, desk, combos and hu tile from the reconnect data.
        int paiIndex = GetRollDicePaiIndex(); 



        List<MjPai> pai = _data.GetMJList().GetRange(0, paiIndex);



        _data.GetMJList().RemoveRange(0, paiIndex);



        _data.GetMJList().AddRange(pai);



        Singleton<LogManager>.instance.DebugLogError("pai count:" + _data.GetMJList().Count);



        int limit = -1;



        int paiNum = 0;



        // Points the compass at the seat that was to act when the connection was restored.
        viewControl.SetESWN(_data.GetReConnectNowPlayer());



        for (int j = 0; j < m_playersNum; j++)

        {

            ReConnetMahjongInfo info1 = _data.GetConnectInfo(j);



            // Lost types are set for every seat first, because the hand loop greys tiles by them.
            // A select of 0 becomes type 1.
            _data.SetLostPaiType(_data.GetPlayerIndex(j), (PaiType)(info1.GetSelect() + 1));



            Singleton<LogManager>.instance.DebugLogError(j + "playerindex: " + _data.GetPlayerIndex(j) + "--" + (PaiType)info1.GetSelect());

        }



        for (int j = 0; j < m_playersNum; j++)

        {

            ReConnetMahjongInfo info = _data.GetConnectInfo(j);



            int playerIndex = _data.GetPlayerIndex(j);



            Debug.LogError("i" + j+"playerindex:"+playerIndex);



            //hand pai

            List<byte> servers = info.GetHands();



            // The first hand entry equal to the hu tile is dropped, so that tile is shown only in
            // the hu area.
            if (info.GetHu() != 0)

            {

                for (int i = 0; i < servers.Count; i++)

                {

                    if (servers[i] == info.GetHu())

                    {

                        servers.Remove(servers[i]);

                        break;

                    }

                }





            }



            for (int i = 0; i < servers.Count; i++)

            {

                MjPai mj = _data.GetMJList(GetPos(limit, paiNum));



                mj.SetData(servers[i]);



                _data.AddMjFromListToPlayer(playerIndex, mj);



                viewControl.SetInitPlayerPsParent(mj, playerIndex, Vector3.zero);



                paiNum++;



                // The local player's lost-suit tiles are greyed as they are rebuilt.
                if (playerIndex == _myplayerindex && mj.M_PType == _data.GetLostPaiType(_myplayerindex))

                {

                    mj.ChangeMaterial(_MatGrey);

                }



            }





            //desk



            servers = info.GetDesk();





            for (int i = 0; i < servers.Count; i++)

            {

                MjPai mj = _data.GetMJList(GetPos(limit, paiNum));



                mj.SetData(servers[i]);



                // The slot is read before the tile joins the desk list, as in OnOutCardBroad.
                Vector3 pos = CheckDeskPaiPos(playerIndex);



                _data.AddMjFromListToDesk(playerIndex, mj);

                viewControl.SetPlayerPaiPsParent(mj, playerIndex, pos);

                paiNum++;



            }



            List<short> combos = info.GetCombos();



            for (int i = 0; i < combos.Count; i++)

            {



                MahjongComboEnum comboType = _data.ChangeServerComboToClient(j, _data.GetPengType(combos[i]));



                int comboTileCount = 4;



                // Peng kinds take 3 tiles. Every other combo kind takes 4.
                if (comboType <= MahjongComboEnum.PENG_CARD_3)

                {

                    comboTileCount = 3;

                }



                MahjongPengInfo pengInfo = new MahjongPengInfo();



                pengInfo.SetComboEnum(comboType);





                // The cast keeps only the low 8 bits of the combo value, and every tile of the
                // combo gets that value.
                byte csd = (byte)combos[i];



                for (int k = 0; k < comboTileCount; k++)

                {



                    MjPai mj = _data.GetMJList(GetPos(limit, paiNum));



                    mj.SetData(csd);



                    // Each combo tile is removed from the wall at once, so the next front tile is
                    // a different object.
                    _data.RemoveMJFromMjList(mj);



                    pengInfo.AddMjPai(mj);



                    paiNum++;

                }



                _data.AddMjToPeng(playerIndex, pengInfo);



            }



            // Combos are laid out and the hand re-sorted before the hu tile is placed.
            RebuildPengPaiPos(playerIndex);

            ForceSortMjPai(playerIndex, false);



            // A seat that already won gets its hu tile placed and its hand locked, and the
            // reconnect hu event fires.
            if (info.GetHu() != 0)

            {



                MjPai mj = _data.GetMJList(GetPos(limit, paiNum));



                mj.SetData(info.GetHu());



                paiNum++;



                viewControl.SetHuPaiPsParent(mj, playerIndex, Vector3.zero);



                _data.RemoveMJFromMjList(mj);



                HuPaiOperate(playerIndex);



                TriggerEvent(GameEvent.MAHJONG_RECONNETC_HU, playerIndex);

            }



            // The seat's status and sub-status are restored, using the server-order index.
            DataShortcut.M_MahjongRoomData.SetPlayerStatus((byte)j, info.GetPlayerStatus());

            DataShortcut.M_MahjongRoomData.SetPlayerSubStatus((byte)j, info.GetPlayerSubStatus());

        }







        // The countdown display is shown again.
        viewControl.ShowCutDownNumber(true);



        if (DataShortcut.M_MahjongData.GetGameStatus() == 3)

        {

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_OPEN_PAYING, DataShortcut.M_MahjongRoomData.M_MySlot);

        }



        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_OPEN, false);

        // Re-fires the turn event so OnNextPlayer sets _nowPlayindex.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, (int)_data.GetNowPlayer());

        



        // When it is the local player's turn, self-drawn hu and gang are checked again.
        if (_data.GetNowPlayer() == _myplayerindex)

        {



            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_CHECK_ANGANG_HU);



        }



    }



}
