/*
 * List-backed data collection of wardrobe slots, indexed by slot number. Unlocking a slot makes
 * the next slot unlockable unless it is the last one allowed by M_WardrobeMaxCount. UseWardrobe
 * leaves at most one slot marked used. The rename methods only flip a slot's state flag, and the
 * name changes only through RenameWardrobe.
 */
using System.Collections.Generic;

public class WardrobeCollection : DataCollection<WardrobeInformation> 
{
	private List<WardrobeInformation> m_InfoList = new List<WardrobeInformation>();
	private int unlockCount;
	public void AddInformation(string  name, bool isused, bool isunlock, bool enableunlock)
	{
		var info = new WardrobeInformation();
		info.AddInformation (name, isused, isunlock, enableunlock);
		m_InfoList.Add(info);
	}
	
	public void UnLockWardrobe(byte slot)
	{
		m_InfoList[slot].Unlock();
		// With a maximum of 5, unlocking slot 3 enables slot 4, and unlocking slot 4 enables
		// nothing.
		if(slot < Singleton<GlobalManager>.instance.M_WardrobeMaxCount - 1)
			m_InfoList[slot + 1].EnableUnlock();
	}
	
	public void Clear()
	{
		m_InfoList.Clear();
	}
		
	public override WardrobeInformation GetDataValueAt (int index)
	{
		return m_InfoList[index];
	}
	
    public override int count
    {
		get { return m_InfoList.Count; }
	}

	public int UnlockCount
	{
		get 
		{
			return unlockCount;
		}
		set 
		{
			unlockCount = value;
		}
	}
	public void UseWardrobe(byte slot)
	{
		for(byte i = 0; i < m_InfoList.Count; i ++)
		{
			// Every other slot is cleared. A slot number past the list leaves no slot used.
			m_InfoList[i].M_IsUsed = i == slot;
		}
	}
	
	public void RenameWardrobe(byte slot, string newname)
	{
		m_InfoList[slot].Rename(newname);
	}
	
	public void OpenRenamePanel(int slot)
	{
		m_InfoList[slot].ChangeState(false);
	}
	
	public void CloseRenamePanel(int slot)
	{
		m_InfoList[slot].ChangeState(true);
	}
	public string GetUsingWardrobeName()
	{
		// Returns an empty string when no slot is marked used.
		string wardrobeName = string.Empty;
		
		foreach(WardrobeInformation data in m_InfoList)
		{
			if(data.M_IsUsed)
			{
				wardrobeName = data.M_Name;
				break;
			}
		}
		
		return wardrobeName;
	}
}
