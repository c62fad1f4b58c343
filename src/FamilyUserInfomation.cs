/*
 * Holds one family member's record, filled in a single call to SetInfomation; after that, only the
 * donation and the duty can change. Most properties return stored fields. Position text,
 * offline-time text, management flags and transfer hours are worked out on each read from the duty
 * value, localized strings or the shared FamilyData.
 */
using System;
public class FamilyUserInfomation {
    public FamilyUserInfomation()
    {
    
    }
    private byte m_MemberShip;
    private byte m_VipLevel;
    private byte m_Gender;
    private int m_UserIndex;
    private string m_NickName;
    private int m_UserExp;
    private int m_UserLevel;
    private byte m_Duty;
    private int m_Donate;
    private int m_YestodayDonate;

    public int M_UserIndex {
        get {
            return m_UserIndex;
        }
    }
    public byte M_MemberShip {
        get {
            return m_MemberShip;
        }
    }

    public byte M_VipLevel {
        get {
            return m_VipLevel;
        }
    }
    public byte M_Gender {
        get {
            return m_Gender;
        }
    }
  
    public string M_NickName {
        get {
            return m_NickName;
        }
    }
    public int M_UserExp {
        get {
            return m_UserExp;
        }
    }
    public int M_UserLevel {
        get {
            return m_UserLevel;
        }
    }
    /// <summary>
    /// The duty is cast to Position and its enum name is used as the language key, for example
    /// FMLY_POS_2 for 20; a value with no enum name gives its digits instead, for example "7".
    /// </summary>
    public string M_Position {
        get {
            return UserMgr.getInstance.languageReader[((Position)m_Duty).ToString()];
        }
    }
    public byte M_Duty {
        get {
            return m_Duty;
        }
    }

    public int M_Donate {
        get {
            return m_Donate;
        }
    }
    public int M_YestodayDonate {
        get {
            return m_YestodayDonate;
        }
    }

    private byte m_OnlineState;
    public byte M_OnlineState {
        get {
            return m_OnlineState;
        }
    }
    private int m_Minitues;
    /// <summary>
    /// Integer division picks the largest unit: 3000 gives 2 plus the days text, 150 gives 2 plus
    /// the hours text, and 60 or less gives only the third text with no number. Exactly 1440 is not
    /// above the day limit, so it shows 24 with the hours text.
    /// </summary>
    public string M_Minitues {
        get {
           if(m_Minitues > 24 * 60)
            {
               return (m_Minitues / (24 * 60)) + UserMgr.getInstance.languageReader[LanguageKey.FAMILY_MEMBER_MANAGER_OFFLINE_TIME_TIP1];
            }
            else if (m_Minitues > 60)
            {
               return (m_Minitues / 60) + UserMgr.getInstance.languageReader[LanguageKey.FAMILY_MEMBER_MANAGER_OFFLINE_TIME_TIP2];
            }
            else
            {
                return UserMgr.getInstance.languageReader[LanguageKey.FAMILY_MEMBER_MANAGER_OFFLINE_TIME_TIP3];
            }
        }
    }


    public void SetInfomation(byte memberShip, byte vipLevel, byte gender, int userIndex, string nickName, int userExp, 
        byte duty, int donate, int yestodayDonate, byte onlineState, int minitues) {
        m_MemberShip = memberShip;
        m_VipLevel = vipLevel;
        m_Gender = gender;
        m_UserIndex = userIndex;
        m_NickName = nickName;
        m_UserExp = userExp;
        // The level is derived from experience once, here, and is not recomputed anywhere else in
        // this class.
        m_UserLevel = Singleton<ExpMangager>.instance.GetLevel(userExp);
        m_Duty = duty;
        m_Donate = donate;
        m_YestodayDonate = yestodayDonate;
        m_OnlineState = onlineState;
        m_Minitues = minitues;
    }

    /// <summary>
    /// Adds to the running donation only; yesterday's donation stays unchanged.
    /// </summary>
    public void AddDonate(int value) {
        m_Donate += value;
    }

    public void SetDuty(byte duty) {
        m_Duty = duty;
    }

    /// <summary>
    /// True for any duty below 50, so both FMLY_POS_1 and FMLY_POS_2 count as managers.
    /// </summary>
    public bool IsManager {
        get {
            return m_Duty < (byte)Position.FMLY_POS_3;
        }
    }

    /// <summary>
    /// Demote and promote both require that the member has no transfer under way; demote applies to
    /// duty 20 and promote to duty 50.
    /// </summary>
    public bool M_CanDemote {
        get {
            return !M_CancelTransfer && m_Duty == (byte)Position.FMLY_POS_2;
        }
    }
    public bool M_CanPromote {
        get {
            return !M_CancelTransfer && m_Duty == (byte)Position.FMLY_POS_3;
        }
    }
    public bool M_CancelTransfer {
        get {
            return DataShortcut.M_FamilyData.IsTransferByUserIndex(m_UserIndex);
        }
    }
    public int M_TransferHours {
        get {
            // Minutes are rounded down to whole hours, with a minimum of one: 30 gives 1 and 150
            // gives 2.
            return Math.Max(1, DataShortcut.M_FamilyData.TransferMinutes() / 60);
        }
    }
    /// <summary>
    /// The declared values are 1, 20 and 50; IsManager depends on their numeric order.
    /// </summary>
    enum Position : byte {
        FMLY_POS_1 = 1,
        FMLY_POS_2 = 20,
        FMLY_POS_3 = 50,
    }
}
