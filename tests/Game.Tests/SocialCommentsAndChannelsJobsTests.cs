/*
 * Drives three social screens end to end. A typed comment on post 301 is posted to a local blog
 * server and raises the comment list's refresh event. A listed post's comments are loaded together
 * with their writers and like states. The chat channel picker shows the channels it was given, and
 * on confirm it raises the channels that are ticked. Each view is placed through EngineLoop and
 * destroyed in a finally block, so a failed assertion does not leave it behind for later tests in
 * the shared "Engine" collection.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The social part's last jobs: commenting on a blog post, a post's comments with their writers
    /// and like states, and choosing the chat channels shown, through the controllers GameMainControl makes and the views placed as their scenes place them.
    /// </summary>
    [Collection("Engine")]
    public class SocialCommentsAndChannelsJobsTests
    {
        [Fact]
        public void CommentOnAPostGoesToTheBlogServerAndReloadsThePostsComments()
        {
            // The blog server answers only the doComment path here, so the send step can reach
            // nothing else on it.
            BlogJobsTests.WithBlogServer(new Dictionary<string, string>
            {
                { "client/dyRelation?qtype=doComment", "{\"code\":0}" },
            }, () =>
            {
                // The create event carries the post id, 301, and the test later expects that id
                // back in the refresh event.
                Trigger(GameEvent.FRIENDSBLOGCOMMENT_VIEW_CREATE, 301);
                FriendsBlogCommentView view = EngineLoop.Place<FriendsBlogCommentView>();
                try
                {
                    // The comment text is written straight into the view's input field, as if the
                    // player had typed it.
                    Field<UIInput>(view, "m_Input").text = "nice post";
                    // Raised returns the arguments of the refresh event that fires while the send
                    // handler runs.
                    object[] reload = BlogWritingAndHomeJobsTests.Raised(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND,
                        () => view.gameObject.SendMessage("OnSendDynamicClick"));
                    // The refresh carries the post id and CommentType.Comment, so the list reloads
                    // that post's comments.
                    Assert.Equal(new object[] { 301, CommentType.Comment }, reload);
                }
                finally
                {
                    // The view may be null if placing it threw, so it is checked before being
                    // destroyed.
                    if (view != null)
                    {
                        Object.DestroyImmediate(view.gameObject);
                    }
                }
            });
        }

        [Fact]
        public void CommentsOfAListedPostShowWithTheirWritersAndWhetherILikedThem()
        {
            // Each URL the list and comment views request gets a canned reply: the post list, the
            // detail and counts of post 301, its writer's info, one comment with id 72, and that
            // comment's like state.
            BlogJobsTests.WithBlogServer(new Dictionary<string, string>
            {
                { "client/dynamic?qtype=getList&pageNo=0&type=0&memberId=0&posStart=0", BlogJobsTests.Post },
                { "client/dynamic?qtype=dyDetail&dyId=301", BlogJobsTests.Detail },
                { "client/dynamic?qtype=dyDetailChange&dyId=301", "{\"code\":0,\"transferCnt\":0,\"commentCnt\":1,\"praiseCnt\":0,\"giftCnt\":0,\"isPraise\":0}" },
                { "client/user?qtype=getBasicInfo&memberId=5001", BlogJobsTests.Hana },
                { "client/dyRelation?qtype=listComment&dyId=301&pageNo=0&posStart=0",
                    "{\"code\":0,\"list\":[{\"id\":72,\"content\":\"lovely\",\"memId\":5001,\"praiseCnt\":1,\"replyMemId\":0,\"addTick\":100}]}" },
                { "client/dyRelation?qtype=isCommentPraised&commentId=72", "{\"code\":0,\"isPraise\":1}" },
            }, () =>
            {
                // The list data is reset so the list loads from the start, which matches the
                // served getList URL with pageNo=0 and posStart=0.
                DataShortcut.M_FriendsBlogListData.ResetDataInformation();
                FriendsBlogCommentListView comments = EngineLoop.Place<FriendsBlogCommentListView>();
                FriendsBlogListView list = EngineLoop.Place<FriendsBlogListView>();
                try
                {
                    // Row 0 is the post's header; the comments follow once their writers and like
                    // states have come.
                    CommentDataCollection rows = DataShortcut.M_FriendsBlogCommentListData.GetDataCollection();
                    // The comments arrive over HTTP, so the engine loop keeps stepping until more
                    // than the header row is present.
                    BlogJobsTests.RunUntil(() => rows.count > 1);
                    // A count of exactly 2 means the one served comment was added once.
                    Assert.Equal(2, rows.count);
                    Assert.Equal("lovely", rows.GetDataValueAt(1).M_Content);
                    // isCommentPraised answered 1, and that shows here as the comment's M_Zan
                    // value "Zan2".
                    Assert.Equal("Zan2", rows.GetDataValueAt(1).M_Zan);
                }
                finally
                {
                    Object.DestroyImmediate(list.gameObject);
                    Object.DestroyImmediate(comments.gameObject);
                }
            });
        }

        [Fact]
        public void ChannelChoiceShowsTheChannelsGivenAndConfirmSendsTheTickedOnes()
        {
            // A session is started because this test uses no server stream.
            StartSession();
            // The create event passes ROOM and SYSTEM as the channels that are already chosen.
            Trigger(GameEvent.CHATINFOVIEWAUTH_VIEW_CREATE, new List<ChatInfoType> { ChatInfoType.ROOM, ChatInfoType.SYSTEM });
            ChatInfoViewAuthView view = EngineLoop.Place<ChatInfoViewAuthView>();
            try
            {
                // The room and system boxes start ticked and the family box does not, which
                // follows the list passed to the create event.
                Assert.True(Field<UICheckbox>(view, "m_AuthRoom").isChecked);
                Assert.False(Field<UICheckbox>(view, "m_AuthFamily").isChecked);
                Assert.True(Field<UICheckbox>(view, "m_AuthSysteam").isChecked);

                // The private box is ticked by hand before confirming.
                Field<UICheckbox>(view, "m_AuthPrivate").isChecked = true;
                List<object[]> raised = Listen(GameEvent.CHATINFOVIEWAUTH_REFRESH_ROOM_AUTH, () => Click(view, "OnConfirmClick"));
                Assert.Single(raised);
                // The confirmed list comes out as ROOM, PRIVATE, SYSTEM, even though PRIVATE was
                // ticked last, so the view builds the list in a fixed channel order rather than in
                // the order the boxes were ticked.
                Assert.Equal(new List<ChatInfoType> { ChatInfoType.ROOM, ChatInfoType.PRIVATE, ChatInfoType.SYSTEM }, (List<ChatInfoType>)raised[0][0]);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
            }
        }
    }
}
