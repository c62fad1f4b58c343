/*
 * Mahjong shop screen. It registers itself on the event bus in Awake and forwards grid and tab
 * clicks as events, leaving every decision to the controller. It shows one preview at a time: the
 * hand model, the cycling font samples, the card back or the table. The controller calls in to
 * fill the grid, set money labels, refresh the font and best-hand cells and swap materials.
 * Materials load through the shared asset manager by name, and a repeat request for the current
 * name skips the load.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MahJongShopView: BaseView {

    [SerializeField]
    private UIResourceGrid m_Grid;
    [SerializeField]
    private List<GameObject> m_CheckBoxBtn;
    [SerializeField]
    private GameObject[] m_NoSelectItems;
    [SerializeField]
    private GameObject[] m_SelectItems;
    [SerializeField]
    private GridIntContents m_GridInContent;
    [SerializeField]
    private RenderShow m_HandRenderShow;
    [SerializeField]
    private RoleShowRule m_RoleShow;
    [SerializeField]
    private PopupClose m_PopClose;
    [SerializeField]
    private UILabel m_RCash;
    [SerializeField]
    private UILabel m_MCash;
    [SerializeField]
    private UILabel m_TicketTen;
    [SerializeField]
    private UILabel m_TicketThousand;
    [SerializeField]
    private GameObject m_NoShopItem;
    [SerializeField]
    private Popup[] m_PicturePopGroup;
    [SerializeField]
    private GameObject m_HandObj;
    [SerializeField]
    private GameObject m_BestObj;
    [SerializeField]
    private GameObject m_CardObj;
    [SerializeField]
    private GameObject m_FontObj;
    [SerializeField]
    private GameObject m_TableObj;
    [SerializeField]
    private GameObject m_TableBg;
    [SerializeField]
    private GameObject m_CardBg;
    [SerializeField]
    private GameObject m_TableMat;
    /// <summary>
    /// Filled in Start with every Animation under m_FontObj, including inactive children. The font
    /// cycle and the PlayFontAnim, StopFontAnim and SetFontObjActive methods index into it.
    /// </summary>
    private Animation[] fontAnims;
    [SerializeField]
    private FriendsBlogDressUpCell m_FontCell;

    [SerializeField]
    private MeshRenderer[] m_TableMeshs;
    [SerializeField]
    private MeshRenderer m_CardMesh;
    [SerializeField]
    private FriendsBlogDressUpCell m_BestCell;
    private RoleGroup m_RoleGroup;
    private bool m_ShowPlayer;
    [SerializeField]
    private UILabel m_BestName;
    private int m_PlayMotionItemCode;
    private float m_WaittingMotionTime;
    private MJHand m_MJHand;
    /// <summary>
    /// Name of the last requested material. LoadDesk uses it to skip an identical request, and
    /// UnLoadMaterial uses it to release the previous one.
    /// </summary>
    private string m_matName;
    /// <summary>
    /// Set by SetType before each LoadDesk. LoadFinish reads it to choose the meshes that receive
    /// the loaded material.
    /// </summary>
    private MahJongShopType m_Type;


    #region Load MahJongShopView
    private void Awake(){
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSHOP_VIEW_OPEN, new object[] { this });
        // This subscription is removed again in OnDestroy.
        m_Grid.ItemSelected += OnCellClick;
    }

    private void Start() {
        //初始化界面按钮信息
        for (int i = 0; i < m_CheckBoxBtn.Count; i++) {
            // Every tab button's click goes to TypeBtnClick, and the button's position in
            // m_CheckBoxBtn is its tab index.
            UIEventListener.Get(m_CheckBoxBtn[i]).onClick = TypeBtnClick;
            m_CheckBoxBtn[i].SetActive(true);
        }
        fontAnims = m_FontObj.GetComponentsInChildren<Animation>(true);
    }

    private void OnDestroy(){
        m_Grid.ItemSelected -= OnCellClick;
        StopAllCoroutines();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSHOP_VIEW_CLOSE, new object[] {  });
    }

    #endregion

    #region Refresh Grid
    protected void OnCellClick(object content, Transform trans) {
        // The name of the clicked cell child decides which event fires, and clicks on other
        // children are ignored. content is the cell's item code, unboxed to int.
        if (trans.name.Equals("ButtonCell")){
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, new object[] { (int)content });
        }else if(trans.name.Equals("ButtonBuy")){
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, new object[] { (int)content });
        }else if(trans.name.Equals("ButtonUse")){
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSHOP_USE_CLICK, new object[] { (int)content });
        }
    }

    public void InitMoney(long relexation, int diamond, int ticketTen, int ticketThousand){
        m_RCash.text = relexation.ToString();
        m_MCash.text = diamond.ToString();
        m_TicketTen.text = "x" + ticketTen.ToString();
        m_TicketThousand.text = "x" + ticketThousand.ToString();
    }

    public void RefreshRelaxation(int nums){
        m_RCash.text = nums.ToString();
    }

    public void TypeBtnClick(GameObject btn){
        // If btn is not in the list, index is -1: every tab shows as unselected and the event
        // carries 0. m_SelectItems and m_NoSelectItems need at least as many entries as
        // m_CheckBoxBtn.
        int index = m_CheckBoxBtn.IndexOf(btn);
        for (int i = 0; i < m_CheckBoxBtn.Count; i++) {
            m_SelectItems[i].SetActive(i==index);
            m_NoSelectItems[i].SetActive(!(i==index));
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGSHOP_TYPEBTN_CLICK, new object[] { index + 1 });
    }

    public void RefreshItems(List<int> items){
        // The grid is reset before its contents are replaced, and refreshCount is set to the new
        // count. An empty list shows m_NoShopItem.
        m_GridInContent.resourceGrid.Reset();
        m_GridInContent.intContents = items;
        m_GridInContent.resourceGrid.refreshCount = items.Count;
        m_NoShopItem.SetActive(items.Count == 0);
    }

    public void RefreshCell(){
        m_Grid.RefreshCells();
    }
    #endregion

    public void CloseView(){
        m_PopClose.Close();
    }
  
    public void CreateMJHand(MJHandAvatarInfo mjInfo){
        // The previous hand is deleted before a new one is created, so calling this again leaves
        // only one preview hand.
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(m_MJHand);
        m_MJHand = SingletonBehaviour<RoleFactory>.instance.CreateMJHand(mjInfo, null);
        m_MJHand.PlayMotionByParts();
        RoleShowHelper.Link(m_MJHand, m_HandRenderShow);
    }

    public void UpdateAvatar(){
        m_MJHand.RefreshAvatar();
    }

    public void DeleteHand(){
        SingletonBehaviour<RoleFactory>.instance.DeleteMJHand(m_MJHand);
        m_MJHand = null;
        m_HandRenderShow.avatar = null;
    }

    public void ShowPreView(MahJongShopType type){
        // The hand object covers all three hand-part types. m_BestObj is not handled here but in
        // RefreshBest and CloseBestTips.
        m_HandObj.SetActive(type == MahJongShopType.Hand||type == MahJongShopType.Finger||type == MahJongShopType.Shouwan);
        m_FontObj.SetActive(type == MahJongShopType.Font);
        m_CardObj.SetActive(type == MahJongShopType.CardBack);
        m_TableObj.SetActive(type == MahJongShopType.Table);
    }

    public void RefreshFont(int itemCode){
        m_FontCell.UpdateDress(itemCode, "majiang_zi_" + itemCode, MahjongConfig.MAHJONG_FONT_ATLAS, false);
    }

    public void RefreshBest(int itemCode,string name){
        m_BestName.text = name;
        m_BestCell.UpdateDress(itemCode, "majiang_zuijia_" + itemCode, MahjongConfig.MAHJONG_FONT_ATLAS, true);
        SetGameObjectActive(m_BestObj,true,string.Empty);
    }

    #region Font anim
    public void PlayFontAnim(int index){
        fontAnims[index].Play();
    }

    public void StopFontAnim(int index) {
        fontAnims[index].Stop();
    }

    public void SetFontObjActive(int index,bool active){
        fontAnims[index].gameObject.SetActive(active);
    }

    public void OpenCoroutine(){
        // Stopping by name first means only one cycle runs. The string form must match the
        // name-based StartCoroutine for the stop to apply.
        StopCoroutine("IPlayFontMotion");
        SetAllObjDisable();
        StartCoroutine("IPlayFontMotion");
    }

    public void SetAllObjDisable(){
        for (int i = 0; i < fontAnims.Length; i++) {
            SetFontObjActive(i,false);
        }
    }

    private IEnumerator IPlayFontMotion(){
        // Loops until stopped. Each font animation shows and plays for 1.27 seconds while the
        // previous one is hidden. After the last one it hides that animation and starts over from
        // the first.
        while(true){
            for(int i=0;i< fontAnims.Length;i++){
                if (i != 0) {
                    SetFontObjActive(i - 1,false);
                }
                SetFontObjActive(i,true);
                PlayFontAnim(i);
                yield return new WaitForSeconds(1.27f);
            }

            SetFontObjActive(fontAnims.Length - 1, false);
        }
    }
    #endregion

    public void SetType(MahJongShopType type){
        m_Type = type;
    }

    #region Load Desk
    public void LoadDesk(string matName,Action act){

        // For the material already requested, act runs at once without loading. act may be null.
        if (m_matName == matName){
            if(act != null) act();
            return;
        }
        // The previous material is released by its stored name before the name is replaced.
        UnLoadMaterial();
        m_matName = matName;
        Singleton<AssetManager<Material>>.instance.folder = "Data/Mahjong/MJMat";
        // act travels as the load's extra argument, and LoadFinish receives it as objs[0].
        Singleton<AssetManager<Material>>.instance.LoadAsset(this, matName, LoadFinish, new object[] {act});
    }

    private void LoadFinish(Material material, params object[] objs){
        // A missing material is only logged. act still runs, so the caller's background is shown
        // again either way.
        if (material != null){
            switch (m_Type) {
                case MahJongShopType.Table:
                    for (int i = 0; i < m_TableMeshs.Length; i++) {
                        m_TableMeshs[i].material = material;
                    }
                    break;
                case MahJongShopType.CardBack:
                    m_CardMesh.material = material;
                    break;
            }
        }else{
            Singleton<LogManager>.instance.DebugLogError(m_matName + " is not exist in out resource");
        }
        Action act = (Action)objs[0];
        if (act != null) act();
    }

    private void UnLoadMaterial(){
        Singleton<AssetManager<Material>>.instance.Unload(m_matName,LoadFinish);
    }
    #endregion

    #region Show Obj
    public void SetCardObjActive(bool active){
        m_CardBg.SetActive(active);
    }

    public void SetTableObjActive(bool active){
        m_TableBg.SetActive(active);
    }
    #endregion

    private void CloseBestTips(){
        SetGameObjectActive(m_BestObj,false,string.Empty);
    }
}
