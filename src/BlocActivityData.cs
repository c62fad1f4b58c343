/// <summary>
/// Holds the open flags of four entries and their red-spot flags, shared through
/// DataShortcut.M_BlocActivityData; the view shows buttons and spots from them and clears a spot
/// flag when its button is clicked. Reset leaves every value unchanged.
/// </summary>
public class BlocActivityData : BaseData
{

    /// <summary>
    /// 交易铂是否开启
    /// </summary>
    private bool mIsTacticOpen = false;

    /// <summary>
    /// 磨磨推广是否开启
    /// </summary>
    private bool mIsSpreadOpen = false;

    /// <summary>
    /// 圈圈是否开启
    /// </summary>
    private bool mIsClubOpen = false;

    /// <summary>
    /// 祈愿是否开启
    /// </summary>
    private bool mIsPrayOpen = false;

    /// <summary>
    /// Plain public fields, unlike the open flags, which are reached through properties.
    /// </summary>
    public bool showTacticRedSpot = false;
    public bool showSpreadSpot = false;
    public bool showPraySpot = false;
    public bool showClubSpot = false;

    #region 可访问属性
    
    public bool M_IsTacticOpen
    {
        get{ return this.mIsTacticOpen; }
        set{ this.mIsTacticOpen = value; }
    }

    public bool M_IsSpreadOpen
    {
        get{ return this.mIsSpreadOpen; }
        set{ this.mIsSpreadOpen = value; }
    }

    public bool M_IsClubOpen
    {
        get{ return this.mIsClubOpen; }
        set{ this.mIsClubOpen = value; }
    }

    public bool M_IsPrayOpen
    {
        get{ return this.mIsPrayOpen; }
        set{ this.mIsPrayOpen = value; }
    }

    #endregion


    public void Reset()
    {
    }
}
