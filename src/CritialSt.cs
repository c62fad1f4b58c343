/// <summary>
/// Values of a shop product's criticalFlag. IS_SELFISH marks a product chosen freely (not bought).
/// </summary>
public enum CritialSt
{
    NORMAL = 1,
    IS_SELFISH = 2,
}
