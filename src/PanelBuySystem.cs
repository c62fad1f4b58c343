/*
 * A thin facade that passes each buy-dialog request to its PanelBuySingleControl. The nested
 * constants name the option bits, and the enum names the address values.
 */
using UnityEngine;

public class PanelBuySystem : BaseSystem<PanelBuySingleControl>
{
	/// <summary>
	/// These values are bits and can be combined into the one option byte that the control tests
	/// with &amp; 1 and &amp; 2.
	/// </summary>
	public class PanelBuyType
	{
		public const byte Default = 0;

		public const byte BuyOnly = 1;

		public const byte NoDeduction = 2;
	}

	public enum BuyAddr
	{
		Default = 0,
		TShop = 1
	}

	public PanelBuySystem(PanelBuySingleControl control)
		: base(control)
	{
	}

	public void ShowPanelBuy(int itemCode, ShopType shopType, PanelBuySingleControl.OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		control.ShowPanelBuy(itemCode, shopType, onBuyCancle, buyaddr);
	}

	public void ShowPanelBuy(int itemCode, ShopType shopType, string layerName, PanelBuySingleControl.OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		control.ShowPanelBuy(itemCode, shopType, layerName, onBuyCancle, buyaddr);
	}

	public void ShowPanelBuy(int itemCode, ShopType shopType, byte panelType, string layerName = "Dialog1", PanelBuySingleControl.OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		control.ShowPanelBuy(itemCode, shopType, panelType, layerName, onBuyCancle, buyaddr);
	}

	/// <summary>
	/// SetBuyPanelType must come immediately before the show call, because the control resets the
	/// panel type after loading one prefab.
	/// </summary>
	public void ShowPanelBuyFriends(int itemCode, ShopType shopType, byte panelType, string layerName = "Dialog1", PanelBuySingleControl.OnBuyCancle onBuyCancle = null, byte buyaddr = 0)
	{
		control.SetBuyPanelType();
		control.ShowPanelBuy(itemCode, shopType, panelType, layerName, onBuyCancle, buyaddr);
	}
}
