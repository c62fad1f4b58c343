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
}
