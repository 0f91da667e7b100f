/*
 * Loads assets by Resources path. AllocObjectSync instantiates a fresh copy of the loaded prefab,
 * so a missing path, or an asset that is not a GameObject, reaches Instantiate as null.
 */
using UnityEngine;

/// <summary>
/// 资源管理：经 Resources 读取资源（Resources 自己按路径缓存）
/// </summary>
public class ResourceManager : Manager<ResourceManager>
{
    public void InitializeManager(GameBase gameBase)
    {
        // 资源都在 Resources 下，不需要预先加载资源包
    }

    public static Object LoadPrefabSync(string path)
    {
        return Resources.Load(path);
    }

    //实例化一个预制体
    public static GameObject AllocObjectSync(string path)
    {
        return Object.Instantiate(LoadPrefabSync(path) as GameObject);
    }

    //资源不在资源包里，没有要释放的
    public static void UnloadAssetBundle(string path, bool all)
    {
    }
}
