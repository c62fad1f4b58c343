
/// <summary>
/// Keeps the control object passed at construction in a protected field for subclasses.
/// </summary>
public abstract class BaseSystem<T> {
    protected T control;
    public BaseSystem(T control) {
        this.control = control;
    }
}
