/*
 * Shows the gaming info panel. It announces itself with the open event on Awake and the close
 * event on destroy, lists the collection handed over by the control, and prints the total score.
 */
using UnityEngine;

public class MahjongRoomGamingInfoView : BaseView 
{

    [SerializeField] private UILabel m_Score;
    [SerializeField] private UIExtendDataView m_DataView;
    #region 生命周期方法

    public MahjongRoomGamingInfoView()
    {
    }

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOMGAMINGINFO_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOMGAMINGINFO_VIEW_CLOSE);
    }

    #endregion
    public void InitDataView(IDataCollection data)
    {
        m_DataView.DataCollection = data;
    }

    public void RefreshTotalScore(int score)
    {
        // Positive totals get a plus sign and a green colour tag; zero and negative totals use red
        // with no sign added.
        if (score > 0)
        {
            m_Score.text = "[00ff00]+" + score + "[-]";
        }
        else
        {
            m_Score.text = "[ff0000]" + score.ToString() + "[-]";
        }
    }
}
