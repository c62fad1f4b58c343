/*
 * Welfare popup that reports its opening and closing on the event bus, passing itself on open.
 * SetView fills the text and chooses the active or grey get button. Clicking get only raises
 * MAHJONGWELFARE_GET_REQ for the controller.
 */
using UnityEngine;

public class MahjongWelfareView : BaseView {

    [SerializeField]
    private UILabel m_Desc;
    [SerializeField]
    private UILabel m_Nums;
    [SerializeField]
    private PopupClose m_PoupClose;
    [SerializeField]
    private GameObject m_BtnGet;
    [SerializeField]
    private GameObject m_BtnGetGrey;


    private void Awake() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGWELFARE_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGWELFARE_VIEW_CLOSE, new object[] { });
    }

    /// <summary>
    /// active picks exactly one of the two get buttons, the live one or its grey copy.
    /// </summary>
    public void SetView(string desc,string nums,bool active){
        m_Desc.text = desc;
        m_Nums.text = nums;
        m_BtnGet.SetActive(active);
        m_BtnGetGrey.SetActive(!active);
    }


    // 前往福利
    private void OnGetWelfareClick(){
       Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGWELFARE_GET_REQ, new object[] { });
    }

    public void CloseView(){
        m_PoupClose.Close();
    }
}
