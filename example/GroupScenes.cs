// The start's part of the group scenes (family, lovers, baby, garden, super group, house favourites):
// each scene's screen with the parts that the game's code reads, its art blank.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    /// <summary>The family scene: its screen, whose family list panel holds the list screen
    /// (FamilyRankView) with a list and an own row list of the total ranking, and whose my-family panel,
    /// hidden until its tab shows it, holds the own family's screen (MyFamilyView); its two tabs, the
    /// list's first, in one group.</summary>
    static void Family()
    {
        FamilyView family = EngineLoop.Place<FamilyView>(view => InPanel<MyFamilyView>(view, "m_MyFamily"));
        FamilyRankView list = EngineLoop.Place<FamilyRankView>(rank =>
        {
            Get<List<UIBaseDataView>>(rank, "m_DataView").Add(Child<UIDataView>(rank));
            Get<List<UIDataView>>(rank, "m_SelfDataView").Add(Child<UIDataView>(rank));
        });
        list.transform.SetParent(Get<GameObject>(family, "m_FamilyList").transform, false);
        Tab(family, "m_CheckBoxFamilyList", "OnFamilyListClick", true);
        Tab(family, "m_CheckBoxMyFamily", "OnMyFamilyClick");
    }

    /// <summary>The baby scene: the hall with its UI camera, its adoption panel (BabyAdoptView) and bag panel
    /// (BabyBagView) hidden until the hall shows them.</summary>
    static void BabyHall()
    {
        EngineLoop.Place<BabyHallView>(hall =>
        {
            UiCamera(hall);
            InPanel<BabyAdoptView>(hall, "m_PanelBabyAdopt");
            InPanel<BabyBagView>(hall, "m_PanelBabyBag");
        });
    }

    /// <summary>The lovers' scene: its screen with its UI camera, whose ring panel, hidden until shown, holds the ring
    /// screen (WeddingRingView).</summary>
    static void Marry()
    {
        EngineLoop.Place<MarryView>(marry => { UiCamera(marry); InPanel<WeddingRingView>(marry, "m_PanelRingUp"); });
    }

    // A screen placed in a panel of another, the panel hidden until its screen shows it.
    static void InPanel<T>(Component screen, string panel) where T : MonoBehaviour
    {
        GameObject holder = Get<GameObject>(screen, panel);
        holder.SetActive(false);
        EngineLoop.Place<T>(view => view.transform.SetParent(holder.transform, false));
    }

    /// <summary>The super group scene: its screen with its UI camera, a head node, a nickname, a title and a collider for
    /// each of the eight places, its curtain pop-up (CurtainAnimView, whose ending tween makes the seats
    /// clickable) and its two flag photos.</summary>
    static void SuperGroup()
    {
        EngineLoop.Place<SuperGroupView>(view =>
        {
            UiCamera(view);
            Set(view, "m_HeadNodes", Parts<Transform>(view, "head", 8));
            Set(view, "m_NickNames", Parts<UILabel>(view, "nickname", 8));
            Set(view, "m_Appellation", Parts<UILabel>(view, "title", 8));
            Set(view, "m_BoxCollider", Parts<BoxCollider>(view, "seat", 8));
            Opens<CurtainAnimView>(Get<Popup>(view, "m_CurtainAnimPopup"), "CurtainAnim",
                curtain => Set(curtain, "m_TweenerEnd", Parts<TweenPosition>(curtain, "curtain", 1)[0]));
            EngineLoop.Fill(Get<SuperTeamFlagPhoto>(view, "m_TeamFlagPhoto"));
            EngineLoop.Fill(Get<SuperTeamFlagPhoto>(view, "m_LastWeekFlagPhoto"));
        });
    }

    /// <summary>The house ranking scene: boards and own rows for total and week of the rich list
    /// (first two) and of the host list (last two), a tab for each in one group, and the titles of
    /// the two lists.</summary>
    static void HouseFavouriteRank()
    {
        EngineLoop.Place<HouseFavouriteRankView>(view =>
        {
            for (int i = 0; i < 4; i++)
            {
                Get<List<UIBaseDataView>>(view, "m_DataView").Add(Child<UIDataView>(view));
                Get<List<UIDataView>>(view, "m_SelfDataView").Add(Child<UIDataView>(view));
            }
            foreach (UICheckbox tab in Parts<UICheckbox>(view, "tab", 4))
            {
                Tab(view, tab, "OnRankListClick");
                Get<List<UICheckbox>>(view, "m_CheckBoxs").Add(tab);
            }
            Get<List<GameObject>>(view, "m_RankTypeObj").AddRange(Items(view, "type", 2));
            Get<List<GameObject>>(view, "m_RankTypeTitleObj").AddRange(Items(view, "typeTitle", 2));
        });
    }

    // A behaviour placed as a child of a placed one, its own fields filled.
    static T Child<T>(Component owner) where T : MonoBehaviour
    {
        T child = EngineLoop.Place<T>();
        child.transform.SetParent(owner.transform, false);
        return child;
    }
}
