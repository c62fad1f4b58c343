/// <summary>
/// What the effect bag is opened for: inlaying an effect into an avatar, or evolving an avatar.
/// </summary>
public enum EffectExtract
{
    Inset,
    Evolve,
}
