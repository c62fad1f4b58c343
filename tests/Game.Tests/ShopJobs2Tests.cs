using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>More of the shop part's screens as the game joins them (harness as in ShopJobsTests).</summary>
    [Collection("Engine")]
    public class ShopJobs2Tests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The game server's end of one connection; the in-game controllers are made again after it.</summary>
        sealed class Server : IDisposable
        {
            readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
            readonly TcpClient m_Client;

            public Server()
            {
                if (GameMainControl.instance == null)
                {
                    new GameObject("GameMainControl").AddComponent<GameMainControl>();
                }
                m_Listener.Start();
                ClientSocket.instance.Connect("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port);
                m_Client = m_Listener.AcceptTcpClient();
                m_Client.GetStream().ReadTimeout = 5000;
                GameMainControl.instance.InitGameControl();
                if (!ReferenceEquals(DataShortcut.GetMyDetail(), DataShortcut.GetMyDetail()))
                {
                    DataShortcut.M_UserData.InitMyDetail(new UserDetail());
                }
            }

            public void Dispose()
            {
                m_Client.Close();
                m_Listener.Stop();
            }
        }

        static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return (T)f.GetValue(owner);
                }
            }
        }

        /// <summary>
        /// A placed property bar registers itself on open; the server's balance reply updates the
        /// own player's gold, which the bar shows.
        /// </summary>
        [Fact]
        public void PropertyBarShowsTheBalanceTheServerSends()
        {
            using (new Server())
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash, gold = me.M_GoldCash, level = me.M_Level;
                PropertyView view = EngineLoop.Place<PropertyView>();
                Reply(MESSAGE_PROTOCOL.MSG_BLXG_GET_NOW_MB_ACK, 7, 4321, level);
                Assert.Equal("4321", Field<UILabel>(view, "m_GCash").text);
                Assert.Equal("7", Field<UILabel>(view, "m_MCash").text);
                Reply(MESSAGE_PROTOCOL.MSG_BLXG_GET_NOW_MB_ACK, diamond, gold, level);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            }
        }
        /// <summary>
        /// The cart button shows the cart's count when it opens and again when the shop says the
        /// cart changed.
        /// </summary>
        [Fact]
        public void CartButtonShowsTheCartCount()
        {
            using (new Server())
            {
                DataShortcut.M_ShopData.ClearCartData();
                CartButtonView view = EngineLoop.Place<CartButtonView>();
                Assert.Equal("0", Field<UILabel>(view, "m_LabelCartItemCount").text);
                // a product in the shop table, as the config table would give it
                var products = Field<System.Collections.Generic.SortedDictionary<int, ShopInformationManager.ShopInformation>>(ShopInformationManager.instance, "_shopInformations");
                ShopInformationManager.ShopInformation product = new ShopInformationManager.ShopInformation();
                product.productID = 987001;
                product.itemCode = 987002;
                products[product.productID] = product;
                DataShortcut.M_ShopData.AddToCart(product.productID);
                Assert.Equal("1", Field<UILabel>(view, "m_LabelCartItemCount").text);
                DataShortcut.M_ShopData.ClearCartData();
                products.Remove(product.productID);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            }
        }

        /// <summary>A filter reset puts the open single-selection bar back to "All".</summary>
        [Fact]
        public void SingleFilterBarResetsToAll()
        {
            using (new Server())
            {
                ShopFilterSingleSelectionView view = EngineLoop.Place<ShopFilterSingleSelectionView>();
                UISprite check = Field<UISprite>(view, "m_SpriteSelectionCheck");
                check.spriteName = "other";
                GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTER_RESETDATA);
                Assert.Equal("Quanbu01", check.spriteName);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            }
        }
        /// <summary>A change of the shown gender checks every box of the open multi-selection filter again.</summary>
        [Fact]
        public void MultiFilterChecksAllBoxesOnGenderChange()
        {
            using (new Server())
            {
                UICheckbox box = new GameObject("quality").AddComponent<UICheckbox>();
                ShopFilterMultiSelectionView view = EngineLoop.Place<ShopFilterMultiSelectionView>(v =>
                    typeof(ShopFilterMultiSelectionView).GetField("m_QualityBoxes", Any).SetValue(v, new[] { box }));
                box.isChecked = false;
                GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, true);
                Assert.True(box.isChecked);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
                UnityEngine.Object.DestroyImmediate(box.gameObject);
            }
        }
        /// <summary>
        /// The evolve bag, made for its effect type and opened, lists the bag's evolvable items of
        /// the clicked type; with none, its hint shows.
        /// </summary>
        [Fact]
        public void EffectBagListsTheClickedTypeAndShowsTheEmptyHint()
        {
            using (new Server())
            {
                GameEventControl.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_CREATE, (int)EffectExtract.Evolve);
                EffectBagView view = EngineLoop.Place<EffectBagView>(v =>
                {
                    GameObject grid = new GameObject("grid");
                    grid.AddComponent<UIPanel>();
                    grid.AddComponent<UIResourceGrid>();
                    typeof(EffectBagView).GetField("m_GridIntContents", Any).SetValue(v, grid.AddComponent<GridIntContents>());
                });
                EngineLoop.Step();
                UILabel hint = Field<UILabel>(view, "m_TishiText");
                hint.gameObject.SetActive(false);
                GameEventControl.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, (int)DisplayType.Hair);
                Assert.True(hint.gameObject.activeSelf);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            }
        }
    }
}
