/// <summary>
/// Lazily creates one shared T per type through its parameterless constructor on first Instance
/// access; Init does nothing unless overridden.
/// </summary>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance;

    protected SingletonBase()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public virtual void Init()
    {

    }
}
