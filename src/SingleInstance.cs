
/// <summary>
/// Singleton of a plain class.
/// </summary>
public class SingleInstance<T> where T : class, new()
{
    private static T m_Instance = null;
    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}
