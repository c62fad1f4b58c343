using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using static Game.Tests.StartTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The bag as the start places it in the community's bag panel, opened and pressed as a player
    /// does.</summary>
    [Collection("Engine")]
    public class BagStartTests
    {
        // The use of an item (HO_DBLCLICK_REQ), answered: used, none left equipped, times left.
        static readonly string s_Used = Rule(Major.HO_BASE, (int)HO_BASE.HO_DBLCLICK_REQ, (int)HO_BASE.HO_DBLCLICK_ACK, "int:0 int:224001 byte:0 int:0");

        // The rename card's question whether a name is booked (XG 190), answered: none
        // (MSG_XG_USER_CHECK_NAME_USED_ACK, result 0, no name).
        static readonly string s_NoBookedName = MsgID.Player + " " + (int)PlayerMsgSubID.emPlayerCheckRandomName + " => "
            + (int)MESSAGE_PROTOCOL.MSG_XG_USER_CHECK_NAME_USED_ACK + " 0 int:0 string:\"\"";

        // The item's cell in the bag's list pressed, then the use button of the item's tip.
        static void Use(GridIntContents list, int item)
        {
            list.resourceGrid.OnItemSelect(item, list.transform.GetChild(list.intContents.IndexOf(item)));
            Program.Run(0.2f);
            TipsView tip = Object.FindObjectOfType<TipsView>();
            Field<UIEventListener>(tip, "m_Btn").SendMessage("OnClick");
            Program.Run(0.2f);
        }

        /// <summary>The community's bag button opens the bag, which lists the player's worn items from the
        /// start's replies; the coat tab keeps the coat; the prop button lists the props; the candy box, used
        /// from its tip, opens the batch use, whose count goes out with the use; the rename card, used, opens
        /// the rename card, which asks whether a name is booked.</summary>
        [Fact]
        public void Bag_ListsTheItems_ItsTabsFilter_APropIsUsedInABatch_TheRenameCardOpens()
        {
            InTheCommunity(log =>
            {
                Object.FindObjectOfType<InterActiveCommunityView>().SendMessage("OpenBagView");
                Program.Run(0.5f);
                BagView bag = Object.FindObjectOfType<BagView>();
                Assert.DoesNotContain("Exception", log());
                GridIntContents list = Field<GridIntContents>(bag, "m_GridIntContents");
                Assert.Equal(new List<int> { 221000 }, list.intContents);
                Assert.Equal(1, list.transform.childCount);

                bag.transform.Find("Coat0").SendMessage("OnClick");
                Assert.Equal(new List<int> { 201001 }, list.intContents);

                bag.transform.Find("Prop0").SendMessage("OnClick");
                Assert.Equal(new List<int> { 224001, 900301 }, list.intContents);
                Use(list, 224001);
                BagBatchUseView batch = Object.FindObjectOfType<BagBatchUseView>();
                Field<UIEventListener>(batch, "m_BtnMax").SendMessage("OnClick");
                Field<UIEventListener>(batch, "m_BtnOK").SendMessage("OnClick");
                Program.Run(0.5f);
                string use = log().Split('\n').First(line => line.Contains("[server] request 1900 4 "));
                // the candy box (224001) and the count, all five held (ints, low byte first)
                Assert.EndsWith("fields: 01-6B-03-00-05-00-00-00", use.TrimEnd());
                Assert.Equal(0, DataShortcut.M_BagData.GetItemTimes(224001));

                Use(list, 900301);
                Assert.NotNull(Object.FindObjectOfType<RenameCardView>());
                // the tips were placed at the pointer through the bag's UI camera
                Assert.DoesNotContain("Exception", log());
            }, s_Used, s_NoBookedName);
        }
    }
}
