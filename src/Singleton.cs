/// <summary>
/// Base of plain (non-MonoBehaviour) singletons: the instance is made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T m_instance = null;
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }
}
