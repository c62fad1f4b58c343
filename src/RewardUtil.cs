/// <summary>
/// Builds a multi-line reward summary: each AddReward appends the item's name and a quantity or
/// duration text, then a newline, and Init clears the text. Item codes 1 and 2 also credit gold or
/// diamond cash at once, and items shown with an xN count are added to the bag when
/// ItemHelper.IsDALABA accepts them. GetRewardString drops the final newline.
/// </summary>
public class RewardUtil : Singleton<RewardUtil>
{
    string strreward = string.Empty;
    public RewardUtil()
    {

    }

    public void Init()
    {
        strreward = string.Empty;
    }

    public void AddReward(int itemCode, int times, int days)
    {
        strreward += Singleton<ItemInformationManager>.instance[itemCode].itemName;
        if (itemCode == 1)
        {
            strreward += " " + times;
            DataShortcut.GetMyDatail().AddGoldCash(times);
        }
        else if (itemCode == 2)
        {
            strreward += " " + times;
            DataShortcut.GetMyDatail().AddDiamondCash(times);
        }
        else if (itemCode == 3)
        {
            strreward += " " + times;
        }
        else if (itemCode == 4)
        {
            strreward += " " + times;
        }
        else if (itemCode == 5)
        {
            strreward += " " + times;
        }
        else if (times == -1 && days == -1)
        {
            strreward +=  UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP6];
        }
        else if (times == -1)
        {
            if (days < 0)
            {
                // A negative days value is divided by 60 before display; e.g. days -120 shows 2
                // followed by the TIP1 text.
                strreward += " " + (-days / 60) + UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP1];
            }
            else
            {
                strreward += " " + (days) + UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP7];
            }
        }
        else if (days == -1)
        {
            strreward += " x" + times;
            if (ItemHelper.IsDALABA(itemCode))
            {
                DataShortcut.M_BagData.AddItemTimes(itemCode, times);
            }
        }


        strreward += "\n";
    }

    public string GetRewardString()
    {
        // Removes only the last character, which is the newline AddReward appends, and keeps the
        // trimmed text.
        strreward = strreward.Substring(0, strreward.Length - 1);
        return strreward;
    }
}
