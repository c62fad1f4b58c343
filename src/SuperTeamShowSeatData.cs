/*
 * Stores the price and the occupant for each of the five seats. A seat object is created only by
 * UpdateSeatPrice, so a slot needs a price before its role can be set, cleared or priced, because
 * those calls index the array directly. An occupant whose member index is 0 counts as empty, which
 * is exactly what ClearRoleInfo produces. Reset replaces the whole array and drops every seat.
 */
using System.Collections.Generic;

public class SuperTeamShowSeatData : BaseData
{
	/// <summary>
	/// One entry for each of the five seats the view offers (slots 0 to 4).
	/// </summary>
	private const int MAXROLE = 5;
	
	SeatInfo [] m_seatInfo = new SeatInfo[MAXROLE];

	public SuperTeamShowSeatData () : base ()
	{
	}

	public int GetSeatCount ()
	{
		return MAXROLE;
	}

	public void UpdateSeatPrice (int slot, int price)
	{
		// The seat is created on its first price, which later role updates then rely on.
		if (m_seatInfo [slot] == null) {
			m_seatInfo [slot] = new SeatInfo ();
		}

		m_seatInfo [slot].SetPrice (price);
	}

	public void UpdateSeatRoleInfo (int slot, int memberindex, List<int> defaultitemcodes, List<TeamShowAvatarInfo> itemcodes, string nickName, Gender sex, string head)
	{
		SeatRoleInfo info = new SeatRoleInfo ();
		info.SetInfo (memberindex, nickName, defaultitemcodes, itemcodes, sex, head);

		m_seatInfo [slot].SetSeatRoleInfo (info);
	}

	public void ClearRoleInfo (int slot)
	{
		// A fresh SeatRoleInfo has member index 0 and a null nickname, so GetRolesSlot skips this
		// seat afterwards.
		m_seatInfo [slot].SetSeatRoleInfo (new SeatRoleInfo ());
	}

	public int GetPrice (int slot)
	{
		return m_seatInfo [slot].GetPrice ();
	}

	/// <summary>
	/// Returns the first slot whose occupant has this nickname, or -1 if none does. Seats that were
	/// never priced are skipped.
	/// </summary>
	public int FindRoleIndexByName (string nickname)
	{
		if (m_seatInfo != null) {
			for (int i = 0; i < m_seatInfo.Length; i ++) {
				if (m_seatInfo[i] != null && m_seatInfo[i].GetRoleInfo().M_NickName == nickname) {
					return i;
				}
			}
		}

		return -1;
	}

	public SeatRoleInfo GetRoleInfo (int slot)
	{
		return m_seatInfo [slot].GetRoleInfo ();
	}

	public void Reset ()
	{
		m_seatInfo = new SeatInfo[MAXROLE];
	}

	public List<int> GetRolesSlot ()
	{
		List<int> slots = new List<int> ();

		for (int i = 0; i < m_seatInfo.Length; i++) {
			// Skips seats that were never created and seats whose occupant is empty. With
			// occupants in slots 1 and 3, the result is [1, 3].
			if(m_seatInfo[i] != null && m_seatInfo[i].GetRoleInfo().M_MemberIndex != 0) {
				slots.Add (i);
			}
		}
		return slots;
	}

	public class SeatInfo
	{
		int m_price;
		/// <summary>
		/// Starts as an empty occupant, so GetRoleInfo does not return null for a newly created
		/// seat.
		/// </summary>
		SeatRoleInfo m_roleInfo = new SeatRoleInfo ();
		
		public SeatInfo ()
		{
		}

		public void SetPrice (int price)
		{
			m_price = price;
		}

		public void SetSeatRoleInfo (SeatRoleInfo roleInfo)
		{
			m_roleInfo = roleInfo;
		}
		
		public int GetPrice ()
		{
			return m_price;
		}
		
		public SeatRoleInfo GetRoleInfo ()
		{
			return m_roleInfo;
		}
	}
	public class SeatRoleInfo
	{
		int m_memberIndex;
		string m_nickName;
		List<TeamShowAvatarInfo> m_avatarCodes = new List<TeamShowAvatarInfo>();
		List<int> m_defaultavatarCodes = new List<int>(); 
		Gender m_gender;
		string m_head;

		
		public SeatRoleInfo ()
		{
		}
		
		/// <summary>
		/// The lists are stored by reference, not copied.
		/// </summary>
		public void SetInfo (int memberindex, string nickName, List<int> defaultAvata, List<TeamShowAvatarInfo> avatars, Gender gender, string head)
		{
			m_memberIndex = memberindex;
			m_nickName = nickName;
			m_avatarCodes = avatars;
			m_gender = gender;
			m_head = head;
			m_defaultavatarCodes = defaultAvata;
		}

		public int M_MemberIndex {
			get {
				return this.m_memberIndex;
			}
		}

		public string M_NickName {
			get {
				return this.m_nickName;
			}
		}

		public List<TeamShowAvatarInfo> M_Avatars {
			get {
				return this.m_avatarCodes;
			}
		}

		public List<int> M_DefaultAvatars {
			get {
				return this.m_defaultavatarCodes;
			}
		}

		public Gender M_Gender {
			get {
				return this.m_gender;
			}
		}

		public string M_Head {
			get {
				return this.m_head;
			}
		}
	}
}
