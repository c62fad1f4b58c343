/// <summary>
/// Kinds of reply under a friends-blog dynamic.
/// </summary>
public enum CommentType
{
    Comment,        //评论
    Forward,        //转发
    Agree,          //点赞
    Gift,           //礼物
}
