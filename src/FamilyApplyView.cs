/*
 * Family application list view that passes button and list-cell clicks up as GameEventControl
 * events and offers refresh methods for its controller. Awake hooks the data view's item click and
 * announces that the view is open; OnDestroy unhooks it and announces the close.
 */
using UnityEngine;

public class FamilyApplyView : BaseView 
{
    [SerializeField]
    private UIDataView m_DataView;

    [SerializeField]
    private UILabel m_MemberCount;

    [SerializeField]
    private UILabel m_GoldCash;

    [SerializeField]
    private UILabel m_DiamondCash;

    [SerializeField]
    private UICheckbox m_AutoCheckBox;





    private void Awake()
    {
        // A new delegate over the same method compares equal, so the -= in OnDestroy removes this
        // subscription.
        m_DataView.ItemClicked += new System.Action<int, int, string>(OnItemClick);

        GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_DataView.ItemClicked -= new System.Action<int, int, string>(OnItemClick);
        GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_VIEW_CLOSE);
    }

    private void OnItemClick(int cellIndex, int dataIndex, string message)
    {
        // Only the messages Refuse and Accept are handled, and the data index rather than the cell
        // index is sent so the controller can find the applicant.
        if (message == "Refuse")
        {
            //拒绝
            GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_OPER_CLICK, dataIndex, false);

        }
        else if (message == "Accept")
        {
            //加入
            GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_OPER_CLICK, dataIndex, true);
        }
    }

    public void OnRefreshDataView(FamilyUserColletion applyColl)
    {
        m_DataView.DataCollection = applyColl;
    }

    public void OnRefreshMemberCount(string memberCount)
    {
        m_MemberCount.text = memberCount;
        
    }

    public void OnRefreshMoney(userProperty property, int value)
    {
        // Only gold and diamond update a label; changes to other properties are ignored.
        switch (property)
        {
            case userProperty.GCash:
                m_GoldCash.text = value.ToString();
                break;
            case userProperty.MCash:
                m_DiamondCash.text = value.ToString();
                break;
        }
    }

    private void OnAllAcceptClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_ALL_OPER_CLICK, true);
    }

    private void OnAllRefuseClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_ALL_OPER_CLICK, false);
    }

    private void OnCloseView()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.FAMILYAPPLY_CLOSE_CLICK, m_AutoCheckBox.isChecked);
    }

    public void OnAutoCheck(bool check)
    {
        m_AutoCheckBox.isChecked = check;
    }

}
