/// <summary>
/// Holds one gift effect record: the sending slot, target slot and item code; constructor
/// parameters order tagetSlot before itemCode.
/// </summary>
public class GiftEffectInfo
{
    public byte sendSlot;
    public int itemCode;
    public byte tagetSlot;

    public GiftEffectInfo() { }
    public GiftEffectInfo(byte sendSlot, byte tagetSlot, int itemCode) {
        this.sendSlot = sendSlot;
        this.itemCode = itemCode;
        this.tagetSlot = tagetSlot;
    }
}
