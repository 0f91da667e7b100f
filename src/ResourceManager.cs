using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理：经 Resources 读取资源，按路径缓存
/// </summary>
public class ResourceManager : Manager<ResourceManager>
{
    static Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

    public void InitializeManager(GameBase gameBase)
    {
        // 资源都在 Resources 下，不需要预先加载资源包
    }

    public static Object LoadPrefabSync(string path)
    {
        if (!m_loaded.ContainsKey(path))
        {
            Object obj = Resources.Load(path);
            if (obj == null)
            {
                return null;
            }
            m_loaded.Add(path, obj);
        }
        return m_loaded[path];
    }

    //实例化一个预制体
    public static GameObject AllocObjectSync(string path)
    {
        return Object.Instantiate(LoadPrefabSync(path) as GameObject);
    }

    //释放该路径持有的资源
    public static void UnloadAssetBundle(string path, bool all)
    {
        m_loaded.Remove(path);
    }
}
