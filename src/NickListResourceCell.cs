/*
 * Shows one name in the baby-tree friend or visitor list. The grid content is a string name, and
 * the type field selects which BabyTreeManager lookup fills the widgets. Friend mode sets photo,
 * VIP sprites, level, sex icon and red dot. Visitor mode writes a single formatted sentence with
 * the elapsed time into nickName.
 */
using UnityEngine;
public class NickListResourceCell : ResourceCell {
	
	public UIPhoto photo;
	public UISprite vip;
	public UISprite huiyuan;
	public UISprite xiaoHongDian;
	public UILabel level;
	public UISprite sex;
	public UILabel nickName;
	
	public enum StateType
	{
		BabyTreeFriend = 0,
		BabyTreeVisitor = 1,
	}
	
	public StateType type = StateType.BabyTreeFriend;
	protected string _name = string.Empty;
	
	public override void RefreshValue()
	{
		string name = (string)_ResourceGridReadReceiver.content;
		RefreshWidgetsByName(name);
	}
	
	protected void RefreshWidgetsByName(string name)
	{
		switch(type)
		{
		case StateType.BabyTreeFriend:
			BabyTreeManager.Friend friend = Singleton<BabyTreeManager>.instance.getFriend(name);
			photo.textureName = friend.photo;
			vip.spriteName = "vipnew"+ friend.vipLevel;
			huiyuan.spriteName = "vip" + friend.vipNew;
			level.text = "Lv." + friend.level;
			nickName.text = friend.name;
			sex.spriteName = friend.sex == 0? "G_Man" : "G_Woman";
			// The red dot is hidden when isNeedWater is 1 and shown for any other value.
			xiaoHongDian.alpha = friend.isNeedWater == 1? 0 : 1;
		break;
		case StateType.BabyTreeVisitor:
			BabyTreeManager.Visitor visitor = Singleton<BabyTreeManager>.instance.getVisitor(name);
			// DateTime.Parse throws on a time string it cannot read. The elapsed time is measured
			// against local now.
			System.DateTime d = System.DateTime.Parse(visitor.time);
			System.TimeSpan ts = System.DateTime.Now - d;
			string strTimeState= string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERGOWATER], ShowStateTime(ts), visitor.name, "TA");
			nickName.text = strTimeState;
		break;
		default:
		break;
		}
		name = _name;
	}
	
	/// <summary>
	/// Buckets the elapsed time by checking thresholds in order: up to 1, 2, 3 and 24 hours, then
	/// whole days 2 to 3, else the fallback. For example 50 hours has Days 2 and gives ONEDAYSOUT,
	/// 30 hours has Days 1 and falls to OTHERDAYSOUT, and a future time gives a negative span and
	/// ONEHOURSIN.
	/// </summary>
	private string ShowStateTime(System.TimeSpan span)
	{
		if(span.TotalHours<=1)
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEHOURSIN];
		
		if(span.TotalHours<=2)
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_TWOHOURSIN];
		
		if(span.TotalHours<=3)
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSIN];
		
		if(span.TotalHours<=24)
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSOUT];
		
		if(span.Days>1 && span.Days<=3)
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEDAYSOUT];
		
		return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERDAYSOUT];
	}
}
