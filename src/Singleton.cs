/// <summary>
/// Gives each T one shared object, built with T's parameterless constructor the first time
/// instance, Instance or GetInstance is read. The nested static constructor delays creation until
/// then and runs only once.
/// </summary>
public class Singleton<T> : ISingleton where T : new()
{
    private class Nested
    {
        internal static readonly T instance;
        static Nested()
        {
            instance = new T();
        }
    }
    public static T instance
    {
        get
        {
            return Nested.instance;
        }
    }
    public static T Instance
    {
        get { return instance; }
    }
    public static T GetInstance()
    {
        return instance;
    }
    protected Singleton()
    {
    }
}
