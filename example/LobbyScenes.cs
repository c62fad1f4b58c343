// The start's part of the lobby, world room and casino scenes: the screen each scene holds, in the
// plainest form that the game's code reads, its art blank.
using UnityEngine;

public static partial class Program
{
    /// <summary>A list as its scene holds it: in its clipping panel, with the template of its cells, blank.</summary>
    static void List(UIBaseDataView list)
    {
        list.gameObject.AddComponent<UIPanel>();
        list.GetComponent<Resource>().resource = EngineLoop.Prefab<Transform>(list.name + "Cell").gameObject;
        if (list is UIExtendDataView) Set(list, "m_Resources", new Resource[0]);
    }

    /// <summary>A dance room's screen, in its panel: its settings panel hidden, the three choices of its
    /// revert-mode panel.</summary>
    static void RoomScreen(RoomView room)
    {
        Get<RoomSettingView>(room, "m_RoomSettingView").gameObject.SetActive(false);
        PanelRevertMode revert = Get<PanelRevertMode>(room, "revertPanel");
        revert.iconList = Parts<UISprite>(revert, "icon", 3);
        revert.pngList = Parts<UISprite>(revert, "word", 3);
        revert.bg = Parts<UISprite>(revert, "bg", 3);
        room.gameObject.AddComponent<UIPanel>();
        const int seats = 4;
        Set(room, "posRole", new Vector3[seats]);
        Set(room, "m_RotRole", new Vector3[seats]);
        Set(room, "m_RingPic", Parts<UISprite>(room, "ring", seats));
        Set(room, "m_RingPicParent", Parts<Transform>(room, "ringNode", seats));
        Set(room, "m_OpenSlots", Items(room, "open", seats));
        Set(room, "m_CloseSlots", Items(room, "close", seats));
        Set(room, "m_IconGamePlay", Parts<UISprite>(room, "state", seats));
    }

    /// <summary>The wheel's scene: its twelve grids (icon, background, count, light, the lights of the
    /// second and third ranks, the tweens that mark a win), the blink of a first-rank win, which goes on
    /// to the prize when it ends, and the one-prize and ten-prize dialogs, hidden, the second with its
    /// ten cards, each revealed as the tween of the card's preview ends.</summary>
    static void Casino(StateCasino casino)
    {
        const int grids = 12;
        casino.rollTableIcon = Parts<ResourceLoad>(casino, "icon", grids);
        casino.rollTableGridBg = Parts<UISprite>(casino, "gridBg", grids);
        casino.rewardsLabelArray = Parts<UILabel>(casino, "count", grids);
        casino.rewardLightsArray = Items(casino, "light", grids);
        casino.Rank2LightArray = Items(casino, "rank2Light", grids);
        casino.Rank3LightArray = Items(casino, "rank3Light", grids);
        casino.winnerGridTweenArray = Parts<TweenPosition>(casino, "winTween", grids);
        casino.winnerGridButtonTween = Parts<UIButtonTween>(casino, "winButtonTween", grids);
        casino.blinkTween.enabled = false;
        casino.blinkTween.onFinished = tween => casino.OneCartoonBlinkOver();
        casino.winOneDialog = Dialog(casino.winOneScript);
        casino.winTenDialog = Dialog(casino.winTenScript);
        StateCasinoWinTen ten = casino.winTenScript;
        ten.cardArr = Items(ten, "card", 10);
        ten.iconArr = Parts<ResourceLoad>(ten, "icon", 10);
        ten.cardNameArr = Parts<UILabel>(ten, "name", 10);
        ten.resolveEffect = Items(ten, "resolve", 10);
        ten.lowItemTweenScale = ten.lowItemCartoon.AddComponent<TweenScale>();
        ten.lowItemTweenScale.onFinished = tween => ten.PlayAnimitionOver();
    }

    static GameObject Dialog(MonoBehaviour dialog)
    {
        EngineLoop.Fill(dialog);
        dialog.gameObject.SetActive(false);
        return dialog.gameObject;
    }
}
