/*
 * Observers are kept per message name in registration order. SendMessage calls them in that order
 * with the same argument array. A handler added twice runs twice, and RemoveObserver drops only
 * its first occurrence.
 */
using System.Collections.Generic;

/// <summary>
/// 消息中心：按消息名登记观察者并派发消息
/// </summary>
public class MsgManager : Manager<MsgManager>
{
    private Dictionary<string, List<MsgHandler>> m_observers = new Dictionary<string, List<MsgHandler>>();

    public void AddObserver(string name, MsgHandler handler)
    {
        if (!m_observers.ContainsKey(name))
        {
            // The list for a name stays in place after its last observer is removed, so
            // SendMessage then finds an empty list.
            m_observers[name] = new List<MsgHandler>();
        }
        m_observers[name].Add(handler);
    }

    public void RemoveObserver(string name, MsgHandler handler)
    {
        if (m_observers.ContainsKey(name))
        {
            m_observers[name].Remove(handler);
        }
    }

    public void SendMessage(string name, params object[] msg)
    {
        if (!m_observers.ContainsKey(name))
        {
            return;
        }
        // 派发时可能有观察者被增删，所以遍历副本，并跳过途中已移除的观察者
        List<MsgHandler> list = m_observers[name];
        foreach (MsgHandler handler in list.ToArray())
        {
            // Contains stays true while any copy remains. A handler registered twice and removed
            // once mid-dispatch therefore still runs for both of its snapshot entries.
            if (list.Contains(handler))
            {
                handler(msg);
            }
        }
    }
}
