using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Paying through the App Store: the recharge screen's store stand-in answers unpaid, and only
    /// a purchase the test itself sets reaches the game server as a receipt.
    /// </summary>
    [Collection("Engine")]
    public class ShopAppStoreJobsTests
    {
        static readonly string[] s_ProductFields = { "m_Prefix", "m_IDs1", "m_ProductCosts", "m_IDs2", "m_RequsetStr" };

        /// <summary>
        /// A diamond tier picked on the App Store screen goes to the store, which can't pay: the
        /// charge is reported to the server and the diamonds stay as they were. A purchase set by
        /// the test sends its receipt, split in four, flagged as the first product; the server's
        /// yes asks for the new diamonds.
        /// </summary>
        [Fact]
        public void AppStorePayStaysUnpaidUntilTheStoreReportsAPurchase()
        {
            int money = UserMgr.getInstance.rechargeMoney;
            WithServer(stream =>
            {
                ProductData products = DataShortcut.M_ProductData;
                // The product file as it ships: prefix, the tiers' costs, the VIP products.
                typeof(ProductData).GetMethod("UpdateData", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(products, new object[] { "p\n6,68\nv1" });
                PlatformListener listener = SingletonBehaviour<PlatformListener>.instance == null ? EngineLoop.Place<PlatformListener>() : null;
                RechargeAppStore view = EngineLoop.Place<RechargeAppStore>();
                try
                {
                    EngineLoop.Step();
                    int diamonds = DataShortcut.GetMyDatail().M_DiamondCash;
                    view.diamondGrid.selectionIndex = 1;
                    Click(view, "OnDiamondSelect");
                    Assert.Equal(68, Pop<int>(Expect(stream, 5000 + 66)));
                    Assert.Equal(diamonds, DataShortcut.GetMyDatail().M_DiamondCash);

                    StoreKitManager.SetPurchaseForTest("p.6", "abcdefghij", 1);
                    Message receipt = Expect(stream, 700 + 111);
                    Assert.Equal(32, Pop<string>(receipt).Length);
                    Assert.Equal(new[] { "abc", "def", "gh", "ij" },
                        new[] { Pop<string>(receipt), Pop<string>(receipt), Pop<string>(receipt), Pop<string>(receipt) });
                    Assert.Equal((byte)2, Pop<byte>(receipt));

                    // The server takes the receipt: the client asks for its new diamonds.
                    Reply(MESSAGE_PROTOCOL.MSG_XG_APPSTORE_PAY_ACK, 0);
                    Expect(stream, 700 + 113);
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(view.gameObject);
                    if (listener != null)
                    {
                        TestSetup.Remove(listener);
                    }
                    foreach (string name in s_ProductFields)
                    {
                        SetField(products, name, null);
                    }
                    UserMgr.getInstance.rechargeMoney = money;
                }
            });
        }
    }
}
