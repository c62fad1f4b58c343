/*
 * Runs the social screens end to end inside the engine. Each session test starts a session and
 * places a view. It then feeds server replies or notifications through Reply and fires UI events
 * through Trigger. Finally it reads private view fields and shared singletons to check what was
 * shown and stored. The later tests build a SocialData directly from a small fixture and check its
 * row layout, search, group collapse, membership and offline-time rules without a session. The
 * last test checks GPSManager distances.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Jobs of the social part (friends list, mail, private chat), run the way the game joins
    /// them: the controllers made by GameMainControl, the view placed as its scene would place
    /// it, the server's reply handed to GameMessageControl; then the rules of the part's data.
    /// </summary>
    [Collection("Engine")]
    public class SocialTests
    {
        /// <summary>
        /// The friends reply is sent twice to show that a repeat still leaves one row and an online
        /// count of 1. The tab click makes the view bind the very collection object the data holds.
        /// </summary>
        [Fact]
        public void MutualFriendsReplyShowsTheFriendUnderItsTitleOnTheFriendsTab()
        {
            StartSession();
            SocialView view = EngineLoop.Place<SocialView>();
            // Read before the replies so the friend's row can be checked against the session's own
            // server code.
            int gsCode = Singleton<ServerManager>.instance.M_MyGSCode;

            // count, then userIndex, nickname, head, headFrame, sex, couple, vip, state
            object[] ann = { 1, 42, "Ann", "ann.png", 3, (byte)0, (byte)0, (byte)2, (byte)1 };
            Reply(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, ann);
            // The list comes again each time the chat board or this screen opens.
            Reply(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, ann);
            Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)SocialChatType.Friends);

            SocialDataCollection rows = DataShortcut.M_SocialData.GetFriendsDataCollection();
            Assert.Same(rows, Field<UIExtendDataView>(view, "m_FriendsDataView").DataCollection);
            // Row 0 is the count title, so row 1 is the friends title and row 2 the first friend
            // under it.
            Assert.Equal(SocialType.FriendAndAttention, rows.GetDataValueAt(1).m_FriendsType);
            Assert.True(rows.GetDataValueAt(1).M_IsTitle);
            Assert.Equal(1, rows.GetDataValueAt(1).M_OnlineCount);
            Assert.Equal("Ann", rows.GetDataValueAt(2).nickName);
            Assert.Equal(gsCode, rows.GetDataValueAt(2).M_GSCode);
            Assert.True(DataShortcut.M_SocialData.FriendContains(42));
            Object.Destroy(view.gameObject);
        }

        /// <summary>
        /// The list reply carries one unread mail, shown as "1". Clicking row 0 and answering the
        /// read request fills in the content, the sender and a read count of 1.
        /// </summary>
        [Fact]
        public void MailListThenReadShowsCountsAndTheOpenedMail()
        {
            StartSession();
            MailView view = EngineLoop.Place<MailView>();

            // page, hasMore, count, read, unread; mail: id, sender, title, date, attachment (none),
            // isRead, seconds left; attachment count
            Reply(MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_LIST_ACK, 1, 0, 1, 0, 1,
                7, "System", "Welcome", "2026-12-13", int.MaxValue, (byte)0, 3600, 0);
            Assert.Equal(1, DataShortcut.M_MailData.GetMailDataCollectionCount());
            Assert.Equal("1", Field<UILabel>(view, "m_LblNoRead").text);

            Trigger(GameEvent.MAIL_READ_CLICK, 0);
            // result, mailId, type, content, attachment count, read, unread
            Reply(MESSAGE_PROTOCOL.MSG_XG_READ_MAIL_ACK, 0, 7, (byte)MailInfo.MailType.System, "Hello there", 0, 1, 0);
            Assert.Equal("Hello there", Field<UILabel>(view, "m_LblContent").text);
            Assert.Equal("System", view.getMailSend());
            Assert.Equal("1", Field<UILabel>(view, "m_LblHasRead").text);
            Object.Destroy(view.gameObject);
        }

        [Fact]
        public void PrivateLineIsStoredAsReceivedAndMarksTheSenderUnread()
        {
            StartSession();
            // Taken first because the unread count lives in a singleton that earlier tests in the
            // collection may already have raised.
            int before = Singleton<ChatUserListManager>.instance.M_UnreadPrivateMessageCount;

            Reply(MESSAGE_PROTOCOL.MSG_XG_PRIVATE_TALK_NTF, 51, "Bea", "hello");

            ChatInfo line = null;
            // FillData yields the ids of lines filed under the sender's name. The loop keeps the
            // last id, which is the line just received.
            foreach (int id in Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, "Bea"))
            {
                line = Singleton<ChatInfoManager>.instance[id];
            }
            Assert.NotNull(line);
            Assert.Equal("hello", line.content);
            Assert.True(line.receive);
            Assert.True(Singleton<ChatManager>.instance.HasUnreadMessage);
            Assert.Equal(before + 1, Singleton<ChatUserListManager>.instance.M_UnreadPrivateMessageCount);

            // Selecting the sender's node clears its unread mark, so the count drops back to its
            // starting value.
            Singleton<ChatUserListManager>.instance.SelectUserChatListNodeUnread(ChatInfoType.Private, "Bea");
            Assert.Equal(before, Singleton<ChatUserListManager>.instance.M_UnreadPrivateMessageCount);
        }

        /// <summary>
        /// Fixture: Anna and Bob are friends, with Bob online through state 1, and Annie is a fan.
        /// All three get the same fields apart from index and name.
        /// </summary>
        static SocialData Friends()
        {
            SocialData data = new SocialData();
            data.InitTitleInfo();
            data.AddInfo(1, SocialType.FriendAndAttention);
            data.GetInfomationByUserIndex(1).UpdateInfo(1, "Anna", "", 0, (byte)0, (byte)0, (byte)0, false, 5);
            data.AddInfo(2, SocialType.FriendAndAttention);
            data.GetInfomationByUserIndex(2).UpdateInfo(2, "Bob", "", 0, (byte)0, (byte)0, (byte)0, false, 5);
            data.GetInfomationByUserIndex(2).state = 1;
            data.AddInfo(3, SocialType.Fans);
            data.GetInfomationByUserIndex(3).UpdateInfo(3, "Annie", "", 0, (byte)0, (byte)0, (byte)0, false, 5);
            return data;
        }

        [Fact]
        public void FriendListPutsOnlinePlayersFirstUnderEachTitle()
        {
            SocialData data = Friends();
            data.SearchInfos(false, string.Empty);
            SocialDataCollection rows = data.GetFriendsDataCollection();
            // Count title, friends title, Bob (online), Anna, attention title, fans title, Annie,
            // family title
            Assert.Equal(8, rows.count);
            // Online Bob sorts ahead of Anna although Anna was added first. GetResouceIndex still
            // follows the order added: Anna 0, Bob 1.
            Assert.Equal("Bob", rows.GetDataValueAt(2).nickName);
            Assert.Equal("Anna", rows.GetDataValueAt(3).nickName);
            Assert.Equal(0, data.GetResouceIndex(1));
            Assert.Equal(1, data.GetResouceIndex(2));
            // Online over total friends: Bob is online out of Anna and Bob, and Annie as a fan is
            // not counted.
            Assert.Equal("1/2", data.GetOnlineAndAllCount());
        }

        [Fact]
        public void SearchShowsOnlyMatchingNamesAndTitleClickClosesAGroup()
        {
            SocialData data = Friends();
            data.SearchInfos(true, "Ann");
            SocialDataCollection rows = data.GetFriendsDataCollection();
            // Searching "Ann" drops Bob and keeps all four titles, so 8 − 1 = 7 rows, with Anna at
            // row 2 and Annie at row 5.
            Assert.Equal(7, rows.count);
            Assert.Equal("Anna", rows.GetDataValueAt(2).nickName);
            Assert.Equal("Annie", rows.GetDataValueAt(5).nickName);
            Assert.True(data.HasSearchResult());

            data.SearchInfos(false, string.Empty);
            // With the search cleared, clicking row 1, the friends title, hides Anna and Bob. That
            // turns 8 rows into 6 and moves Annie to row 4.
            Assert.True(data.UpdateRangeInfo(1));
            Assert.Equal(6, data.GetFriendsDataCollection().count);
            Assert.False(data.UpdateRangeInfo(4), "Annie's row is not a title");
        }

        [Fact]
        public void OnlyFollowedPlayersAreFriendsAndMovingAPlayerLeavesTheOldGroup()
        {
            SocialData data = Friends();
            Assert.True(data.FriendContains(1));
            Assert.False(data.FriendContains(3));
            Assert.False(data.FriendContains(99));

            // Adding an existing player under another type moves them: Annie leaves Fans and
            // becomes a friend through Attention.
            data.AddInfo(3, SocialType.Attention);
            Assert.True(data.FriendContains(3));
            Assert.Empty(data.GetSocialInfosByType(SocialType.Fans));
            Assert.Equal("Annie", data.GetSocialInfosByType(SocialType.Attention)[0].nickName);
        }

        [Fact]
        public void OfflineTimeIsAskedUntilAnsweredAndAgainAfterClearing()
        {
            SocialData data = Friends();
            SocialInformation anna = data.GetInfomationByUserIndex(1);
            // A player needs an offline-time request until CloseReqOfflineTime records the answer,
            // and ClearOfflineTime makes it needed again.
            Assert.True(anna.M_IsOfflineTime);
            data.CloseReqOfflineTime(1);
            Assert.False(anna.M_IsOfflineTime);
            data.ClearOfflineTime();
            Assert.True(anna.M_IsOfflineTime);
            Assert.False(data.GetInfomationByUserIndex(2).M_IsOfflineTime, "online players have no offline time");
            // Zero seconds formats to an empty string.
            Assert.Equal(string.Empty, SocialMessage.FormatOfflineTime(0));
        }

        [Fact]
        public void DistanceIsUnknownWithoutAPositionAndGreatCircleWithOne()
        {
            GPSManager gps = new GPSManager();
            // -1 stands for no position set yet.
            Assert.Equal(-1, gps.GetDistanceWithMine(120f, 30f));
            gps.SetPosition(120f, 30f, "Hangzhou");
            // One degree of latitude north is about 111.19 km, the great-circle length of a degree
            // on a sphere of radius about 6371 km, checked to one decimal.
            Assert.Equal(111.19, gps.GetDistanceWithMine(120f, 31f), 1);
            Assert.Equal(0, gps.GetDistanceWithMine(120f, 30f), 3);
        }
    }
}
