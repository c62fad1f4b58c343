// The start's part of the mahjong scenes: the table's screens and what they hold, in the plainest form
// that the game's code reads, their art blank.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Program
{
    /// <summary>The mahjong table's scene: the room (its seats), the table (its wall of tiles, dice and
    /// claim buttons), the hands, the effects, the sound and the ready-hand panel, each of their lists a
    /// place for each of the four seats.</summary>
    static void MahjongTable()
    {
        EngineLoop.Place<MahjongRoomView>(Seats);
        EngineLoop.Place<MahjongView>(table =>
        {
            Seats(table);
            foreach (SkinnedMeshRenderer die in Get<SkinnedMeshRenderer[]>(table, "m_ShaiZiMesh")) die.sharedMesh = new Mesh { uv = new Vector2[89] };
            table.m_MjPaiPrefab = EngineLoop.Prefab<MjPai>("MjPai", tile =>
            {
                tile.gameObject.AddComponent<BoxCollider>();
                Items(tile, "face", 1)[0].AddComponent<MeshFilter>().sharedMesh = new Mesh { uv = new Vector2[80] };
                tile.GetComponentInChildren<MeshFilter>().gameObject.AddComponent<MeshRenderer>();
            }).gameObject;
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
