/// <summary>
/// Item big types as the bag files them (ItemInformation.bigType cast to this enum): worn
/// equipment is 0, props 1, effects 11 (the big type the effect screens test for); _Last, past
/// every type, stands for all of them.
/// </summary>
public enum AvatarType : byte
{
    Avatar = 0,
    Prop = 1,
    Effect = 11,
    Baby_Avatar = 16,
    Baby_Stuff = 17,
    _Last,
}
