using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The groups part's jobs (family, super group, wedding, lovers, house, baby, garden) as the
    /// program joins them: the controllers made by GameMainControl, the view placed as its scene
    /// places it, the request read off a local server socket, the reply handed to
    /// GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class GroupsJobsTests
    {
        static readonly object s_Lock = new object();

        /// <summary>What login gives: the in-game controllers, the player's details, the server list.</summary>
        static void StartSession()
        {
            lock (s_Lock)
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                GameMainControl.instance.InitGameControl();
                DataShortcut.M_UserData.InitMyDetail(new UserDetail());
                // The level table that members' levels come from.
                var levels = (System.Collections.Generic.Dictionary<int, ExpMangager.ExpMangagerInfo>)typeof(ExpMangager)
                    .GetField("_ExpMangagerInfos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ExpMangager.instance);
                levels[1] = new ExpMangager.ExpMangagerInfo { Lv = 1, Exp = 0 };
                levels[2] = new ExpMangager.ExpMangagerInfo { Lv = 2, Exp = 1000 };
                Singleton<ServerManager>.instance.SetServerStatusData(MyJSON.JsonMapper.ToObject(
                    "[{\"per\":0,\"status\":1,\"recommend\":0,\"isNew\":0,\"id\":" + Msg.serverID + "}]"));
            }
        }

        /// <summary>Runs the job with the client connected to a local server socket.</summary>
        static void WithServer(System.Action<NetworkStream> run)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ClientSocket.instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                StartSession();
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    stream.ReadTimeout = 5000;
                    run(stream);
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>Runs the job on a placed view with the server connected; the view goes after.</summary>
        static void WithView<TView>(System.Action<NetworkStream> before, System.Action<NetworkStream, TView> run) where TView : MonoBehaviour
        {
            WithServer(stream =>
            {
                if (before != null)
                {
                    before(stream);
                }
                TView view = EngineLoop.Place<TView>();
                try
                {
                    run(stream, view);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        /// <summary>Reads requests until the one with the given protocol; returns it ready to Pop.</summary>
        static Message Expect(NetworkStream stream, int protocol)
        {
            for (int i = 0; i < 20; i++)
            {
                Message request = Message.ReadFrame(stream);
                Assert.NotNull(request);
                if (request.protocol == protocol)
                {
                    request.Clear();
                    return request;
                }
            }
            throw new Xunit.Sdk.XunitException("No request " + protocol);
        }

        static int Family(FAMILY_BASE minor)
        {
            return (int)Major.FAMILY_BASE + (int)minor;
        }

        static void Reply(MESSAGE_PROTOCOL protocol, params object[] fields)
        {
            Message msg = new Message((int)protocol, 0);
            foreach (object field in fields)
            {
                msg.Push(field);
            }
            msg.PushEnd();
            new GameMessageControl().HandleMessage(msg);
        }

        static T Field<T>(object view, string name)
        {
            for (System.Type type = view.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(view);
                }
            }
            throw new Xunit.Sdk.XunitException("No field " + name);
        }

        /// <summary>What a button's message calls on its view.</summary>
        static void Click(object view, string method, params object[] args)
        {
            for (System.Type type = view.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.Invoke(view, args);
                    return;
                }
            }
            throw new Xunit.Sdk.XunitException("No method " + method);
        }

        static void Trigger(GameEvent gameEvent, params object[] args)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
        }

        static string Text(object view, string name)
        {
            return Field<UILabel>(view, name).text;
        }

        #region Family

        /// <summary>familyID, name, notice, rank, master, exp, members, limit, transfer, insignia ...</summary>
        static void ReplyBaseInfo(int familyID, int masterIndex, string masterName)
        {
            Reply(MESSAGE_PROTOCOL.MSG_FAMILY_BASE_INFO_ACK, 0, familyID, "Roses", "Hello", 3, masterIndex, masterName, 50,
                2, 30, 0, 0, (byte)4, (byte)0, 2, 100);
        }

        static object[] Member(int userIndex, string nickName, byte duty)
        {
            return new object[] { (byte)0, (byte)0, (byte)1, userIndex, nickName, 10, duty, 5, 1, (byte)1, 0 };
        }

        [Fact]
        public void FamilyScreenShowsTheMoneyAndTurnsToMyFamilyWhenOneIsCreated()
        {
            WithView<FamilyView>(stream => DataShortcut.GetMyDetail().SetGoldCash(120), (stream, view) =>
            {
                Assert.Equal("120", Text(view, "m_GCash"));
                Assert.True(Field<GameObject>(view, "m_MyInviteBtn").activeSelf);

                // The create panel sends the name and insignia; the reply makes the player a member.
                FamilyCreateView create = EngineLoop.Place<FamilyCreateView>();
                try
                {
                    Field<UIInput>(create, "m_Input").text = "Roses";
                    Click(create, "OnCreateClick");
                    Message request = Expect(stream, Family(FAMILY_BASE.FAMILY_CREATE_REQ));
                    string name = null;
                    request.Pop(ref name);
                    Assert.Equal("Roses", name);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_CREATE_ACK, 0, 7, "Roses", 1, 500);
                    Assert.Equal(7, DataShortcut.GetMyDetail().GetFamilyID());
                    Assert.True(Field<GameObject>(view, "m_MyFamilyBtn").activeSelf);
                    Assert.True(Field<UICheckbox>(view, "m_CheckBoxMyFamily").isChecked);
                }
                finally
                {
                    Object.DestroyImmediate(create.gameObject);
                }
            });
        }

        [Fact]
        public void CreatePanelRefusesANameWithAStarWithoutAsking()
        {
            WithView<FamilyCreateView>(null, (stream, view) =>
            {
                Field<UIInput>(view, "m_Input").text = "Ro*ses";
                Click(view, "OnCreateClick");
                Field<UIInput>(view, "m_Input").text = "Roses";
                Click(view, "OnCreateClick");
                // The first request on the wire is the second, clean name.
                Message request = Expect(stream, Family(FAMILY_BASE.FAMILY_CREATE_REQ));
                string name = null;
                request.Pop(ref name);
                Assert.Equal("Roses", name);
            });
        }

        [Fact]
        public void MyFamilyScreenAsksForBaseInfoThenMembersAndShowsThem()
        {
            WithView<MyFamilyView>(stream => DataShortcut.GetMyDetail().SetFamilyInfo(7, "Roses", 2), (stream, view) =>
            {
                int familyID = 0;
                Expect(stream, Family(FAMILY_BASE.FAMILY_BASE_INFO_REQ)).Pop(ref familyID);
                Assert.Equal(7, familyID);

                ReplyBaseInfo(7, 1, "Ann");
                Assert.Equal("Roses", Text(view, "m_FamilyName"));
                Assert.Equal("Ann", Text(view, "m_MasterName"));
                Assert.Equal("Hello", Text(view, "m_Notice"));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ));
                Expect(stream, Family(FAMILY_BASE.FAMILY_GET_SIGN_STATE_REQ));

                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 7, 1 }, Member(1, "Ann", 1)));
                FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(7);
                Assert.Same(members, Field<UIDataView>(view, "m_DataView").DataCollection);
                Assert.Equal("Ann", members.GetDataValueAt(0).M_NickName);

                // signed flag, pending applications
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_SIGN_STATE_ACK, 0, (byte)1, 2);
                Assert.Equal(1f, Field<UILabel>(view, "m_Signed").alpha);
                Assert.Equal(1f, Field<UISprite>(view, "m_SpriteApplyRed").alpha);
            });
        }

        [Fact]
        public void FamilyDetailAsksOnceForTheMembersOfTheRankedFamily()
        {
            WithServer(stream =>
            {
                DataShortcut.GetMyDetail().ClearFamilyInfo();
                DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK, 0, 0, 1, 0, -1, 1,
                    31, "Roses", "Ann", 3, 5, 30, (byte)0, (byte)2);
                Trigger(GameEvent.FAMILYDETAIL_VIEW_CREATE, 0);
                FamilyDetailView view = EngineLoop.Place<FamilyDetailView>();
                try
                {
                    Assert.Equal("5", Text(view, "m_Num"));
                    Assert.Equal("5/30", Field<UILabel>(view, "m_Num1").param);
                    int familyID = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ)).Pop(ref familyID);
                    Assert.Equal(31, familyID);

                    Reply(MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK, Concat(new object[] { 0, 31, 1 }, Member(4, "Dan", 1)));
                    FamilyUserColletion members = DataShortcut.M_FamilyData.GetUserColletion(31);
                    Assert.Same(members, Field<UIDataView>(view, "m_DataView").DataCollection);
                    Assert.Equal("Dan", members.GetDataValueAt(0).M_NickName);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        [Fact]
        public void InviteNoticeFillsTheInvitePopupAndItsButtonAppliesToThatFamily()
        {
            WithServer(stream =>
            {
                // familyID, name, rank, inviter index, inviter, level, members, limit, insignia
                Reply(MESSAGE_PROTOCOL.MSG_FAMILY_INVITE_NOTICE, 44, "Roses", 3, 9, "Ann", 2, 5, 30, (byte)1);
                FamilyInviteView view = EngineLoop.Place<FamilyInviteView>();
                try
                {
                    Assert.Equal("Roses", Text(view, "m_FamilyName"));
                    Click(view, "OnInviteClick");
                    int familyID = 0;
                    Expect(stream, Family(FAMILY_BASE.FAMILY_APPLY_REQ)).Pop(ref familyID);
                    Assert.Equal(44, familyID);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        #endregion

        static object[] Concat(params object[][] parts)
        {
            System.Collections.Generic.List<object> all = new System.Collections.Generic.List<object>();
            foreach (object[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }
    }
}
