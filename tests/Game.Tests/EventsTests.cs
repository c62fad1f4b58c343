/*
 * Runs the events part's jobs against the shared engine: each test places a view or triggers a
 * game event, reads the request the game wrote to the local server's stream, hands a reply built
 * field by field to the message control, and checks the widgets and data it changed. EnsureGame
 * must run before tests that rely on GameMainControl's controllers; it creates them at most once
 * for the whole process and removes any prompt layer a previous test left. Frame builds the byte
 * messages that replies and the badge manager's direct calls read, and FillTable and DailyPanel
 * build config rows and the daily panel for this and other test classes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Jobs of the events part (daily and normal tasks, the task season's ranking, rewards, badges,
    /// the scene notice panel), run the way the game joins them: the controllers made by
    /// GameMainControl, the view placed as its scene would place it, the request read off the
    /// server's end, the reply handed to GameMessageControl; then the rules of the part's data.
    /// </summary>
    [Collection("Engine")]
    public class EventsTests
    {
        /// <summary>
        /// Guards EnsureGame's check-then-create, so two callers can neither create two
        /// GameMainControl objects nor run InitGameControl twice.
        /// </summary>
        static readonly object s_Lock = new object();
        /// <summary>
        /// Static, so it holds for the whole process: once InitGameControl has run, later tests
        /// reuse the same controllers instead of registering them again.
        /// </summary>
        static bool s_GameControls;

        /// <summary>
        /// Prepares the shared game before a test. It creates the main control when none exists,
        /// runs its control setup once, and removes any object tagged Prompt, so a prompt raised
        /// here finds no layer and is dropped.
        /// </summary>
        static void EnsureGame()
        {
            lock (s_Lock)
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                if (!s_GameControls)
                {
                    GameMainControl.instance.InitGameControl();
                    s_GameControls = true;
                }
                // No prompt layer here (another test may leave one): prompts are then dropped.
                GameObject prompt = GameObject.FindGameObjectWithTag("Prompt");
                if (prompt != null)
                {
                    Object.DestroyImmediate(prompt);
                }
            }
        }

        /// <summary>
        /// Builds a message with the given protocol by pushing each field in order and closing it
        /// with PushEnd. For example, Frame(0, { 0, 1 }) gives the badge manager a reply with
        /// result 0 for badge 1.
        /// </summary>
        static Message Frame(int protocol, object[] fields)
        {
            Message msg = new Message(protocol, 0);
            foreach (object field in fields)
            {
                msg.Push(field);
            }
            msg.PushEnd();
            return msg;
        }

        /// <summary>
        /// Fills a config table as a record count and the rows' fields, the way a table reply
        /// carries it.
        /// </summary>
        internal static void FillTable(System.Action<Message> parse, params object[] rows)
        {
            // The count is always 1, so all the given fields form one record. FillTable(parse, 7,
            // "a") makes the fields 1, 7, "a".
            object[] fields = new object[rows.Length + 1];
            fields[0] = 1;
            rows.CopyTo(fields, 1);
            Message msg = Frame(0, fields);
            // Clear is called, as the tests do before popping a frame they read, so parse starts
            // reading at the count rather than after the last pushed field.
            msg.Clear();
            parse(msg);
        }

        /// <summary>The daily panel with its milestone cell, a child of the panel's prefab that it copies for each milestone.</summary>
        static ActiveTaskView DailyPanel()
        {
            // The milestone cell is made inside Place's setup callback and parented without
            // keeping its world position, so the panel has its template before any test step runs.
            return EngineLoop.Place<ActiveTaskView>(v =>
            {
                DailyRewardCell cell = EngineLoop.Place<DailyRewardCell>();
                cell.transform.SetParent(v.transform, false);
                SetField(v, "m_CellTemplete", cell);
            });
        }

        /// <summary>
        /// Reply layout traced: result 0, activity value 35, coin 120, season 2, one task (id 2,
        /// progress 2, state 1), no milestones. The label shows 35, season 2 gives the title photo
        /// name, and state 1 makes task 2 claimable.
        /// </summary>
        [Fact]
        public void DailyTaskPanelAsksForTheListAndShowsActivityValueAndSeasonTitle()
        {
            EnsureGame();
            WithServer(stream =>
            {
                ActiveTaskView view = DailyPanel();
                try
                {
                    // A request's protocol number is its acknowledgement's number minus one, so
                    // the first frame after placement must be the list request.
                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK - 1, request.protocol);

                    // result, activity value, coin, season, tasks (id, progress, state), milestones
                    // (the start's season 2 and daily task 2)
                    Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK, 0, 35, 120, 2, (byte)1, 2, 2, (byte)1, (byte)0);

                    Assert.Equal("35", Field<UILabel>(view, "m_LabelActivevalue").text);
                    Assert.Equal("season2_title", Field<string>(Field<UIPhoto>(view, "m_ActiveTitle"), "m_LoadPhotoName"));
                    ActiveTaskData data = DataShortcut.M_ActiveTaskData;
                    // Same, not Equal: the task list view must be bound to the data's own
                    // collection, so later changes to the data reach the view.
                    Assert.Same(data.M_TaskDataCollection, Field<UIBaseDataView>(view, "m_DataviewTaskList").DataCollection);
                    Assert.True(data.GetTaskInfoByID(2).M_CanGet);
                    Assert.Equal(120, DataShortcut.M_ActiveRewardData.M_ActiveCoin);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Claims the first row of the list reply, which is task 2. The claim reply's activity
        /// value 30 and coin 60 replace the list's 20 and 50, and the table's 100 gold is added to
        /// the own detail.
        /// </summary>
        [Fact]
        public void ClaimingADailyTaskSendsItsIdAndCreditsTheTableReward()
        {
            EnsureGame();
            WithServer(stream =>
            {
                ActiveTaskView view = DailyPanel();
                try
                {
                    // Discards the list request that placing the panel sends.
                    Message.ReadFrame(stream);
                    // The start's daily task 2 gives 100 gold.
                    Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK, 0, 20, 50, 2, (byte)1, 2, 1, (byte)1, (byte)0);
                    // Gives the own detail a fresh object, so the gold read next is the base the
                    // table reward is added to.
                    DataShortcut.M_UserData.InitMyDetail(new UserDetail());
                    int gold = DataShortcut.GetMyDetail().M_GoldCash;

                    // The argument is the row index (0), not the task id; the request must still
                    // carry id 2.
                    Trigger(GameEvent.ACTIVETASK_GET_CLICK, 0);
                    Message request = Expect(stream, (int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_REWARD_ACK - 1);
                    int taskID;
                    request.Pop(out taskID);
                    Assert.Equal(2, taskID);

                    // result, task, activity value and coin after the claim
                    Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_REWARD_ACK, 0, 2, 30, 60);

                    Assert.Equal(gold + 100, DataShortcut.GetMyDetail().M_GoldCash);
                    Assert.True(DataShortcut.M_ActiveTaskData.GetTaskInfoByID(2).M_Received);
                    Assert.Equal("30", Field<UILabel>(view, "m_LabelActivevalue").text);
                    Assert.Equal(60, DataShortcut.M_ActiveRewardData.M_ActiveCoin);
                    // The reward popup took the queued rewards.
                    Assert.Empty(DataShortcut.M_RewardItemData.M_RewardItems);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Reply traced: one task, id 1, progress 2, ongoing, one item reward 1001 three times for
        /// no days. The table text's {0} takes the progress, giving "Win 2 dances". The gold from
        /// the table fills slot 0 and the item fills slot 1, so slot 2 of the three stays hidden.
        /// </summary>
        [Fact]
        public void NormalTaskListShowsTheSelectedTasksTextAndRewards()
        {
            EnsureGame();
            WithServer(stream =>
            {
                NormalTaskView view = EngineLoop.Place<NormalTaskView>();
                try
                {
                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)MESSAGE_PROTOCOL.MSG_XG_TASK_LIST_ACK - 1, request.protocol);
                    // The three reward slots are set only after the request is read, before the
                    // reply that fills them.
                    GameObject[] slots = { new GameObject("r0"), new GameObject("r1"), new GameObject("r2") };
                    SetField(view, "m_ObjRewards", slots);
                    SetField(view, "m_ResLoadRewards", new ResourceLoad[] { slots[0].AddComponent<ResourceLoad>(), slots[1].AddComponent<ResourceLoad>(), slots[2].AddComponent<ResourceLoad>() });
                    SetField(view, "m_LabelRewardCount", new UILabel[] { slots[0].AddComponent<UILabel>(), slots[1].AddComponent<UILabel>(), slots[2].AddComponent<UILabel>() });

                    // Hidden first, so the check below shows that the reply turned the accept
                    // sprite on.
                    Field<GameObject>(view, "m_SpriteAccept").SetActive(false);
                    // count; task id, progress, state, item rewards (code, times, days)
                    // (the start's task 1: "Win {0} dances", 50 gold)
                    Reply(MESSAGE_PROTOCOL.MSG_XG_TASK_LIST_ACK, (byte)1, 1, 2, (byte)TaskState.OnGoing, (byte)1, 1001, 3, 0);

                    Assert.Equal("Win 2 dances", Field<UILabel>(view, "m_LabelTaskDesc").text);
                    // The table's gold comes first, then the item from the reply.
                    Assert.Equal("1", Field<ResourceLoad[]>(view, "m_ResLoadRewards")[0].resourceName);
                    Assert.Equal("1001", Field<ResourceLoad[]>(view, "m_ResLoadRewards")[1].resourceName);
                    Assert.False(slots[2].activeSelf);
                    Assert.True(Field<GameObject>(view, "m_SpriteAccept").activeSelf);

                    // An empty list shows its placeholder row as no task.
                    Reply(MESSAGE_PROTOCOL.MSG_XG_TASK_LIST_ACK, (byte)0);
                    Assert.Equal(UserMgr.getInstance.languageReader["ACTIVETASK_NOTASKDESC"], Field<UILabel>(view, "m_LabelTaskDesc").text);
                    Assert.False(Field<GameObject>(view, "m_SpriteAccept").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Reply traced: own rank 2 with 80 coins, then two rows, Ann 95 and Me 80. The own label
        /// joins the rank and the own nickname, and each row's name is prefixed with its rank,
        /// giving "1 Ann".
        /// </summary>
        [Fact]
        public void SeasonPanelAsksForTheFriendRankingAndShowsTheOwnRank()
        {
            EnsureGame();
            WithServer(stream =>
            {
                ActiveCurrentSeasonView view = EngineLoop.Place<ActiveCurrentSeasonView>();
                try
                {
                    // The five reward checkboxes of the prefab, then the panel opened again.
                    UICheckbox[] boxes = new UICheckbox[5];
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        boxes[i] = new GameObject("reward" + i).AddComponent<UICheckbox>();
                    }
                    SetField(view, "m_CkbRewards", boxes);
                    // Turning the object off and on again runs its enable step once more with the
                    // five checkboxes in place, and that step sends the ranking request read
                    // below.
                    view.gameObject.SetActive(false);
                    view.gameObject.SetActive(true);

                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_FRIEND_RAND_ACK - 1, request.protocol);

                    // own rank and coin, count, then name and coin from rank 1
                    Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_FRIEND_RAND_ACK, 2, 80, (byte)2, "Ann", 95, "Me", 80);

                    Assert.Equal("2 " + DataShortcut.GetMyDatail().M_NickName, Field<UILabel>(view, "m_LabelMyRankName").text);
                    Assert.Equal("80", Field<UILabel>(view, "m_LabelMyRankActiveCoin").text);
                    IDataCollection rows = DataShortcut.M_ActiveRewardData.GetRankListDataCollection();
                    Assert.Equal("1 Ann", ((ActiveRewardData.ActiveRankCellInfo)rows.GetDataValueAt(0)).M_Name);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The touch position is sent in thousandths as integers: (12.5, 7) becomes 12500 and 7000,
        /// after the key byte 3.
        /// </summary>
        [Fact]
        public void KeyTouchIsReportedWithItsPositionInThousandths()
        {
            EnsureGame();
            WithServer(stream =>
            {
                UICamera.currentTouch = new UICamera.MouseOrTouch();
                UICamera.currentTouch.pos = new Vector2(12.5f, 7f);
                try
                {
                    // A dance round starts with a clean history, then the keys come.
                    Trigger(GameEvent.ANTIPLUG_CLEAR_DATA);
                    Trigger(GameEvent.ANTIPLUG_KEYBOARD, 3);
                }
                finally
                {
                    // The touch is reset in finally so no later test sees this fake touch.
                    UICamera.currentTouch = null;
                }

                Message request = Message.ReadFrame(stream);
                Assert.Equal((int)SysMsg.CL_HACK + (int)MsgID_Hack.CC_REPORT, request.protocol);
                byte key;
                int x, y;
                request.Pop(out key).Pop(out x).Pop(out y);
                Assert.Equal(new object[] { (byte)3, 12500, 7000 }, new object[] { key, x, y });
            });
        }

        /// <summary>The start's kept banner shows the game's banner over the sprite of its type; a system
        /// broadcast that comes while it scrolls waits, and shows when the scroll ends.</summary>
        [Fact]
        public void BannerReplyScrollsItsTextOverTheSpriteOfItsType_ABroadcastFollows()
        {
            // Runs inside the community scene that the start builds. The banner is parented under
            // the main control, and the reply's type 2 picks its sprite name.
            StartTests.InTheCommunity(_ =>
            {
                BannerView view = Object.FindObjectOfType<BannerView>();
                Assert.Same(GameMainControl.instance.transform, view.transform.parent);

                // result, type, id, text, begin, end
                Reply(MESSAGE_PROTOCOL.MSG_XG_AD_BANNER_ACK, 0, (byte)2, "b1", "Gift sale", "2026-12-01", "2026-12-31");
                // The broadcast arrives while the banner is still scrolling, so the label must
                // keep the banner text until the scroll ends.
                Reply(MESSAGE_PROTOCOL.MSG_XG_NOTICE_MSG_ACK, "Server restarts at noon");

                Assert.Equal("Gift sale", view.m_BannerLabel.text);
                Assert.Equal("libao", view.m_BannerSprite.spriteName);
                TweenPosition scroll = view.m_BannerLabel.GetComponent<TweenPosition>();
                Assert.True(scroll.enabled);
                // Advances frames for at most the tween's duration plus one second, stopping early
                // as soon as the label changes.
                for (float end = Time.time + scroll.duration + 1f; Time.time < end && view.m_BannerLabel.text == "Gift sale"; ) Program.Run(0.1f);
                Assert.Equal("Server restarts at noon", view.m_BannerLabel.text);
                Assert.Equal("hengfu", view.m_BannerSprite.spriteName);
            });
        }

        /// <summary>
        /// Sending tip state 0 writes the settings frame in the order volume, invite, tip. Volume
        /// and invite come from the stored settings, not the event.
        /// </summary>
        [Fact]
        public void TurningTipsOffSavesTheSettingsWithTheStoredVolumeAndInviteState()
        {
            EnsureGame();
            GameSettingData settings = DataShortcut.M_GetGameSettingData;
            WithServer(stream =>
            {
                Trigger(GameEvent.GAMESETTING_TIP_STATE_CHANGE, 0);

                Message request = Message.ReadFrame(stream);
                Assert.Equal(Protocol.XY_GAMECOMMON + (int)XG_BASE.XG_GAME_SET_REQ, request.protocol);
                byte volume, invite, tip;
                request.Pop(out volume).Pop(out invite).Pop(out tip);
                Assert.Equal(new object[] { (byte)settings.GetBGVolume(), settings.GetForbidInviteStateByte(), (byte)0 },
                    new object[] { volume, invite, tip });
            });
        }

        /// <summary>
        /// Reply traced: one day at index 0, not signed, no cost or items, then the bonus entry's
        /// flag 1 and no items. Clicking index 0 sends day 1, one above the index.
        /// </summary>
        [Fact]
        public void SigningADayOfTheSevenDayGiftMarksItSignedAndShowsTheReward()
        {
            EnsureGame();
            WithServer(stream =>
            {
                // result; count; index, state, cost, item count; the bonus entry's flag and items
                Reply(MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_INFO_ACK, 1, 1, 0, (int)SevenDayGiftData.SevenDayGiftState.NotSigned, 0, 0, 1, 0);
                SevenDayGiftView view = EngineLoop.Place<SevenDayGiftView>();
                try
                {
                    // Hidden first, so its showing afterwards comes from the sign reply.
                    Field<GameObject>(view, "m_PanelReward").SetActive(false);
                    Trigger(GameEvent.SEVENDAYGIFT_SIGN_CLICK, 0);
                    Message request = Message.ReadFrame(stream);
                    Assert.Equal((int)MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_ACK - 1, request.protocol);
                    int day;
                    request.Pop(out day);
                    Assert.Equal(1, day);

                    Reply(MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_ACK, 0);

                    Assert.Equal(SevenDayGiftData.SevenDayGiftState.Signed, DataShortcut.M_SevenGiftRewardData.GetGiftState(0));
                    Assert.True(Field<GameObject>(view, "m_PanelReward").activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The first session stores two gift entries (the day plus the bonus entry) and an identify
        /// use type of 1. A second WithServer connection must start with both back at 0.
        /// </summary>
        [Fact]
        public void ANewConnectionDropsThePreviousSessionsSevenDayGiftAndIdentifyCheck()
        {
            EnsureGame();
            WithServer(stream =>
            {
                // result; count; index, state, cost, item count; the bonus entry's flag and items
                Reply(MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_INFO_ACK, 1, 1, 0, (int)SevenDayGiftData.SevenDayGiftState.NotSigned, 0, 0, 1, 0);
                // result, use (1 rift), items to pick, one set: the first of three
                Reply(MESSAGE_PROTOCOL.MSG_LOCAL_GET_RANDOM_FILE_LIST_ACK, 0, (byte)1, (byte)1, (byte)1, (byte)0, (byte)3, 201001, 201002, 202001);
                Assert.Equal(2, DataShortcut.M_SevenGiftRewardData.GetGiftListDataCollection().count);
                Assert.Equal(1, DataShortcut.M_IdentifyCodeData.getUseType());
            });
            // The next login's connection: nothing of the last session's lists is left.
            WithServer(stream =>
            {
                Assert.Equal(0, DataShortcut.M_SevenGiftRewardData.GetGiftListDataCollection().count);
                Assert.Equal(0, DataShortcut.M_IdentifyCodeData.getUseType());
            });
        }

        /// <summary>The info bar that the start places in the community's screen shows the own name and level;
        /// its photo pressed after the bag has cleared the cached details opens the own card, which the start's
        /// answer to the details request fills.</summary>
        [Fact]
        public void CommunityInfoBar_ShowsTheOwnNameAndLevel_ThePhotoOpensTheOwnCard()
        {
            // The bar's texts come from the start's own detail. The logged 60233 reply is awaited
            // before the bag is opened, and the bag clears the cached details, so the photo click
            // has to ask for them again.
            StartTests.InTheCommunity(log =>
            {
                PlayerInfoMainView bar = Object.FindObjectOfType<InterActiveCommunityView>().GetComponentInChildren<PlayerInfoMainView>();
                Assert.Equal("Tester", bar.M_UserName.text);
                Assert.Equal("V1", bar.M_UserLevel.text);
                PanelScenesStartTests.Logged(log, "[server] reply 60233");
                Object.FindObjectOfType<InterActiveCommunityView>().SendMessage("OpenBagView");
                Program.Run(0.5f);

                // Listen collects the arguments of each card-create event raised during the click;
                // exactly one must come, naming the own player.
                List<object[]> cards = Listen(GameEvent.PLAYERINFO_VIEW_CREATE, () => Field<BoxCollider>(bar, "m_BoxPhoto").SendMessage("OnClick"));
                Assert.Equal("Tester", Assert.Single(cards)[0]);
                // the card, a pop-up's prefab, as it opens
                PlayerInfoView card = EngineLoop.Place<PlayerInfoView>();
                Program.Run(0.5f);
                Assert.Equal("Tester", Field<UILabel>(card, "m_nickName").text);
                // The whole run, including the card's fill from the start's reply, must log no
                // exception.
                Assert.DoesNotContain("Exception", log());
            });
        }

        /// <summary>
        /// ShowRewardItems is expected to call back and empty the queue before it returns, so both
        /// checks run straight after the call with no frames in between.
        /// </summary>
        [Fact]
        public void RewardPopupTakesTheQueuedRewardsAndCallsBack()
        {
            EnsureGame();
            DataShortcut.M_RewardItemData.AddRewardItem(1001, 2);
            bool finished = false;

            GameMainControl.instance.GetRewardItemSystem().ShowRewardItems(() => finished = true, true);

            Assert.True(finished);
            Assert.Empty(DataShortcut.M_RewardItemData.M_RewardItems);
        }

        /// <summary>
        /// Target of the notice's named call: it counts ExitGame calls, which reach this private
        /// method by name through the notice.
        /// </summary>
        class QuitTarget : MonoBehaviour
        {
            public int calls;
            void ExitGame() { calls++; }
        }

        /// <summary>
        /// The panel's result stays -1 until a button is pressed. Confirm sets it to 1, calls the
        /// named method on the target exactly once and hides the panel.
        /// </summary>
        [Fact]
        public void ScenePanelWaitsThenCallsTheNamedMethodOnOk()
        {
            GameObject panel = new GameObject("PanelNotice");
            NoticeDlg dlg = panel.AddComponent<NoticeDlg>();
            QuitTarget target = new GameObject("Scene").AddComponent<QuitTarget>();
            dlg.target = target.gameObject;

            panel.SetActive(true);
            panel.SendMessage("SetFunctionName", "ExitGame");
            Assert.Equal(-1, dlg.result);

            dlg.OnConfirm();
            Assert.Equal(1, dlg.result);
            Assert.Equal(1, target.calls);
            Assert.False(panel.activeSelf);
            // Both objects are destroyed by hand because this test does not run inside WithServer
            // or a scene.
            Object.DestroyImmediate(panel);
            Object.DestroyImmediate(target.gameObject);
        }

        /// <summary>
        /// Reply traced: result 0, two badges, (2, state 2, worn 1) and (1, state 1, not worn),
        /// then totals 5, 10, 0, 15, 3. Only badge 2 enters the worn list, table entry 1 holds
        /// badge 2, and total index 3 reads 15.
        /// </summary>
        [Fact]
        public void BadgeSummaryListsOwnedBadgesAndFillsTheWornSlots()
        {
            EnsureGame();
            // The start's badges: 1 (worn in head slot 1) and 2 (slot 2).
            StartSession();
            object[] args = null;
            EventHandler onAck = a => args = a;
            // The handler is removed in finally so it does not stay on the shared event control
            // for later tests.
            GameEventControl.instance.AddEventHandler(GameEvent.BADGE_CHECK_ACK, onAck);
            try
            {
                // result, count, then id, state, worn; five bonus totals
                Reply(MESSAGE_PROTOCOL.MSG_XG_BADGE_CHECK_ACK, 0, 2, 2, (byte)2, (byte)1, 1, (byte)1, (byte)0, 5, 10, 0, 15, 3);
            }
            finally
            {
                GameEventControl.instance.RemoveEventHandler(GameEvent.BADGE_CHECK_ACK, onAck);
            }

            BadgeSystemManager badges = Singleton<BadgeSystemManager>.instance;
            Assert.Equal(new object[] { 0 }, args);
            Assert.Equal(new List<int> { 2 }, badges.badgeAdornOwnList);
            Assert.Equal(2, badges.adornBadgeTable[1]);
            Assert.Equal(2, BadgeCSVData.instance[2].badgestate);
            Assert.Equal(15, BadgeCSVData.instance.badgeAllAttributeValue[3]);
        }

        [Fact]
        public void TakingOffABadgeFreesOnlyItsOwnSlot()
        {
            // The start's badges 1 and 2, worn in head slots 1 and 2.
            StartSession();
            BadgeSystemManager badges = Singleton<BadgeSystemManager>.instance;
            // Each use reply's first field is its result, which the call returns; 0 marks success.
            Assert.Equal(0, badges.badgeUseAck(Frame(0, new object[] { 0, 1 })));
            Assert.Equal(0, badges.badgeUseAck(Frame(0, new object[] { 0, 2 })));

            // Taking 1 off leaves 2 in its slot.
            badges.badgeNoUseAck(Frame(0, new object[] { 0, 1 }));
            Assert.Equal(2, badges.adornBadgeTable[1]);
            Assert.Equal(0, badges[1].isUsedBadge);

            // A failed reply changes nothing.
            Assert.Equal(7, badges.badgeNoUseAck(Frame(0, new object[] { 7, 2 })));
            Assert.Equal(2, badges.adornBadgeTable[1]);
        }

        /// <summary>
        /// Badge 1 gets state 2 and badge 2 state 0. The state is sorted before the order field, so
        /// badge 2 comes first even though its order is larger.
        /// </summary>
        [Fact]
        public void BadgeTabListsItsBadgesByStateThenOrder()
        {
            // The start's normal badges: 1 (order 1) and 2 (order 2); the state goes first.
            StartSession();
            BadgeSystemManager badges = Singleton<BadgeSystemManager>.instance;
            badges[1].badgeState = 2;
            badges[2].badgeState = 0;

            BadgeCSVData.instance.MakeBadgeOrder(1);

            Assert.Equal(new List<int> { 2, 1 }, BadgeCSVData.instance.badgeOrderIds);
        }

        /// <summary>
        /// Frame traced: one dancer in slot 3 with two badges, 41 and 42. They are added as the
        /// slot's badgeArray in the given JSON, and the role's existing name stays.
        /// </summary>
        [Fact]
        public void DancersBadgesAreWrittenIntoTheRoundData()
        {
            // count; slot, badge count, badge ids
            Message msg = Frame(0, new object[] { (byte)1, (byte)3, (byte)2, 41, 42 });
            string data = Singleton<BadgeSystemManager>.instance.badgeFinishLoadingStartDanceAck(msg, "{\"roles\":{\"3\":{\"name\":\"Ann\"}}}");

            LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);
            Assert.Equal("Ann", (string)json["roles"]["3"]["name"]);
            Assert.Equal(42, (int)json["roles"]["3"]["badgeArray"][1]);
        }

        /// <summary>
        /// Reset drops earlier tests' tasks and claims. The reply, with activity value 50 and the
        /// current season, marks one milestone claimed, while the table supplies both milestones,
        /// the maximum 100 and the first milestone's two items. Index 2 lies past the two
        /// milestones and gives null.
        /// </summary>
        [Fact]
        public void MilestonesComeFromTheRewardTableAndTheListMarksClaimedOnes()
        {
            // The start's milestones: 40 (items 1001 and 1002) and 100.
            StartSession();
            ActiveTaskData data = DataShortcut.M_ActiveTaskData;
            data.Reset();

            Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK, 0, 50, 0, DataShortcut.M_ActiveRewardData.M_CurrentSeasonID, (byte)0, (byte)1, (byte)1, (byte)1);

            Assert.Equal(100, data.GetDailyRewardMaxValue());
            Assert.Equal(1, data.GetDailyRewardKeys().IndexOf(2));
            Assert.Equal(new[] { 1001, 1002 }, data.GetDailyRewardInfoByIndex(0).m_ItemCode);
            Assert.True(data.GetDailyRewardInfoByIndex(0).m_IsAccepted);
            Assert.False(data.GetDailyRewardInfoByIndex(1).m_IsAccepted);
            Assert.Null(data.GetDailyRewardInfoByIndex(2));
        }

        /// <summary>
        /// A list reply whose result is not 0 (here 9) raises the list event with only that result
        /// and leaves task 3003, set beforehand, in the data.
        /// </summary>
        [Fact]
        public void FailedTaskListKeepsTheTasksHeld()
        {
            EnsureGame();
            ActiveTaskData data = DataShortcut.M_ActiveTaskData;
            data.Reset();
            data.SetTask(3003, 1, 1);
            object[] args = null;
            EventHandler onAck = a => args = a;
            GameEventControl.instance.AddEventHandler(GameEvent.DAILYTASK_GETLIST_ACK, onAck);
            try
            {
                Reply(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK, 9);
            }
            finally
            {
                GameEventControl.instance.RemoveEventHandler(GameEvent.DAILYTASK_GETLIST_ACK, onAck);
            }
            Assert.Equal(new object[] { 9 }, args);
            Assert.NotNull(data.GetTaskInfoByID(3003));
        }
    }
}
