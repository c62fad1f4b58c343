/*
 * Holds the data of a stage's navigation nodes in two forms: SuperShowNavNode keeps one node's
 * settings as hidden serialized fields on a scene object, and SuperShowStageData reads a whole
 * stage from a binary file into NavNodeInfo records. LoadFromFile splits the records into show
 * nodes and curtain-call nodes. MoveAndSit curtain nodes are grouped into paths on first request
 * and then cached, while ShowPosition nodes are looked up by slot. Callers get copies of the node
 * lists, so the stored lists are filled only while loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperShowNavNode : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private int m_NodeIndex;
    [SerializeField]
    [HideInInspector]
    private SuperTeamMotionType m_NodeType;
    [SerializeField]
    [HideInInspector]
    private WalkPlayType m_SecondaryType;
    [SerializeField]
    [HideInInspector]
    private int m_SecondaryShowIndex;
    [SerializeField]
    [HideInInspector]
    private bool m_NextRoleShowFlag;
    [SerializeField]
    [HideInInspector]
    private string m_CameraMotionName = string.Empty;

    [SerializeField]
    [HideInInspector]
    private CurtainCallNodeType m_CurtainCallNodeType;
    [SerializeField]
    [HideInInspector]
    private int m_CurtainPathNum;
    [SerializeField]
    [HideInInspector]
    private int m_CurtainSlot; 

    public int M_NodeIndex { get { return m_NodeIndex; } }
    public Vector3 M_Position { get { return this.transform.localPosition; } }
    /// <summary>
    /// Adds 270 degrees on y to the local rotation's Euler angles, e.g. a node turned 10 degrees on
    /// y reports 280.
    /// </summary>
    public Vector3 M_Rotation { get { return this.transform.localRotation.eulerAngles + new Vector3(0f, 270f, 0f); } }
    public SuperTeamMotionType M_NodeType { get { return m_NodeType; } }
    public WalkPlayType M_SecondaryType { get { return m_SecondaryType; } }
    public bool M_NextRoleShowFlag { get { return m_NextRoleShowFlag; } }

    public int M_SecondaryShowIndex { get { return m_SecondaryShowIndex; } }
    public string M_CameraMotionName { get { return m_CameraMotionName; } }
    public CurtainCallNodeType M_CurtainNodeType { get { return m_CurtainCallNodeType; } }
    public int M_CurtainPathNum { get { return m_CurtainPathNum; } }
    public int M_CurtainSlot { get { return m_CurtainSlot; } }

    public void SetCurtainPathNum(int num)
    {
        m_CurtainPathNum = num;
    }
    public void SetCurtainSlot(int slot)
    {
        m_CurtainSlot = slot;
    }

    public void SetCameraMotionName(string motionName)
    {
        m_CameraMotionName = motionName;
    }

    public void SetNodeIndex(int index)
    {
        m_NodeIndex = index;
    }

    public void SetCurtainNodeType(CurtainCallNodeType nodeType)
    {
        m_CurtainCallNodeType = nodeType;
    }

    public void SetNodeType(SuperTeamMotionType nodeType)
    {
        m_NodeType = nodeType;
    }

    public void SetNextRoleShowFlag(bool flag)
    {
        m_NextRoleShowFlag = flag;
    }

    /// <summary>
    /// Keeps type and index consistent: Random always goes with index -1, and any other type lifts
    /// a negative index to 0.
    /// </summary>
    public void SetSecondaryShowType(WalkPlayType showType)
    {
        m_SecondaryType = showType;
        if (m_SecondaryType == WalkPlayType.Random)
        {
            m_SecondaryShowIndex = -1;
        }
        else if (m_SecondaryShowIndex < 0)
        {
            m_SecondaryShowIndex = 0;
        }
    }

    /// <summary>
    /// The reverse rule: any negative index becomes -1 and switches the type to Random, while zero
    /// or more keeps the current type.
    /// </summary>
    public void SetSecondaryShowIndex(int index)
    {
        m_SecondaryShowIndex = index;
        if (m_SecondaryShowIndex < 0)
        {
            m_SecondaryShowIndex = -1;
            m_SecondaryType = WalkPlayType.Random;
        }
    }
}

public class SuperShowStageData
{
    private string m_StageName;

    private List<NavNodeInfo> m_ListShowNodes = new List<NavNodeInfo>();
    private List<NavNodeInfo> m_ListCurtainNodes = new List<NavNodeInfo>();
    private List<List<NavNodeInfo>> m_ListCurtainPaths;

    private SuperShowStageData()
    {
    }

    /// <summary>
    /// Built on first use and then cached; nodes enter m_ListCurtainNodes only inside LoadFromFile,
    /// before the object is returned.
    /// </summary>
    private List<List<NavNodeInfo>> M_ListCurtainPaths
    {
        get
        {
            if (m_ListCurtainPaths == null)
            {
                // listIndex records each path number in order of first appearance, and its
                // position is the index into m_ListCurtainPaths. Example: MoveAndSit nodes with
                // path numbers 2, 0, 2 give path 0 = the first and third node (number 2) and path
                // 1 = the second (number 0), so a path index is not the path number.
                List<int> listIndex = new List<int>();
                m_ListCurtainPaths = new List<List<NavNodeInfo>>();
                foreach (var node in m_ListCurtainNodes)
                {
                    // Only MoveAndSit nodes form paths; other curtain kinds are skipped here.
                    if (node.M_CurtainNodeType == CurtainCallNodeType.MoveAndSit)
                    {
                        if (!listIndex.Contains(node.M_CurtainPathNum))
                        {
                            listIndex.Add(node.M_CurtainPathNum);
                            m_ListCurtainPaths.Add(new List<NavNodeInfo>());
                        }

                        m_ListCurtainPaths[listIndex.IndexOf(node.M_CurtainPathNum)].Add(node);
                    }
                }
            }

            return m_ListCurtainPaths;
        }
    }

    public string M_StageName { get { return m_StageName; } }
    /// <summary>
    /// Returns a new list on each call, so callers may reorder or change it without touching the
    /// stored one; the NavNodeInfo objects inside are shared.
    /// </summary>
    public List<NavNodeInfo> M_ShowNodes { get { return new List<NavNodeInfo>(m_ListShowNodes); } }
    public List<NavNodeInfo> M_CurtainNodes { get { return new List<NavNodeInfo>(m_ListCurtainNodes); } }

    public int GetCurtainPathCount()
    {
        return M_ListCurtainPaths.Count;
    }

    public List<NavNodeInfo> GetCurtainPath(int pathIndex)
    {
        // An index past the end gives null rather than throwing.
        if (M_ListCurtainPaths.Count <= pathIndex)
            return null;
        return M_ListCurtainPaths[pathIndex];
    }

    public NavNodeInfo GetCurtainSlot(int slot)
    {
        // Returns the first ShowPosition node with this slot, or null when there is none;
        // MoveAndSit nodes are skipped even if their slot field matches.
        foreach (var item in m_ListCurtainNodes)
        {
            if (item.M_CurtainNodeType == CurtainCallNodeType.ShowPosition)
            {
                if (item.M_CurtainSlot == slot)
                    return item;
            }
        }
        return null;
    }

    /// <summary>
    /// File layout as read here: stage name string, node count, then per node an int index, three
    /// position floats, three rotation floats, an int type and an int flag where only 1 means true.
    /// Curtain-call nodes then carry an int curtain kind followed by an int path number for
    /// MoveAndSit or a slot for other kinds; WalkPlay nodes carry an int walk type plus an int
    /// index only for Specific; Camera nodes carry a motion name string. Any exception while
    /// reading is logged and the method returns null, not a partial stage.
    /// </summary>
    public static SuperShowStageData LoadFromFile(string path)
    {
        try
        {
            var bytes = WebFileUtil.ReadBytesFromFile(path);
            var index = 0;
            var result = new SuperShowStageData();
            result.m_StageName = BytesReader.ReadString(bytes, ref index);
            var count = BytesReader.ReadInt32(bytes, ref index);
            for (int i = 0; i < count; i++)
            {
                var pathIndex = BytesReader.ReadInt32(bytes, ref index);
                var pos = new Vector3(BytesReader.ReadFloat(bytes, ref index), BytesReader.ReadFloat(bytes, ref index), BytesReader.ReadFloat(bytes, ref index));
                var rot = new Vector3(BytesReader.ReadFloat(bytes, ref index), BytesReader.ReadFloat(bytes, ref index), BytesReader.ReadFloat(bytes, ref index));
                var pointType = (SuperTeamMotionType)BytesReader.ReadInt32(bytes, ref index);
                var nextShowFlag = BytesReader.ReadInt32(bytes, ref index) == 1;
                var nodeInfo = new NavNodeInfo(pathIndex, pos, rot, pointType, nextShowFlag);
                if (nodeInfo.M_NodeType == SuperTeamMotionType.CurtainCall)
                {
                    nodeInfo.SetCurtainType((CurtainCallNodeType)BytesReader.ReadInt32(bytes, ref index));
                    // Added before its path number or slot is read; the list holds the same
                    // object, so the later setter still reaches it.
                    result.m_ListCurtainNodes.Add(nodeInfo);
                    if (nodeInfo.M_CurtainNodeType == CurtainCallNodeType.MoveAndSit)
                    {
                        nodeInfo.SetCurtainPathNum(BytesReader.ReadInt32(bytes, ref index));
                    }
                    else
                    {
                        nodeInfo.SetCurtainSlot(BytesReader.ReadInt32(bytes, ref index));
                    }
                }
                else
                {

                    if (nodeInfo.M_NodeType == SuperTeamMotionType.WalkPlay)
                    {
                        nodeInfo.SetSecondaryType((WalkPlayType)BytesReader.ReadInt32(bytes, ref index));
                        if (nodeInfo.M_WalkPlayType == WalkPlayType.Specific)
                        {
                            nodeInfo.SetSecondaryIndex(BytesReader.ReadInt32(bytes, ref index));
                        }
                    }
                    else if (nodeInfo.M_NodeType == SuperTeamMotionType.Camera)
                    {
                        nodeInfo.SetCameraMotionName(BytesReader.ReadString(bytes, ref index));
                    }

                    // Every non-curtain node lands here, including kinds with no extra fields.
                    result.m_ListShowNodes.Add(nodeInfo);
                }

            }
            return result;
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            LogManager.instance.DebugLogException(e);
            return null;
        }
    }

    /// <summary>
    /// Plain record of one loaded node; fields not read for its kind keep C# defaults, e.g. a
    /// WalkPlay node of a non-Specific type has index 0 and a non-Camera node has a null motion
    /// name.
    /// </summary>
    public class NavNodeInfo
    {
        private int m_Index;
        private Vector3 m_Pos;
        private Vector3 m_Rot;
        private SuperTeamMotionType m_NodeType;
        private WalkPlayType m_SecondaryShowType;
        private CurtainCallNodeType curtainType;
        private int m_SecondaryShowIndex;
        private bool m_NextRoleShowFlag;

        private string m_CameraMotionName;
        private int m_CurtainPathNum;
        private int m_CurtainSlot;

        public NavNodeInfo(int index, Vector3 pos, Vector3 rot, SuperTeamMotionType nodeType, bool nextRoleShowFlag)
        {
            m_Index = index;
            m_Pos = pos;
            m_Rot = rot;
            m_NodeType = nodeType;
            m_NextRoleShowFlag = nextRoleShowFlag;
        }

        public int M_Index { get { return m_Index; } }
        public Vector3 M_Position { get { return m_Pos; } }
        public Vector3 M_Rotation { get { return m_Rot; } }
        public SuperTeamMotionType M_NodeType { get { return m_NodeType; } }
        public WalkPlayType M_WalkPlayType { get { return m_SecondaryShowType; } }
        public int M_WalkPlayMotionIndex { get { return m_SecondaryShowIndex; } }
        public bool M_NextRoleFlag { get { return m_NextRoleShowFlag; } }

        public string M_MotionName { get { return m_CameraMotionName; } }
        public CurtainCallNodeType M_CurtainNodeType { get { return curtainType; } }
        public int M_CurtainPathNum { get { return m_CurtainPathNum; } }
        public int M_CurtainSlot { get { return m_CurtainSlot; } }

        public void SetCameraMotionName(string motionName)
        {
            m_CameraMotionName = motionName;
        }

        public void SetSecondaryType(WalkPlayType showType)
        {
            m_SecondaryShowType = showType;
        }

        public void SetCurtainType(CurtainCallNodeType nodeType)
        {
            curtainType = nodeType;
        }

        public void SetSecondaryIndex(int showIndex)
        {
            m_SecondaryShowIndex = showIndex;
        }

        public void SetCurtainPathNum(int num)
        {
            m_CurtainPathNum = num;
        }
        public void SetCurtainSlot(int slot)
        {
            m_CurtainSlot = slot;
        }
    }
}
