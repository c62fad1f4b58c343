using System;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>More of the shop part's screens as the game joins them (harness: JobHelpers).</summary>
    [Collection("Engine")]
    public class ShopBarsAndFiltersJobsTests
    {
        /// <summary>
        /// A placed property bar registers itself on open; the server's balance reply updates the
        /// own player's gold, which the bar shows.
        /// </summary>
        [Fact]
        public void PropertyBarShowsTheBalanceTheServerSends()
        {
            WithServer(stream =>
            {
                UserDetail me = DataShortcut.GetMyDetail();
                int diamond = me.M_DiamondCash, gold = me.M_GoldCash, level = me.M_Level;
                PropertyView view = EngineLoop.Place<PropertyView>();
                Reply(MESSAGE_PROTOCOL.MSG_BLXG_GET_NOW_MB_ACK, 7, 4321, level);
                Assert.Equal("4321", Field<UILabel>(view, "m_GCash").text);
                Assert.Equal("7", Field<UILabel>(view, "m_MCash").text);
                Reply(MESSAGE_PROTOCOL.MSG_BLXG_GET_NOW_MB_ACK, diamond, gold, level);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            });
        }
        /// <summary>A filter reset puts the open single-selection bar back to "All".</summary>
        [Fact]
        public void SingleFilterBarResetsToAll()
        {
            WithServer(stream =>
            {
                ShopFilterSingleSelectionView view = EngineLoop.Place<ShopFilterSingleSelectionView>();
                UISprite check = Field<UISprite>(view, "m_SpriteSelectionCheck");
                check.spriteName = "other";
                GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTER_RESETDATA);
                Assert.Equal("Quanbu01", check.spriteName);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            });
        }
        /// <summary>A change of the shown gender checks every box of the open multi-selection filter again.</summary>
        [Fact]
        public void MultiFilterChecksAllBoxesOnGenderChange()
        {
            WithServer(stream =>
            {
                UICheckbox box = new GameObject("quality").AddComponent<UICheckbox>();
                ShopFilterMultiSelectionView view = EngineLoop.Place<ShopFilterMultiSelectionView>(v =>
                    SetField(v, "m_QualityBoxes", new[] { box }));
                box.isChecked = false;
                GameEventControl.instance.TriggerEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, true);
                Assert.True(box.isChecked);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
                UnityEngine.Object.DestroyImmediate(box.gameObject);
            });
        }
        /// <summary>
        /// The evolve bag, made for its effect type and opened, lists the bag's evolvable items of
        /// the clicked type; with none, its hint shows.
        /// </summary>
        [Fact]
        public void EffectBagListsTheClickedTypeAndShowsTheEmptyHint()
        {
            WithServer(stream =>
            {
                GameEventControl.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_CREATE, (int)EffectExtract.Evolve);
                EffectBagView view = EngineLoop.Place<EffectBagView>(v =>
                {
                    GameObject grid = new GameObject("grid");
                    grid.AddComponent<UIPanel>();
                    grid.AddComponent<UIResourceGrid>();
                    SetField(v, "m_GridIntContents", grid.AddComponent<GridIntContents>());
                });
                EngineLoop.Step();
                UILabel hint = Field<UILabel>(view, "m_TishiText");
                hint.gameObject.SetActive(false);
                GameEventControl.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, (int)DisplayType.Hair);
                Assert.True(hint.gameObject.activeSelf);
                UnityEngine.Object.DestroyImmediate(view.gameObject);
            });
        }
    }
}
