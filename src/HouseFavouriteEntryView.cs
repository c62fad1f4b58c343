/*
 * Weekly entry screen with a Host panel and a Forbes panel, each showing a photo, a frame, a
 * nickname and the player's own-rank text. It announces itself to its controller with the OPEN
 * event on Awake and the CLOSE event on destroy. It starts with both panels and m_WaitOpen hidden,
 * and shows a panel only when the controller calls that panel's Refresh method. Entry clicks open
 * the full rank screen for one list type, and the end of each panel's animation reports that type
 * back so the controller can fill the panel.
 */
using UnityEngine;

public class HouseFavouriteEntryView : StateRankBaseView
{
    [SerializeField]
    GameObject m_Host;
    [SerializeField]
    UIPhoto m_HostPhoto;
    [SerializeField]
    UISprite m_HostFrame;
    [SerializeField]
    UILabel m_HostNickname;
    [SerializeField]
    UILabel m_HostMyRank;

    [SerializeField]
    GameObject m_Forbes;
    [SerializeField]
    UIPhoto m_ForbesPhoto;
    [SerializeField]
    UISprite m_ForbesFrame;
    [SerializeField]
    UILabel m_ForbesNickname;
    [SerializeField]
    UILabel m_ForbesMyRank;

    [SerializeField]
    GameObject m_WaitOpen;

    void Awake()
    {
        // Passes this with the event so the handler receives the view. The panels are hidden right
        // afterwards, so nothing shows before data arrives.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITEENTRY_VIEW_OPEN, this);

        m_Host.SetActive(false);
        m_Forbes.SetActive(false);
        m_WaitOpen.SetActive(false);
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITEENTRY_VIEW_CLOSE);
    }

    void OnEntryHost()
    {
        // HouseFavouriteRankControl.OnCreateView reads this list type as objs[0] to pick which
        // list to show.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_CREATE, StateRankData.RankListType.Host);
    }

    void OnEntryForbes()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_CREATE, StateRankData.RankListType.Forbes);
    }

    void ReturnToLastScene()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Week;
    }

    public override void InitDataView(bool needTouchItem = true)
    {
    }

    public override void RemoveDataViewDel(bool haveTouchItem = true)
    {
    }

    public void RefreshHost(string photo, string photoFrame, string nickName, string myRank)
    {
        m_Host.SetActive(true);
        m_HostPhoto.textureName = photo;
        m_HostFrame.spriteName = photoFrame;
        m_HostNickname.text = nickName;
        m_HostMyRank.text = myRank;

        // m_WaitOpen is shown as soon as either panel receives data.
        m_WaitOpen.SetActive(true);
    }

    public void RefreshForbes(string photo, string photoFrame, string nickName, string myRank)
    {
        m_Forbes.SetActive(true);
        m_ForbesPhoto.textureName = photo;
        m_ForbesFrame.spriteName = photoFrame;
        m_ForbesNickname.text = nickName;
        m_ForbesMyRank.text = myRank;

        m_WaitOpen.SetActive(true);
    }

    void OnFinishHostAnim()
    {
        // HouseFavouriteEntryControl.OnRefreshRank handles this event and fills the Host panel.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_FINISH_ANIM, StateRankData.RankListType.Host);
    }

    void OnFinishForbesAnim()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_FINISH_ANIM, StateRankData.RankListType.Forbes);
    }
}
