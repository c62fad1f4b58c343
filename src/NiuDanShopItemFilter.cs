/// <summary>
/// Shop item filters numbered 0 to 4; All is 0, and so the default.
/// </summary>
public enum NiuDanShopItemFilter
{
	All,
	Hair,
	Cloth,
	Decoration,
	Material
}
