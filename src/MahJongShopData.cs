/// <summary>
/// Holds no state. Converts a MahJongShopType to its small type with CommonUtil.GetLastInt.
/// </summary>
public class MahJongShopData : BaseData {
    public MahJongShopData() {
    }

    public void Reset(){
    }

    public static byte GetSmallTypeByMahjongShopType(MahJongShopType mahJongShopType){
        return CommonUtil.GetLastInt((int) mahJongShopType);
    }
}
