using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// More of the dance part's screens as the game joins them: the ladder and rift shops and the
    /// super-team show's seats, music, gifts and leader board.
    /// </summary>
    [Collection("Engine")]
    public class DanceSuperTeamShowJobsTests
    {
        static int SuperGroup(SUPER_GROUP_BASE minor)
        {
            return (int)Major.SUPER_GROUP_BASE + (int)minor;
        }

        /// <summary>What the shop scene's list holds besides blank objects: its panel and grid.</summary>
        static void ShopList(ShopBaseView view)
        {
            GameObject list = Field<GameObject>(view, "objShopList");
            list.AddComponent<UIPanel>();
            list.AddComponent<UIResourceGrid>();
            list.AddComponent<GridIntContents>();
        }

        /// <summary>A member of the show on stage, as the enter reply lists them.</summary>
        static void OnStage(int userIndex, string name)
        {
            UGCRoleInfo role = new UGCRoleInfo();
            role.SetData(0, Gender.Female, name, userIndex, new List<TeamShowAvatarInfo>(), new List<int>(), new List<int>());
            DataShortcut.M_SuperTeamShowData.AddRoleInfo(role);
            DataShortcut.M_SuperTeamShowData.M_CurrentUserindex = 0;
            DataShortcut.M_SuperTeamShowData.SetTeamName(7, "Stars");
            DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.NormalPlay);
        }

        /// <summary>The gift feed row's prefab: a box holding the sender's head, frame, text, count and icon.</summary>
        static void GiftFeed(SuperTeamGiftView view)
        {
            GameObject box = new GameObject("Box");
            box.transform.SetParent(Field<GameObject>(view, "giftSendTemplate").transform, false);
            new GameObject("Head").AddComponent<UIPhoto>().transform.SetParent(box.transform, false);
            new GameObject("HeadFrame").AddComponent<UISprite>().transform.SetParent(box.transform, false);
            new GameObject("GiftContent").AddComponent<UILabel>().transform.SetParent(box.transform, false);
            new GameObject("GiftCount").AddComponent<UILabel>().transform.SetParent(box.transform, false);
            new GameObject("Avatar2D").AddComponent<ResourceLoad>().transform.SetParent(box.transform, false);
        }

        /// <summary>The gift feed with its row's animation and the three clips the rows play; each gift
        /// shows for the given seconds.</summary>
        static SuperTeamGiftView PlaceGiftFeed(float seconds)
        {
            return EngineLoop.Place<SuperTeamGiftView>(v =>
            {
                GiftFeed(v);
                Field<GameObject>(v, "giftSendTemplate").AddComponent<Animation>();
                SetField(v, "animationClips", new[] { "Enter", "Show", "Increase" });
                SetField(v, "giftSendFloatTime", seconds);
            });
        }

        /// <summary>The names of the feed's rows: the row's name and its place, or the idle row's name.</summary>
        static List<string> GiftRows(SuperTeamGiftView view)
        {
            List<string> rows = new List<string>();
            foreach (Transform row in Field<UIPanel>(view, "giftSendPanel").transform)
            {
                rows.Add(row.name);
            }
            rows.Sort();
            return rows;
        }

        /// <summary>The leader board as its scene holds it: grids, the four song-order marks and the commit tween.</summary>
        static SuperTeamShowLeaderView PlaceLeaderBoard()
        {
            return EngineLoop.Place<SuperTeamShowLeaderView>(v =>
            {
                Field<GridIntContents>(v, "m_ShowerGridContent").gameObject.AddComponent<UIResourceGrid>();
                Field<GridIntContents>(v, "m_AvatarGridContent").gameObject.AddComponent<UIResourceGrid>();
                GameObject tween = new GameObject("CommitTween");
                tween.transform.SetParent(v.transform, false);
                SetField(v, "m_CommitBtnTween", tween.AddComponent<TweenScale>());
                List<UISprite> orders = Field<List<UISprite>>(v, "m_SelectMusicSpriteList");
                for (int i = 0; i < SuperTeamShowLeaderData.SELECTMUSICNUM; i++)
                {
                    GameObject order = new GameObject("order" + i);
                    order.transform.SetParent(v.transform, false);
                    orders.Add(order.AddComponent<UISprite>());
                }
            });
        }

        // ---------------------------------------------------------------- shops

        // ---------------------------------------------------------------- super-team show

        /// <summary>
        /// Taking a seat asks to pay its price; once accepted the request names the seat and this
        /// player, and the reply takes the diamonds and opens the mark panel.
        /// </summary>
        [Fact]
        public void ShowSeatIsBoughtAfterTheNoticeAndOpensTheMarkPanel()
        {
            WithServer(stream =>
            {
                DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.NormalPlay);
                DataShortcut.M_SuperTeamShowSeatData.UpdateSeatPrice(1, 300);
                GameObject markDialog = new GameObject("MarkDialog");
                int opened = 0;
                SuperTeamShowSeatView view = EngineLoop.Place<SuperTeamShowSeatView>(v =>
                {
                    Popup popup = Field<Popup>(v, "m_markPopup");
                    popup.gameObject.AddComponent<Resource>().resource = markDialog;
                    popup.PopupFinished += dialog => opened++;
                });
                try
                {
                    view.gameObject.SendMessage("TwoSeat");
                    ConfirmNotice();
                    Message request = Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_ROOM_GRAB_SEAT_REQ));
                    Assert.Equal(1, Pop<int>(request));
                    Assert.Equal(DataShortcut.M_UserData.M_MyDetail.userIndex, Pop<int>(request));

                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SEAT_ACK, 0, 500);
                    Assert.Equal(500, DataShortcut.GetMyDetail().M_DiamondCash);
                    Assert.Equal(1, opened);
                }
                finally
                {
                    Field<Popup>(view, "m_markPopup").ClosePopup();
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(markDialog);
                }
            });
        }

        /// <summary>
        /// Another player taking a seat shows that player's photo on the seat and seats the
        /// player's dancer at the loaded scene's anchor of that seat.
        /// </summary>
        [Fact]
        public void ShowSeatShowsThePlayerWhoTakesASeat()
        {
            WithServer(stream =>
            {
                // The show scene's five seat anchors, as the loaded scene holds them.
                GameObject scene = new GameObject("ShowScene");
                for (int i = 0; i < 5; i++)
                {
                    SeatPosInfo anchor = EngineLoop.Place<SeatPosInfo>();
                    anchor.m_posIndex = i;
                    anchor.transform.SetParent(scene.transform, false);
                }
                SuperTeamShowSeatView view = EngineLoop.Place<SuperTeamShowSeatView>(v =>
                {
                    UIPhoto[] photos = new UIPhoto[5];
                    for (int i = 0; i < photos.Length; i++)
                    {
                        photos[i] = new GameObject("photo" + i).AddComponent<UIPhoto>();
                        photos[i].transform.SetParent(v.transform, false);
                        photos[i].gameObject.SetActive(false);
                    }
                    SetField(v, "m_photos", photos);
                });
                try
                {
                    Trigger(GameEvent.SUPERTEAMSHOW_LOADSCENEOVER, scene.transform);
                    // seat, price, user index, name, gender, photo; count of songs; count of clothes
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_BROADCAST_GRAB_SEAT_ACK, (byte)2, 300, 55, "Bo", (byte)1, "head55", (byte)0, 0);
                    UIPhoto photo = Field<UIPhoto[]>(view, "m_photos")[2];
                    Assert.True(photo.gameObject.activeSelf);
                    // The photo starts loading on its next frame.
                    EngineLoop.Step();
                    Assert.Equal("head55", photo.textureName);
                    Assert.NotNull(scene.transform.GetChild(2).GetComponentInChildren<RoleGroup>());
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(scene);
                }
            });
        }

        /// <summary>
        /// The show's music starts with the song that is playing at the time past: 95 s into the
        /// start's songs 1 (50 s) and 11 (60 s) is the second song. A reset then leaves it with no
        /// song to go on with.
        /// </summary>
        [Fact]
        public void ShowMusicStartsTheSongPlayingAtTheTimePast()
        {
            WithServer(stream =>
            {
                SuperTeamShowMusicView view = EngineLoop.Place<SuperTeamShowMusicView>();
                // The player of this session's show music (a show played before may still load its own).
                BaseControl music = Field<List<BaseControl>>(GameMainControl.instance, "m_GameControlGroup").Find(c => c is SuperTeamShowMusicControl);
                AudioSource player = null;
                try
                {
                    Trigger(GameEvent.SUPERTEAMSHOWMUSIC_PLAY_ACK, new List<int> { 1, 11 }, 95000);
                    for (int i = 0; i < 20 && ((player = Field<AudioSource>(music, "m_audioSource")) == null || player.clip == null); i++)
                    {
                        EngineLoop.Step();
                    }
                    Assert.Equal("11", player.clip.name);

                    // Reset while that last song plays, the music has no song to go on with when
                    // it ends: the next frame plays nothing.
                    music.Reset();
                    player.Stop();
                    music.Update();
                    Assert.False(player.isPlaying);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    if (player != null)
                    {
                        Object.DestroyImmediate(player.gameObject);
                    }
                }
            });
        }

        /// <summary>
        /// Sending an owned gift to the member on stage names the gift, the member, the sender's
        /// kind and the team; the reply takes one gift from the bag.
        /// </summary>
        [Fact]
        public void ShowGiftIsSentToTheMemberOnStageAndLeavesTheBag()
        {
            WithServer(stream =>
            {
                // The start's first team gift (its light stick), three held.
                DataShortcut.M_BagData.AddItemToBag(214001, 3);
                OnStage(41, "Ann");
                SuperTeamGiftView view = EngineLoop.Place<SuperTeamGiftView>(GiftFeed);
                try
                {
                    // The shop list shows the gift and the player picks it.
                    int changed = 0;
                    view.DataChanged = () => changed++;
                    int index = Singleton<ShopInformationManager>.instance.GetProductIDByShop(ShopType.SuperTeamGift).IndexOf(314001);
                    view.GetDataValueAt(index);
                    view.selectIndex = index;
                    Field<UIExtendDataView>(view, "giftDataView").ItemClicked(index, index, string.Empty);
                    Message request = Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_REQ));
                    Assert.Equal(314001, Pop<int>(request));
                    Assert.Equal(41, Pop<int>(request));
                    Assert.Equal((byte)1, Pop<byte>(request));
                    Assert.Equal(7, Pop<int>(request));

                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_ROOM_SEND_GIFT_ACK, 0, 90, 314001);
                    Assert.Equal(2, DataShortcut.M_BagData.GetBagInfoByItemcode(214001).GetTimes());
                    Assert.Equal(1, changed);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// A gift that is not in the bag asks first, showing its price; confirming sends it.
        /// </summary>
        [Fact]
        public void ShowGiftNotInTheBagAsksToPayFirst()
        {
            WithServer(stream =>
            {
                // The start's second team gift (its crown, for 30), none held.
                OnStage(41, "Ann");
                SuperTeamGiftView view = EngineLoop.Place<SuperTeamGiftView>(v =>
                {
                    GiftFeed(v);
                    Field<GameObject>(v, "sendNoticeDlg").SetActive(false);
                });
                try
                {
                    int index = Singleton<ShopInformationManager>.instance.GetProductIDByShop(ShopType.SuperTeamGift).IndexOf(314002);
                    view.GetDataValueAt(index);
                    view.selectIndex = index;
                    Field<UIExtendDataView>(view, "giftDataView").ItemClicked(index, index, string.Empty);
                    Assert.True(Field<GameObject>(view, "sendNoticeDlg").activeSelf);
                    Assert.Equal("30", Field<UILabel>(view, "sendPriceLabel").text);

                    view.gameObject.SendMessage("OnSendOKClick");
                    Assert.False(Field<GameObject>(view, "sendNoticeDlg").activeSelf);
                    Assert.Equal(314002, Pop<int>(Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_REQ))));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Six senders fill the feed's five rows and the row below them, which moves them up; a
        /// seventh that comes during the move waits and gets its row when the top gift leaves. Each
        /// of the seven gifts plays its effect once.
        /// </summary>
        [Fact]
        public void ShowGiftThatWaitsForARowPlaysItsEffectOnce()
        {
            WithServer(stream =>
            {
                SuperTeamGiftModelInfo info = Singleton<SuperTeamGiftModel>.instance[314001];
                byte flag = info.animationFlag;
                string name = info.animationName;
                int time = info.animationTime;
                // The light stick with an effect that stays, so the later ones wait behind it.
                info.animationFlag = 1;
                info.animationName = "LightStick";
                info.animationTime = 0;
                GameObject node = new GameObject("PopupNode") { tag = "PopupNode" };
                SuperTeamGiftView view = PlaceGiftFeed(10f);
                EffectPlayer effects = Field<EffectPlayer>(view, "m_EffectPlayer");
                try
                {
                    for (int i = 0; i < 7; i++)
                    {
                        view.AddGift("S" + i, "", 0, "Ann", 314001);
                    }
                    Assert.Single(Field<System.Collections.ICollection>(view, "m_GiftSendDataQueue"));
                    EngineLoop.RunFor(0.5f);
                    Assert.Empty(Field<System.Collections.ICollection>(view, "m_GiftSendDataQueue"));

                    int played = Field<System.Collections.ICollection>(effects, "_effectQueue").Count
                        + (Field<EffectObject>(effects, "_queuedEffect") != null ? 1 : 0);
                    Assert.Equal(7, played);
                }
                finally
                {
                    info.animationFlag = flag;
                    info.animationName = name;
                    info.animationTime = time;
                    effects.Destroy();
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(node);
                }
            });
        }

        /// <summary>
        /// A gift whose time runs out while the feed moves up leaves once the move has landed: the
        /// five gifts after it keep the five rows, its row is idle and takes the next gift.
        /// </summary>
        [Fact]
        public void ShowGiftWhoseTimeRunsOutDuringAMoveLeavesItsRowToTheNext()
        {
            WithServer(stream =>
            {
                SuperTeamGiftView view = PlaceGiftFeed(1f);
                string row = Field<GameObject>(view, "giftSendTemplate").name;
                List<string> rows = new List<string> { row + "(cache)", row + "0", row + "1", row + "2", row + "3", row + "4" };
                rows.Sort();
                try
                {
                    view.AddGift("S0", "", 0, "Ann", 314001);
                    EngineLoop.RunFor(0.9f);
                    // The sixth gift takes the row below the five and moves them up; S0's second
                    // runs out during the move.
                    for (int i = 1; i < 6; i++)
                    {
                        view.AddGift("S" + i, "", 0, "Ann", 314001);
                    }
                    EngineLoop.RunFor(0.4f);
                    Assert.Equal(rows, GiftRows(view));

                    view.AddGift("S6", "", 0, "Ann", 314001);
                    EngineLoop.RunFor(0.4f);
                    Assert.Equal(rows, GiftRows(view));
                    Assert.Empty(Field<System.Collections.ICollection>(view, "m_GiftSendDataQueue"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// A feed closed while its rows move up leaves no move behind: the feed opened again moves
        /// its rows up and a seventh gift gets the row the top gift leaves.
        /// </summary>
        [Fact]
        public void ShowGiftFeedClosedDuringAMoveMovesAgainWhenOpenedAgain()
        {
            WithServer(stream =>
            {
                SuperTeamGiftView view = PlaceGiftFeed(10f);
                for (int i = 0; i < 6; i++)
                {
                    view.AddGift("S" + i, "", 0, "Ann", 314001);
                }
                Object.DestroyImmediate(view.gameObject);
                view = PlaceGiftFeed(10f);
                try
                {
                    for (int i = 0; i < 6; i++)
                    {
                        view.AddGift("S" + i, "", 0, "Ann", 314001);
                    }
                    EngineLoop.RunFor(0.4f);
                    view.AddGift("S6", "", 0, "Ann", 314001);
                    Assert.Empty(Field<System.Collections.ICollection>(view, "m_GiftSendDataQueue"));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The leader board asks for the leader's choices and the curtain calls; with nothing
        /// chosen it offers the first demonstrator slot and keeps the commit button hidden; a
        /// commit is sent and its reply marks the choices committed.
        /// </summary>
        [Fact]
        public void ShowLeaderLoadsTheChoicesAndCommitsThem()
        {
            WithServer(stream =>
            {
                SuperTeamShowLeaderView view = PlaceLeaderBoard();
                try
                {
                    Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_PLAYINFO_REQ));
                    // result; committed, scene, curtain call, count of demonstrators, count of songs
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_PLAYERINFO_ACK, 0, (byte)0, 0, 0, (byte)0, (byte)0);
                    Assert.Equal(new List<int> { 0 }, Field<GridIntContents>(view, "m_ShowerGridContent").intContents);
                    Assert.False(Field<GameObject>(view, "m_CommitBtn").activeSelf);

                    Trigger(GameEvent.SUPERTEAMSHOWLEADER_COMMIT_CLICK);
                    Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_COMMIT_PLAY_REQ));
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SHOWSTAR_COMMIT_ACK, 0);
                    Assert.Equal((byte)1, DataShortcut.M_SuperTeamShowLeaderData.GetCommitFlag());
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                }
            });
        }

        /// <summary>
        /// A song the leader picks takes the first free place in the order: with the first place
        /// taken by the saved choices, the request and its reply use the second.
        /// </summary>
        [Fact]
        public void ShowLeaderPutsAPickedSongInTheFirstFreePlace()
        {
            WithServer(stream =>
            {
                // the start's songs 1 and 11
                SuperTeamShowLeaderView view = PlaceLeaderBoard();
                try
                {
                    // result; committed, scene, curtain call, no demonstrators; one song: id, place
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_PLAYERINFO_ACK, 0, (byte)0, 0, 0, (byte)0, (byte)1, 1, 0);
                    List<UISprite> orders = Field<List<UISprite>>(view, "m_SelectMusicSpriteList");
                    Assert.True(orders[0].gameObject.activeSelf);
                    Assert.False(orders[1].gameObject.activeSelf);

                    SuperTeamMusicDataCollection songs = DataShortcut.M_SuperTeamShowLeaderData.GetMusicDataCollection();
                    int index = 0;
                    while (index < songs.count && songs.GetDataValueAt(index).songId != 11)
                    {
                        index++;
                    }
                    Trigger(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_CLICK, index, SelectMode.Add);
                    Message request = Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_SELECT_MUSIC_REQ));
                    Assert.Equal(11, Pop<int>(request));
                    Assert.Equal((byte)1, Pop<byte>(request));

                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELECT_MUSIC_ACK, 0, 11, (byte)1);
                    Assert.True(orders[1].gameObject.activeSelf);
                    Assert.Equal(1, songs.GetOrderBySongid(11));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// Liking the member on stage names that member; the reply starts the cool-down and the
        /// count the server broadcasts shows on the stage. The show is at its awards, where the
        /// view loads no stage and asks for the awards instead.
        /// </summary>
        [Fact]
        public void ShowLikeNamesTheMemberOnStageAndShowsTheCount()
        {
            WithServer(stream =>
            {
                OnStage(41, "Ann");
                DataShortcut.M_SuperTeamShowData.M_ShowStatus = ShowStatus.Awards;
                SuperTeamShowView view = EngineLoop.Place<SuperTeamShowView>();
                try
                {
                    Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_AWARDS_INFO_REQ));
                    view.gameObject.SendMessage("ClickAgree");
                    Assert.Equal(41, Pop<int>(Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_ROOM_LIKES_REQ))));
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CLICK_AGREE_ACK, 0);
                    Assert.True(DataShortcut.M_SuperTeamShowData.GetAgreeCD() < Singleton<GlobalManager>.instance.superTeamAgreeCd);
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_BROADCAST_CLICK_AGREE_ACK, 7);
                    Assert.Equal("7", Field<UILabel>(view, "m_AgreeNum").text);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The detail of the member on stage lists the clothes worn, switches to the chosen
        /// motions, and its add-friend button asks for that member as a friend.
        /// </summary>
        [Fact]
        public void ShowRoleDetailListsTheMembersClothesAndMotionsAndAddsAFriend()
        {
            WithServer(stream =>
            {
                // The start's red coat, worn.
                UGCRoleInfo role = new UGCRoleInfo();
                role.SetData(0, Gender.Female, "Ann", 41, new List<TeamShowAvatarInfo> { new TeamShowAvatarInfo(201001, 1, 0) }, new List<int>(),
                    new List<int> { 501, Singleton<GlobalManager>.instance.superTeamDefaultWomanWalk });
                DataShortcut.M_SuperTeamShowData.AddRoleInfo(role);
                DataShortcut.M_SuperTeamShowData.M_CurrentUserindex = 0;
                SuperTeamShowRoleDetailView view = EngineLoop.Place<SuperTeamShowRoleDetailView>(v =>
                {
                    Field<GridIntContents>(v, "m_GridIntContent").gameObject.AddComponent<UIResourceGrid>();
                    Field<GameObject>(v, "m_MotionCheck").SetActive(false);
                });
                try
                {
                    GridIntContents grid = Field<GridIntContents>(view, "m_GridIntContent");
                    Assert.Equal(new List<int> { 201001 }, grid.intContents);
                    view.gameObject.SendMessage("ShowMotion");
                    Assert.Equal(new List<int> { 501 }, grid.intContents);

                    view.gameObject.SendMessage("AddFriend");
                    Assert.Equal("Ann", Pop<string>(Expect(stream, 700 + 23)));
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>
        /// The dress-up screen opened from the entry on a slot asks for the team's shared motions;
        /// committing sends the slot with the look, and the reply keeps the look saved in that slot.
        /// </summary>
        [Fact]
        public void DressUpCommitsTheLookOfTheChosenSlot()
        {
            // The start's global table names the default motions, its items 223001 to 223003.
            WithServer(stream =>
            {
                SuperTeamDressUpEntryView entry = EngineLoop.Place<SuperTeamDressUpEntryView>(v =>
                {
                    // The entry's stage of dancers, with its show rule.
                    SuperTeamRoles roles = EngineLoop.Place<SuperTeamRoles>();
                    roles.transform.SetParent(v.transform, false);
                    SetField(v, "m_teamRole", roles);
                });
                SuperTeamDressUpView view = null;
                try
                {
                    // This player wears the start's red coat, which the bag does not hold.
                    DataShortcut.GetMyDatail().GetAvatarInfo().EquipItem(201001, 1);
                    Trigger(GameEvent.SUPERTEAMDRESSUP_VIEW_CREATE, (byte)1);
                    view = EngineLoop.Place<SuperTeamDressUpView>(v =>
                        Field<GridIntContents>(v, "m_GridIntContents").gameObject.AddComponent<UIResourceGrid>());
                    // The dancer is built without it.
                    Assert.DoesNotContain(201001, DataShortcut.M_SuperTeamDressUpData.M_RoleAvatarInfo.GetEquipItems());
                    Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_GET_ACTION_REQ));
                    Trigger(GameEvent.SUPERTEAMDRESSUP_COMMIT_CLICK);
                    Assert.Equal((byte)1, Pop<byte>(Expect(stream, SuperGroup(SUPER_GROUP_BASE.SG_MEMBER_SAVE_AVATAR_ACTION_REQ))));
                    // result; slot, counts of default parts, clothes and motions
                    Reply(MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SELFEABLE_SAVE_ACTION_ACK, 0, (byte)1, (byte)0, (byte)0, (byte)0);
                    Assert.Contains(1, DataShortcut.M_SuperTeamDressUpData.GetDressUpList());
                }
                finally
                {
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                    Object.DestroyImmediate(entry.gameObject);
                }
            });
        }
    }
}
