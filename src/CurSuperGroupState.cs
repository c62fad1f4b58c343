/// <summary>
/// Which team the super group view shows, sent with SUPERGROUP_VIEW_CREATE. The E-names that the
/// user panel sends are the same states as MyGroup and OtherGroup.
/// </summary>
public enum CurSuperGroupState
{
    LastWeekGroup = 0,
    MyGroup = 1,
    OtherGroup = 2,
    ESelfGroup = MyGroup,
    EOtherGroup = OtherGroup,
}
