/*
 * Extends a rank row with display values for the gift screen. The friend value is shortened to a
 * "w" form, and two font colours and two sprite names are keyed by a person-info dress item code.
 * That code comes from the local dress-up data when it is non-zero, otherwise from the dressed
 * item of the currently selected user.
 */
using System;
using UnityEngine;

/// <summary>
/// 好友礼物信息
/// </summary>
public class GiftFriendsInfo : RankInfo
{
    public string M_FriendValue
    {
        get
        {
            // M_VAL2 must hold an integer string or Parse throws; for example 123456 gives
            // tenThousands 12 and thousands (123456 - 120000) / 1000 = 3, so "12.3w", while 9999
            // stays "9999".
            int superValue = Int32.Parse(base.M_VAL2);
            if (superValue >= 10000)
            {
                int tenThousands = superValue / 10000;
                int thousands = (superValue - tenThousands * 10000) / 1000;
                return tenThousands + "." + thousands + "w";
            }
            return superValue.ToString();
        }
    }

    public Color fontColor1
    {
        get
        {
            int itemCode = GetPersonInfoItemCode();
            return Singleton<DressUpColorModel>.instance.GetColor(itemCode + "_1");
        }
    }

    public Color fontColor2
    {
        get
        {
            int itemCode = GetPersonInfoItemCode();
            return Singleton<DressUpColorModel>.instance.GetColor(itemCode + "_2");
        }
    }

    public string M_Icon
    {
        get 
        {
            int itemCode = GetPersonInfoItemCode();
            return itemCode + "_dengjidi";
        }
    }

    public string M_Di
    {
        get
        {
            int itemCode = GetPersonInfoItemCode();
            return itemCode + "_Slc_neirong04";
        }
    }

    private int GetPersonInfoItemCode()
    {
        int itemCode = 0;
        // A non-zero local value wins; zero falls through to the selected user's detail.
        if (DataShortcut.M_DressUpData.GetPersonInfo() != 0)
            itemCode = DataShortcut.M_DressUpData.GetPersonInfo();
        else
        {
            UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
            itemCode = userDetail.GetDressItemCodeByType(DressUpType.PeopleInformation);
        }
        return itemCode;
    }
}
