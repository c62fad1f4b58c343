/// <summary>
/// A BaseData subclass whose constructor and Reset both do nothing.
/// </summary>
public class TransfigurationData : BaseData
{
    public TransfigurationData()
    {

    }
    #region Controll
    public void Reset()
    {

    }
    #endregion
}
