/*
 * Keeps every opened PropertyView in m_Views and keeps their labels current. On the open event,
 * OnInitView adds the view held in acn and fills it from the player's detail. Each
 * USER_PROPERTY_CHANGE event then refreshes all registered views, and Reset takes acn back out of
 * the list.
 */
using System.Collections.Generic;
public class PropertyControl : BaseViewControl<PropertyView>
{
    List<PropertyView> m_Views = new List<PropertyView>();
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.PROPERTY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.PROPERTY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.PROPERTY_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            m_Views.Add(acn);
            acn.RefreshProperty(userProperty.GCash, DataShortcut.GetMyDetail().M_GoldCash);
            acn.RefreshProperty(userProperty.MCash, DataShortcut.GetMyDetail().M_DiamondCash);
            acn.RefreshProperty(userProperty.Level, DataShortcut.GetMyDetail().M_Level);
            acn.RefreshProperty(userProperty.RelaxationCoin, DataShortcut.GetMyDetail().M_RelaxationCoin);
        }
        else
            Singleton<LogManager>.instance.DebugLogError("Property View Missing!");
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        // Removes only acn, so any other registered views keep receiving updates.
        m_Views.Remove(acn);
    }

    private void PropertyChange(params object[] objs)
    {
        // Both arguments must be boxed ints, and the first is cast to userProperty. Any other
        // boxed type throws InvalidCastException on unboxing.
        int characterProperty = (int)objs[0];
        int iProperty = (int)objs[1];
        for (int i = 0; i < m_Views.Count; i++)
        {
            m_Views[i].RefreshProperty((userProperty)characterProperty, iProperty);
        }
    }
}
