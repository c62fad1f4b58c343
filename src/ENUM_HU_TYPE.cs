/// <summary>
/// Hand kind of a win as the server numbers it (see HU_BASE_TYPE); its text is the language key
/// MJ_ROOM_CAL_ followed by the number, so no member is named.
/// </summary>
public enum ENUM_HU_TYPE
{
}
