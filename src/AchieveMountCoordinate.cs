/*
 * Holds per-item mount placement records in an int-keyed collection singleton. Each record stores
 * position and rotation as three strings and turns them into Vector3 values through
 * CommonUtil.GetVector3ByString on every read.
 */
using UnityEngine;

public class AchieveMountCoordinate : CollectionSingleton<AchieveMountCoordinate, MountCoordinateInfo, int>
{
    public AchieveMountCoordinate()
    { }

    protected override int indexerFieldID { get { return 1; } }
}


public class MountCoordinateInfo
{
    public int m_ItemCode;
    public string m_XPosition;
    public string m_YPosition;
    public string m_ZPosition;
    public string m_XRotation;
    public string m_YRotation;
    public string m_ZRotation;

    public MountCoordinateInfo()
    { }

    /// <summary>
    /// Built anew on each access, so edits to the string fields show up at once.
    /// </summary>
    public Vector3 M_Position {
        get {
            return CommonUtil.GetVector3ByString(m_XPosition, m_YPosition, m_ZPosition);
        }
    }
    public Vector3 M_Rotation
    {
        get {
            return CommonUtil.GetVector3ByString(m_XRotation, m_YRotation, m_ZRotation);
        }
    }
}
