/// <summary>
/// Item group a bag, effect bag or star-force screen shows; the views pass it in their events and
/// the controllers unbox it as int.
/// </summary>
public enum DisplayType
{
    All = 0,
    Hair,
    Face,
    Coat,
    Pants,
    Shoes,
    Decoration,
    Effect,
    Prop,
    Consume,
    Renewal,
    _Last,
}
