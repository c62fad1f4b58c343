/// <summary>
/// Slots of worn items (ItemInformation.M_SmallType), the same numbers as PlayerPart; GIRDLE to PET
/// is the range of the small ornaments, from the pack to the held item.
/// </summary>
public enum SmallType
{
    FORELOCK = (int)PlayerPart.Hair,
    EYES = (int)PlayerPart.Face,
    COAT = (int)PlayerPart.Coat,
    TROUSERS = (int)PlayerPart.Pants,
    SHOES = (int)PlayerPart.Shoes,
    WING = (int)PlayerPart.Wing,
    TAIL = (int)PlayerPart.Tail,
    GIRDLE = (int)PlayerPart.Pack,
    PET = (int)PlayerPart.Item,
    RIDER = (int)PlayerPart.Rider,
    BACK = (int)PlayerPart.Back,
}
