// The start's part of the lobby and casino scenes (the world room's screen is the room's, RoundScenes.cs): the screen each scene holds, in the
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

    /// <summary>The lobby's screen: its room list, its info bar, its bag panel holding the bag, its UI camera, the 2D
    /// layer's (the screen on that layer), which the open bag turns off, and the VIP new items' icons (the
    /// candy box's and 900301's), each with its item's border, whose press the lobby's root hears.</summary>
    static void Lobby(StateLobbyView lobby)
    {
        List(Get<UIBaseDataView>(lobby, "m_DataView"));
        InfoBar(lobby);
        Bag(lobby, "m_BagPanel");
        lobby.gameObject.layer = LayerMask.NameToLayer("2D");
        UiCamera(lobby);
        GameObject[] icons = Items(lobby, "VIPNEWItem", 2);
        int[] items = { 224001, 900301 };
        for (int i = 0; i < icons.Length; i++)
        {
            Button(icons[i], UnityEngine.Object.FindObjectOfType<StateLobby>(), "OnVIPNEWItemClick");
            Parts<PropsBorder>(icons[i].transform, "Border", 1)[0].nItemCode = items[i];
        }
    }

    static GameObject Dialog(MonoBehaviour dialog)
    {
        EngineLoop.Fill(dialog);
        dialog.gameObject.SetActive(false);
        return dialog.gameObject;
    }
}
