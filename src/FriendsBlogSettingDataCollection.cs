/*
 * A list-backed data collection of settings rows. Reads at or past the end return null instead of
 * throwing. Remove shifts later rows down, so their indexes change after each removal.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogSettingDataCollection : DataCollection<FriendsBlogSettingInfo>
{
	private List<FriendsBlogSettingInfo> m_Settings = new List<FriendsBlogSettingInfo>();

	private int m_SelectIndex = -1;

	public override int count
	{
		get
		{
			return this.m_Settings.Count;
		}
	}

	public override int selectIndex
	{
		get
		{
			return this.m_SelectIndex;
		}
		set
		{
			this.m_SelectIndex = value;
		}
	}

	public override FriendsBlogSettingInfo GetDataValueAt(int index)
	{
		return (this.m_Settings.Count <= index) ? null : this.m_Settings[index];
	}

	public void Clear()
	{
		this.m_Settings.Clear();
	}

	public void AddInfo(int index, long memberId, FriendsBlogSettingType msgType = FriendsBlogSettingType.None, FriendsBlogSettingType commentType = FriendsBlogSettingType.None)
	{
		FriendsBlogSettingInfo friendsBlogSettingInfo = new FriendsBlogSettingInfo();
		friendsBlogSettingInfo.SetInfo(index, msgType, commentType);
		// Every row is built as a forbidden-type entry with no relation, including the switch row.
		friendsBlogSettingInfo.SetInfo(memberId, FriendsBlogSocialType.Forbidden, FriendsBlogRelation.None, 0, 0);
		this.m_Settings.Add(friendsBlogSettingInfo);
	}

	public void Remove(int index)
	{
		this.m_Settings.RemoveAt(index);
	}
}
