/// <summary>
/// Controller of the panel that holds the daily, normal and season task tabs. GameMainControl builds and Init's it with the game controllers; no file
/// of the project raises or reads its panel's events, so it registers none.
/// </summary>
public class ActiveTaskPanelControl : BaseControl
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
