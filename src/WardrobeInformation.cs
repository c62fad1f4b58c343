/// <summary>
/// Per-slot wardrobe state: name, used, unlocked, unlockable, and a normal/renaming flag. The flags
/// are exposed as 1/0 ints or sprite names for UI binding. Unlocking clears unlockable.
/// </summary>
public class WardrobeInformation 
{
	private bool m_isUsed = false;
	private bool m_isUnlock = false;
	private bool m_enableunlock = false;
	private string m_name = string.Empty;
	
	public string M_Name
	{
		get {return m_name;}
	}
	
	private bool m_normalState = true;
	
	public bool M_IsUsed 
	{
		get{return m_isUsed;}
		set
		{
			m_isUsed = value;
		}
	}
	
	public int M_UsingState 
	{
		get {return m_isUsed ? 1 : 0;}
	}
	
	
	public int M_IsUnlock
	{
		get{return m_isUnlock ? 1 :0;}
	}
	
	public bool M_EnableUnlock
	{
		get{return m_enableunlock;}
	}
	
	public string M_BGSpriteName
	{
		// "liang" when the slot is used, "an" otherwise.
		get{return m_isUsed ? "liang" : "an";}
	}
	
	public int M_State
	{
		// OpenRenamePanel sets the state to false, which reads as 0 here until the panel closes.
		get {return m_normalState ? 1: 0;}
	}
	
	public void AddInformation(string name, bool isused, bool isunlock, bool enableunlock)
	{
		m_name = name;
		m_isUsed = isused;
		m_isUnlock = isunlock;
		m_enableunlock = enableunlock;
	}
	
	public void Unlock()
	{
		m_isUnlock = true;
		m_enableunlock = false;
	}
	
	public void EnableUnlock()
	{
		m_enableunlock = true;
	}
	
	public void Rename(string newname)
	{
		m_name = newname;
	}
	
	public void ChangeState(bool state)
	{
		m_normalState = state;
	}
}
