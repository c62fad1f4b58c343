/// <summary>
/// Values of a shop product's criticalFlag. IS_SELFISH (2) marks a product chosen freely rather
/// than bought; other products carry 1.
/// </summary>
public enum CritialSt
{
    IS_SELFISH = 2,
}
