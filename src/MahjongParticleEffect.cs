/// <summary>
/// Seven particle effect kinds numbered 0 (PengGang) to 6 (GangHu).
/// </summary>
public enum MahjongParticleEffect
{
	PengGang,
	DianPao,
	Hu,
	GuaFeng,
	Xiayu,
	HaiDiLao,
	GangHu
}
