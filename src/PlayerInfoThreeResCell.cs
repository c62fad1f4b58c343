/*
 * Shows one string from the grid's content in a label; on OnSelectContent it raises
 * PLAYERINFO_ONCLICK_SELECTCONTENT with that string.
 */
using UnityEngine;

public class PlayerInfoThreeResCell : ResourceCell
{
    /// 内容
    [SerializeField]
    private UILabel m_text;

	private string m_content = null;
    public override void RefreshValue()
    {
        string str = (string)( _ResourceGridReadReceiver.content );
        RefreshWidgetsByItemID( str );
    }

    protected void RefreshWidgetsByItemID( string content )
    {
        // The label is rewritten only when the content changes.
        if (m_content != content)
        {
            m_text.text = content;
            m_content = content;
        }
    }

    /// 选择城市/星座列表内容
    void OnSelectContent()
    {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_SELECTCONTENT, m_content );
    }
}
