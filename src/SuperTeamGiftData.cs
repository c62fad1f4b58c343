/*
 * Keeps one gift-purchase flag. The constructor and Reset do nothing.
 */
using UnityEngine;

public class SuperTeamGiftData : BaseData
{
    /// <summary>
    ///　用来记录礼物购买，确认框没有选择“不再提示”又点击取消的情况
    /// </summary>
    public bool consumeNotHint {  set;   get; }
    public SuperTeamGiftData()
    { }

    public void Reset()
    { }
}
