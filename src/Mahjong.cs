/*
 * Holds several mahjong client features that talk through the GameEvent bus and the shared
 * DataShortcut data objects: a per-slot record of equipped table decorations, a lobby view, a room
 * create/settings screen and a coin exchange screen. The views raise events on clicks and
 * lifecycle changes. The controllers handle those events by editing
 * DataShortcut.M_MahjongRoomSettingData or the exchange data, and then call AcceptChanges. The
 * room rows are laid out as a header row, then one stake row per open channel, then a password
 * row, so ClearAndAdd must build them before UpdateCreateData has anything to adjust. In the
 * exchange flow, a cell click stores the chosen row, and the confirm callback reads it back to
 * check the balance and send the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 麻将换装等级信息
/// </summary>
public class MJDressUpInfo
{
    /// <summary>
    /// Each slot is picked by smallType % 100 (for example, smallType 302 gives slot 2), so every
    /// item type used here must end in 00–03, or indexing throws IndexOutOfRangeException.
    /// </summary>
    int[] m_CurParts = new int[4];// 0牌面，1桌游，2桌布，3背景
    #region public
    public MJDressUpInfo()
    {
    }
    /// <summary>
    /// Writes 0 to every slot, which is the same value UnEquipItem writes for an emptied slot.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_CurParts.Length; i++)
        {
            m_CurParts[i] = 0;
        } 
    }
    /// <summary>
    /// 穿装备
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="quality">为0时使用配置表的quality</param>
    public void EquipItem(int itemCode, int quality)
    {
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        if (item == null)
        {
            return;
        }

        // Only the last two digits of smallType pick the slot, so two item families that share
        // those digits overwrite each other.
        int index = item.smallType % 100;
        // A quality of 0 falls back to the configured quality. For example, a call with 0 for an
        // item configured at quality 2 stores item[2].
        if (quality == 0)
        {
            quality = item.quality;
        }        
        if (item != null)
        {
            // Stores the item's per-quality value from its indexer, not itemCode itself, so the
            // Get methods below return that value.
            m_CurParts[index] = item[quality];
        }        
    }
    public void UnEquipItem(int itemcode)
    {
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemcode];
        if (item == null)
        {
            return;
        }
        int index = item.smallType % 100;
        // Empties the slot whatever is currently in it, even if another item of the same slot was
        // equipped later.
        m_CurParts[index] = 0;
    }

    public List<int> GetKeys()
    {
        // Returns a copy in slot order, so changes to the list do not touch m_CurParts.
        return new List<int>(m_CurParts);
    }
    /// <summary>
    /// 通过麻将装饰前缀获取code
    /// </summary>
    public int GetItemCodeByType(MahJongProp mahJongProp)
    {
        // The enum value is used directly as the slot index, so MahJongProp values must lie in
        // 0–3.
        return m_CurParts[(int)mahJongProp];
    }
    /// <summary>
    /// 通过商场麻将类型获取code
    /// </summary>
    public int GetItemCodeByMahJongShopType(MahJongShopType type)
    {
        // The result of CommonUtil.GetLastInt on the shop type's value becomes the slot index and
        // must also fall in 0–3.
        int index = CommonUtil.GetLastInt((int)type);
        return m_CurParts[index];
    }
    
    #endregion
}
 
/// <summary>
/// Lobby view that reports its lifecycle and channel clicks on the event bus; its controller drives
/// it through the public methods.
/// </summary>
public class MahjongLobbyView : BaseView 
{
    [SerializeField]
    private UIBaseDataView m_DataView;
    [SerializeField]
    private Popup m_ExchangeCoin;
    [SerializeField]
    private Popup m_WelfarePopup;
    [SerializeField]
    PopupClose m_PopupClose;

    Vector3 m_CreateRoomPos = new Vector3(0, 27, -40);
    
    #region MonoBehaviours

    void Awake()
    {
        // The view passes itself with the open event, so listeners receive the instance they later
        // call back into.
        m_DataView.ItemClicked += new System.Action<int,int,string>(OnItemClick);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.MAHJONGLOBBY_VIEW_OPEN, this);
    }
    
    void OnDestroy()
    {
        // A new delegate still unsubscribes correctly, because delegates compare equal by target
        // and method.
        m_DataView.ItemClicked -= new System.Action<int, int, string>(OnItemClick);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.MAHJONGLOBBY_VIEW_CLOSE);
    }
    
    #endregion
        
    #region CallBack

    void OnItemClick(int cellIndex, int dataIndex, string message)
    {
        // Only "EnterChannel" is handled. The data row index is forwarded and the on-screen cell
        // index is dropped.
        if (message == "EnterChannel")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.MAHJONGLOBBY_ENTER_CHANNEL_CLICK, dataIndex);
        }
    }

    #endregion
    
    #region public for controler

    public void OnRefreshDataView(MahjongChannelCollection channelColl)
    {
        m_DataView.DataCollection = channelColl;
    }
    
    /// <summary>
    /// Requires m_DataView to be a UIExtendDataView; otherwise the as-cast gives null and the
    /// assignment throws NullReferenceException.
    /// </summary>
    public void OnResourceHandler(System.Func<int, int> hander)
    {
        (m_DataView as UIExtendDataView).OnResourceHandler = hander;
    }
    #endregion
    
    #region private

    void OpenEnterRoomObj()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.ENTERROOM_VIEW_CREATE, EnterRoomType.RoomId, State.StateMahjong);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.ENTER_ROOM_PWD_OPEN);
    }

    public void OpenCoinPopup()
    {
        m_ExchangeCoin.Open();
    }

    public void OpenWelfarePopup()
    {
        m_WelfarePopup.Open();
    }
    
    public void CloseView()
    {
        m_PopupClose.Close();
    }
    #endregion
}

/// <summary>
/// Controller for the room screen. It works in create mode when createOrSettingRoom is 0, and in
/// settings mode for an existing room otherwise.
/// </summary>
public class MahjongRoomSettingControl : BaseViewControl<MahjongRoomSettingView>
{
    /// <summary>
    /// Set from the create event's first argument and put back to 0 by Reset.
    /// </summary>
    int createOrSettingRoom;
    protected override void OnInit() { }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MAHJONGROOMSETTING_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGROOMSETTING_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGROOMSETTING_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_FORMAT_PWD_NUMBER, new EventHandler(this.FormatPWDNumber));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_DELETE_PWD_NUMBER, new EventHandler(this.OnDeletePWDNumber));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_CREATEROOM_REQ, new EventHandler(this.OnCreateRoomReq));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_SET_CREATEROOM_INFO, new EventHandler(this.SetCreateRoomInfo));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_WITHOUT_PASSWORD,new EventHandler(this.WithoutPassword));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_USE_PASSWORD,new EventHandler(this.UsePassword));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_CREATE_ROOM_CLICK,new EventHandler(this.OnCreateRoomClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOMSETTING_SET_ROOM_SUCCESS ,new EventHandler(this.OnCloseView));
    }
    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed int, or the cast throws InvalidCastException.
        createOrSettingRoom = (int)objs[0];
    }
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetTitle(SetSprite(createOrSettingRoom));
            MahjongRoomSettingData data = DataShortcut.M_MahjongRoomSettingData;
            
            acn.OnRefreshCreateRoomDataView(data.GetCreateRoomData());
            // Create mode clears the stored password and channel id. With id 0, UpdateCreateData
            // marks the first affordable stake row and stores its channel id.
            if (createOrSettingRoom == 0)
            {
                data.SetUsePwd(false);
                data.SetPwd(string.Empty);
                data.SetCreateChannelId(0);
            }
            // Recomputes which stakes the player can afford and copies the stored password state
            // into the last row. This does nothing unless ClearAndAdd has already built more than
            // two rows.
            data.GetCreateRoomData().UpdateCreateData();
            data.AcceptChangeOfCreateRoomData();
            acn.OnRefreshCreateRoomDataView(data.GetCreateRoomData());
            // The closure captures data, and the view gets each row's M_SwitchIndex (0 header, 1
            // stake, 2 password) through it.
            acn.OnResourceRoomDataViewHandler(delegate(int index)
                {
                    return data.GetResouceIndexOfCreateRoomData(index);
                }
                );
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MahjongRoomSetting View Missing!");

        }

    }
    protected override void OnUpdate() { }
    public override void Reset()
    {
        createOrSettingRoom = 0;
    }

    private string SetSprite(int type)
    {
        return type == 0 ? "Kaishefangjian" : "Fangjianshezhi";
    }

    /// <summary>
    /// Appends one keyed digit string to the password of the row at selectIndex.
    /// </summary>
    void FormatPWDNumber(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        int index = M_RoomSettingData.GetCreateRoomData().selectIndex;
        MahjongCreateRoomInfomation info = DataShortcut.M_MahjongRoomSettingData.GetCreateRoomData().GetDataValueAt(index);
        string pwd = info.M_Password;
        string str = (string)objs[0];
        // Caps the password at 6 characters: "12345" plus "6" gives "123456", and further digits
        // are ignored.
        pwd = pwd.Length >=6 ? pwd : pwd+str;
        M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).SetPassword(pwd);
        // Every handler in this class commits its row edits with AcceptChanges before returning.
        M_RoomSettingData.GetCreateRoomData().AcceptChanges();
    }
    void OnDeletePWDNumber(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;        
        int index = M_RoomSettingData.GetCreateRoomData().selectIndex;        
        MahjongCreateRoomInfomation info = DataShortcut.M_MahjongRoomSettingData.GetCreateRoomData().GetDataValueAt(index);
        string pwd = info.M_Password;
        // Drops the last character, and anything shorter than 2 becomes empty: "123" gives "12",
        // and "1" gives "".
        pwd = pwd.Length < 2 ? string.Empty : pwd.Substring(0, pwd.Length - 1);
        M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).SetPassword(pwd);        
        M_RoomSettingData.GetCreateRoomData().AcceptChanges();
    }
    void OnCreateRoomReq(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        MahjongRoomData M_roomdata = DataShortcut.M_MahjongRoomData;

        // Returns -1 when no stake row is marked; the settings branch then keeps the stored
        // channel id.
        int index = M_RoomSettingData.GetCreateRoomData().GetSelectScoreIndex();
        
        // Create mode enters a new room with the marked stake's channel id (0 if none is marked)
        // and the password held on the last row.
        if (createOrSettingRoom == 0)
        {
            SceneEnterParams vParams = new SceneEnterParams();
            vParams.CreateMahjongRoom(M_RoomSettingData.GetCreateRoomData().GetSelectChannelId(), M_RoomSettingData.GetCreateRoomInfoByIndex(M_RoomSettingData.GetCreateRoomData().count-1).M_Password);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateMahjong, vParams);
        }
        else
        {
            // Settings mode always reads the password from the last (password) row.
            string PWD = M_RoomSettingData.GetCreateRoomInfoByIndex(M_RoomSettingData.GetCreateRoomData().count-1).M_Password;
            int ChannelId = index < 0 ? M_RoomSettingData.M_Id : M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).M_Id;
            // If neither the channel nor the password differs from the stored values, the screen
            // just closes and no request is sent. For example, stored id 5 with "" and marked id 5
            // with "" closes.
            if(M_RoomSettingData.M_Id == ChannelId && PWD == M_RoomSettingData.M_Pwd)
            {
                acn.CloseView();
            }else{
                MahjongRoomMsg.OnRoomSetReq(M_roomdata.M_ServerId, M_roomdata.M_RoomId, M_roomdata.M_MyUid, ChannelId, PWD);
            }
            // Raised in both settings sub-branches, whether or not a request was sent.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_OKCLICK);
        }
    }
    void SetCreateRoomInfo(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        // objs[0] is the clicked data row index, and disabled rows are ignored.
        int index = (int)objs[0];
        if (M_RoomSettingData.GetCreateRoomInfoByIndex(index).m_IsUnselected)
        {
            return;
        }
        // Only the row marks change here. The stored channel id is left alone, and OnCreateRoomReq
        // reads the marked row instead.
        M_RoomSettingData.GetCreateRoomData().FormatScoreSpriteAlpha(index);
        M_RoomSettingData.GetCreateRoomData().AcceptChanges();
    }

    void WithoutPassword(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        int index = M_RoomSettingData.GetCreateRoomData().selectIndex;
        // Alphas (1, 0) make the row's M_UsePwd getter return false, and the password is cleared
        // with it.
        M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).SetPwdSpriteAlpha(1, 0);
        M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).SetPassword(string.Empty);
        M_RoomSettingData.GetCreateRoomData().AcceptChanges();
    }
    void UsePassword(params object[] objs)
    {
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        int index = M_RoomSettingData.GetCreateRoomData().selectIndex;
        // Alphas (0, 1) make M_UsePwd return true, and any typed password is kept.
        M_RoomSettingData.GetCreateRoomData().GetDataValueAt(index).SetPwdSpriteAlpha(0, 1);
        M_RoomSettingData.GetCreateRoomData().AcceptChanges();
    }
    void OnCreateRoomClick(params object[] objs)
    {
		Singleton<LogManager>.instance.DebugLogError("Create Room Click");
        MahjongRoomSettingData M_RoomSettingData = DataShortcut.M_MahjongRoomSettingData;
        // Rebinds the view and then re-evaluates affordability against the player's current coin
        // before committing.
        acn.OnRefreshCreateRoomDataView(M_RoomSettingData.GetCreateRoomData());
        M_RoomSettingData.GetCreateRoomData().UpdateCreateData();
        M_RoomSettingData.AcceptChangeOfCreateRoomData();
        
    }
    void OnCloseView(params object[] objs)
    {
        acn.CloseView();
    }

}

 /// <summary>
 /// Stores the room's current channel id, password and use-password flag next to the row
 /// collection. Settings mode compares these against the edited rows.
 /// </summary>
 public class MahjongRoomSettingData : BaseData
 {
     /// <summary>
     /// A value of 0 tells UpdateCreateData that no channel is chosen yet, so it picks the first
     /// affordable one.
     /// </summary>
     int m_Id;

     bool m_UsePwd;
     public bool M_UsePwd
     {
         get { return m_UsePwd; }
     }
     public void SetUsePwd(bool usePwd)
     {
         m_UsePwd = usePwd;
     }
     /// <summary>
     /// Starts empty, so an unchanged empty password compares equal in OnCreateRoomReq.
     /// </summary>
     string m_Pwd = string.Empty;
     public string M_Pwd
     {
         get { return m_Pwd; }
     }
     public void SetPwd(string pwd)
     {
         m_Pwd = pwd;
     }

     public int M_Id
     {
         get { return m_Id; }
     }
     public void SetCreateChannelId(int id)
     {
         m_Id = id;
     }

     /// <summary>
     /// One collection lives for the object's lifetime, and InitChnanelIndexDic rebuilds its
     /// contents in place.
     /// </summary>
     MahjongCreatRoomInfoCollection m_CreateRoomDataCollection = new MahjongCreatRoomInfoCollection() { };
     public MahjongCreatRoomInfoCollection GetCreateRoomData()
     {
         return m_CreateRoomDataCollection;
     }
     public MahjongCreateRoomInfomation GetCreateRoomInfoByIndex(int index)
     {
         return m_CreateRoomDataCollection.GetDataValueAt(index);
     }
     public void AcceptChangeOfCreateRoomData()
     {
         m_CreateRoomDataCollection.AcceptChanges();
     }
     public int GetResouceIndexOfCreateRoomData(int index)
     {
         // Throws ArgumentOutOfRangeException for an index outside the current rows.
         return m_CreateRoomDataCollection.GetDataValueAt(index).M_SwitchIndex;
     }
     public void Reset()
     {
 
     }

     /// <summary>
     /// The dictionary is cleared and its flag reset first. Otherwise ClearAndAdd would either skip
     /// the map or hit duplicate keys in Dictionary.Add.
     /// </summary>
     public void InitChnanelIndexDic()
     {
         m_CreateRoomDataCollection.ClearChannelIndexDic();
         
         m_CreateRoomDataCollection.ClearAndAdd();
     }
 }

 /// <summary>
 /// Row 0 is a header, rows 1 to count-2 are stake rows, one per open channel, and the last row
 /// holds the password settings. Most loops below skip the first and last rows for this reason.
 /// </summary>
 public class MahjongCreatRoomInfoCollection : DataCollection<MahjongCreateRoomInfomation>
 {
     /// <summary>
     /// Set after the first full build, so later ClearAndAdd calls do not add channel ids that are
     /// already in m_ChannelIndexDic.
     /// </summary>
     bool m_AddChnnaelIndexDicFinished = false;
     public int GetSelectIndexByChannelId(int channelId)
     {
         // Throws KeyNotFoundException for a channel that was not open when the map was built.
         return m_ChannelIndexDic[channelId];
     }
     public void ClearChannelIndexDic()
     {
         m_AddChnnaelIndexDicFinished = false;
         m_ChannelIndexDic.Clear();
     }

     List<MahjongCreateRoomInfomation> m_Infomations = new List<MahjongCreateRoomInfomation>();
     List<MahjongChannelInfo> m_ChannelInfos = new List<MahjongChannelInfo>();
     /// <summary>
     /// Maps channel id to row index, counting from 1 because row 0 is the header. For example,
     /// sorted channels A and B map to 1 and 2.
     /// </summary>
     Dictionary<int, int> m_ChannelIndexDic = new Dictionary<int, int>();

     public void UpdateCreateData()
     {
         MahjongRoomSettingData roomSettingData = DataShortcut.M_MahjongRoomSettingData;
         int myCoin = DataShortcut.GetMyDetail().M_RelaxationCoin;

         bool isSelected = false;
         // Needs the header row, at least one stake row and the password row. With two rows or
         // fewer, nothing changes.
         if (m_Infomations.Count > 2)
         {
             for (int i = 1; i < m_Infomations.Count - 1; i++)
             {
                 // A row is disabled when coin is below minCoin or above maxCoin, and maxCoin -1
                 // means no upper limit. With min 1000 and max -1, 500 coins disables the row and
                 // 5000 enables it.
                 if (myCoin < Singleton<MahjongChannelModle>.instance[m_Infomations[i].M_Id].minCoin || (myCoin > Singleton<MahjongChannelModle>.instance[m_Infomations[i].M_Id].maxCoin && Singleton<MahjongChannelModle>.instance[m_Infomations[i].M_Id].maxCoin !=-1))
                 {
                     m_Infomations[i].m_ScoreDibanColor = new Color(0.4f, 0.4f, 0.4f, 1);
                     m_Infomations[i].m_IsUnselected = true;
                     // Disabled rows lose any mark and are shown grey.
                     m_Infomations[i].m_ScoreSprite = 0;
                 }
                 else
                 {
                     // With no stored channel, the first enabled row is marked and its id stored.
                     if (roomSettingData.M_Id == 0 && isSelected == false)
                     {
                         m_Infomations[i].m_ScoreSprite = 1;
                         roomSettingData.SetCreateChannelId(m_Infomations[i].m_Id);
                         isSelected = true;
                     }
                     else
                     {
                         // Otherwise a row is marked exactly when its id equals the stored channel
                         // id.
                         m_Infomations[i].m_ScoreSprite = m_Infomations[i].M_Id != roomSettingData.M_Id ? 0 : 1;
                     }
                     if (roomSettingData.M_Id == roomSettingData.M_Id)
                     {
                         isSelected = true;
                     }
                     m_Infomations[i].m_ScoreDibanColor = new Color(1, 1, 1, 1);
                     m_Infomations[i].m_IsUnselected = false;
                 }
             }
             // The password row mirrors the stored flag and password: M_UsePwd true gives alphas
             // (0, 1).
             m_Infomations[m_Infomations.Count - 1].m_NoPwdSprite = roomSettingData.M_UsePwd ? 0 : 1;
             m_Infomations[m_Infomations.Count - 1].m_PwdSprite = roomSettingData.M_UsePwd ? 1 : 0;
             m_Infomations[m_Infomations.Count - 1].m_Password = roomSettingData.M_Pwd;

         }


     }

     public string M_Pwd
     {
         get
         {
             return m_Pwd;
         }
     }
     public bool M_UsePwd
     {
         get
         {
             return m_UsePwd;
         }
     }
     /// <summary>
     /// The row that the password handlers edit. ClearAndAdd sets it to the first enabled stake
     /// row, or to 0 when every stake row is disabled.
     /// </summary>
     int m_SecletIndex;
     public override int selectIndex
     {
         get
         {
             
             return m_SecletIndex;
         }
         set
         {

             m_SecletIndex = value;
         }
     }
     /// <summary>
     /// True during a ClearAndAdd pass until the first enabled stake row claims selectIndex.
     /// </summary>
     bool isSelectDone = false;
     bool m_UsePwd = false;
     string m_Pwd;
     public void ClearAndAdd()
     {
         m_Infomations.Clear();
         m_ChannelInfos.Clear();
         isSelectDone = true;
         // Header row: switch index 0, marked, channel id 0. GetSelectScoreIndex and
         // GetSelectChannelId skip it by its position.
         m_Infomations.Add(new MahjongCreateRoomInfomation(0, string.Empty, string.Empty, 0, true, 1, false, new Color(1, 1, 1, 1), 0));
         selectIndex = 0;
         foreach (int key in Singleton<MahjongChannelModle>.instance.keys)
         {
             // Only channels whose isOpen equals 1 get a row.
             if (Singleton<MahjongChannelModle>.instance[key].isOpen == 1)
             {
                 MahjongChannelInfo mci = new MahjongChannelInfo();
                 mci.channelId = Singleton<MahjongChannelModle>.instance[key].channelId;
                 mci.score = Singleton<MahjongChannelModle>.instance[key].score;
                 mci.minCoin = Singleton<MahjongChannelModle>.instance[key].minCoin;
                 mci.maxCoin = Singleton<MahjongChannelModle>.instance[key].maxCoin;
                 m_ChannelInfos.Add(mci);
             }

         }
         // Sorts by stake, then by minimum coin: score 10 with min 500 comes before score 10 with
         // min 1000, which comes before score 20.
         var query = m_ChannelInfos.OrderBy(info => info.score).ThenBy(info => info.minCoin);
         int index = 0;
         foreach (var info in query)
         {
             MahjongLobbyData M_LobbyData = DataShortcut.M_MahjongLobbyData;
             // The label is the stake followed by the formatted coin limits in parentheses.
             string expr = info.score + "(" + MahjongChannelInfomation.ForMatLimitStr(info.minCoin, info.maxCoin) + ")";
             Color c;
             bool isUnSelcted;
             if (DataShortcut.GetMyDetail().M_RelaxationCoin < info.minCoin || (DataShortcut.GetMyDetail().M_RelaxationCoin > info.maxCoin && info.maxCoin != -1))
             {
                 c = new Color(0.4f, 0.4f, 0.4f, 1);
                 isUnSelcted = true;
             }
             else
             {
                 c = new Color(1, 1, 1, 1);
                 isUnSelcted = false;
             }
             // Stake row: switch index 1, unmarked, with the grey or white colour chosen above.
             m_Infomations.Add(new MahjongCreateRoomInfomation(1, expr, string.Empty, info.score, true, 0, isUnSelcted, c, info.channelId));

             if (!m_AddChnnaelIndexDicFinished)
             {
                 // ++index follows the row position because rows are added in the same sorted
                 // order after the header.
                 m_ChannelIndexDic.Add(info.channelId, ++index);
             }


             // The first enabled row becomes the selection and replaces the stored channel id in
             // the settings data.
             if (isSelectDone && !isUnSelcted)
             {
                 selectIndex = m_Infomations.Count - 1;
                 DataShortcut.M_MahjongRoomSettingData.SetCreateChannelId(info.channelId);
                 isSelectDone = false;
             }
         }
         // If no stake row is enabled, selectIndex stays 0 and the header is marked, which the
         // selection getters ignore.
         m_Infomations[selectIndex].m_ScoreSprite = 1;

         // Password row: usePwd false, so the no-password alpha is 1 and the password alpha is 0.
         m_Infomations.Add(new MahjongCreateRoomInfomation(2, string.Empty, string.Empty, 0, false, 1, false, new Color(1, 1, 1, 1), 0));
         m_AddChnnaelIndexDicFinished = true;
     }

     public override int count
     {
         get { return m_Infomations.Count; }
     }

     public void AddInfomation(MahjongCreateRoomInfomation infomation)
     {
         m_Infomations.Add(infomation);
     }

     public override MahjongCreateRoomInfomation GetDataValueAt(int index)
     {
         return m_Infomations[index];
     }

     /// <summary>
     /// Radio-style marking: with rows 1–3 enabled and index 2 chosen, the marks become 0, 1, 0. A
     /// disabled index leaves all marks unchanged.
     /// </summary>
     public void FormatScoreSpriteAlpha(int index)
     {
         if (m_Infomations[index].m_IsUnselected)
         {
             return;
         }
         for (int i = 1; i < m_Infomations.Count - 1; i++)
         {
             if (!m_Infomations[i].m_IsUnselected)
             {
                 m_Infomations[i].m_ScoreSprite = i == index ? 1 : 0;
             }
             else
             {
                 m_Infomations[i].m_ScoreSprite = 0;
             }
         }
     }

     public int GetSelectScoreIndex()
     {
         // Returns the first marked row other than the header and the password row, so only one
         // stake mark is expected.
         for (int i = 0; i < m_Infomations.Count - 1; i++)
         {
             if (m_Infomations[i].m_ScoreSprite == 1 && i != 0)
             {
                 return i;
             }
         }
         return -1;
     }
     public int GetSelectChannelId()
     {
         // Same scan as GetSelectScoreIndex, but it returns the row's channel id, or 0 when
         // nothing is marked.
         for (int i = 0; i < m_Infomations.Count - 1; i++)
         {
             if (m_Infomations[i].m_ScoreSprite == 1 && i != 0)
             {
                 return m_Infomations[i].m_Id;
             }
         }
         return 0;
     }
 }

 /// <summary>
 /// Describes one row of the room screen. The float fields act as 0/1 alpha flags for sprites.
 /// </summary>
 public class MahjongCreateRoomInfomation
 {
     public int m_Id;
     /// <summary>
     /// 0 header, 1 stake, 2 password, which are the values passed in by ClearAndAdd.
     /// </summary>
     public int m_SwitchIndex;
     public string m_ScoreAndCoinLimit;
     public string m_Password;
     public int m_Score;
     public float m_NoPwdSprite;
     public float m_PwdSprite;
     public float m_ScoreSprite;
     public bool m_IsUnselected;
     public Color m_ScoreDibanColor;
     public bool m_UsePwd;
     public MahjongCreateRoomInfomation() { } 
     /// <summary>
     /// alpha3 becomes the stake mark, and usePwd sets the two password alphas to opposite values.
     /// </summary>
     public MahjongCreateRoomInfomation(int index, string scoreAndCoinLimit, string password, int score, bool usePwd, float alpha3, bool isUnSelected, Color c,int id)
     {
         m_SwitchIndex = index;
         m_ScoreAndCoinLimit = scoreAndCoinLimit;
         m_Password = password;
         m_Score = score;
         m_UsePwd = usePwd;
         m_NoPwdSprite = usePwd ? 0 : 1;
         m_PwdSprite = usePwd ? 1 : 0;
         m_ScoreSprite = alpha3;
         m_IsUnselected = isUnSelected;
         m_ScoreDibanColor = c;
         m_Id = id;
     }
     public bool M_UsePwd
     {
         // Recomputes m_UsePwd from M_PwdSprite == 1 and writes it back to the field, so
         // SetPwdSpriteAlpha effectively controls this flag.
         get { return m_UsePwd = M_PwdSprite == 1 ? true : false; }
     }
     public int M_Id
     {
         get { return m_Id; }
     }
     public Color M_ScoreDibanColor
     {
         get { return m_ScoreDibanColor; }
     }
     public bool M_IsUnselected
     {
         get { return m_IsUnselected; }
     }
     public float M_ScoreSprite
     {
         get { return m_ScoreSprite; }
     }
    
     public float M_NoPwdSprite
     {
         get { return m_NoPwdSprite; }
     }
     public float M_PwdSprite
     {
         get { return m_PwdSprite; }
     }
     public int M_SwitchIndex
     {
         get { return m_SwitchIndex; }
     }
     public int M_Score
     {
         get { return m_Score; }
     }
     public string M_ScoreAndCoinLimit
     {
         get { return m_ScoreAndCoinLimit; }
     }
     public string M_Password
     {
         get { return m_Password; }
     }
     public void SetPassword(string pwd)
     {
         m_Password = pwd;
     }
     /// <summary>
     /// alpha1 drives the no-password sprite and alpha2 the password sprite. Callers pass (1, 0) or
     /// (0, 1).
     /// </summary>
     public void SetPwdSpriteAlpha(float alpha1, float alpha2)
     {
         m_NoPwdSprite = alpha1;
         m_PwdSprite = alpha2;
     }

    
    
 }

 /// <summary>
 /// View of the room screen. It turns row clicks and number-pad keys into GameEvents for
 /// MahjongRoomSettingControl.
 /// </summary>
 public class MahjongRoomSettingView : BaseView
 {
     [SerializeField]
     private UIBaseDataView m_CreateRoomDataView;
     [SerializeField]
     private UISprite m_title;
     [SerializeField]
     private PopupClose m_Close;
     
     
     Vector3 m_CreateRoomPos = new Vector3(0, 27, -100);
     #region MonoBehaviours

     void Awake()
     {
         // Sends itself with the open event, as the lobby view does.
         m_CreateRoomDataView.ItemClicked += new Action<int, int, string>(OnCreateRoomItemClick);
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
             TriggerEvent(GameEvent.MAHJONGROOMSETTING_VIEW_OPEN,this);
     }

     void OnDestroy()
     {
         m_CreateRoomDataView.ItemClicked -= new Action<int, int, string>(OnCreateRoomItemClick);
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
             TriggerEvent(GameEvent.MAHJONGROOMSETTING_VIEW_CLOSE);
     }

    #endregion

     #region CallBack

     void OnCreateRoomItemClick(int cellIndex,int dataIndex,string msg)
     {
         if (msg == "UsePassword")
         {
             Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                 .TriggerEvent(GameEvent.MAHJONGROOMSETTING_USE_PASSWORD);
             // Opens the number pad at m_CreateRoomPos, and its digit and delete keys feed back
             // into the password events.
             SingletonBehaviour<GameMainControl>.instance.GetNumberInputDlg().PopNumberInputDlg(m_CreateRoomPos,
                 "Notice", 
                 new NumberInputControl.BtnOkClick(OnBtnOkClick),
                 new NumberInputControl.BtnDeleteClick(OnBtnDeleteClick),
                 new NumberInputControl.BtnNumberClick(OnBtnNumberClick));
         }
         else if (msg == "ScoreSelected")
         {
             // dataIndex is the row index that SetCreateRoomInfo expects.
             Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                 GameEvent.MAHJONGROOMSETTING_SET_CREATEROOM_INFO, dataIndex);
             Singleton<LogManager>.instance.DebugLogError("cell = "+cellIndex+"  data = " +dataIndex+" drl"+m_CreateRoomDataView.SelectIndex);
         }
         else if (msg == "WithoutPassword")
         {
             // The number input OK event is raised first, then the password is cleared.
             Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                 GameEvent.NUMBERINPUT_VIEW_OKCLICK);
             Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                 GameEvent.MAHJONGROOMSETTING_WITHOUT_PASSWORD);
             
         }
        
     }
     /// <summary>
     /// Requires m_CreateRoomDataView to be a UIExtendDataView, or the as-cast gives null and the
     /// assignment throws.
     /// </summary>
     public void OnResourceRoomDataViewHandler(System.Func<int, int> hander)
     {
         (m_CreateRoomDataView as UIExtendDataView).OnResourceHandler = hander;
     }
     void OnBtnNumberClick(string str)
     {
         // Each key's string goes to FormatPWDNumber, which enforces the 6-character cap.
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
             .TriggerEvent(GameEvent.MAHJONGROOMSETTING_FORMAT_PWD_NUMBER, str);
     }

     void OnBtnOkClick()
     {



     }

     void OnBtnDeleteClick()
     {
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
             .TriggerEvent(GameEvent.MAHJONGROOMSETTING_DELETE_PWD_NUMBER);
     }

     public void OnRefreshCreateRoomDataView(MahjongCreatRoomInfoCollection roomDataView)
     {
         m_CreateRoomDataView.DataCollection = roomDataView;
     }
     void OnCreateRoomObjOkClick()
     {
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
             .TriggerEvent(GameEvent.MAHJONGROOMSETTING_CREATEROOM_REQ);
     }
     #endregion

     #region public
     public void SetTitle(string sprite)
     {
         m_title.spriteName = sprite;
     }

     public void CloseView()
     {
         m_Close.Close();
     }

     #endregion
 }

/// <summary>
/// Controller for the coin exchange screen. A cell click opens a confirmation notice, and
/// confirming checks the balance and sends the exchange request.
/// </summary>
public class Mahjong_biduihuanControl : BaseViewControl<Mahjong_biduihuanView>
{
    protected override void OnInit() { }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MAHJONG_BIDUIHUAN_VIEW_CLICK_CELL, new EventHandler(this.onCellClick));
    }
    protected override void OnCreateView(params object[] objs) { }
    protected override void OnInitView(params object[] objs) 
    {
        if (acn != null)
        {
            Mahjong_biduihuanData data = DataShortcut.M_Mahjong_biduihuanData;
            acn.attacheDataCollection( data.getShowList());

            data.initList();
            

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Mahjong_biduihuan View Missing!");

        }
    }
    public void onCellClick(params object[] objs)
    {
        // objs[0] is the clicked row. It is kept in M_select because onCostExchange runs later
        // with no arguments.
        int selectIndex = (int)objs[0];
        DataShortcut.M_Mahjong_biduihuanData.M_select = selectIndex;
        CoinExChangeCell data = DataShortcut.M_Mahjong_biduihuanData.getShowList().GetDataValueAt(selectIndex);
     
        // Total coins equal base plus extra: 1000 + 200 gives 1200.
        uint n =data.m_config.getTotalCoin();
        string msg = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MJ_DEFEAT_RECHARGE],
                                  data.m_config.costCash,
                                  CommonUtil.ForMatCoinNumber((int) n));
        // onCostExchange is registered as the notice's confirm callback.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().
            PopUpRelaxationCoinNoticeDlg(string.Empty, msg, onCostExchange, null, false, string.Empty, string.Empty, null, null);
       
        
    }
    
    public void onCostExchange()
    {
        int miliandou = DataShortcut.M_UserData.M_MyDetail.M_DiamondCash;
        int selectIndex = DataShortcut.M_Mahjong_biduihuanData.M_select;
        CoinExChangeCell data = DataShortcut.M_Mahjong_biduihuanData.getShowList().GetDataValueAt(selectIndex);
        if (data != null)
        {
            // An exact balance is enough: cost 60 with balance 60 sends, while balance 50 shows
            // the prompt.
            if (data.m_config.costCash <= miliandou)
            {
                sendMsgExchange(data.m_config.id);
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250f);//米粒豆不足

            }
        }        
    }

    public void sendMsgExchange(byte id)
    {
        // Only the config row's byte id goes in the payload.
        Singleton<ClientSocket>.instance.SendMessage(25000, (short)SC.C2S_MJ.QA_EXCCHANGE , new object[] { id });
    }
    protected override void OnUpdate() { }
    public override void Reset() { }
 }
public class MahjongExChangeCfgInfo
{
    public byte id;
    public UInt32 costCash;
    public UInt32 getCoin;
    public UInt32 extCoin;
    public string diban;
    public string icon; 
    /// <summary>
    /// Unsigned addition; in an unchecked context, a sum above UInt32.MaxValue wraps around.
    /// </summary>
    public UInt32 getTotalCoin()
    {
        return getCoin + extCoin;
    }
}

public class MahjongExChangeMode : CollectionSingleton<MahjongExChangeMode, MahjongExChangeCfgInfo, short>
{
    protected override int indexerFieldID
    {
        get
        {
            return 2;
        }
    }
}
 /// <summary>
 /// Wraps one exchange config for cell binding. Every getter reads m_config, so it must be set
 /// before the cell is shown.
 /// </summary>
 public class CoinExChangeCell
 {
     public MahjongExChangeCfgInfo m_config;

     public string M_getDiBan
     {
         get { return m_config.diban; }
     }
     public string M_getIcon
     {
         get { return m_config.icon; }
     }
     
     public string M_getCostMash
     {
         get { return m_config.costCash.ToString(); }
     }

     public bool M_isShow
     {
         // The extra-coin part is shown only when extCoin is not zero.
         get { return m_config.extCoin != 0; }
     }
     public string M_getGetExtCoin
     {
         get { return CommonUtil.ForMatCoinNumber((int)m_config.extCoin); }
     }
     public string M_getGetCoin
     {
         get { return CommonUtil.ForMatCoinNumber((int)m_config.getCoin); }
     }
 }

 public class CoinChangeCollection : DataCollectionL<CoinExChangeCell>
 {
     
 }
