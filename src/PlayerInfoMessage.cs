/*
 * Request senders and reply handlers for a player's social profile: teasing, profile lookup,
 * zodiac, city, signature, album photos and friend remarks. Each Req method sends two fixed
 * numeric codes and its arguments through the ClientSocket singleton. Each Ack method calls Clear
 * and then pops a result code first, where 0 means success, and it must pop the remaining fields
 * in exactly the order the reply carries them. Successful replies update shared state, such as the
 * SocialData photo list, the current UserDetail or SocialInfoManager's target user id, and then
 * raise a GameEvent for UI listeners.
 */
using UnityEngine;

public class PlayerInfoMessage
{
    //====================  搞一下
    public static void OnTeaseReq( int userIndex )
    {
        Singleton<ClientSocket>.instance.SendMessage(5000,
            46, userIndex
            );
    }

    //====================  搞一下
    public static void OnTeaseAck( Message msg )
    {
        int result = 0;
        msg.Clear(); msg.Pop(out result);
        // Declared outside the success branch, so the event below carries 0 as the cost when the
        // result is non-zero.
        int moneyCost = 0;
        if (result == 0)
        {
            string strNickName = string.Empty;
            int userIndex = 0;

            // The reply carries its fields in this order: cost, nickname, user index.
            msg.Pop(out moneyCost).Pop(out strNickName).Pop(out userIndex);

            string strContent = UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_CHAT_TEASE_CONTENT];

            // On success, the localized tease text goes out as a Tease-type private chat to the
            // user index and nickname from the reply.
            Singleton<ChatManager>.instance.OnXGPrivateChatReq(userIndex, strNickName, strContent,ChatPrivateType.Tease);
        }

        // Raised on success and failure alike, with the arguments (moneyCost, result).
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_TEASE_ACK, moneyCost, result);
    }

    public static void OnUserSocialInfoReq( string nickName )
    {
        Singleton<ClientSocket>.instance.SendMessage(5000,
            58, nickName
            );
    }

    public static void OnUserSocialInfoAck( Message msg )
    {
        msg.Clear();
        int result = 0;
        msg.Pop(out result);
        // Stays false unless the result is 0.
        bool isMySelf = false;
        if( result == 0 )
        {
            string strCity = string.Empty; /// 城市
            string strSignature = string.Empty; /// 个性签名
            byte byZodiac = 0; /// 星座
            int photoNum = 0; /// 相册照片数量
            float fLongitude = 0, fLatitude = 0;

            string strTargetUserId = string.Empty;

            // The fixed layout is target id, city, signature, longitude, latitude, zodiac byte and
            // photo count; photoNum URL strings and a dress-up code follow.
            msg.Pop(out strTargetUserId).Pop(out strCity).Pop(out strSignature).Pop(out fLongitude).Pop(out fLatitude).Pop(out byZodiac).Pop( out photoNum );
            UserDetail detail = DataShortcut.GetMyDatail();

            Singleton<LogManager>.instance.DebugLogError( "--------------photoNum: " + photoNum );

            // Set before the photo list is rebuilt, because photo cells build their album path
            // from this id.
            Singleton<SocialInfoManager>.instance.TargetUserID = strTargetUserId;
            SocialData socialdata = DataShortcut.M_SocialData;
            // Clearing first leaves only this reply's photos in the list, so a photoNum of 0
            // empties it.
            socialdata.ClearPhotoItems();

            for( int i = 0; i < photoNum; ++i )
            {
                string strPhotoUrl = string.Empty;
                msg.Pop( out strPhotoUrl );
                socialdata.AddPhotoItem( strPhotoUrl );
            }

		    int iDressUpCode = 0;

		    // Read only after all photoNum URLs, since it follows them in the reply.
		    msg.Pop(out iDressUpCode);

            ///当结果为负数时开显示“未知”
            detail.SetDistance( GPSManager.getInstance.GetDistanceWithMine( fLongitude, fLatitude ) < 0 ?
                UserMgr.getInstance.languageReader[ LanguageKey.SOCIAL_INFO_DISTANCE_ERROR1 ] :
                (GPSManager.getInstance.isGetLBS ? ( (float)GPSManager.getInstance.GetDistanceWithMine( fLongitude, fLatitude ) < 0.1 ? "0.1km" : ( (float)GPSManager.getInstance.GetDistanceWithMine( fLongitude, fLatitude ) ).ToString("f1")+"km" ) : UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_DISTANCE_ERROR1]) );
            // Overrides the distance set just above. That expression gives the error text when the
            // distance is negative or isGetLBS is false, "0.1km" below 0.1, and otherwise one
            // decimal, so 3.456 becomes "3.5km". This check then forces the error text when either
            // coordinate is below 1, for example a longitude of 0.5.
            if ( fLongitude < 1 || fLatitude < 1 ){
                detail.SetDistance( UserMgr.getInstance.languageReader[ LanguageKey.SOCIAL_INFO_DISTANCE_ERROR1 ] );
            }

            // True when the looked-up user id equals the local detail's strUserId.
            isMySelf = ( strTargetUserId == detail.strUserId );
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_USER_SOCIALINFO_ACK, result, isMySelf );
    }

    //=================== 设置星座
    public static void OnUserSetZodiacReq( string zodiac )
    {
        Singleton<ClientSocket>.instance.SendMessage(5000,
                20, zodiac );
    }

    //=================== 设置星座
    public static void OnUserSetZodiacAck( Message msg )
    {
        msg.Clear();
        int result = 0;
        msg.Pop( out result );

        if( result == 0 )
        {
            // A non-zero result raises no event.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_SET_ZODIAC_ACK );
        }
    }

    //=================== 设置城市
    public static void OnUserSetCityReq( string city )
    {
        Singleton<ClientSocket>.instance.SendMessage(5000,
                14, city );
    }

    //=================== 设置城市
    public static void OnUserSetCityAck( Message msg )
    {
        int result = 0;
        msg.Clear();
        msg.Pop( out result );

        if( result == 0 )
        {
            string city = string.Empty;
            msg.Pop( out city );
            // The server echoes the city back, and it is stored before the event so listeners read
            // the new value.
            DataShortcut.GetMyDetail().city = city;

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_SET_CITY_ACK );
        }
        else
        {
            //错误提示
            PromptDlg.getInstance.initSimple( MessageErrorHandler.GetErrorString( result ),"Notice" );
        }
    }

    //=================== 设置个性签名
    public static void OnUserSetSignReq( string sign )
    {
        Singleton<ClientSocket>.instance.SendMessage(
            5000,
                16,
            sign
            );
    }

    //=================== 设置个性签名
    public static void OnUserSetSignAck( Message msg )
    {
        msg.Clear();
        int result = 0;
        msg.Pop( out result );

        if( result == 0 )
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_SER_SIGN_ACK );
        }
    }

    //============添加头像照片请求
    public static void OnAddPhotoReq( string selectPhoto )
    {
        // Logged through DebugLogError even though this is the normal path.
        Singleton<LogManager>.instance.DebugLogError( "OnAddPhotoReq:" + selectPhoto );

        Singleton<ClientSocket>.instance.SendMessage(
            5000,
            50,
            selectPhoto);
    }

    //============添加头像照片响应
    public static void OnAddPhotoAck( Message msg)
    {
        int result = 0;
        msg.Clear();
        msg.Pop( out result );
        Singleton<LogManager>.instance.DebugLogError( "OnAddPhotoAck:" + result );
        // The result is forwarded whether it succeeded or not, so listeners must check it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ADD_PHOTO_ACK, result );
    }

    //============删除头像照片请求
    public static void OnDeletePhotoReq( string selectPhoto )
    {
        Singleton<ClientSocket>.instance.SendMessage(
                5000,
                56,
                selectPhoto );
    }

    //============删除头像照片响应
    public static void OnDeletePhotoAck( Message msg )
    {
        int result = 0;
        msg.Clear();
        msg.Pop( out result );
        Singleton<LogManager>.instance.DebugLogError( "OnDeletePhotoAck:" + result );
        // As with adding a photo, listeners receive the raw result code.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_DEL_PHOTO_ACK, result );
    }

    //================更新照片
    public static void OnUpdateSocialPhotoReq( string nickName )
    {
        Singleton<ClientSocket>.instance.SendMessage(
            5000,
            60,
            nickName
            );
    }
    //================更新照片
    public static void OnUpdateSocialPhotoAck( Message msg )
    {
        msg.Clear();
        int result = 0;
        msg.Pop( out result );

        if( result == 0 )
        {
            int photoNum = 0;
            // A count comes first, followed by that many URL strings.
            msg.Pop( out photoNum );

            SocialData socialdata = DataShortcut.M_SocialData;
            // The existing photos are dropped only on success; a failed reply leaves the list
            // untouched.
            socialdata.ClearPhotoItems();

            for( int i = 0; i < photoNum; ++i )
            {
                string strPhotoUrl = string.Empty;
                msg.Pop( out strPhotoUrl );
                socialdata.AddPhotoItem( strPhotoUrl );
            }
        }

        // Raised for every result, after the list has been rebuilt.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_UPDATE_PHOTO, result );
    }

    /// 上传图片动态格成功返回
    public static void OnUploadPhotoFinishAck( Message msg )
    {
        msg.Clear();
        int result = 0;
        msg.Pop( out result );

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, result );
    }

    /// 备注名修改
    public static void OnFriendNoteReq( string nickname, string remark )
    {
        // Uses 700 as its first code where the other requests here use 5000.
        Singleton<ClientSocket>.instance.SendMessage( 700,
                                                            162,
                                                            nickname,
                                                            remark );
    }

    public static void OnFriendNoteAck( Message msg )
    {
        int result = 0;
        string nickname = string.Empty;
        string remark = string.Empty;
        msg.Clear();
        msg.Pop( out result );

        if( result == 0 )    /// 如果成功的话
        {
            // The server echoes the nickname and remark, and they go to listeners with result 0.
            msg.Pop( out nickname ).Pop( out remark );

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_REMARK_ACK, result, nickname, remark );
        }
        else
        {
            // Any failure code shows the same fixed prompt text, with -250f as the second
            // argument.
            PromptDlg.getInstance.initSimple( LanguageKey.FC_DYNAMIC_HAVE_INVALID_NAME, -250f );
        }
    }
}
