/*
 * AddAspect creates each aspect and links it back to this container, so aspects can find one
 * another through GetAspect. The start, update and destroy calls go, in insertion order, to the
 * aspects that implement IStart, IUpdate or IDestroy; the others are skipped.
 */
using System.Collections.Generic;

/// <summary>
/// 功能模块基类，由 Container 持有
/// </summary>
public class Aspect : IAspect
{
    public IContainer Container { get; set; }
}

public interface IContainer
{
    T GetAspect<T>() where T : IAspect;
}

/// <summary>
/// 模块容器：按添加顺序调用各模块的 IStart/IUpdate/IDestroy
/// </summary>
public class Container : IContainer
{
    private List<IAspect> m_aspects = new List<IAspect>();

    public T AddAspect<T>() where T : IAspect, new()
    {
        T aspect = new T();
        aspect.Container = this;
        m_aspects.Add(aspect);
        return aspect;
    }

    public T GetAspect<T>() where T : IAspect
    {
        // The search returns the first aspect assignable to T, so asking for a base type yields
        // the earliest matching aspect. It returns default when none matches.
        foreach (IAspect aspect in m_aspects)
        {
            if (aspect is T)
            {
                return (T)aspect;
            }
        }
        return default(T);
    }

    public void OnStart()
    {
        foreach (IAspect aspect in m_aspects)
        {
            (aspect as IStart)?.OnStart();
        }
    }

    public void OnUpdate(float deltaTime)
    {
        foreach (IAspect aspect in m_aspects)
        {
            (aspect as IUpdate)?.OnUpdate(deltaTime);
        }
    }

    public void OnDestroy()
    {
        foreach (IAspect aspect in m_aspects)
        {
            (aspect as IDestroy)?.OnDestroy();
        }
    }
}
