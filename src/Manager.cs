/// <summary>
/// Base for singleton managers that adds only a protected constructor.
/// </summary>
public abstract class Manager<T> : Singleton<T> where T : new() {
    protected Manager() {

    }
}
