/// <summary>
/// Marks a singleton that holds a collection of the game's data (tables, handlers, lists).
/// </summary>
public interface ICollectionSingleton
{
}
