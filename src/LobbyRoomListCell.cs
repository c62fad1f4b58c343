/*
 * Holds Unity-serialized references to one lobby room row's backgrounds, labels and sprites,
 * assigned in the Inspector. RefreshValue only calls the ResourceCell version, so this class
 * itself writes none of these fields.
 */
using UnityEngine;

public class LobbyRoomListCell : ResourceCell {
    [SerializeField]
    private GameObject m_PuTongBG;
    [SerializeField]
    private GameObject m_VIPBG;
    [SerializeField]
    private GameObject m_MarryBG;
    [SerializeField]
    private GameObject m_HeartBG;
    [SerializeField]
    private UILabel m_IndexLabel;
    [SerializeField]
    private UILabel m_PlayerCnt;
    [SerializeField]
    private UISprite m_ModeSprite;
    [SerializeField]
    private UISprite m_Lock;
    [SerializeField]
    private UISprite m_VIPSprite;
    [SerializeField]
    private UISprite m_MemberSprite;
    [SerializeField]
    private UILabel m_RoomName;
    [SerializeField]
    private UILabel m_StatusLbel;

    public LobbyRoomListCell()
    {}

    public override void RefreshValue()
    {
        base.RefreshValue();
    }
}
