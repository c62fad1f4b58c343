/// <summary>
/// Bonus kind of a win in a settlement entry; numbered as HU_PLUS_TYPE (0 means no bonus).
/// </summary>
public enum ENUM_HU_PLUS_TYPE
{
	ENUM_GANGHUA_HU = 1,
	ENUM_GANGPAO_HU,
	ENUM_QIANGGANG_HU,
	ENUM_ZIMO_HU,
	ENUM_ZIMO_HU_HAIDILAOYUE
}
