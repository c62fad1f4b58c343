using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop part's screens as the game joins them: the controllers made by GameMainControl,
    /// the view placed as its scene places it, the request reaching a local game server, the
    /// server's reply handed to GameMessageControl and the view's widgets showing it.
    /// </summary>
    [Collection("Engine")]
    public class ShopJobsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The game server's end of one connection. Connecting starts a fresh session, so the
        /// in-game controllers are made again after it, as LoginControl does after login.
        /// </summary>
        sealed class Server : IDisposable
        {
            readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
            readonly TcpClient m_Client;
            readonly NetworkStream m_Stream;

            public Server()
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                if (!ReferenceEquals(DataShortcut.GetMyDetail(), DataShortcut.GetMyDetail()))
                {
                    DataShortcut.M_UserData.InitMyDetail(new UserDetail());
                }
                m_Listener.Start();
                ClientSocket.instance.Connect("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port);
                m_Client = m_Listener.AcceptTcpClient();
                m_Stream = m_Client.GetStream();
                m_Stream.ReadTimeout = 5000;
                GameMainControl.instance.InitGameControl();
            }

            /// <summary>The next request of the given major and minor; others sent before it are passed over.</summary>
            public Message Expect(int major, int minor)
            {
                while (true)
                {
                    Message msg = Message.ReadFrame(m_Stream);
                    Assert.NotNull(msg);
                    if (msg.major == major && msg.minor == minor)
                    {
                        msg.Clear();
                        return msg;
                    }
                }
            }

            public void Dispose()
            {
                m_Client.Close();
                m_Listener.Stop();
            }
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

        static void Trigger(GameEvent gameEvent, params object[] args)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
        }

        static int Count(GameEvent gameEvent, Action action)
        {
            int count = 0;
            EventHandler handler = args => count++;
            GameEventControl.instance.AddEventHandler(gameEvent, handler);
            try
            {
                action();
            }
            finally
            {
                GameEventControl.instance.RemoveEventHandler(gameEvent, handler);
            }
            return count;
        }

        static FieldInfo FieldOf(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
        }

        static T Field<T>(object owner, string name)
        {
            return (T)FieldOf(owner, name).GetValue(owner);
        }

        static void SetField(object owner, string name, object value)
        {
            FieldOf(owner, name).SetValue(owner, value);
        }

        static T Pop<T>(Message msg)
        {
            T value = default(T);
            msg.Pop(ref value);
            return value;
        }

        /// <summary>n blank components, as a scene's array of n slots holds them.</summary>
        static T[] Slots<T>(int n) where T : Component
        {
            T[] slots = new T[n];
            for (int i = 0; i < n; i++)
            {
                slots[i] = new GameObject(typeof(T).Name + i).AddComponent<T>();
            }
            return slots;
        }

        static void Close(Component view)
        {
            UnityEngine.Object.DestroyImmediate(view.gameObject);
        }

        // ---------------------------------------------------------------- shop

        /// <summary>
        /// Opening the main shop asks for the products on sale for a time; the reply's list is
        /// filtered into the grid, here empty, so the no-item label shows.
        /// </summary>
        [Fact]
        public void MainShopAsksForTimedProductsAndShowsTheList()
        {
            using (Server server = new Server())
            {
                ShopMainView view = EngineLoop.Place<ShopMainView>(v =>
                {
                    GameObject list = Field<GameObject>(v, "objShopList");
                    list.AddComponent<UIPanel>();
                    list.AddComponent<UIResourceGrid>();
                    list.AddComponent<GridIntContents>();
                });
                Trigger(GameEvent.SHOP_MAINVIEW_OPEN, view);
                Assert.Equal((byte)ShopType.Normal, Pop<byte>(server.Expect((int)Major.SH_BASE, (int)SH_BASE.SH_GET_TIMER_PRODUCT_REQ)));

                HideSceneLoad.ShowScene = false;
                Reply(MESSAGE_PROTOCOL.MSG_SH_GET_TIMER_PRODUCT_ACK, (short)0);
                Assert.True(HideSceneLoad.ShowScene);
                Assert.Equal(1f, Field<UILabel>(view, "m_LabelNoItem").alpha);
                Trigger(GameEvent.SHOP_MAINVIEW_CLOSE);
                Close(view);
            }
        }

        // ---------------------------------------------------------------- month card, pay

        /// <summary>
        /// The month card asks for its state on open and shows the days left; with no card the
        /// button buys one through the platform, which leaves the card unpaid.
        /// </summary>
        [Fact]
        public void MonthCardShowsItsStateAndABuyStaysUnpaid()
        {
            using (Server server = new Server())
            {
                MonthCardView view = EngineLoop.Place<MonthCardView>(v =>
                {
                    SetField(v, "m_Avatar2D", Slots<ResourceLoad>(3));
                    SetField(v, "m_ItemTime", Slots<UILabel>(3));
                    SetField(v, "m_Listener", Slots<UIEventListener>(3));
                    Field<UIImageButton>(v, "m_ButtonImage").target = v.gameObject.AddComponent<UISprite>();
                });
                server.Expect((int)Major.MONTH_CARD_BASE, (int)MONTH_CARD_BASE.GET_MONTH_CARD_INFO_REQ);

                // state 2: no card, days left, no rewards
                Reply(MESSAGE_PROTOCOL.MSG_MRRTH_GET_INFO_ACK, (byte)2, 0, (byte)0);
                Assert.False(Field<UILabel>(view, "m_endTime").gameObject.activeSelf);
                Assert.Equal("goumai", Field<UIImageButton>(view, "m_ButtonImage").normalSprite);

                Trigger(GameEvent.MONTHCARD_BUTTON_CLICK);
                server.Expect(5000, 66);
                Assert.Equal(2, DataShortcut.M_PayData.GetMonthCardState());
                Close(view);
            }
        }

        /// <summary> The first-pay offer is asked for through the pay controller. </summary>
        [Fact]
        public void FirstPayOfferIsAskedForOnRequest()
        {
            using (Server server = new Server())
            {
                Trigger(GameEvent.PAY_FP_GETINFO);
                server.Expect((int)Major.FIRST_PAY_BASE, (int)FIRST_PAY_BASE.FP_GETINFO_REQ);
                int acks = Count(GameEvent.PAY_FP_GETINFO_ACK, () =>
                    Reply(MESSAGE_PROTOCOL.MSG_FP_GETINFO_ACK, 1, 60, "", 30, (byte)0));
                Assert.Equal(1, acks);
                Assert.Equal(30, Singleton<PropleManager>.instance.rechargeNum);
            }
        }

        // ---------------------------------------------------------------- bag

        /// <summary>
        /// Opening the bag asks for the wardrobe and the props and shows the star count.
        /// </summary>
        [Fact]
        public void BagAsksForTheWardrobeAndShowsTheStars()
        {
            using (Server server = new Server())
            {
                BagView view = EngineLoop.Place<BagView>();
                server.Expect((int)Major.HO_BASE, (int)HO_BASE.HO_WARDROBE_REQ);
                server.Expect((int)Major.HO_BASE, (int)HO_BASE.HO_WARDROBE_ITEM_REQ);
                Assert.Equal(DataShortcut.GetMyDetail().GetAvatarStar().ToString(), Field<UILabel>(view, "m_StarLabel").text);
                Close(view);
            }
        }
    }
}
