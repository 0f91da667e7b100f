/*
 * Loads the atlas prefab on the first GetSprite call and initialises it once. Every later lookup
 * goes to that cached Atlas component.
 */
using UnityEngine;

/// <summary>
/// 图集：第一次取图时读取图集预制体
/// </summary>
public static class AtlasManager
{
    private const string ATLAS_PATH = "Prefab/System/Atlas";

    private static Atlas m_atlas;

    public static Sprite GetSprite(string name)
    {
        if (m_atlas == null)
        {
            m_atlas = (ResourceManager.LoadPrefabSync(ATLAS_PATH) as GameObject).GetComponent<Atlas>();
            m_atlas.Init();
        }
        return m_atlas.GetSpriteByName(name);
    }
}
