/// <summary>
/// Keeps one live component for each T. Awake records the first instance, keeps its GameObject
/// across scene loads and calls OnAwake. Any later copy destroys its own GameObject at once and
/// skips OnAwake, and instance stays null until the first Awake.
/// </summary>
public abstract class SingletonBehaviour<T> : EventBehaviour where T : SingletonBehaviour<T>
{
    private static T _instance;

    public static T instance
    {
        get { return _instance; }
    }
    public static T Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            DestroyImmediate(gameObject);

            return;
        }
        _instance = this as T;
        DontDestroyOnLoad(gameObject);

        OnAwake();
    }

    protected SingletonBehaviour()
    {
    }

    protected virtual void OnAwake()
    {
    }
}
