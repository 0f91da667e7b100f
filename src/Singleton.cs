/// <summary>
/// 单例基类，Instance 在第一次使用时创建
/// </summary>
public abstract class Singleton<T> where T : new()
{
    /// <summary>
    /// There is one instance per closed type T, created on the first Instance read and returned by
    /// later reads.
    /// </summary>
    private static T m_instance;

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
