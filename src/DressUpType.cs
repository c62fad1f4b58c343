/// <summary>
/// Dress-up categories. A value is the smallType of the items of that category; the dress-up tabs
/// report 1 for the first, so None (0) is no category.
/// </summary>
public enum DressUpType
{
    None = 0,
    EntryRoom = 1,
    HeadFrame = 2,
    ChatBubble = 3,
    PeopleInformation = 4,
    ChatExpression = 5,
    BackGround = 6,
}
