/// <summary>
/// Shared definitions; MarryState is the couple state sent in mail replies.
/// </summary>
public class SharkDef
{
    public enum MarryState
    {
        FREE = 0,       //未婚
        MARRIED,        //已婚
        DIVORCE,        //离婚
    }
}
