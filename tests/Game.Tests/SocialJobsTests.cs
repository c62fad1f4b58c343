/*
 * Drives the social, mail, gift, chat, blog and room-shop screens end to end and checks what each
 * one asks for and what it shows. A typical test places a view with EngineLoop.Place, uses Expect
 * to read the request that the view sent on the server stream, and pops that request's fields in
 * order. It then feeds a reply with Reply or raises a game event with Trigger, and reads the
 * view's private widgets and the DataShortcut data through Field. Some tests run inside
 * StartTests.InTheCommunity instead, where a Rule pairs a request with a scripted reply. The
 * finally blocks destroy views and remove added handlers, users and records, because the Engine
 * collection's tests share singletons and data.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The social part's jobs as the program joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the request read off a local server socket, the
    /// reply handed to GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class SocialJobsTests
    {
        /// <summary>
        /// Ann lands at index 2 of the friends collection. The search list's single row, by
        /// contrast, sits at index 0.
        /// </summary>
        [Fact]
        public void SocialScreenAsksForMutualFriendsAndListsThem()
        {
            WithServer(stream =>
            {
                // No trigger is needed before the request arrives, because placing the social view
                // is enough for it to ask for mutual friends.
                SocialView view = EngineLoop.Place<SocialView>();
                try
                {
                    // The request code is the friend ack's code minus one, so the test waits for
                    // that code rather than naming a request constant.
                    Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK - 1);
                    // count, then userIndex, nickname, head, headFrame, sex, couple, vip, state
                    Reply(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, 1, 42, "Ann", "ann.png", 3, (byte)0, (byte)0, (byte)2, (byte)1);
                    // The reply only fills the data. Clicking the Friends chat type is what makes
                    // the view bind its friends list.
                    Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)SocialChatType.Friends);

                    SocialDataCollection rows = DataShortcut.M_SocialData.GetFriendsDataCollection();
                    // Assert.Same checks that the view's data view holds the shared collection
                    // instance itself, not a copy of its rows.
                    Assert.Same(rows, Field<UIExtendDataView>(view, "m_FriendsDataView").DataCollection);
                    Assert.Equal("Ann", rows.GetDataValueAt(2).nickName);
                }
                finally
                {
                    // The view is destroyed in finally so that a failed assertion does not leave
                    // it alive for the next test in the collection.
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// A line typed to the selected partner of the message list, who is not in the friend
        /// data, goes out to that partner, trimmed as the chat manager processes it.
        /// </summary>
        [Fact]
        public void ChatSendGoesToAMessageListPartnerOutsideTheFriendDataTrimmed()
        {
            WithServer(stream =>
            {
                SocialView view = EngineLoop.Place<SocialView>();
                MsgSocialData msgData = DataShortcut.M_MsgSocialData;
                SocialInformation bea = new SocialInformation();
                try
                {
                    // Bea gets the session's own GS code, and the selection uses the same code, so
                    // that the selection matches the private user that was added.
                    int gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
                    bea.userIndex = 51;
                    bea.nickName = "Bea";
                    bea.UpdateGSCode(gsCode);
                    msgData.SetChatType(SocialChatType.Message);
                    msgData.AddPrivateUser(bea);
                    msgData.SetSelectInfo(51, gsCode);
                    // The chat manager's last send time is set to -1000 so that the gap since the
                    // previous send is large whatever the current time is.
                    SetField(Singleton<ChatManager>.instance, "m_LastSendTime", -1000f);

                    // "hi " is sent with a trailing space, and the request below carries "hi",
                    // which shows the trim applied before sending.
                    Trigger(GameEvent.SOCIAL_CHAT_SEND_CLICK, "hi ");
                    // The private chat request is popped in order: userIndex 51, then the
                    // nickname, then the text. Popping out of order would read the wrong fields.
                    Message request = Expect(stream, Protocol.XY_GAMECOMMON + (int)XG_BASE.XG_PRIVATE_CHAT_REQ);
                    Assert.Equal(51, Pop<int>(request));
                    Assert.Equal("Bea", Pop<string>(request));
                    Assert.Equal("hi", Pop<string>(request));
                }
                finally
                {
                    // Bea is removed from the message data so that later tests do not find her
                    // among the private chat users.
                    msgData.RemoveLocalChatUser(bea);
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void MailScreenAsksForTheFirstPageAndShowsTheUnreadCount()
        {
            WithServer(stream =>
            {
                MailView view = EngineLoop.Place<MailView>();
                try
                {
                    // Placing the mail view sends the list request without any click. Its first
                    // field is the page number, and the first page is 1, not 0.
                    Message request = Expect(stream, (int)Major.ML_BASE + (int)ML_BASE.ML_MAILLIST_REQ);
                    int page = 0;
                    request.Pop(ref page);
                    Assert.Equal(1, page);

                    // page, hasMore, count, read, unread; mail: id, sender, title, date,
                    // attachment (none), isRead, seconds left; attachment count
                    Reply(MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_LIST_ACK, 1, 0, 1, 0, 1,
                        7, "System", "Welcome", "2026-12-13", int.MaxValue, (byte)0, 3600, 0);
                    // The reply lists one mail with an unread count of 1, and that count is what
                    // the view's unread label shows.
                    Assert.Equal(1, DataShortcut.M_MailData.GetMailDataCollectionCount());
                    Assert.Equal("1", Field<UILabel>(view, "m_LblNoRead").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>A mail state of 3 mails with 1 read, which the server sends as the mail view asks for its
        /// first page, shows in the view as 1 read and 2 unread.</summary>
        [Fact]
        public void MailStateShowsItsReadAndUnreadCountsInTheMailView()
        {
            // The Rule answers the mail list request with a mail state ack whose first two ints
            // are 3 and 1. The view shows 1 read and 3 − 1 = 2 unread.
            StartTests.InTheCommunity(log =>
            {
                // The mail view, a pop-up, as its prefab holds it.
                MailView view = EngineLoop.Place<MailView>();
                PanelScenesStartTests.Logged(log, "reply 1800 13");
                // Running half a second gives the scripted reply time to reach the view before its
                // labels are read.
                Program.Run(0.5f);
                Assert.Equal("1", Field<UILabel>(view, "m_LblHasRead").text);
                Assert.Equal("2", Field<UILabel>(view, "m_LblNoRead").text);
            }, StartTests.Rule(Major.ML_BASE, (int)ML_BASE.ML_MAILLIST_REQ, (int)ML_BASE.ML_MAILSTATE_ACK,
                "int:3 int:1 int:0 byte:0 int:0 byte:0 byte:0 int:0 int:0"));
        }

        [Fact]
        public void PlayerGiftSendTabAsksForTheCountsAndShowsThemByTier()
        {
            WithServer(stream =>
            {
                // Eve is registered both as a user detail with index 31 and as the common data's
                // name, and the count request carries both values.
                UserDetail eve = new UserDetail();
                eve.GetAvatarInfo().Init(0, "Eve");
                eve.userIndex = 31;
                DataShortcut.M_UserData.AddUserDetail(eve);
                DataShortcut.M_CommonData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, "Eve");
                PlayerGiftView view = EngineLoop.Place<PlayerGiftView>();
                try
                {
                    // The send tab of the scene calls the view's handler when it is checked.
                    view.SetSendTab();
                    // The gift count request is SEND_PRESENT_BASE + 2. Its fields are popped as
                    // nickname, userIndex, then direction.
                    Message request = Expect(stream, (int)Major.SEND_PRESENT_BASE + 2);
                    string nickName = null;
                    int userIndex = -1;
                    // The locals start at values the request must overwrite (null, -1, 9), so a
                    // Pop that left a field untouched would fail the checks.
                    byte direction = 9;
                    request.Pop(ref nickName).Pop(ref userIndex).Pop(ref direction);
                    Assert.Equal("Eve", nickName);
                    Assert.Equal(31, userIndex);
                    Assert.Equal(0, direction);

                    // result, nickname, userIndex, type, levels, then level and count (6;5;4 tiers)
                    Reply(MESSAGE_PROTOCOL.MSG_GC_COUNT_LIST_ACK, 0, "Eve", 31,
                        (byte)GiftType.Send, 2, 6, 3, 4, 8);
                    Assert.Equal("3", Field<UILabel>(view, "m_HighGift").text);
                    Assert.Equal("0", Field<UILabel>(view, "m_MediumGift").text);
                    Assert.Equal("8", Field<UILabel>(view, "m_LowGift").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void PrivateChatFromTheNewDialogOpensTheSocialScreenOnThatPlayer()
        {
            // No server stream is used here. The click event alone must add Cara to the message
            // list data.
            StartSession();
            int gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
            Trigger(GameEvent.CHATNEWDIALOG_PRIVATE_CLICK, "Cara", 77, gsCode);
            // Looking Cara up by userIndex 77 checks that the event's arguments were stored under
            // that index with her nickname.
            SocialInformation row = DataShortcut.M_MsgSocialData.GetMsgDataCollection().GetDataValueByUserIndex(77);
            Assert.NotNull(row);
            Assert.Equal("Cara", row.nickName);
        }

        [Fact]
        public void HornScreenAsksForTheHornListAndKeepsTheReply()
        {
            WithServer(stream =>
            {
                AutoSpeakersView view = EngineLoop.Place<AutoSpeakersView>();
                try
                {
                    // The horn list request code is written as 700 + 149.
                    Expect(stream, 700 + 149);
                    // The count opens at the global table's most.
                    Assert.Equal("10", Field<UILabel>(view, "m_CntLabel").text);
                    // count, then nick, userIndex, vip, elapse, addon, count, content, colour
                    Reply(MESSAGE_PROTOCOL.MSG_XG_AUTO_AUTO_LABA_LIST_ACK, 1, "Dan", 5, (byte)0, 10, (byte)1, 3, "hi all", (byte)2);
                    // The reply's count of 1 gives exactly one entry in the game data's
                    // auto-speaker list, whatever the label showed before.
                    Assert.Single(GameMainControl.instance.GetGameData().GetAutoSpeakersData().ms_vAutoSpeakersData);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Wraps one path and its JSON body into the one-entry dictionary that
        /// BlogJobsTests.WithBlogServer takes.
        /// </summary>
        static void WithBlogServer(string path, string json, System.Action run)
        {
            BlogJobsTests.WithBlogServer(new System.Collections.Generic.Dictionary<string, string> { { path, json } }, run);
        }

        [Fact]
        public void FriendsBlogAsksTheBlogServerForNewMessagesAndShowsTheCount()
        {
            // The game server stream and the blog server run together, and the blog server answers
            // client/message with msgCount 4.
            WithServer(stream => WithBlogServer("client/message", "{\"code\":0,\"msgCount\":4,\"maxMsgId\":9}", () =>
            {
                // The create event is raised before the view is placed, so the blog data is
                // already asking when the view starts.
                Trigger(GameEvent.FRIENDSBLOG_VIEW_CREATE, FriendsBlogEntryType.FirstPage);
                FriendsBlogView view = EngineLoop.Place<FriendsBlogView>();
                try
                {
                    UILabel count = Field<UILabel>(view, "m_MyDynamicCount");
                    // The blog answer arrives asynchronously, so the engine loop runs until the
                    // label reads "4". The assertion after it fails if RunUntil stopped first.
                    BlogJobsTests.RunUntil(() => count.text == "4");
                    Assert.Equal("4", count.text);
                    Assert.True(Field<GameObject>(view, "m_SelectedOptionDot").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            }));
        }

        [Fact]
        public void BlogUsersAreFetchedFromTheBlogServerAndTheRequesterIsAnswered()
        {
            WithBlogServer("client/user", BlogJobsTests.Hana, () =>
            {
                // A fresh object stands for the requester. The handler keeps only acks whose
                // second argument is that same instance, so answers meant for other requesters are
                // ignored.
                object requester = new object();
                object[] answer = null;
                EventHandler onAnswer = args => { if (args[1] == requester) answer = args; };
                GameEventControl.instance.AddEventHandler(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, onAnswer);
                try
                {
                    Trigger(GameEvent.FRIENDSBLOGUSER_GETUSER, new System.Collections.Generic.List<long> { 5001 }, requester);
                    BlogJobsTests.RunUntil(() => answer != null);
                    Assert.NotNull(answer);
                    Assert.Equal("Hana", DataShortcut.M_FriendsBlogUserData.GetInformation(5001).NickName);
                }
                finally
                {
                    // The handler is removed in finally so it cannot catch acks raised by later
                    // tests.
                    GameEventControl.instance.RemoveEventHandler(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, onAnswer);
                }
            });
        }

        [Fact]
        public void SearchScreenAsksForRecommendedPlayersAndListsThem()
        {
            WithServer(stream =>
            {
                SocialSearchUserView view = EngineLoop.Place<SocialSearchUserView>();
                try
                {
                    // The recommendation request is OTHER_BASE plus RECOMMEND_FRIEND_LIST_REQ,
                    // sent just from placing the search view.
                    Expect(stream, (int)Major.OTHER_BASE + (int)OTHER_BASE.RECOMMEND_FRIEND_LIST_REQ);
                    // count, then userIndex, nickname, head, headFrame, sex, couple, vip, state
                    Reply(MESSAGE_PROTOCOL.MSG_XG_FAMILY_RECOMMEND_FRIEND_LIST_ACK, 1, 61, "Finn", "", 0, (byte)1, (byte)0, (byte)0, (byte)1);

                    SocialSearchUserDataCollection rows = DataShortcut.M_SocialSearchUserData.GetDataCollection();
                    Assert.Same(rows, Field<UIExtendDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal(1, rows.count);
                    Assert.Equal("Finn", rows.GetDataValueAt(0).nickName);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void PlayerMenuOfAFriendShowsTheRemoveButtonAndHidesTheBlogButtonWithoutABlog()
        {
            StartSession();
            int gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
            // The friend list reply makes Ann (42) a friend before the menu opens, so the menu
            // treats her as a friend.
            Reply(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK, 1, 42, "Ann", "", 0, (byte)0, (byte)0, (byte)0, (byte)1);
            Trigger(GameEvent.CHATDETAILNEW_VIEW_CREATE, (int)ChatDetailType.Friend, 42, "Ann", gsCode);
            // The scene holds one button a menu entry.
            ChatDetailNewView view = EngineLoop.Place<ChatDetailNewView>(v =>
            {
                // The view's m_HandleGroup gets 12 placeholder objects, one per menu entry, before
                // it starts. The checks index into that list.
                for (int i = 0; i < 12; i++)
                {
                    Field<System.Collections.Generic.List<GameObject>>(v, "m_HandleGroup").Add(new GameObject("handle" + i));
                }
            });
            try
            {
                System.Collections.Generic.List<GameObject> handles = Field<System.Collections.Generic.List<GameObject>>(view, "m_HandleGroup");
                // For a friend the add button's sprite becomes bt_Shanchu. Handle 9 stays hidden
                // because, as the assertion's message says, Ann has no friends blog.
                Assert.Equal("bt_Shanchu", Field<UISprite>(view, "m_AddFriendSprite").spriteName);
                Assert.True(handles[0].activeSelf);
                Assert.False(handles[9].activeSelf, "Ann has no friends blog");
                Assert.False(handles[11].activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }

        [Fact]
        public void IdentifyCodeCheckAsksTheServerAndItsPassStartsLadderMatching()
        {
            WithServer(stream =>
            {
                IdentifyCodeView view = EngineLoop.Place<IdentifyCodeView>();
                object[] matching = null;
                EventHandler onMatching = args => matching = args;
                GameEventControl.instance.AddEventHandler(GameEvent.LADDER_START_MATCHING, onMatching);
                try
                {
                    // The check starts with use 0, which the request carries back as its only
                    // popped field.
                    Trigger(GameEvent.IDENTIFYCODE_VIEW_INDENTIFY_CHECK_START, (byte)0);
                    Message request = Expect(stream, 24200);
                    // The value starts at 9 so that a Pop that did not overwrite it would fail the
                    // check for 0.
                    byte use = 9;
                    request.Pop(ref use);
                    Assert.Equal(0, use);

                    // result, use (0 ladder)
                    Reply(MESSAGE_PROTOCOL.MSG_LOCAL_CHECK_RANDOM_FILE_ACK, 0, (byte)0);
                    // A pass result of 0 with use 0 raises LADDER_START_MATCHING with the single
                    // argument true.
                    Assert.Equal(new object[] { true }, matching);
                }
                finally
                {
                    GameEventControl.instance.RemoveEventHandler(GameEvent.LADDER_START_MATCHING, onMatching);
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void GiftShopListsTheGiftsAndAnOwnedGiftGoesToTheSelectedSeat()
        {
            WithServer(stream =>
            {
                // The start's gift shop (a flower and a cake under its "Flowers" title), a flower in the bag.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // One item 208001 goes into the bag, seat 3 is selected, and the room shop data is
                // reset. The owned gift can then be sent from the shop to that seat.
                DataShortcut.M_BagData.AddItemToBag(208001, 1);
                DataShortcut.M_RoomShopData.Reset();
                DataShortcut.M_RoomData.SetSlotSelected(3);
                DataShortcut.M_GiftData.SetUseHint(true);

                // The room scene's shop panel, set to the gift shop.
                RoomShopView view = EngineLoop.Place<RoomShopView>(v => typeof(RoomShopView).GetField("m_ShopType", flags).SetValue(v, ShopType.Gift));
                try
                {
                    // The grid lists the shop entries 100208001 and 100208002. Clicking the first
                    // one sends a request naming the bag item 208001.
                    Assert.Equal(new[] { 100208001, 100208002 }, Field<GridIntContents>(view, "m_GridIntItem").intContents);

                    Trigger(GameEvent.ROOM_SHOP_ITEM_CLICK, 100208001, (int)ShopType.Gift);
                    Message request = Expect(stream, (int)Major.SEND_PRESENT_BASE + 4);
                    byte slot = 0;
                    int itemCode = 0;
                    // The present request is popped as the seat byte, then the item code: seat 3
                    // and 208001.
                    request.Pop(ref slot).Pop(ref itemCode);
                    Assert.Equal(3, slot);
                    Assert.Equal(208001, itemCode);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    // The room shop data is reset again after the view is gone, so later tests
                    // start from a clean shop.
                    DataShortcut.M_RoomShopData.Reset();
                }
            });
        }

        [Fact]
        public void RoomBubbleFadingClearsTheShownVoiceLineNotOneStillUploading()
        {
            StartSession();
            // One voice record is already done (Success) and one is still uploading (InProgress).
            // Each room chat line points at one of them.
            ChatRecord shown = Singleton<ChatRecordManager>.instance.Enqueue("a", ChatRecordState.Success);
            ChatRecord pending = Singleton<ChatRecordManager>.instance.Enqueue("b", ChatRecordState.InProgress);
            UserDetail ann = new UserDetail();
            ann.GetAvatarInfo().ChangeName("Ann");
            ChatInfo[] lines = { new ChatInfo { recordID = shown.id }, new ChatInfo { recordID = pending.id } };
            // A UIPanelAlpha is added before the bubble starts, to match the panel that the
            // bubble's fading works with.
            ChatBubble3D bubble = EngineLoop.Place<ChatBubble3D>(v => v.gameObject.AddComponent<UIPanelAlpha>());
            try
            {
                bubble.Init(ann);
                foreach (ChatInfo line in lines)
                {
                    line.chatInfoType = ChatInfoType.ROOM;
                    line.nickname = "Ann";
                    line.content = "hi";
                    Singleton<ChatInfoManager>.instance.Enqueue(line);
                }
                // Stepping 7 seconds lets the bubble show the lines and fade. Fading resets the
                // finished record to None and leaves the uploading one InProgress.
                EngineLoop.Step(7f);

                Assert.Equal(ChatRecordState.None, shown.chatRecordState);
                Assert.Equal(ChatRecordState.InProgress, pending.chatRecordState);
            }
            finally
            {
                Object.DestroyImmediate(bubble.gameObject);
                // Both records and both chat lines are removed from the shared managers so the
                // next tests see empty queues.
                Singleton<ChatRecordManager>.instance.Remove(shown.id);
                Singleton<ChatRecordManager>.instance.Remove(pending.id);
                foreach (ChatInfo line in lines)
                {
                    Singleton<ChatInfoManager>.instance.Remove(line.id);
                }
            }
        }
    }
}
