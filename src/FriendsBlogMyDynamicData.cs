/*
 * Holds a member's blog entries for the My list. Pages are merged into one collection, and
 * GetPosStart finds the largest entry id.
 */
using System.Collections.Generic;

public class FriendsBlogMyDynamicData : FriendsBlogPerBaseData<FriendsBlog> {
    private FriensBlogDataCollection _friendsBlog = new FriensBlogDataCollection();

    public FriensBlogDataCollection GetFriendsBlogData() { return this._friendsBlog; }

    public FriendsBlog GetFriendBlogByIndex(int index) { return this._friendsBlog.GetDataValueAt(index); }

    public void AddRangeFriendsblog(List<FriendsBlog> blogs, int page) {
        // Page 0 goes through InsertFirstInformations; later pages go through InsertInformations.
        if (0 == page)
            this._friendsBlog.InsertFirstInformations(blogs);
        else
            this._friendsBlog.InsertInformations(blogs);
    }

    public int GetPosStart() {
        var blog = this.GetDataInformations((object)FriendsListType.My, null);
        int posStart = 0;
        foreach (var iblog in blog) {
            // Keeps the largest M_Id: ids 5, 12 and 9 give 12, and an empty list gives 0.
            posStart = posStart < iblog.M_Id ? iblog.M_Id : posStart;
        }
        return posStart;
    }

    public void Reset() {
    }
}
