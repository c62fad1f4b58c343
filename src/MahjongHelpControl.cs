using UnityEngine;

/// <summary>
/// 牌桌帮助界面继承类
/// </summary>
public class MahjongHelpControl : BaseViewControl<MahjongHelpView>
{
	#region 继承方法
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void OnInit()
	{

	}

	/// <summary>
	/// 添加事件
	/// </summary>
	protected override void AddEvent()
	{
		// The create, open and close events are wired to the base view lifecycle; this control
		// handles nothing else.
		AddCreateViewEvent(GameEvent.MAHJONGHELP_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.MAHJONGHELP_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.MAHJONGHELP_VIEW_CLOSE);
	}

	/// <summary>
	/// 创建界面
	/// </summary>
	/// <param name="objs"></param>
	protected override void OnCreateView(params object[] objs)
	{

	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	/// <param name="objs"></param>
	protected override void OnInitView(params object[] objs)
	{
		// acn is the bound view instance; when it is null the view prefab was never bound, and
		// only an error is logged.
		if(acn != null)
		{

		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("MahjongHelp View Missing!");
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void OnUpdate()
	{

	}

	/// <summary>
	/// 重置
	/// </summary>
	public override void Reset()
	{

	}
	#endregion
}
