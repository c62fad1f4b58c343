/*
 * Runs the baby bag panel: it shows the item grid and turns user input into game events. On enable
 * it raises BABYBAG_VIEW_OPEN with itself and starts listening to grid selection. On disable it
 * raises BABYBAG_VIEW_CLOSE and stops listening. The category checkboxes and grid clicks only
 * raise events. Content comes back through OnRefreshItem, which replaces the list, and
 * OnRefreshItemCells, which redraws the cells.
 */
using UnityEngine;

using System;

using System.Collections.Generic;

/// <summary>
///  宝宝背包
/// </summary>
public class BabyBagView : BaseView
{
	#region Property
	[SerializeField]
	private UILabel m_LabelStarFashion;
	[SerializeField]
	private GridIntContents m_IntContents;
	[SerializeField]
	private UICheckbox m_CheckBoxHair;
    [SerializeField]
    private PopupClose m_PopupClose;
	#endregion

	#region Unity Method

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable ()
	{
		// Passing this lets the event's handler reach the view instance to call its refresh
		// methods.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.BABYBAG_VIEW_OPEN, this);
		// Paired with the unsubscribe in OnDisable, so repeated enables do not stack handlers and
		// fire the selection event more than once.
		m_IntContents.resourceGrid.ItemSelected += OnItemSelected;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable ()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.BABYBAG_VIEW_CLOSE);
		m_IntContents.resourceGrid.ItemSelected -= OnItemSelected;
	}
	#endregion

	#region Public Method

	/// <summary>
	/// 刷新界面的星魂显示
	/// </summary>
    /// <param name="starFashion">Star fashion.</param>
	public void OnRefreshStarFashion (string starFashion)
	{
		m_LabelStarFashion.text = starFashion;
	}

	/// <summary>
	/// Raises the item selected event.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="trans">Trans.</param>
	private void OnItemSelected (object obj, Transform trans)
    {
        // The grid content is expected to be a boxed int item code; any other type makes this cast
        // throw InvalidCastException.
        int hairCode = (int)obj;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_ITEM_SELECTED, hairCode);
	}

	/// <summary>
	/// 刷新界面头发列表
	/// </summary>
	public void OnCheckBoxInit ()
	{
        // Raises the hair category event directly rather than relying on the checkbox callback,
        // then marks the hair checkbox as checked.
        OnPackageActivate0 (true);
        m_CheckBoxHair.isChecked = true;
	}

    /// <summary>
    /// 刷新物品列表.
    /// </summary>
    /// <param name="selectedItems">Selected items.</param>
    public void OnRefreshItem(List<int> selectedItems)
	{
		// The grid is reset first, then given the new count and list, so no cells from the
		// previous category remain. A null list throws at Count.
		m_IntContents.resourceGrid.Reset ();
        m_IntContents.resourceGrid.refreshCount = selectedItems.Count;
        m_IntContents.intContents = selectedItems;
	}

	/// <summary>
	/// 刷新显示物品cell
	/// </summary>
	public void OnRefreshItemCells ()
	{
		m_IntContents.resourceGrid.RefreshCells();
	}

	/// <summary>
	/// 头发按钮
	/// </summary>
	private void OnPackageActivate0 (bool mChecked)
	{
		// Checkbox callbacks fire on uncheck as well as check; the guard ignores the uncheck, so
		// only the newly checked category raises BABYBAG_TYPE_SELECT.
		if (mChecked)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.BABYBAG_TYPE_SELECT, DisplayType.Hair);
		}
	}

	/// <summary>
	/// 外套按钮
	/// </summary>
	private void OnPackageActivate1 (bool mChecked)
	{
		if (mChecked)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_TYPE_SELECT, DisplayType.Coat);
		}
	}

	/// <summary>
	/// 鞋子按钮
	/// </summary>
	private void OnPackageActivate2 (bool mChecked)
	{
		if (mChecked)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_TYPE_SELECT, DisplayType.Shoes);
		}
	}

	/// <summary>
	/// 装饰按钮
	/// </summary>
	private void OnPackageActivate3 (bool mChecked)
	{
		if (mChecked)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_TYPE_SELECT, DisplayType.Decoration);
		}
	}

	/// <summary>
	/// 道具按钮
	/// </summary>
	private void OnPackageActivate4 (bool mChecked)
	{
		if (mChecked)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABYBAG_TYPE_SELECT, DisplayType.Prop);
		}
	}
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnCloseView()
    {
        m_PopupClose.Close();
    }
	#endregion
}
