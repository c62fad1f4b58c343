// The start's part of the shop scenes (the shop entrance, the shop, the Disney, baby, ladder and rift
// shops, compose): each scene's screen with the parts that the game's code reads, its art blank.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    /// <summary>The shop entrance: its three buttons raise the entrance's events (the shop, the Disney
    /// shop, the way out).</summary>
    static void ShopEntry()
    {
        foreach (string click in new[] { "SHOPENTRY_NORMALSHOPCLICK", "SHOPENTRY_DISNEYSHOPCLICK", "SHOPENTRY_EXITCLICK" })
            EngineLoop.Place<InterActiveButtonMessage>(button => { button.name = click; Set(button, "GameEventName", click); });
    }

    /// <summary>The shop: its screen with its UI camera, its list and the normal shop's filter bar (its category pop-out
    /// hidden), and the cart button, which opens the cart (a pop-up: buy, gift or pay for another in one
    /// group, buy checked; its friend picker hidden, with the friends' list).</summary>
    static void Shop()
    {
        EngineLoop.Place<ShopMainView>(shop =>
        {
            UiCamera(shop);
            ShopList(shop);
            ShopFilterSingleSelectionView bar = Child<ShopFilterSingleSelectionView>(Get<GameObject>(shop, "m_ObjNormalFilter").transform);
            Get<GameObject>(bar, "m_ObjPanelFilter").SetActive(false);
        });
        CartButtonView cart = EngineLoop.Place<CartButtonView>();
        cart.gameObject.AddComponent<Popup>().resource.resource = EngineLoop.Prefab<ShopCartView>("ShopCart", view =>
        {
            foreach (string kind in new[] { "btnBuy", "btnGift", "btnAgencyPay" })
                Tab(view, kind, null, kind == "btnBuy");
            List(Get<UIDataView>(view, "dataViewCartList"));
            GameObject friends = Get<UIPanel>(view, "panelFriendList").gameObject;
            friends.SetActive(false);
            UIDataView list = Get<UIDataView>(view, "dataViewFriendList");
            List(list);
            list.transform.SetParent(friends.transform, false);
            ShopFriendListView picker = friends.AddComponent<ShopFriendListView>();
            Set(picker, "dataViewFriendList", list);
            EngineLoop.Fill(picker);
        }).gameObject;
    }

    /// <summary>A shop's list as its scene holds it: a clipped panel with a grid of item codes, its
    /// cell template blank.</summary>
    static void ShopList(ShopBaseView shop)
    {
        GameObject list = Get<GameObject>(shop, "objShopList");
        list.AddComponent<UIPanel>();
        list.AddComponent<GridIntContents>();
        list.AddComponent<Resource>().resource = EngineLoop.Prefab<Transform>("ShopCell").gameObject;
    }

    /// <summary>The Disney shop: its screen with its UI camera, its list and the list of its product types.</summary>
    static void DisneyShop()
    {
        EngineLoop.Place<DisneyShopView>(shop =>
        {
            UiCamera(shop);
            ShopList(shop);
            List(Get<UIDataView>(shop, "m_DataViewProductType"));
        });
    }

    /// <summary>The baby shop: its UI camera, its list and four material slots (icon, count, background).</summary>
    static void BabyShop()
    {
        EngineLoop.Place<BabyShopView>(shop =>
        {
            UiCamera(shop);
            GameObject list = Get<GridIntContents>(shop, "m_IntContents").gameObject;
            list.AddComponent<UIPanel>();
            list.AddComponent<Resource>().resource = EngineLoop.Prefab<Transform>("BabyShopCell").gameObject;
            Set(shop, "m_CailiaoItemIcon", Parts<ResourceLoad>(shop, "icon", 4));
            Set(shop, "m_CailiaoItemCount", Parts<UILabel>(shop, "count", 4));
            Set(shop, "m_CailiaoItemBG", Parts<UISprite>(shop, "bg", 4));
        });
    }

    /// <summary>The ladder shop: its UI camera, its list, the list of its seasons, and its unlock and filter panels,
    /// hidden, the first holding the cell of the item to unlock, the second the multi-selection filter
    /// (six quality, three membership and two recommendation boxes, none checked, and its confirm).</summary>
    static void LadderShop()
    {
        EngineLoop.Place<LadderShopView>(shop =>
        {
            UiCamera(shop);
            ShopList(shop);
            List(Get<UIDataView>(shop, "m_DataViewSeasonCells"));
            GameObject unlock = Get<GameObject>(shop, "m_ObjPanelUnlock");
            LadderShopResCell cell = Get<LadderShopResCell>(shop, "m_UnlockItemCell");
            EngineLoop.Fill(cell);
            cell.transform.SetParent(unlock.transform, false);
            unlock.SetActive(false);
            GameObject filter = Get<GameObject>(shop, "m_ObjPanelMultiSelection");
            ShopFilterMultiSelectionView selection = filter.AddComponent<ShopFilterMultiSelectionView>();
            EngineLoop.Fill(selection);
            // no box checked: nothing filtered out (a checked box keeps only its kind)
            UICheckbox[] Boxes(string name, int count)
            {
                UICheckbox[] boxes = Parts<UICheckbox>(selection, name, count);
                foreach (UICheckbox box in boxes) box.startsChecked = false;
                return boxes;
            }
            Set(selection, "m_QualityBoxes", Boxes("quality", 6));
            Set(selection, "m_MemberBoxes", Boxes("member", 3));
            Set(selection, "m_RecommondBoxes", Boxes("recommend", 2));
            filter.SetActive(false);
        });
    }

    /// <summary>Compose: the products' grid, the six conditions with their labels.</summary>
    static void Compose()
    {
        EngineLoop.Place<ComposeView>(view =>
        {
            GameObject list = Get<GridIntContents>(view, "m_intContent").gameObject;
            list.AddComponent<UIPanel>();
            list.AddComponent<Resource>().resource = EngineLoop.Prefab<Transform>("ComposeCell").gameObject;
            Get<List<GameObject>>(view, "m_Conditions").AddRange(Items(view, "condition", 6));
            Set(view, "m_conditions", Parts<UILabel>(view, "conditionLabel", 6));
        });
    }

    /// <summary>The rift: its shop, with its UI camera and its list; the menu for the way back.</summary>
    static void RiftShop()
    {
        EngineLoop.Place<RiftShopView>(shop => { UiCamera(shop); ShopList(shop); });
        EngineLoop.Place<ViewHelper>();
    }
}
