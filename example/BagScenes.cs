// The start's part of the bag, the hidden bag panel of the community's, lobby's, room's and mahjong room's
// screens: the bag's screen with the parts that the game's code reads, its art blank, and the pop-ups that
// it loads from the bundles.
using UnityEngine;

public static partial class Program
{
    /// <summary>The screen's bag panel, hidden until its bag button shows it, is the bag (BagView): its
    /// item and renewal lists, each a clipped grid of item codes with a blank cell template; its two
    /// opening tweens; its tabs in one group (hair, coat, pants, shoes, effects, renewal, and the blank
    /// one that the decoration and prop buttons check); the decoration and prop buttons, each opening its
    /// row of tabs (hidden until then, a group of its own); its filter (BagFilterView, its panel hidden); its
    /// own UI camera (NGUI's orthographic 2D camera), which hands on the presses while the bag, which turns the
    /// screen's 2D camera off, is open.
    /// The bundles hold the pop-ups that the bag loads: the item tip, the batch use and the rename card.</summary>
    static void Bag(Component screen, string field)
    {
        GameObject panel = Get<GameObject>(screen, field);
        panel.SetActive(false);
        BagView bag = panel.AddComponent<BagView>();
        EngineLoop.Fill(bag);
        UiCamera(bag);
        foreach (string grid in new[] { "m_GridIntContents", "m_RenewalGridIntContents" })
        {
            GameObject list = Get<GridIntContents>(bag, grid).gameObject;
            list.AddComponent<UIPanel>();
            list.AddComponent<Resource>().resource = EngineLoop.Prefab<Transform>("BagCell").gameObject;
        }
        Set(bag, "m_Tweens", Parts<TweenPosition>(bag, "tween", 2));
        Tab(bag, "m_HairCheckbox", "OnActivateHair");
        Tab(bag, "m_NormalCheckBoxEmpty", null);
        foreach (string tab in new[] { "Coat", "Pants", "Shoes", "Effect", "Remind" })
            Tab(bag, Parts<UICheckbox>(bag, tab, 1)[0], "OnActivate" + tab);
        Set(bag, "m_CheckBoxsDecoration", TabRow(bag, "Decoration", "Wing", "Rider", "Halo", "Hand", "Face", "Accessories"));
        Set(bag, "m_CheckBoxsProp", TabRow(bag, "Prop", "Normal", "GiftPackage", "Mat", "Ride", "InterActive", "Activity"));
        BagFilterView filter = Child<BagFilterView>(bag);
        foreach (UICheckbox box in filter.GetComponentsInChildren<UICheckbox>(true)) box.startsChecked = false;
        Get<GameObject>(filter, "m_PanelFilter").SetActive(false);
        if (Resources.Bundled.ContainsKey("Tips")) return;
        Resources.Bundled["Tips"] = EngineLoop.Prefab<TipsView>("Tips").gameObject;
        Resources.Bundled["BagBatchUse"] = EngineLoop.Prefab<BagBatchUseView>("BagBatchUse").gameObject;
        Resources.Bundled["RenameCard"] = EngineLoop.Prefab<RenameCardView>("RenameCard").gameObject;
    }

    // The bag's button of a kind (its click On{kind}Click) and its row of tabs, each heard by OnActivate{kind}{tab}.
    static UICheckbox[] TabRow(BagView bag, string kind, params string[] tabs)
    {
        Button(Items(bag, kind, 1)[0], bag, "On" + kind + "Click");
        GameObject row = Get<GameObject>(bag, "m_" + kind + "RootObj");
        row.SetActive(false);
        UICheckbox[] boxes = new UICheckbox[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            boxes[i] = Parts<UICheckbox>(row.transform, tabs[i], 1)[0];
            Tab(bag, boxes[i], "OnActivate" + kind + tabs[i]);
            boxes[i].radioButtonRoot = row.transform;
        }
        return boxes;
    }
}
