// The start's part of the mahjong scenes: the table's screens and what they hold, in the plainest form
// that the game's code reads, their art blank.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Program
{
    /// <summary>The mahjong table's scene: the room (its seats, each seat's panel, the last discard of each
    /// seat a copy of the table's tile), the table (its wall of tiles, dice and claim buttons), the hands,
    /// the effects, the sound and the ready-hand panel, each of their lists a place for each of the four
    /// seats.</summary>
    static void MahjongTable()
    {
        GameObject tile = EngineLoop.Prefab<MjPai>("MjPai", pai =>
        {
            pai.gameObject.AddComponent<BoxCollider>();
            Items(pai, "face", 1)[0].AddComponent<MeshFilter>().sharedMesh = new Mesh { uv = new Vector2[80] };
            pai.GetComponentInChildren<MeshFilter>().gameObject.AddComponent<MeshRenderer>();
        }).gameObject;
        EngineLoop.Place<MahjongRoomView>(room =>
        {
            GameObject[] last = Items(room, "m_LastMjPaiPrefab", 4);
            Set(room, "m_LastMjPaiPrefab", last);
            Set(room, "m_LastMjPai", Array.ConvertAll(last, holder =>
            {
                MjPai pai = ((GameObject)UnityEngine.Object.Instantiate(tile)).GetComponent<MjPai>();
                pai.transform.SetParent(holder.transform, false);
                return pai;
            }));
            Seats(room);
            for (int i = 0; i < 4; i++) SeatPanel(room, (byte)i);
            Bag(room, "m_BagPanel");
        });
        EngineLoop.Place<MahjongView>(table =>
        {
            Seats(table);
            foreach (SkinnedMeshRenderer die in Get<SkinnedMeshRenderer[]>(table, "m_ShaiZiMesh")) die.sharedMesh = new Mesh { uv = new Vector2[89] };
            table.m_MjPaiPrefab = tile;
        });
        EngineLoop.Place<MahjongPlayerView>(Seats);
        EngineLoop.Place<MahjongEffectView>(effects =>
        {
            Seats(effects);
            // Each seat's hu text sits under its font; the fonts hold their (no) sprites.
            FriendsBlogDressUpCell[] fonts = Get<FriendsBlogDressUpCell[]>(effects, "m_HuFonts");
            for (int i = 0; i < fonts.Length; i++) Get<TweenAlpha[]>(effects, "m_HuZiTween")[i].transform.SetParent(fonts[i].transform, false);
            foreach (string font in new[] { "m_PengFont", "m_HuFont", "m_GangFont" }) EngineLoop.Fill(Get<FriendsBlogDressUpCell>(effects, font));
            foreach (FriendsBlogDressUpCell font in fonts) EngineLoop.Fill(font);
        });
        EngineLoop.Place<MahjongSoundView>();
        EngineLoop.Place<MahjongTingPaiView>(ting =>
        {
            Seats(ting);
            List(Get<UIExtendDataView>(ting, "m_DataView"));
        });
    }

    /// <summary>A seat's panel in the room (MahjongRoomPlayerInfo, its seat the room's slot): the parts it
    /// shows, its chat bubble with its text, anchor and fade.</summary>
    static void SeatPanel(MahjongRoomView room, byte slot)
    {
        MahjongRoomPlayerInfo panel = Child<MahjongRoomPlayerInfo>(room);
        Set(panel, "m_Slot", slot);
        MJChatBubble bubble = Get<MJChatBubble>(panel, "m_MJChatBubble");
        EngineLoop.Fill(bubble);
        bubble.gameObject.AddComponent<UIPanelAlpha>();
    }

    /// <summary>A mahjong hand of the role factory: its animation and the part combiner, its bone root a
    /// blank child.</summary>
    static GameObject MahjongHand(string name)
    {
        return EngineLoop.Prefab<MJHandAvatarCombine>(name, hand => hand.gameObject.AddComponent<Animation>()).gameObject;
    }

    // Each list of the screen that the scene leaves empty gets a blank entry for each seat.
    static void Seats(Component screen)
    {
        for (Type type = screen.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Array list = field.GetValue(screen) as Array;
                if (list == null || list.Length > 0 || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
                Type entry = field.FieldType.GetElementType();
                list = Array.CreateInstance(entry, 4);
                GameObject[] items = entry.IsValueType ? new GameObject[0] : Items(screen, field.Name, 4);
                for (int i = 0; i < items.Length; i++)
                    list.SetValue(entry == typeof(GameObject) ? items[i] : (object)(items[i].GetComponent(entry) ?? items[i].AddComponent(entry)), i);
                field.SetValue(screen, list);
            }
    }
}
