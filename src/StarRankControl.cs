/// <summary>
/// Controller of the star-rank panel (State.StateStarRank; the list and help are StateRankControl's). GameMainControl builds and Init's it with the game controllers; no file
/// of the project raises or reads its panel's events, so it registers none.
/// </summary>
public class StarRankControl : BaseControl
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
