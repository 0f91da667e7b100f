/// <summary>
/// Wraps a single object value set once at construction.
/// </summary>
public class KS_MsgData
{
    public object Data { get; }
    public KS_MsgData(object value)
    {
        Data = value;
    }
}
