/// <summary>
/// Kind of one settlement entry (MJCalEvdevanShuiCell.m_eCoinType), as the end-of-hand message
/// sends it in one byte. The *_OPPOSITE kinds are the paying side of TuiShui, HuaZhu and ChaDaJiao.
/// </summary>
public enum ECAL_COINTYPE
{
	ECAL_COINTYPE_NONE,
	ECAL_COINTYPE_HU,
	ECAL_COINTYPE_GANG,
	ECAL_COINTYPE_HuaZhu,
	ECAL_COINTYPE_ChaDaJiao,
	ECAL_COINTYPE_TuiShui,
	ECAL_COINTYPE_HUJIAOZHUANYI,
	ECAL_COINTYPE_YIPAODUOXIANG,
	ECAL_COINTYPE_HUAZHU_OPPOSITE,
	ECAL_COINTYPE_DAJIAO_OPPOSITE,
	ECAL_COINTYPE_TUISHUI_OPPOSITE
}
