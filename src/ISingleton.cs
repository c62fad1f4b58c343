/// <summary>
/// Marks a class that Singleton holds one instance of.
/// </summary>
public interface ISingleton
{
}
