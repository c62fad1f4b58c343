/*
 * Plain data holders: the avatar item code, quality and effect item code for a show role, and the
 * item code, name and play time of one motion.
 */
using UnityEngine;

public class TeamShowAvatarInfo
{
    public int itemCode;
    public int quality;
    public int effectItemCode;
    public TeamShowAvatarInfo() { }
    public TeamShowAvatarInfo(int itemCode, int quality, int effectItemCode)
    {
        this.itemCode = itemCode;
        this.quality = quality;
        this.effectItemCode = effectItemCode;
    }
}
public class SuperTeamMotionInfo
{
    public int itemCode;
    public string motionName;
    public int playTime;
}
