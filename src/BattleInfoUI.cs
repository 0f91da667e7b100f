/*
 * Shows pooled life bars and floating texts when the show-info message arrives, and drives them
 * each frame. OnOpen registers one pool per info type and starts listening. ObserverShowInfo
 * dequeues a prefab, sets it up and adds it to m_infoList. Update ticks live infos and returns
 * removed ones to their pool, and OnClose clears the pools.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoUI : UIBase
{
    public RectTransform infoParent;// parent of the shown infos

    private List<BattleInfoBase> m_infoList = new List<BattleInfoBase>();

    public override void OnOpen()
    {
        base.OnOpen();
        RegisterPools();
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_SHOW_INFO, ObserverShowInfo);
    }
    public override void OnClose()
    {
        base.OnClose();
        UnregisterPools();
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_SHOW_INFO, ObserverShowInfo);
    }

    private void Update()
    {
        // Removed infos are swapped with the last entry and popped, so list order is not kept; i--
        // makes the swapped-in info get handled in this same pass.
        for (int i = 0; i < m_infoList.Count; i++)
        {
            BattleInfoBase info = m_infoList[i];
            if (info.IsRemoved)
            {
                PoolManager.Enqueue(info.gameObject.GetComponent<Poolable>());
                m_infoList[i] = m_infoList[m_infoList.Count - 1];
                m_infoList.RemoveAt(m_infoList.Count - 1);
                i--;
            }
            else
            {
                info.OnUpdate();
            }
        }
    }
    #region Observer
    // Shows a life bar or floating text
    private void ObserverShowInfo(params object[] data)
    {
        // Expects data as [InfoType, bound Transform, type-specific param]; a type with no
        // resource path shows nothing.
        InfoType type = (InfoType)data[0];
        Transform bindTrans = (Transform)data[1];
        object param = data[2];

        string resourceName = GetInfoResName(type);
        if (resourceName != null)
        {
            BattleInfoBase uiInfo = PoolManager.Dequeue(resourceName).gameObject.GetComponent<BattleInfoBase>();
            uiInfo.gameObject.SetActive(true);
            uiInfo.transform.SetParent(frame);
            uiInfo.transform.localScale = Vector3.one;
            // The info is parented under frame, but Setup positions it in infoParent's space.
            uiInfo.Setup(infoParent, bindTrans, param);
            m_infoList.Add(uiInfo);
        }
    }
    #endregion

    private void RegisterPools()
    {
        // Walks every enum value from PlayerLifeBar up to, but not including, MaxCount, using the
        // resource path as the pool key; UnregisterPools walks the same range.
        for (int i = (int)InfoType.PlayerLifeBar; i < (int)InfoType.MaxCount; i++)
        {
            string resPath = GetInfoResName((InfoType)i);
            PoolManager.AddEntry(resPath, ResourceManager.LoadPrefabSync(resPath) as GameObject, 1, 100);
        }
    }

    private void UnregisterPools()
    {
        for (int i = (int)InfoType.PlayerLifeBar; i < (int)InfoType.MaxCount; i++)
        {
            PoolManager.ClearEntry(GetInfoResName((InfoType)i));
        }
    }

    // Resource path for an info type
    private string GetInfoResName(InfoType infoType)
    {
        switch (infoType)
        {
            case InfoType.PlayerLifeBar:
                return "Prefab/UI/PlayerRoleBar";
            case InfoType.EnemyLifeBar:
                return "Prefab/UI/EnemyRoleBar";
            case InfoType.Damage:
                return "Prefab/UI/Info_Damage";
            case InfoType.Critical:
                return "Prefab/UI/Info_Damage_Critical";
            case InfoType.Heal:
                return "Prefab/UI/Info_Heal";
            case InfoType.Miss:
                return "Prefab/UI/Info_Miss";
        }
        return null;
    }
}
