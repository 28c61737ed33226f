/// <summary>
/// One lazily made instance of a plain class.
/// </summary>
public static class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T instance => _instance ??= new T();
}
