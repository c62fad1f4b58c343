/*
 * Finds the action directives attached to an item. It splits the item's directIds string on
 * semicolons, skips zeros, looks each remaining ID up in this collection and keeps only entries
 * whose directType equals the requested DirectType. GetDirectInfoByType takes the first entry of
 * that list. GetDirectIdByType repeats the scan, but returns the first matching ID and stops
 * there.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 动作指令信息
/// </summary>
public class DirectInfo
{
    /// <summary>
    /// 唯一键
    /// </summary>
    public int index;
    /// <summary>
    /// 动作类型
    /// </summary>
    public int directType;
    /// <summary>
    /// 参数
    /// </summary>
    public string param;

    public string param2;
}

/// <summary>
/// 动作指令模型
/// </summary>
public class DirectModel : CollectionSingleton<DirectModel, DirectInfo, int>
{
    /// <summary>
    /// Members are compared as ints with DirectInfo.directType. Because of the explicit values 1
    /// and 8, no member has the value 7 and BoneEffect is 9.
    /// </summary>
    public enum DirectType
    {
        /// <summary>
        /// 改变状态"动作、移动、跳跃、等待"等
        /// </summary>
        StateChange = 1,

        /// <summary>
        /// 空闲时播放的动作
        /// </summary>
        DefaultMotion,

        /// <summary>
        /// 播放动作时播放的特效
        /// </summary>
        PlayEffect,
        
        /// <summary>
        /// 换装概念
        /// </summary>
        WeddingDress,
        
        /// <summary>
        /// 从房间里面挪动位置的特效
        /// </summary>
        RoomEffect,
        
        /// <summary>
        /// 播动作时挂在脚底的特效
        /// </summary>
        SoundEffect,
        
        /// <summary>
        /// 宝宝动作指令
        /// </summary>
        BabyMotion = 8,
        /// <summary>
        /// 该动作指令，播放动作时特效依附到骨骼上面
        /// </summary>
        BoneEffect,
    }

    /// <summary>
    /// 通过itemcode和类型获得DirInfo列表
    /// </summary>
    /// <param name="itemcode"></param>
    /// <param name="directType"></param>
    /// <returns></returns>
    public List<DirectInfo> GetDirectListByType(int itemcode, DirectType directType)
    {
        // A missing item gives an empty list rather than null, so callers can test Count.
        List<DirectInfo> infoList = new List<DirectInfo>();

        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemcode];
        if (item == null)
        {
            return infoList;
        }
        // Example: "12;0;30" gives IDs 12, 0 and 30. The 0 is skipped, and 12 and 30 are kept only
        // if their directType matches. Any piece that is not an integer makes int.Parse throw.
        string[] directIds = item.directIds.Split(new char[] {';'});

        for (int i = 0; i < directIds.Length; i++)
        {
            int directId = int.Parse(directIds[i]);
            if (directId != 0)
            {
				// Matches are added in directIds order, so the earliest matching ID comes first in
				// the list.
				if (Singleton<DirectModel>.instance[directId].directType == (int)directType) {
					infoList.Add(Singleton<DirectModel>.instance[directId]);
				}
            }
        }
        return infoList;
    }

    /// <summary>
    /// 通过itemcode获得DirInfo 没有会返回空
    /// </summary>
    /// <param name="itemcode"></param>
    /// <param name="directType"></param>
    /// <returns></returns>
    public DirectInfo GetDirectInfoByType(int itemcode, DirectType directType)
    {
        // Returns the earliest matching entry in directIds order, or null when nothing matches or
        // the item is missing.
        List<DirectInfo> infoList = GetDirectListByType(itemcode, directType);
        if (infoList.Count > 0)
        {
            return infoList[0];
        }
        return null;
    }

    /// <summary>
    /// Returns 0 both when the item is missing and when nothing matches; 0 is also the ID the scan
    /// skips.
    /// </summary>
    public int GetDirectIdByType(int itemcode, DirectType directType)
    {
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemcode];
        if (item == null)
        {
            return 0;
        }
        string[] directIds = item.directIds.Split(new char[] { ';' });

        for (int i = 0; i < directIds.Length; i++)
        {
            int directId = int.Parse(directIds[i]);
            if (directId != 0)
            {
				if (Singleton<DirectModel>.instance[directId].directType == (int)directType) {
					return directId;
				}
            }
        }

        return 0;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
