using System.Collections.Generic;

/// <summary>
/// The baby wish tree: whether a pray is running and for which fragment, and the friends and
/// visitors shown beside the tree, looked up by nickname.
/// </summary>
public class BabyTreeManager : Singleton<BabyTreeManager>
{
    public class WishTree
    {
        public int itemCode;
    }

    public class Friend
    {
        public string name = string.Empty;
        public string photo = string.Empty;
        public int vipLevel;
        public int vipNew;
        public int level;
        /// <summary>
        /// 0 male, 1 female.
        /// </summary>
        public byte sex;
        /// <summary>
        /// 1 when the friend's tree needs no water.
        /// </summary>
        public byte isNeedWater;
    }

    public class Visitor
    {
        public string name = string.Empty;
        /// <summary>
        /// When the visitor watered the tree, as date text.
        /// </summary>
        public string time = string.Empty;
    }

    private Dictionary<string, Friend> m_Friends = new Dictionary<string, Friend>();
    private Dictionary<string, Visitor> m_Visitors = new Dictionary<string, Visitor>();

    public bool IsPray;
    public WishTree wishTree = new WishTree();

    public void AddFriend(Friend friend)
    {
        m_Friends[friend.name] = friend;
    }

    public void AddVisitor(Visitor visitor)
    {
        m_Visitors[visitor.name] = visitor;
    }

    public Friend getFriend(string name)
    {
        Friend friend;
        return m_Friends.TryGetValue(name, out friend) ? friend : null;
    }

    public Visitor getVisitor(string name)
    {
        Visitor visitor;
        return m_Visitors.TryGetValue(name, out visitor) ? visitor : null;
    }
}
