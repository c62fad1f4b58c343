// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d.ShareContent): holds the fields of one share.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public class ShareContent
    {
        readonly Hashtable content = new Hashtable();

        public void SetText(string text) { content["text"] = text; }
        public void SetTitle(string title) { content["title"] = title; }
        public void SetTitleUrl(string url) { content["titleUrl"] = url; }
        public void SetUrl(string url) { content["url"] = url; }
        public void SetImagePath(string path) { content["imagePath"] = path; }
        public void SetImageUrl(string url) { content["imageUrl"] = url; }
        public void SetThumbImageUrl(string url) { content["thumbImageUrl"] = url; }
        public void SetObjectID(string id) { content["objectID"] = id; }
        public void SetShareType(int type) { content["shareType"] = type; }

        public Hashtable GetContent() { return content; }
    }
}
