/// <summary>
/// Controller of the badge panel. GameMainControl builds and Init's it with the game controllers;
/// the badge scene (StateBadgeSystem) handles its replies itself and no file raises this panel's
/// events, so it registers none.
/// </summary>
public class BadgeControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
