/*
 * Client-side request layer for a social feed: posts, comments, likes, gifts, follows, fans,
 * visits, rankings, marks and reports. Login runs over the game socket. OnBlogRegisterAck passes
 * the server-supplied URLs to FriendsBlogHttp and stores the token and member id before it sends
 * the first follow-up requests. Every other method builds a query path or a JSON body and hands it
 * to FriendsBlogHttp. Its callback gets a transport flag and the parsed JsonData, checks the
 * "code" field, writes the results into the shared DataShortcut stores, raises GameEvents for the
 * views and finally calls the optional caller callback. All members are static, so the only shared
 * state is those stores.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class FriendsBlogMsg
{


    /// <summary>
    /// Shorthand for the shared post-list store. It reads DataShortcut on each access instead of
    /// caching, so it always returns the instance current at call time.
    /// </summary>
    private static FriendsBlogListData _blogListData
    {
        get { return DataShortcut.M_FriendsBlogListData; }
    }

    /// <summary>
    /// Shorthand for the shared comment-list store. OnCommentLikeReq uses it to find the comment
    /// whose praise count changed.
    /// </summary>
    private static FriendsBlogCommentListData _blogCommentData
    {
        get { return DataShortcut.M_FriendsBlogCommentListData; }
    }

    //初始化登陆
    public static void OnBlogRegisterReq()
    {
        // Unlike the HTTP requests below, login goes through the socket with a payload of 0.
        // OnBlogRegisterAck reads the matching reply.
        Singleton<ClientSocket>.instance.SendMessage((int)ProtocolEnums.FriendsBlogLoginReq, 0);
    }
    public static void OnBlogRegisterAck(Message msg)
    {
        // Each socket ack handler here calls Clear before its first Pop.
        msg.Clear();
        int result = 0;
        // The result code is popped first. A non-zero result ends the handler without touching any
        // URL, token or store, and without raising the login event.
        msg.Pop(ref result);
        if (result == 0)
        {
            string token = string.Empty;
            string memberId = string.Empty;
            string msgUrl = string.Empty, photoUrl = string.Empty, reportUrl = string.Empty;
            // The fields must be popped in the order the server writes them: token, member id,
            // message URL, photo URL, report URL. Popping out of order would shift every later
            // value into the wrong variable.
            msg.Pop(ref token).Pop(ref memberId);
            msg.Pop(ref msgUrl);
            msg.Pop(ref photoUrl);
            msg.Pop(ref reportUrl);

            // A report URL of ten characters or fewer is replaced by the one configured in
            // GlobalManager. For example, a 6-character value falls back, while an 11-character
            // value is kept.
            if (reportUrl.Length <= 10)
            {
                reportUrl = Singleton<GlobalManager>.instance.M_FriendsBlogReportUrl;
            }

            Singleton<LogManager>.instance.DebugLogError("memberId = "+memberId+" ,msgUrl = "+msgUrl+" photoURL="+photoUrl+" reportURL="+reportUrl);
            //设置url
            Singleton<FriendsBlogHttp>.instance.SetUrl(msgUrl, photoUrl, reportUrl);
            // The token and member id are stored before the id is parsed below. If long.Parse
            // throws on a non-numeric id, the URLs and token are already set, but the social id,
            // the follow-up requests and the login event are skipped.
            DataShortcut.M_FriendsBlogData.SetToken(token, memberId);
            // Member ids are 64-bit throughout. The social store is told whose data the later
            // attention and fans lists belong to.
            DataShortcut.M_FriendsBlogSocialData.UpdateCurrentId(long.Parse(memberId));

            //每次启动向服务器获取以下数据
            //1、我的关注列表
            FriendsBlogMsg.OnAttentionListPageReq(DataShortcut.M_FriendsBlogData.GetMyMemberID());
            //5、获取禁忌列表
            FriendsBlogMsg.OnForbiddenListReq(0);
            // Fired only on a zero result, after the URLs and token are in place.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_LOGIN_ACK);
        }
    }

    //发表动态
    //@1 para1:内容 para2:权限 para3:地址 para4:地区范围 para5:图片 para6:在谁的时候
    public static void OnBlogSubmitReq(string content,
        byte auth, string address, int radius,
        List<string> images,
        List<long> remindUser, int songId,
        System.Action<bool> success = null)
    {
        // Builds the POST body for a new post. The body is sent through UploadMsg rather than as
        // query parameters.
        string request = "/client/dynamic?qtype=add";
        JsonData postJson = new JsonData();
        // A null or empty content is left out of the body instead of being sent as an empty field.
        if (!string.IsNullOrEmpty(content))
        {
            postJson["content"] = content;
        }
        // The byte permission is widened to int, so it is written as a JSON number.
        postJson["auth"] = (int)auth;
        postJson["address"] = address;
        postJson["radius"] = radius;
        JsonData songItemJson = new JsonData();
        // A non-zero songId makes the post a song share. In that case the image list is ignored
        // and only songInfo is sent.
        if (songId != 0)
        {
            songItemJson["songId"] = songId;
            postJson["songInfo"] = songItemJson;
        }
        else
        {
            if (images.Count > 1)
            {
                JsonData imagesItemJson = new JsonData();
                for (int i = 0; i < images.Count; i++)
                {
                    // Null or empty image keys are skipped, so the imgs array can be shorter than
                    // the images list.
                    if (!string.IsNullOrEmpty(images[i]))
                    {
                        imagesItemJson.Add(images[i]);
                    }
                }
                postJson["imgs"] = imagesItemJson;
            }
        }

        // remindUser must not be null because Count is read directly. The remindUser field is sent
        // only when the list has at least one id.
        if (remindUser.Count > 0)
        {
            JsonData remindUserJson = new JsonData();
            for (int m = 0; m < remindUser.Count; m++)
            {
                remindUserJson.Add(remindUser[m]);
            }
            postJson["remindUser"] = remindUserJson;
        }
        // The key argument of the upload callback is dropped. The caller gets only the transport
        // flag.
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (success != null)
            {
                success(s);
            }
        });
    }
    /// <summary>
    /// Reads a socket reply in the same result-first layout as the login ack. Nothing is stored.
    /// </summary>
    public static void OnBlogSubmitAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int dynamicsSendSum = 0;
            msg.Pop(ref dynamicsSendSum);
        }
    }

    //我的动态列表
    //@1 para1:页码(从0起)，para2:请求类型(type相应)
    public static void OnBlogListReq(int page, int reqType, object requester, long userId = 0, System.Action<bool, bool> success = null)
    {
        // The start position comes from the list store at request time, not from the caller. Every
        // page request is therefore anchored to whatever position the store currently holds.
        int posStart = DataShortcut.M_FriendsBlogListData.GetPosStart();
        string request = string.Format("/client/dynamic?qtype=getList&pageNo={0}&type={1}&memberId={2}&posStart={3}",
            page, reqType, userId, posStart);
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            // code starts at -1, so when the transport fails, the success flag given to the caller
            // is false.
            int code = -1;
            int rowCount = 0;
            if (s)
            {
                code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    // The same reqType value selects the server list and the local list that
                    // receives the rows.
                    FriendsListType fType = (FriendsListType)reqType;
                    List<long> tempIdList = new List<long>();
                    int pageNo = jsonData["pageNo"].ToInt();
                    int type = jsonData["type"].ToInt();
                    JsonData dylist = jsonData["dylist"];
                    List<FriendsBlog> newInformationList = new List<FriendsBlog>();
                    for (int i = 0; i < dylist.Count; i++)
                    {
                        int id = dylist[i]["id"].ToInt();
                        long memId = dylist[i]["memId"].ToLong();
                        int addTick = dylist[i]["addTick"].ToInt();
                        // nSharedDy is always 0 for rows from this request.
                        byte nSharedDy = 0;
                        int srcDyId = dylist[i]["srcDyId"].ToInt();
                        long srcMemId = dylist[i]["srcMemId"].ToLong();
                        int top = dylist[i]["top"].ToInt();
                        bool isHot = dylist[i]["hot"].ToByte() == 1;
                        byte auth = dylist[i]["auth"].ToByte();
                        // The pinned value from the server is kept only for MyMarkPost lists.
                        // Every other list stores -1. For example, a row with top 1 in a different
                        // list type is stored with -1.
                        top = reqType == (int)FriendsListType.MyMarkPost ? top : -1;
                        FriendsBlog blogInfo = new FriendsBlog();
                        string updateTime = CommonUtil.GetTimeString(addTick);
                        blogInfo.SetInitData(id, memId, srcDyId, srcMemId, updateTime, nSharedDy, top, isHot, auth);
                        // Rows already present in this list type are not added to the visible list
                        // again, so a repeated page does not duplicate them. They still pass
                        // through AddTotalDic below.
                        if (!_blogListData.CheckContains(fType, id, blogInfo))
                        {
                            // Visibility filter. auth 0 is shown to everyone. auth 1 is shown when
                            // the poster is the current member or has a common attention with
                            // them. auth 2 is shown only when the poster is the current member.
                            // Any other auth value is hidden. For example, auth 2 from another
                            // member is dropped.
                            if (auth == 0 || (auth == 1 && (memId == DataShortcut.M_FriendsBlogData.GetMyMemberID()
                                || DataShortcut.M_FriendsBlogSocialData.HasCommonAttention(memId))
                                || (auth == 2 && memId == DataShortcut.M_FriendsBlogData.GetMyMemberID())))
                            {
                                // Only rows that pass the filter reach the visible list and the id
                                // list carried by the refresh event.
                                newInformationList.Add(blogInfo);
                                tempIdList.Add(id);
                            }
                          
                        }

                        // Every row is recorded in the total dictionary, including filtered and
                        // duplicate ones, so lookups by id work for anything the server returned.
                        _blogListData.AddTotalDic(id, memId, srcDyId, srcMemId, updateTime, nSharedDy, top, isHot, auth);

                        // A shared post also registers its source post under the source member,
                        // with no time, not hot, auth 0, and the same top value, so the original
                        // can be resolved by id.
                        if (srcDyId != 0)
                        {
                            _blogListData.AddTotalDic(srcDyId, srcMemId, 0, 0, string.Empty, 0, top, false, 0);
                        }
                    }
                    // The page number echoed by the server, not the requested one, decides
                    // placement. Page 0 is inserted as a fresh head; later pages are appended.
                    if (pageNo == 0)
                    {
                        DataShortcut.M_FriendsBlogListData.InsertDataInformationRange(
                              (FriendsListType)reqType, newInformationList);
                    }
                    else
                    {
                        DataShortcut.M_FriendsBlogListData.AddDataInformationRange(
                        (FriendsListType)reqType, newInformationList);
                    }
                    // rowCount counts every row the server returned, including hidden and
                    // duplicate ones. The "more rows" flag therefore reflects the server page, not
                    // how many rows became visible.
                    rowCount = dylist.Count;
                    // The event carries the page, the newly visible ids, the list type and the
                    // requester object, so each listener can tell whether the refresh was meant
                    // for its view.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                        GameEvent.FRIENDSBLOG_LIST_REFRESH_ACK, pageNo, tempIdList, (FriendsListType)reqType, requester);
                }
            }
            if (success != null)
            {
                // The second flag tells the caller whether this page had any rows. An empty page
                // (rowCount == 0) means there is nothing more to load.
                success(s && code == 0, rowCount > 0);
            }
        });
    }

    //动态详情
    //@1 para1:dynid
    public static void OnBlogDynamicDetailReq(int id, System.Action<bool> finish = null)
    {
        // Fetches the counters for one post: transfers, comments, likes, gifts, and whether the
        // current member liked it.
        string request = "/client/dynamic?qtype=dyDetailChange&dyId=" + id;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int transAmount = jsonData["transferCnt"].ToInt();
                    int commentCnt = jsonData["commentCnt"].ToInt();
                    int likeAmount = jsonData["praiseCnt"].ToInt();
                    int giftAmount = jsonData["giftCnt"].ToInt();
                    // The isPraise field is stored as the like state of the cached counters.
                    // OnDynamicLikeReq later changes it in place.
                    byte commentState = jsonData["isPraise"].ToByte();
                    BlogDynamicInfo blogDynamicInfo = new BlogDynamicInfo(likeAmount, commentCnt, transAmount, giftAmount, commentState);
                    // On code 0 the counters are stored under the post id, where OnDynamicLikeReq
                    // looks them up.
                    DataShortcut.M_FriendsBlogDynamicDetailDynamicData.AddInformation(id, blogDynamicInfo);
                }
                else if(code==703)
                {
                    // Code 703 removes any cached counters for this post. Other non-zero codes
                    // leave the cache unchanged.
                    DataShortcut.M_FriendsBlogDynamicDetailDynamicData.RemoveInformation(id);
                }

                
            }

            // The event fires on every completion, including transport failure, with only the id.
            // Listeners must read the store to find out what changed.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDYNAMICDATA_MSG_ACK, id);
            if (finish != null)
            {
                // finish receives the transport flag only, so it is true even when the server code
                // is non-zero.
                finish(s);
            }
        });
    }
    public static void OnBlogDetailReq(int sendDynamicId, System.Action<bool> success = null)
    {
        // Fetches the body of one post: text, address, and either a song or up to nine pictures.
        string request = "/client/dynamic?qtype=dyDetail&dyId=" + sendDynamicId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    string content = string.Empty;
                    string address = string.Empty;
                    int songId = 0;
                    List<string> picture = new List<string>();
                    JsonData info = jsonData["info"];
                    content = info["content"].ToString();
                    address = info["address"].ToString();
                    // A songId key marks a song share, and its picture array stays empty.
                    // Otherwise the pictures come from the fields img1 to img9.
                    if (info.ContainsKey("songId"))
                    {//分享歌曲
                        songId = info["songId"].ToInt();
                    }
                    else
                    {
                        for (int i = 1; i <= 9; i++)
                        {
                            string pic = info["img" + i].ToString();
                            // The string "0" marks an empty picture slot. For example, img1="k1",
                            // img2="0", img3="k3" yields two pictures, in slot order.
                            if (pic != "0")
                            {
                                picture.Add(pic);
                            }
                        }
                    }
                    BlogDetail blogDyInfo = new BlogDetail(sendDynamicId, picture.ToArray(), content, songId, address);
                    // The detail is stored under the requested post id, not an id taken from the
                    // response.
                    DataShortcut.M_FriendsBlogDynamicDetailData.AddInformation(sendDynamicId, blogDyInfo);
                }
                else if(code==703)
                {
                    // Code 703 drops the cached detail, in the same way as the counters request
                    // above.
                    DataShortcut.M_FriendsBlogDynamicDetailData.RemoveInformation(sendDynamicId);
                }

            }
            // Fires on every completion, including failure, with the post id.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_MSG_ACK, sendDynamicId);
            if (success != null)
            {
                success(s);
            }
        });
    }

    public static void OnUploadPhoto(byte[] data, System.Action<bool, string> finished)
    {
        // Uploads raw image bytes to the thumbnail endpoint from VersionConfig. The key from the
        // upload is passed to the caller unchanged, and nothing is stored here.
        Singleton<FriendsBlogHttp>.instance.UploadPhoto(VersionConfig.UploadThumbimage, data,
            (bool isSuccess, string key) =>
            {
                if (finished != null)
                {
                    finished(isSuccess, key);
                }
            });
    }

    /// <summary>
    /// 我关注的
    /// </summary>
    /// <param name="memberId"></param>
    public static void OnAttentionListPageReq(long memberId, System.Action<bool> finished = null)
    {
        // The whole attention list is fetched in one request, with no paging parameters.
        string request = "/client/user?qtype=attentionList&memberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    JsonData dataJson = jsonData["data"];
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        long listMemberId = dataJson[i]["memberId"].ToLong();
                        byte listRelation = dataJson[i]["relation"].ToByte();
                        // Each followed member is stored under the requested owner id as an
                        // Attention entry, together with the relation byte the server reports.
                        socialData.AddInfo(memberId, FriendsBlogSocialType.Attention,
                            listMemberId, (FriendsBlogRelation)listRelation);
                    }
                }
            }
            if (finished != null)
            {
                // finished gets the transport flag, even when the code was non-zero and nothing
                // was stored.
                finished(s);
            }
        });
    }

    /// <summary>
    /// 添加关注操作
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="oper">true(后台关注)  false(后台取消关注)</param>
    /// <param name="finished"></param>
    public static void OnOperAttentionReq(long memberId, bool attention, System.Action<bool> finished = null)
    {
        // attention true maps to op 0 (follow) and false maps to op 1 (unfollow).
        int oper = attention ? 0 : 1;
        Singleton<LogManager>.instance.DebugLogError("OnOperAttentionReq oper : " + oper);
        string request = "/client/user?qtype=opAttention&attentionMemberId=" + memberId + "&op=" + oper;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {

                Singleton<LogManager>.instance.DebugLog("OnOperAttentionReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    // The relation is updated for the member id the server echoes back, not the
                    // argument. The stored relation is the one the server returns after the
                    // change.
                    long opMemberId = jsonData["attentionMemberId"].ToLong();
                    byte opRelation = jsonData["relation"].ToByte();
                    DataShortcut.M_FriendsBlogSocialData.UpdateRelation(opMemberId,
                        (FriendsBlogRelation)opRelation);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 抓取用户基本信息
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="finished"></param>
    public static void OnBasicInfoReq(long memberId, System.Action<bool> finished = null)
    {
        Singleton<LogManager>.instance.DebugLogError("req member :" + memberId);
        string request = "/client/user?qtype=getBasicInfo&memberId=" + memberId;
        // Loads one member's profile fields, decorations and marks into the user store.
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    long tempMemberId = jsonData["memberId"].ToLong();
                    string nick = jsonData["nick"].ToString();
                    string subnick = jsonData["subNick"].ToString();
                    string headimg = jsonData["headImg"].ToString();
                    // Only dynamicDecorate, commentDecorate and userType are checked with
                    // ContainsKey and default to 0 or false. Every other field is read without a
                    // check.
                    int dynamicDecorate = jsonData.ContainsKey("dynamicDecorate") ? jsonData["dynamicDecorate"].ToInt() : 0;
                    int commentDecorate = jsonData.ContainsKey("commentDecorate") ? jsonData["commentDecorate"].ToInt() : 0;
                    int floatageDecorate = jsonData["floatageDecorate"].ToInt();
                    int headDecorate = jsonData["headDecorate"].ToInt();
                    int skinDecorate = jsonData["skinDecorate"].ToInt();
                    int markUse1 = jsonData["markSlot1"].ToInt();
                    int markUse2 = jsonData["markSlot2"].ToInt();
                    int sex = jsonData["sex"].ToInt();
                    int vip = jsonData["chargeVip"].ToInt();
                    long uid = jsonData["uid"].ToLong();
                    // isRobot is true only when userType is present and equals 1.
                    bool isRobot = jsonData.ContainsKey("userType") ? jsonData["userType"].ToInt() == 1 : false;
                    // The BlogUser is built from the requested memberId. The tempMemberId from the
                    // response is read but not used for the key.
                    BlogUser blogUserInfo = new BlogUser(memberId);
                    blogUserInfo.setMarkUseData(markUse1, markUse2);
                    blogUserInfo.SetUserData(nick, subnick, headimg,
                        dynamicDecorate, commentDecorate, floatageDecorate, headDecorate, skinDecorate, sex, vip, uid, isRobot);
                    DataShortcut.M_FriendsBlogUserData.AddInformation(blogUserInfo.UserIndex, blogUserInfo);
                }
            }

            Singleton<LogManager>.instance.DebugLogError("req member 2:" + memberId);
            // Raised on every completion, including failure, with the requested member id.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_MSG_ACK, memberId);
            if (finished != null)
            {
                finished(s);
            }
        });
    }



    /// <summary>
    /// 共同的关注列表加入到自己对应的social
    /// </summary>
    /// <param name="memberId"></param>
    public static void OnCommonAttentionReq(long memberId, System.Action<bool> finished = null)
    {
        // Asks for the members that the current member and the given member both follow.
        string request = "/client/user?qtype=commonAttention&otherMemberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("OnCommonAttentionReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
                    JsonData dataJson = jsonData["data"];
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        // Unlike the other lists, each data entry is a bare member id rather than
                        // an object.
                        long listMemberId = dataJson[i].ToLong();
                        // Entries are stored under the other member's id, with the relation fixed
                        // to CommonAttention.
                        socialData.AddInfo(memberId, FriendsBlogSocialType.CommonAttention,
                            listMemberId, FriendsBlogRelation.CommonAttention);
                    }
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 粉丝列表
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="pageNo"></param>
    /// <param name="posStart"></param>
    /// <param name="finished"></param>
    public static void OnFansListReq(long memberId, int pageNo, int posStart, System.Action<bool, int> finished = null)
    {
        // One page of a member's fans. pageNo and posStart are passed through from the caller
        // unchanged.
        string request = "/client/user?qtype=fansList&memberId=" + memberId + "&pageNo=" + pageNo + "&posStart=" + posStart;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            int dataNum = 0;
            // code starts at 0. A transport failure still reports false, because finished combines
            // it with s.
            int code = 0;

            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("OnFansListReq : " + jsonData.ToJson());
                code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
                    int tempPageIndex = jsonData["pageNo"].ToInt();
                    JsonData dataJson = jsonData["data"];
                    // The second callback value is the row count of this page. A count of 0 tells
                    // the caller there is nothing more to load.
                    dataNum = dataJson.Count;
                    
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        int listId = dataJson[i]["id"].ToInt();
                        long listMemberId = dataJson[i]["memId"].ToLong();
                        // Each fan's relation is copied from the attention data currently loaded
                        // for that member, so the result depends on OnAttentionListPageReq having
                        // filled it. The server row id is kept with the entry.
                        socialData.AddInfo(memberId, FriendsBlogSocialType.Fans, listMemberId,
                            socialData.GetRelation(FriendsBlogSocialType.Attention, listMemberId), 0, listId);

                    }
                }
            }
            if (finished != null)
            {
                finished(s && code == 0, dataNum);
            }
        });
    }
    /// <summary>
    /// 最近访问列表
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="finished"></param>
    public static void OnLastVisitListReq(long memberId, System.Action<bool> finished = null)
    {
        // Lists the members who recently visited the given member's page.
        string request = "/client/user?qtype=getLastVisitList&memberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("OnLastVisitListReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
                    JsonData dataJson = jsonData["data"];
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        long tempMemberId = dataJson[i]["visitMemberId"].ToLong();
                        int visitTime = dataJson[i]["visitTime"].ToInt();
                        // The visit time is stored as given. The relation comes from the loaded
                        // attention data, in the same way as for fans.
                        socialData.AddInfo(memberId, FriendsBlogSocialType.RecentlyVisit,
                            tempMemberId, socialData.GetRelation(FriendsBlogSocialType.Attention, tempMemberId),visitTime);
                    }
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 删除最近访问的记录
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="finished"></param>
    public static void OnDelVisitRecordReq(long memberId, System.Action<bool> finished = null)
    {
        // Deletes one visit record on the server.
        string request = "/client/user?qtype=delVisitRecord&delMemberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("OnDelVisitRecordReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    long tempMemberId = jsonData["delMemberId"].ToLong();
                    // The local entry is removed using the id the server echoes back, and only on
                    // code 0.
                    DataShortcut.M_FriendsBlogSocialData.RemoveRecentlyInfo(FriendsBlogSocialType.RecentlyVisit,
                        tempMemberId);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }


    /// <summary>
    /// 进入对应用户主页，返回用户的相关信息
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="finished"></param>
    public static void OnEnterHomeReq(long memberId, System.Action<bool> finished = null)
    {
        // Loads the header data for a member's home page: counts, introduction, block flags,
        // cover, sex, totals and top images.
        string request = "/client/user?qtype=enterHome&memberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int attentionCount = jsonData["attentionNum"].ToInt();
                    int fansCount = jsonData["fansNum"].ToInt();
                    int visitCount = jsonData["visitNum"].ToInt();
                    string intro = jsonData["personInfo"].ToString();
                    int forbidden = jsonData["forbidden"].ToInt();
                    int inForbidden = jsonData["inForbidden"].ToInt();
                    // coverKey is read as a number and turned into its decimal string. For
                    // example, 1234 becomes "1234".
                    string coverImageKey = jsonData["coverKey"].ToInt().ToString();
                    int sex = jsonData["sex"].ToInt();
                    int totalWeight = jsonData["totalWeight"].ToInt();
                    int totalFeeding = jsonData["totalFeeding"].ToInt();

                    JsonData topWeightImgs = jsonData["topWeightImgs"];
                    // The top images array is copied into a string array of the same length. An
                    // empty JSON array gives an empty string array.
                    string[] topWeightImg = new string[topWeightImgs.Count];
                    for (int i = 0; i < topWeightImgs.Count; i++)
                    {
                        topWeightImg[i] = topWeightImgs[i].ToString();
                    }

                    // hasNewFans and lastFansId are optional and default to 0.
                    int hasNewFans = jsonData.ContainsKey("hasNewFans") ?jsonData["hasNewFans"].ToInt():0;
                    int lastFansId = jsonData.ContainsKey("lastFansId") ? jsonData["lastFansId"].ToInt() : 0;

                    DataShortcut.M_FriendsBlogHomePageData.SetHomePage(memberId, attentionCount,
                        fansCount, visitCount, intro, forbidden, inForbidden, coverImageKey, sex, totalWeight, totalFeeding, topWeightImg);

                    if (memberId == DataShortcut.M_FriendsBlogData.GetMyMemberID())
                    {
                        // The new-fans badge is updated only when the page belongs to the current
                        // member. Other members' pages leave it alone.
                        DataShortcut.M_FriendsBlogHomePageData.SetFansRed(hasNewFans, lastFansId);
                    }

                    // Raised only on code 0, unlike the detail requests, which raise their event
                    // on any completion.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_ENTER_HOME_ACK);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 获取用户名片
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="finished"></param>
    public static void OnPersonalCardReq(long memberId, System.Action<bool> finished = null)
    {
        // Loads a member's card: address, introduction, birthday, VIP flags, team and guild names,
        // and relationship state.
        string request = "/client/user?qtype=getPersonalCard&memberId=" + memberId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    long tempMemberId = jsonData["memberId"].ToLong();
                    byte sex = jsonData["sex"].ToByte();
                    string address = jsonData["address"].ToString();
                    string introduction = jsonData["personInfo"].ToString();
                    int birthday = jsonData["birthday"].ToInt();
                    byte isChargeVip = jsonData["chargeVip"].ToByte();
                    byte level = jsonData["vip"].ToByte();
                    string teamName = jsonData["sgName"].ToString();
                    string guildName = jsonData["familyName"].ToString();
                    byte emotion = jsonData["emotion"].ToByte();
                    
                    
                    
                    // The card is stored under the member id from the response. The emotion byte
                    // is cast straight to EmotionState.
                    DataShortcut.M_FriendsBlogHomePageData.SetCardInfo(tempMemberId, address, introduction, birthday
                        , isChargeVip, level, teamName, guildName, (EmotionState)emotion);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }
    /// <summary>
    /// 更新个人名片
    /// </summary>
    public static void OnModifyPersonCardReq(string subnick, int sex, 
        string address, string personInfo, long birthday, int emotion,
        System.Action<bool> finished = null)
    {
        // All six card fields are always sent, so a caller that changes one field must still pass
        // the current values of the others.
        string request = "/client/user?qtype=modifyPersonalCard";
        JsonData postJson = new JsonData();
        postJson["subNick"] = subnick;
        postJson["sex"] = sex;
        postJson["address"] = address;
        postJson["personInfo"] = personInfo;
        postJson["birthday"] = birthday;
        postJson["emotion"] = emotion;
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 照片墙
    /// </summary>
    /// <param name="pageNo"></param>
    /// <param name="memberId"></param>
    public static void OnPhotoReq(int pageNo, long memberId, int maxId, System.Action<bool, bool> finish = null)
    {
        // One page of a member's photo wall. maxId is passed through to the server to anchor the
        // page.
        string request = "/client/dynamic?qtype=photoList&pageNo=" + pageNo + "&memberId=" + memberId + "&maxId=" + maxId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool r, JsonData jsonData) =>
        {
            FriendsPhotoData tempData = DataShortcut.M_FriendsPhotoData;
            int code = 0;
            int totalCount = 0;
            if (r)
            {
                code = jsonData["code"].ToInt();
                // A non-zero code reports (false, false) and returns early. No photos are added
                // and no event is raised.
                if (code != 0)
                {
                    if (finish != null)
                    {
                        finish(false, false);
                    }
                    return;
                }
                int total = jsonData["total"].ToInt();
                JsonData dataJson = jsonData["data"];
                // totalCount counts post entries, not pictures, and it decides the "more rows"
                // flag.
                totalCount = dataJson.Count;
                for (int i = 0; i < totalCount; i++)
                {
                    int picCount = dataJson[i]["pic"].Count;
                    JsonData dataNode = dataJson[i];
                    // Each picture becomes its own record, sharing the entry's post id and time.
                    // For example, an entry with three pics adds three records.
                    for (int j = 0; j < picCount; j++)
                    {
                        tempData.AddPhotoInfo(memberId, dataNode["dyId"].ToString(), dataNode["addTime"].ToString()
                            , dataNode["pic"][j].ToString());
                    }
                }
                if (finish != null)
                {
                    // At this point r is true and code is 0, so the first flag is true. finish
                    // runs before the refresh event.
                    finish(r && code == 0, totalCount > 0);
                }
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSPHOTO_PHOTOLIST_ACK);
            }
            else if (finish != null)
            {
                // A transport failure reports (false, false) and raises no event.
                finish(false, false);
            }
        });
    }

    //赠送礼物
    //@1 para1:产品id para2:数量 para3:动态id para4:好友成员id para5:留言
    public static void SendGift(int productId, int num, int dynamicID, long recvMemberId, string giftMessage)
    {
        // The gift message is URL-encoded because it is user text placed in the query. The ids and
        // count are plain numbers.
        string request = string.Format("/client/gift?qtype=sendGift&pId={0}&num={1}&memId={2}&content={3}&dyId={4}",
            productId, num, recvMemberId, CommonUtil.UrlEncode(giftMessage), dynamicID);
        Singleton<FriendsBlogHttp>.instance.Request(request, (r, jsonData) =>
        {
            // The wait state is cleared on every completion, including failure, before anything is
            // parsed.
            DataShortcut.M_FriendsGiftSendData.SetIsWaitState(false);
            if (r)
            {
                int code = (int)jsonData["code"];
                if (code == 0)
                {
                    int remainMoney = jsonData["mcash"].ToInt();
                    int remainCount = jsonData["remainCount"].ToInt();
                    // On success the event carries the code, the remaining currency, the product
                    // id and the remaining count.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                        GameEvent.FRIENDSGIFT_VIEW_SENDGIFT_ACK, code, remainMoney, productId, remainCount);
                }
                else
                {
                    // On a server error the same event carries only the code, so handlers must
                    // check the code before reading more arguments.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                        GameEvent.FRIENDSGIFT_VIEW_SENDGIFT_ACK, code);
                }
            }
        });
    }

    /// <summary>
    /// 动态评论列表
    /// </summary>
    /// <param name="dynamicId"></param>
    /// <param name="page"></param>
    /// <param name="posStart"></param>
    /// <param name="finished"></param>
    public static void OnBlogCommentListReq(int dynamicId, int page, int posStart, System.Action<bool, bool> finished = null)
    {
        // One page of comments on a post. The rows go into the comment list store under
        // CommentType.Comment.
        string request = "/client/dyRelation?qtype=listComment&dyId=" + dynamicId + "&pageNo=" + page + "&posStart=" + posStart;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
            {
                int commentCount = 0;
                int code = 0;
                if (s)
                {
                    code = jsonData["code"].ToInt();
                    if (code == 0)
                    {
                        JsonData dataJson = jsonData["list"];
                        commentCount  = (dataJson.Count);
                        for (int i = 0; i < dataJson.Count; i++)
                        {
                            int index = dataJson[i]["id"].ToInt();
                            string content = dataJson[i]["content"].ToString();
                            long memId = dataJson[i]["memId"].ToLong();
                            int praiseCnt = dataJson[i]["praiseCnt"].ToInt();
                            long replyMemId = dataJson[i]["replyMemId"].ToLong();
                            int addTick = dataJson[i]["addTick"].ToInt();
                            CommentInfo commentInfo = new CommentInfo();
                            commentInfo.SetData(dynamicId, index, memId, content,
                                CommonUtil.GetTimeString(addTick), praiseCnt, replyMemId);
                            // Each comment is keyed by its own id and grouped under the post id,
                            // with praise count and reply target.
                            DataShortcut.M_FriendsBlogCommentListData.AddDataInformation(CommentType.Comment, commentInfo, index, dynamicId);
                        }
                    }
                }
                if (finished != null)
                {
                    finished(s && code == 0, commentCount > 0);
                }
            });
    }

    /// <summary>
    /// 转发列表
    /// </summary>
    /// <param name="dynamicId"></param>
    /// <param name="page"></param>
    /// <param name="posStart"></param>
    /// <param name="finished"></param>
    public static void OnBlogTranslateListReq(int dynamicId, int page, int posStart, System.Action<bool, bool> finished = null)
    {
        // One page of transfers of a post, stored under CommentType.Forward.
        string request = "/client/dyRelation?qtype=listTransfer&dyId=" + dynamicId + "&pageNo=" + page + "&posStart=" + posStart;

        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            int forwardCount = 0;
            int code = 0;
            if (s)
            {
                code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    JsonData dataJson = jsonData["list"];
                    forwardCount = (dataJson.Count);
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        int index = dataJson[i]["id"].ToInt();
                        string content = dataJson[i]["content"].ToString();
                        long memId = dataJson[i]["memId"].ToLong();
                        int addTick = dataJson[i]["addTick"].ToInt();
                        CommentInfo commentInfo = new CommentInfo();
                        commentInfo.SetData(dynamicId, index, memId, content,
                            CommonUtil.GetTimeString(addTick));
                        DataShortcut.M_FriendsBlogCommentListData.AddDataInformation(CommentType.Forward, commentInfo, index, dynamicId);
                    }
                }
            }
            if (finished != null)
            {
                finished(s && code == 0, forwardCount > 0);
            }
        });
    }

    /// <summary>
    /// 动态转发操作
    /// </summary>
    /// <param name="dynamicId"></param>
    /// <param name="content"></param>
    /// <param name="finished"></param>
    public static void OnTranferReq(int dynamicId, string content, List<long> remindList, int pos, string address,
        byte auth, bool comment, System.Action<bool> finished = null)
    {
        // Sends the transfer as a POST body. Notify ids, position, address and permission are
        // fields of the body.
        string request = "/client/dyRelation?qtype=doTransfer";
        JsonData postJson = new JsonData();
        postJson["dyId"] = dynamicId;
        postJson["content"] = content;
        // The notify list is sent only when it has at least one entry. It must not be null.
        if (remindList.Count > 0)
        {
            JsonData remindListJson = new JsonData();
            for (int i = 0; i < remindList.Count; i++)
            {
                remindListJson.Add(remindList[i]);
            }
            // The key is spelled "notifiyList". It has to stay as the server reads it.
            postJson["notifiyList"] = remindListJson;
        }
        postJson["pos"] = pos;
        postJson["address"] = address;
        postJson["right"] = (int)auth;
        // Bools are sent as integer 1 or 0.
        postJson["comment"] = (int)(comment ? 1 : 0);
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 动态评论操作
    /// </summary>
    /// <param name="dynamicId"></param>
    /// <param name="content"></param>
    /// <param name="finished"></param>
    public static void OnCommentReq(int dynamicId, string content, bool transfer, System.Action<bool> finished = null)
    {
        // Posts a comment. transfer is sent as 1 or 0.
        string request = "/client/dyRelation?qtype=doComment";
        JsonData postJson = new JsonData();
        postJson["dyId"] = dynamicId;
        postJson["content"] = content;
        postJson["transfer"] = (int)(transfer ? 1 : 0);
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 评论点赞
    /// </summary>
    /// <param name="commentId"></param>
    /// <param name="finished"></param>
    public static void OnCommentLikeReq(int commentId, System.Action<bool> finish = null)
    {
        // Toggles the current member's like on one comment.
        string request = "/client/dyRelation?qtype=doCommentPraise&commentId=" + commentId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int praiseCnt = jsonData["praiseCnt"].ToInt();
                    byte isPraise = jsonData["isPraise"].ToByte();
                    // The like state is stored, then the praise count is written into the cached
                    // CommentInfo.
                    DataShortcut.M_FriendsBlogCommentIsLikeData.AddInformation(commentId, isPraise == 1);
                    // The comment is looked up in whichever comment type the comment store
                    // currently reports, so the count is updated only in that list.
                    CommentInfo commentInfo = _blogCommentData.GetDataInformationByObj(_blogCommentData.GetCommentType(), commentId);
                    commentInfo.SetData(praiseCnt);
                }
            }
            if (finish != null)
            {
                finish(s);
            }
        });
    }

    /// <summary>
    /// 动态点赞
    /// </summary>
    /// <param name="dyId"></param>
    /// <param name="finished"></param>
    public static void OnDynamicLikeReq(int dyId, System.Action<bool> finish = null)
    {
        // Toggles the current member's like on a post.
        string request = "/client/dyRelation?qtype=doPraise&dyId=" + dyId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    byte isPraise = jsonData["isPraise"].ToByte();
                    // The counters cached by OnBlogDynamicDetailReq are updated in place. An entry
                    // for dyId has to be stored before this request succeeds.
                    BlogDynamicInfo info = DataShortcut.M_FriendsBlogDynamicDetailDynamicData.GetInformation(dyId);
                    info.UpdatePraise(isPraise);
                }
            }
            if (finish != null)
            {
                finish(s);
            }
        });
    }
    /// <summary>
    /// 评论是否点赞
    /// </summary>
    /// <param name="commentId"></param>
    /// <param name="finish"></param>
    public static void OnCommentIsLikeReq(int commentId, System.Action<bool> finish = null)
    {
        // Queries whether the current member has liked a comment, without changing it.
        string request = "/client/dyRelation?qtype=isCommentPraised&commentId=" + commentId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    byte isPraise = jsonData["isPraise"].ToByte();
                    DataShortcut.M_FriendsBlogCommentIsLikeData.AddInformation(commentId, isPraise == 1);
                }
            }
            // Raised on every completion, with the comment id.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTISLIKE_MSG_ACK, commentId);
            if (finish != null)
            {
                finish(s);
            }
        });
    }

    /// <summary>
    /// 动态赞列表
    /// </summary>
    /// <param name="dyId"></param>
    /// <param name="pageNo"></param>
    /// <param name="posStart"></param>
    /// <param name="finish"></param>
    public static void OnLikeListReq(int dyId, int pageNo, int posStart, System.Action<bool, bool> finish = null)
    {
        // One page of members who liked a post, stored under CommentType.Agree.
        string request = "/client/dyRelation?qtype=listPraise&dyId=" + dyId + "&pageNo=" + pageNo + "&posStart=" + posStart;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            int likeCount = 0;
            int code = 0;
            if(s)
            {
                code = jsonData["code"].ToInt();
                if(code == 0)
                {
                    JsonData dataJson = jsonData["list"];
                    likeCount = (dataJson.Count);
                    for(int i = 0 ; i < dataJson.Count ; i++)
                    {
                        int index = dataJson[i]["id"].ToInt();
                        long memId = dataJson[i]["memId"].ToLong();
                        int addTick = dataJson[i]["addTick"].ToInt();
                        string addTime = CommonUtil.GetTimeString(addTick);
                        CommentInfo commentInfo = new CommentInfo();
                        // Like rows have no text, so the content is stored as an empty string.
                        commentInfo.SetData(dyId, index, memId, string.Empty, addTime.ToString());
                        DataShortcut.M_FriendsBlogCommentListData.AddDataInformation(CommentType.Agree, commentInfo, index, dyId);
                    }
                }
            }
            if (finish != null)
            {
                finish(s && code == 0, likeCount > 0);
            }
        });
    }

    /// <summary>
    /// 回复评论
    /// </summary>
    /// <param name="commentId"></param>
    /// <param name="content"></param>
    /// <param name="finished"></param>
    public static void OnReplyCommentReq(int commentId, string content, System.Action<bool> finished = null)
    {
        // Posts a reply to an existing comment. Nothing is stored locally.
        string request = "/client/dyRelation?qtype=doReplyComment";
        JsonData postJson = new JsonData();
        postJson["commentId"] = commentId;
        postJson["content"] = content;
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// One page of gifts sent to a post, stored under CommentType.Gift.
    /// </summary>
    public static void OndyGiftListReq(int dyId, int pageNo, int posStart, System.Action<bool, bool> finish = null)
    {
        string request = "/client/gift?qtype=dyGiftList&dyId=" + dyId + "&pageNo=" + pageNo + "&posStart=" + posStart;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            int giftNum = 0;
            int code = 0;
            if (s)
            {
                code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    JsonData dataJson = jsonData["list"];
                    giftNum = (dataJson.Count);
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        int index = dataJson[i]["id"].ToInt();
                        long memId = dataJson[i]["memId"].ToInt();
                        string content = dataJson[i]["content"].ToString();
                        int giftId = dataJson[i]["giftId"].ToInt();
                        int giftCnt = dataJson[i]["giftCnt"].ToInt();
                        int addTick = dataJson[i]["addTick"].ToInt();
                        string thankReply = CommonUtil.GetTimeString(addTick);
                        CommentInfo commentInfo = new CommentInfo();
                        // The gift id and count are set first. The second SetData then fills in
                        // the shared comment fields.
                        commentInfo.SetData(giftId, giftCnt);
                        commentInfo.SetData(dyId, index, memId, content, thankReply.ToString());
                        DataShortcut.M_FriendsBlogCommentListData.AddDataInformation(CommentType.Gift, commentInfo, index, dyId);
                    }
                }
            }
            if (finish != null)
            {
                finish(s && code == 0, giftNum > 0);
            }
        });
    }

    public static void OnGiftBoxReq(int dyId)
    {
        // Loads the per-gift totals for one post. It has no callback and raises no event.
        string request = "/client/gift?qtype=giftStatisInfo&dyId=" + dyId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    // On code 0 the existing gift totals are cleared and rebuilt, so they always
                    // reflect the latest response. Failures keep the old totals.
                    DataShortcut.M_FriendsBlogListData.ClearGiftData();
                    JsonData dataList = jsonData["list"];
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        int giftId = dataList[i]["giftId"].ToInt();
                        int giftCnt = dataList[i]["giftCnt"].ToInt();
                        FriendsBlogGiftInfo friendsBlogGiftInfo = new FriendsBlogGiftInfo();
                        friendsBlogGiftInfo.giftCnt = giftCnt;
                        friendsBlogGiftInfo.giftId = giftId;
                        DataShortcut.M_FriendsBlogListData.AddGift(friendsBlogGiftInfo);
                    }
                    // The totals are sorted once after all of them are added.
                    DataShortcut.M_FriendsBlogListData.SortGifts();
                }
            }
        });
    }

    public static void GetMessageList(int maxMsgId, object requester)
    {
        // Loads message notices newer than maxMsgId. Each notice becomes an entry in the MyMessage
        // list.
        string request = "/client/message?qtype=dyMessageList&maxMsgId=" + maxMsgId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            // code is -1 when the transport fails, so jsonData is not read in that case.
            int code = s ? jsonData["code"].ToInt() : -1;
            if (code == 0)
            {
                JsonData dataJson = jsonData["data"];
                List<long> tempIdList = new List<long>();
                for (int i = 0; i < dataJson.Count; i++)
                {
                    int msgId = dataJson[i]["id"].ToInt();
                    int dynamicId = dataJson[i]["dyId"].ToInt();
                    long memId = dataJson[i]["memId"].ToInt();
                    int commentId = dataJson[i]["commentId"].ToInt();
                    int addTime = dataJson[i]["addTime"].ToInt();
                    int dyGiftId = dataJson[i]["dyGiftId"].ToInt();
                    int dyTransId = dataJson[i]["dyTransId"].ToInt();

                    bool isHot = false;
                    byte auth = 0;

                    FriendsBlog blogInfo = new FriendsBlog();
                    string updateTime = CommonUtil.GetTimeString(addTime);

                    // Notice posts have no source, top -1, not hot and auth 0. The message id is
                    // kept as the post's red dot.
                    blogInfo.SetInitData(dynamicId, memId, 0, 0,
                        updateTime, 0, -1, isHot, auth);
                    blogInfo.SetRedDotId(msgId);

                   _blogListData.AddTotalDic(dynamicId, memId, 0, 0, updateTime, 0, -1, isHot, auth);

                    // Only notices that AddDataInformation reports as newly added go into the
                    // event's id list.
                    if (_blogListData.AddDataInformation(FriendsListType.MyMessage, blogInfo, dynamicId))
                    {
                        tempIdList.Add(dynamicId);
                    }

                    // A non-zero comment, gift or transfer id marks a red dot on that entry in the
                    // matching comment list.
                    if (commentId != 0)
                    {
                        DataShortcut.M_FriendsBlogCommentListData.SetRedDot(CommentType.Comment, commentId);
                    }
                    if (dyGiftId != 0)
                    {
                        DataShortcut.M_FriendsBlogCommentListData.SetRedDot(CommentType.Gift, dyGiftId);
                    }
                    if (dyTransId != 0)
                    {
                        DataShortcut.M_FriendsBlogCommentListData.SetRedDot(CommentType.Forward, dyTransId);
                    }
                }

                // The event always reports page 0, so listeners treat the notices as a fresh head
                // of the MyMessage list.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                        GameEvent.FRIENDSBLOG_LIST_REFRESH_ACK, 0, tempIdList, FriendsListType.MyMessage, requester);
            }
        });
    }

    public static void GetMsgCount(int messageType)
    {
        // Fetches an unread count and the newest message id for one message type.
        string request = "/client/message?qtype=getMessageCount&messageType=" + messageType;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if ((s))
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int cnt = jsonData["msgCount"].ToInt();
                    int maxMsgId = jsonData["maxMsgId"].ToInt();
                    // Type 1 stores the newest id in the list store and raises the post-count
                    // event. Type 2 raises the gift reminder event with both values. Any other
                    // type is parsed but has no effect.
                    if (messageType == 1)
                    {
                        DataShortcut.M_FriendsBlogListData.SetMaxId(maxMsgId);
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_CHANGE_DYNAMICCOUNT, cnt);
                    }
                    else if(messageType==2)
                    {
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_GETREMINDCOUNTACK, cnt,maxMsgId);
                    }

                }
            }
        });
    }

    public static void ReadDyMessage(int id, int maxid)
    {
        // Marks a post's messages as read up to maxid.
        string request = "/client/message?qtype=readDyMessage&dynamicId=" + id + "&maxId=" + maxid;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    // After the server confirms, the type 1 count is fetched again. The post's red
                    // dot is cleared with -1, and the list store is told the post changed.
                    GetMsgCount(1);
                    // The post must already be in the list store, as GetFriendsBlog's result is
                    // used directly.
                    DataShortcut.M_FriendsBlogListData.GetFriendsBlog(id).SetRedDotId(-1);
                    DataShortcut.M_FriendsBlogListData.BlogAccpetChange();
                }
            }
        });
    }

    public static void OnGetPrivilegeReq(System.Action<bool> finished = null)
    {
        // Loads the current member's privacy settings for messages and comments.
        string request = "/client/user?qtype=getPrivilege";
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int messageType = jsonData["messageValue"].ToInt();
                    int commentType = jsonData["commentValue"].ToInt();
                    // Both values are cast straight to FriendsBlogSettingType.
                    DataShortcut.M_FriendsBlogSettingData.SetType((FriendsBlogSettingType)messageType,
                        (FriendsBlogSettingType)commentType);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    public static void OnSetPrivilegeReq(byte msgType, byte commType, System.Action<bool> finished = null)
    {
        // Sends new privacy settings as ints. The local settings store is not updated here.
        string request = "/client/user?qtype=setPrivilege";
        JsonData postJson = new JsonData();
        postJson["messageValue"] = (int)msgType;
        postJson["commentValue"] = (int)commType;
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// Loads the members the current member has blocked.
    /// </summary>
    public static void OnForbiddenListReq(int pageNo, System.Action<bool, int> finished = null)
    {
        string request = "/client/user?qtype=forbiddenList&pageNo=" + pageNo;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            int dataNum = 0;
            int code = 0;
            if (s)
            {
                FriendsBlogSettingData settingData = DataShortcut.M_FriendsBlogSettingData;
                // The blocked list is cleared as soon as the transport succeeds, before the code
                // is read, and only the rows from this one page are added back.
                settingData.ClearDataInformation(FriendsBlogSocialType.Forbidden);
                code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    JsonData dataJson = jsonData["data"];
                    dataNum = dataJson.Count;
                    for (int i = 0; i < dataNum; i++)
                    {
                        // Each entry is a bare member id.
                        settingData.AddInfo(dataJson[i].ToLong());
                    }
                }
            }
            if (finished != null)
            {
                // The second value is the number of ids on this page.
                finished(s && code == 0, dataNum);
            }
        });
    }

    public static void onLastWeekRankInfoReq(System.Action<bool> finished = null)
    {
        // Loads last week's top entries for each server and ranking kind.
        string request = "/client/rank?qtype=lastWeek";
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("onLastWeekRankInfoReq : " + jsonData.ToJson());
                int krkCode = jsonData["code"].ToInt();
                if (krkCode == 0)
                {
                    JsonData dataJson = jsonData["data"];
                    JsonData dataList = dataJson["list"];
                    for (int i = 0; i < dataList.Count; i++)
                    { 
                        //参数
                        int serverId = dataList[i]["serverId"].ToInt();
                        //送礼总排行的值
                        int valType = dataList[i]["valType"].ToInt();
                        ServerLastWeekInfo serverLastWeekInfo = new ServerLastWeekInfo();
                        serverLastWeekInfo.memId = dataList[i]["memId"].ToLong();
                        serverLastWeekInfo.nick = dataList[i]["nick"].ToString();
                        serverLastWeekInfo.subNick = dataList[i]["subNick"].ToString();
                        serverLastWeekInfo.head = dataList[i]["headImg"].ToString();
                        // Each row is stored under its own server id and ranking kind, so a single
                        // response can fill several servers.
                        DataShortcut.M_FriendsBlogRankPageData.addServerLastWeekInfo(serverId , valType,serverLastWeekInfo);
                    }
                    // The argument 0 marks a last-week refresh. The week and total requests send
                    // 1.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 0);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    public static void onWeekRankListReq(int nServerId, int nType, System.Action<bool> finished = null)
    {
        // Loads one server's weekly ranking for one kind.
        string request = "/client/rank?qtype=weekRank&serverId=" + nServerId + "&valType=" +nType;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool s, JsonData jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("onWeekRankListReq : " + jsonData.ToJson());
                int krkCode = jsonData["code"].ToInt();
                if (krkCode == 0)
                {
                    JsonData dataJson = jsonData["data"];
                    //参数
                    int serverId = dataJson["serverId"].ToInt();
                    //送礼总周排行的值
                    int valType = dataJson["valType"].ToInt();
                    //列表
                    JsonData weekList = dataJson["list"];
                    int nMyRank = -1;
                    int nMyVal = -1;
                    int nTempWeekRank = 0;
                    BlogUser pBlogUserInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
                    // That server's week data is cleared first, so the list is rebuilt from this
                    // response.
                    DataShortcut.M_FriendsBlogRankPageData.clearServerDataByType(serverId, EFrisBlogRankType.EFrisBlogRankType_Week);
                    for (int i = 0; i < weekList.Count; ++i)
                    {
                        // Ranks are assigned by position, starting at 1. For example, the third
                        // row gets rank 3.
                        ++nTempWeekRank;
                        FriBlogRankCellData cellData = new FriBlogRankCellData();
                        cellData.memId = weekList[i]["memId"].ToLong();
                        cellData.nick = weekList[i]["nick"].ToString();
                        cellData.subNick = weekList[i]["subNick"].ToString();
                        cellData.head = weekList[i]["headImg"].ToString();
                        cellData.val = weekList[i]["val"].ToInt();//这是总周赠送的值
                        cellData.sex = weekList[i]["sex"].ToByte();
                        cellData.vip = weekList[i]["vip"].ToInt();
                        cellData.mark1 = weekList[i]["mark1"].ToInt();
                        cellData.mark2 = weekList[i]["mark2"].ToInt();
                        cellData.uid = weekList[i]["uid"].ToLong();
                        cellData.eKind = (EFrisBlogRankKind)valType;
                        cellData.rank = nTempWeekRank;
                        DataShortcut.M_FriendsBlogRankPageData.addServerWeekRankListCell(serverId,(EFrisBlogRankKind)valType, cellData);
                        // The current member's rank and value are taken from the row whose member
                        // id matches their cached user. They stay -1 when the member is not listed
                        // or not cached.
                        if ((null != pBlogUserInfo) && (pBlogUserInfo.UserIndex == cellData.memId))//我的信息
                        {
                            nMyRank = nTempWeekRank;
                            nMyVal = cellData.val ;
                        }
                    }
                    ServerMyRankInfo myRankInfo = new ServerMyRankInfo();
                    myRankInfo.nRank = nMyRank;
                    myRankInfo.nVal = nMyVal;
                    // Time.time is stored with the rank, giving the seconds since startup when
                    // this data arrived.
                    myRankInfo.lastGetDataTick = UnityEngine.Time.time;
                    DataShortcut.M_FriendsBlogRankPageData.updateServerMyRankInfo(serverId, (EFrisBlogRankKind)valType, EFrisBlogRankType.EFrisBlogRankType_Week, myRankInfo);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 1);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    public static void onTotalRankListReq(int nPage, int nServerId, int nType, System.Action<bool, bool> finished = null)
    {
        // One page of a server's overall ranking for one kind. The parameter here is named page,
        // not pageNo.
        string request = "/client/rank?qtype=totalRank&serverId=" + nServerId + "&valType=" + nType + "&page=" + nPage;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool s, JsonData jsonData) =>
        {
            int totalCount = 0;
            int krkCode = 0;
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("onTotalRankListReq : " + jsonData.ToJson());
                krkCode = jsonData["code"].ToInt();
                if (krkCode == 0)
                {
                    JsonData dataJson = jsonData["data"];
                    //参数
                    int serverId = dataJson["serverId"].ToInt();
                    //送礼总周排行的值
                    int valType = dataJson["valType"].ToInt();
                    //列表
                    int iPage = dataJson["page"].ToInt();
                    int nMyRank = 0;
                    int nMyVal = 0;
                    EFrisBlogRankKind kind = (EFrisBlogRankKind)valType;
                    // Only page 0 carries the current member's rank and value. Page 0 also clears
                    // the stored total list for this kind, so later pages append to it.
                    if (iPage == 0)
                    {
                        nMyRank = dataJson["myRank"].ToInt();
                        nMyVal = dataJson["val"].ToInt();
                        DataShortcut.M_FriendsBlogRankPageData.clearServerDataByKindType(serverId, kind, EFrisBlogRankType.EFrisBlogRankType_Total);
                    }

                    JsonData dataList = dataJson["list"];
                    totalCount = (dataList.Count);
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        FriBlogRankCellData cellData = new FriBlogRankCellData();
                        // Unlike the weekly list, the rank comes from the server instead of the
                        // row position.
                        cellData.rank = dataList[i]["rank"].ToInt();
                        cellData.memId = dataList[i]["memId"].ToLong();
                        cellData.nick = dataList[i]["nick"].ToString();
                        cellData.subNick = dataList[i]["subNick"].ToString();
                        cellData.head = dataList[i]["headImg"].ToString();
                        cellData.val = dataList[i]["val"].ToInt();
                        cellData.sex = dataList[i]["sex"].ToByte();
                        cellData.vip = dataList[i]["vip"].ToInt();
                        cellData.mark1 = dataList[i]["mark1"].ToInt();
                        cellData.mark2 = dataList[i]["mark2"].ToInt();
                        cellData.uid = dataList[i]["uid"].ToLong();
                        cellData.eKind = (EFrisBlogRankKind)valType;
                        DataShortcut.M_FriendsBlogRankPageData.addServerTotalRankListCell(serverId, (EFrisBlogRankKind)valType, cellData);
                    }
                    // The current member's entry is updated only on page 0. Later pages keep the
                    // earlier values.
                    if (iPage == 0)
                    {
                        ServerMyRankInfo myRank = new ServerMyRankInfo();
                        myRank.nRank = nMyRank;
                        myRank.nVal = nMyVal;
                        myRank.lastGetDataTick = UnityEngine.Time.time;
                        DataShortcut.M_FriendsBlogRankPageData.updateServerMyRankInfo(serverId, (EFrisBlogRankKind)valType, EFrisBlogRankType.EFrisBlogRankType_Total, myRank);
                    }

                    // The event passes 1 and the requested page number.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 1, nPage);
                }
            }
            if (finished != null)
            {
                finished(s && krkCode == 0, totalCount > 0);
            }
        });
    }

    public static void onMarkListReq(System.Action<bool> finished = null)
    {
        // Loads every mark the current member owns.
        string request = "/client/mark?qtype=getAllMark";
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("onMarkListReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)//此处先默认为一些数据会正常返回
                {
                    // The mark store is reset before the rows are applied. Marks missing from the
                    // response end up in the reset state.
                    DataShortcut.M_FriendsMarkData.initAllMark();

                    JsonData dataList = jsonData["data"];
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        int id = dataList[i]["id"].ToInt();
                        int code1 = dataList[i]["markCode"].ToInt();
                        int getTime = dataList[i]["getTime"].ToInt();
                        int endTime = dataList[i]["endTime"].ToInt();
                        byte used = dataList[i]["isUse"].ToByte();
                        // Each row is applied by mark code, with its use flag, its obtain and end
                        // times, and the server row id.
                        DataShortcut.M_FriendsMarkData.updateMarkInfo(code1, used, getTime, endTime, id);
                    }
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_MARKLIST_ACK);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    public static void onMarkUseReq(int id, System.Action<bool> finished = null)
    {
        // Switches one mark's use state. The event gives the codes of the marks turned on and off.
        string request = "/client/mark?qtype=opMark&&markId=" +id;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                Singleton<LogManager>.instance.DebugLog("onMarkUseReq : " + jsonData.ToJson());
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    int cCode = jsonData["onMarkCode"].ToInt();
                    int aCode = jsonData["offMarkCode"].ToInt();
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSMARK_ONEMARK_ACK, cCode,aCode);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }





    public static void OnForbiddenOperReq(long memberId, bool oper, System.Action<bool> finished = null)
    {
        // oper true maps to type 0 and false maps to type 1.
        int type = oper ? 0 : 1;
        string request = "/client/user?qtype=forbiddenOp&memberId=" + memberId + "&type=" + type;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    FriendsBlogSettingData settingData = DataShortcut.M_FriendsBlogSettingData;
                    // On success the local block state is updated for memberId.
                    // UpdateInMyForbidden is called the same way whichever direction oper had.
                    settingData.UpdateInMyForbidden(memberId);
                }
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    /// <summary>
    /// 玩家搜索
    /// 1.gsCode  2.nickname  3.uid
    /// </summary>
    public static void OnSearchUserReq(int type, string value, System.Action<bool, List<long>> finished = null)
    {
        // The type selects the search key and value is appended to the query as given.
        string request = "/client/user?qtype=searchUser&type=" + type + "&value=" + value;
        Singleton<FriendsBlogHttp>.instance.Request(request, (s, jsonData) =>
        {
            // The list stays empty unless the search succeeds, and the caller always receives a
            // list object.
            List<long> list = new List<long>();
            if (s)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    // Earlier results are cleared only on code 0, so a failed search leaves them
                    // in the store.
                    DataShortcut.M_FriendsBlogSearchUserData.ClearSearchUser();
                    JsonData dataJson = jsonData["data"];
                    for (int i = 0; i < dataJson.Count; i++)
                    {
                        list.Add(dataJson[i].ToLong());
                    }
                    DataShortcut.M_FriendsBlogSearchUserData.SetInfo(list);
                }
            }
            if (finished != null)
            {
                finished(s, list);
            }
        });
    }

    /// <summary>
    /// 举报
    /// </summary>
    public static void OnReportReq(long memberId, string nickname, string headPhoto, string homePage
        , string mainintroduction
        , int dyId, string dyContent,
        int commentId, string comment,
        int presentId, int objectid, string present, List<string> pics,
        System.Action<bool> finished = null)
    {
        // Sends a report through UploadReport rather than UploadMsg, using the report URL set at
        // login.
        string request = "/fcreport?";
        JsonData postJson = new JsonData();
        // The current server's address and the current user id identify who is reporting.
        postJson["server"] = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).address;
        postJson["uid"] = DataShortcut.GetMyDetail().strUserId;
        postJson["friendid"] = memberId;
        postJson["nickname"] = nickname;
        postJson["head"] = headPhoto;
        // Optional fields are included only when they have a value. A post, comment or gift is
        // attached only when its id is above 0.
        if (!string.IsNullOrEmpty(homePage))
        {
            postJson["mainpage"] = homePage;
        }
        if (!string.IsNullOrEmpty(mainintroduction))
        {
            postJson["mainintroduction"] = mainintroduction;
        }
        if (dyId > 0)
        {
            postJson["updateid"] = dyId;
            postJson["update"] = dyContent;
        }
        if (commentId > 0)
        {
            postJson["commentid"] = commentId;
            postJson["comment"] = comment;
        }
        // The gift fields are gated on objectid, so presentId and present are sent only when
        // objectid is above 0.
        if (objectid > 0)
        {
            postJson["objectid"] = objectid;
            postJson["presentid"] = presentId;
            postJson["present"] = present;
        }
        JsonData picJson = new JsonData();
        // pics must not be null. The picture array is added only when it has entries.
        if (pics.Count > 0)
        {
            for (int i = 0; i < pics.Count; i++)
            {
                picJson.Add(pics[i]);
            }
            postJson["updatepic"] = picJson;
        }
        Singleton<FriendsBlogHttp>.instance.UploadReport(request, postJson, (s, key) =>
        {
            if (finished != null)
            {
                finished(s);
            }
        });
    }

    public static void OnSetCoverReq(string coverKey, System.Action<bool> finished = null)
    {
        // Sets the current member's cover image.
        string request = "/client/user?qtype=setCover";
        JsonData postJson = new JsonData();
        postJson["coverKey"] = coverKey;
        Singleton<FriendsBlogHttp>.instance.UploadMsg(request, postJson, (s, key) =>
        {
            if (s)
            {
                // The local cover is updated with the key from the upload callback, not the
                // coverKey argument.
                DataShortcut.M_FriendsBlogHomePageData.UpdateMyCoverImg(key);
            }
            if (finished != null)
            {
                finished(s);
            }
        });
    }
    public static void userGiftInfoListReq(long membId, byte type,
        int pageNo, int posStart, System.Action<bool, int> success = null)
    {
        // One page of a member's gift ranking. type selects the send or receive list.
        string request = "/client/gift?qtype=userGiftInfoList&memId=" + membId + "&type=" + type
            + "&pageNo="+pageNo+"&posStart="+ 0;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool r, JsonData jsonData) =>
        {
            int code = -1;
            int rowCount = 0;
            if (r)
            {
                code = jsonData["code"].ToInt();
                // A non-zero code returns before success is called, so the caller gets no callback
                // in that case.
                if (code != 0)
                {
                    return;
                }
                long memId = jsonData["memId"].ToLong();
                byte tempType = jsonData["type"].ToByte();
                int tempPageNo = jsonData["pageNo"].ToInt();
                JsonData list = jsonData["list"];
                rowCount = list.Count;
                GiftRankListType listType = (GiftRankListType)tempType;
                FriendsGiftRankData friendsGiftRankData = DataShortcut.M_FriendsGiftRankData;
                List<GiftRankInfo> newList = new List<GiftRankInfo>();
                for (int i = 0; i < rowCount; i++)
                {
                    GiftRankInfo giftRankInfo = new GiftRankInfo();
                    giftRankInfo.SetWeight(list[i]["valCnt"].ToInt());
                    giftRankInfo.SetMemBerId(list[i]["memId"].ToLong());
                    // The first row of every page, not only page 0, gets a fixed name chosen by
                    // the list type.
                    if (i == 0)
                    {
                        giftRankInfo.SetFansName(listType == GiftRankListType.Send ? "Chenbao" : "Tiegan");
                    }
                    // Rank numbers continue from the rows already stored for this member and list.
                    // For example, with 20 rows stored, the next row gets rank 21.
                    giftRankInfo.SetRankNum(
                        friendsGiftRankData.GetDataInformationCount(listType, memId) + 1);
                    friendsGiftRankData.AddDataInformation(listType, giftRankInfo, giftRankInfo.M_MemberId, memId);
                }
                // Raised with the echoed type and page and the number of rows added.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTLISTACK,
                    tempType, tempPageNo, rowCount);
            }
            if (success != null)
            {
                success(r, rowCount);
            }
        });
    }

    public static void userGiftBoxListReq(long memId)
    {
        // Loads the gift box for one member: each gift received and its count.
        string request = "/client/gift?qtype=userGiftBoxList&memId="+memId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool r, JsonData jsonData) =>
        {
            if (r)
            {
                int code = jsonData["code"].ToInt();
                if (code != 0)
                {
                    return;
                }
                long tempMemId = jsonData["memId"].ToLong();
                JsonData list = jsonData["list"];
                int giftCount = list.Count;
                List<GiftRankInfo> newData = new List<GiftRankInfo>();
                for (int i = 0; i < giftCount; i++)
                {
                    GiftRankInfo giftRankInfo = new GiftRankInfo();
                    int giftId = list[i]["giftId"].ToInt();
                    int giftCnt = list[i]["giftCnt"].ToInt();
                    // Each gift id is mapped to its default shop product, and the item name is
                    // read from the item tables.
                    int productId = DataShortcut.M_ShopData.GetDefaultProductId(giftId);
                    giftRankInfo.SetGiftId(productId);
                    giftRankInfo.SetGiftNum(giftCnt);
                    // The sprite is chosen by the row's position in the response, before the sort
                    // below.
                    giftRankInfo.SetSpriteName(i);
                    ShopInformationManager.ShopInformation pShopInformation = Singleton<ShopInformationManager>.instance[productId];
                    ItemInformationManager.ItemInformation tItemInformation = Singleton<ItemInformationManager>.instance[giftId];
                    giftRankInfo.SetGiftName(tItemInformation.itemName);
                    giftRankInfo.SetItemCode(giftId);
                    newData.Add(giftRankInfo);
                }
                // The comparison subtracts x's weight from y's, so higher weights come first. For
                // example, weights 5 and 2 sort as 5 then 2.
                newData.Sort((x, y) =>
                {
                    return Singleton<FriendsGiftInfoModel>.instance.GetWeight(y.M_GiftId.ToString())
                        - Singleton<FriendsGiftInfoModel>.instance.GetWeight(x.M_GiftId.ToString());
                });
                // The sorted gifts are stored as the IceBox list for the member the server echoes
                // back.
                DataShortcut.M_FriendsGiftRankData.AddDataInformationRange(GiftRankListType.IceBox, newData, tempMemId);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTBOXACK);
            }
        });
    }

    public static void UserSingleGiftDetailReq(long memId, int itemCode, int pageNo,int posStart,System.Action<bool,int> success = null)
    {
        // One page of the senders of one gift to one member.
        string request ="/client/gift?qtype=userSingleGiftDetail&memId="+memId
            +"&giftId="+itemCode +"&pageNo="+pageNo+"&posStart="+posStart;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool r, JsonData jsonData) =>
        {
            // code is -1 when the transport fails. Here the code is read with a cast instead of
            // ToInt.
            int code = r ? (int)jsonData["code"] : -1;
            int rowCount = 0;
            if (r && code==0)
            {
                long tempMemId = jsonData["memId"].ToLong();
                int tempGiftId= jsonData["giftId"].ToInt();
                int tempPageNo = jsonData["pageNo"].ToInt();
                JsonData list = jsonData["list"];
                rowCount = list.Count;
                int productId = DataShortcut.M_ShopData.GetDefaultProductId(tempGiftId);
                List<IceBoxSingleInfo> newData = new List<IceBoxSingleInfo>();
                for (int i = 0; i < rowCount; i++)
                {
                    int id = list[i]["id"].ToInt();
                    long sendMemId = list[i]["memId"].ToLong();
                    int giftNum = list[i]["giftCnt"].ToInt();
                    // A missing or null content becomes an empty string.
                    string content = list[i].ContainsKey("content") && list[i]["content"] != null ? list[i]["content"].ToString() : string.Empty;
                    int updateTick = list[i]["updateTick"].ToInt();
                    IceBoxSingleInfo iceBoxSingleInfo = new IceBoxSingleInfo();
                    iceBoxSingleInfo.SetMemberId(sendMemId);
                    iceBoxSingleInfo.SetGiftNum(giftNum);
                    iceBoxSingleInfo.SetContent(content);
                    iceBoxSingleInfo.SetSendTime(updateTick);
                    iceBoxSingleInfo.SetGiftId(productId);
                    iceBoxSingleInfo.SetItemCode(tempGiftId);
                    // Rows are stored under the requested item code and member, not the ids echoed
                    // by the server.
                    DataShortcut.M_IceBoxSingleData.AddDataInformation(itemCode, iceBoxSingleInfo,null,memId);
                }
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTBOXSINGLEACK, pageNo, rowCount,itemCode);
            }
            if (success != null)
            {
                // success receives the transport flag. When the code is non-zero it gets a count
                // of 0.
                success(r, rowCount);
            }
        });
    }

    public static void giftMessageListReq(int maxMsgId,long memberId)
    {
        // Loads gift reminders newer than maxMsgId.
        string request = "/client/message?qtype=giftMessageList&maxMsgId="+maxMsgId;
        Singleton<FriendsBlogHttp>.instance.Request(request, (bool r, JsonData jsonData) =>
        {
            if (r)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    JsonData data = jsonData["data"];
                    int reminderCount = data.Count;
                    // On code 0 the member's reminder list is cleared and rebuilt from this
                    // response.
                    DataShortcut.M_IceBoxSingleData.ClearDataInformation(BoxGiftListType.GiftRemind,memberId);
                    for (int i = 0; i < reminderCount; i++)
                    {
                        JsonData tempData = data[i];
                        long sendMemberId = tempData["memberId"].ToLong();
                        int giftId = tempData["giftCode"].ToInt();
                        int giftCnt = tempData["giftCnt"].ToInt();
                        string content = tempData["content"].ToString();
                        int sendTime = tempData["addTime"].ToInt();
                        int productId = DataShortcut.M_ShopData.GetDefaultProductId(giftId);
                        ShopInformationManager.ShopInformation pShopInformation = Singleton<ShopInformationManager>.instance[productId];
                        IceBoxSingleInfo iceBoxSingleInfo = new IceBoxSingleInfo();
                        iceBoxSingleInfo.SetContent(content);
                        iceBoxSingleInfo.SetGiftId(productId);
                        iceBoxSingleInfo.SetGiftNum(giftCnt);
                        iceBoxSingleInfo.SetMemberId(sendMemberId);
                        iceBoxSingleInfo.SetSendTime(sendTime);
                        iceBoxSingleInfo.SetItemCode(giftId);
                        // Each reminder is keyed by its send time.
                        DataShortcut.M_IceBoxSingleData.AddDataInformation(BoxGiftListType.GiftRemind,iceBoxSingleInfo,sendTime, memberId);
                    }
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_GETREMINDACK,reminderCount);
                }
            }
        });
    }

    public static void DeleteDy(int dyid,System.Action finish=null)
    {
        // Deletes a post. finish runs only on code 0, and no callback signals failure.
        string req = "/client/dynamic?qtype=del&dyId=" + dyid;
        Singleton<FriendsBlogHttp>.instance.Request(req, (r, jsonData) =>
        {
            if (r)
            {
                int code = jsonData["code"].ToInt();
                if (code==0)
                {
                    if (finish != null)
                    {
                        finish();
                    }
                }
            }
        });
    }

    public static void TopDy(int dyid,int op, System.Action finish = null)
    {
        // Sets or clears a pin on a post, depending on op. Like the delete calls, it reports only
        // success.
        string req = "/client/dynamic?qtype=setTop&dyId=" + dyid +"&op="+op;
        Singleton<FriendsBlogHttp>.instance.Request(req, (r, jsonData) =>
        {
            if (r)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    if (finish != null)
                    {
                        finish();
                    }
                }
            }
        });
    }

    public static void DeleteComment(int id,System.Action finish=null)
    {
        // Deletes a comment. finish runs only when the server confirms.
        string req = "/client/dyRelation?qtype=doDelComment&commentId="+id;
        Singleton<FriendsBlogHttp>.instance.Request(req, (r, jsonData) => 
        {
            if (r)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    if (finish != null)
                    {
                        finish();
                    }
                }
            }
        });
    }

    public static void GetMemberId(int gsCode,int userIndex,System.Action<bool,long> finish = null)
    {
        // Resolves a game server code and user index to a feed member id.
        string request = "/client/user?qtype=getMemId&gsId=" + gsCode + "&userIndex=" + userIndex;
        Singleton<FriendsBlogHttp>.instance.Request(request, (success, jsonData) =>
        {
            if (success)
            {
                int code = jsonData["code"].ToInt();
                if (code == 0)
                {
                    long memberId = jsonData["memberId"].ToLong();
                    // A positive id loads that member's home page first. finish then runs only if
                    // the home request succeeds, so the page data is ready when the caller gets
                    // the id.
                    if (memberId > 0)
                    {
                        OnEnterHomeReq(memberId, (s) =>
                        {
                            if (s && finish != null)
                            {
                                finish(success, memberId);
                            }
                        });
                    }
                    else
                    {
                        // An id of 0 or below is passed straight to finish. A transport failure or
                        // non-zero code calls nothing.
                        if (finish != null)
                        {
                            finish(success, memberId);
                        }
                    }

                }
            }
        });


    }

}
