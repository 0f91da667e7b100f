/*
 * Gives UI code indexed access to a prefab's assigned components, prefabs and child lists, and
 * forwards messages and drag starts to optional delegates. UI_ListManager instantiates its Prefab
 * under Node and remembers each copy so that Clear can destroy them all. GameObject_ListGroup only
 * holds a node and a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Prefab : MonoBehaviour, IBeginDragHandler
{
    public List<UI_ListManager> Lists;
    public List<GameObject_ListGroup> ListGroups;

    public List<GameObject> Prefabs;

    public List<Component> Components;

    public StrDelegate MsgDeli;

    public MsgHandler Delivery;

    public T GetComponentByIndex<T>(int index) where T : Component
    {
        // The cast throws if the component at index is not a T.
        return (T)Components[index];
    }

    public Transform GetNode(int index)
    {
        return Components[index].transform;
    }

    public GameObject GetListIns(int index)
    {
        // Each call creates a new instance rather than reusing an existing one.
        return Lists[index].NewObj();
    }

    public GameObject GetPrefab(int index)
    {
        return Prefabs[index];
    }

    public GameObject_ListGroup GetListGroup(int index)
    {
        return ListGroups[index];
    }

    /// <summary>
    /// 给代理传递信息
    /// </summary>
    /// <param name="msg"></param>
    public void OnMsg(string msg)
    {
        MsgDeli?.Invoke(msg);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Fires when a drag starts on this object; if Delivery is not set, nothing happens.
        Delivery?.Invoke();
    }
}

/// <summary>
/// 自动维护子节点下挂载的component
/// </summary>
[Serializable]
public class UI_ListManager
{
    /// <summary>
    /// ins子节点的挂载节点
    /// </summary>
    public Transform Node;
    /// <summary>
    /// 实例化对象Prefab
    /// </summary>
    public GameObject Prefab;
    /// <summary>
    /// 创建过的区域
    /// </summary>
    List<GameObject> List;
    public UI_ListManager()
    {
        List = new List<GameObject>();
    }

    /// <summary>
    /// 创建新的
    /// </summary>
    /// <returns></returns>
    public GameObject NewObj()
    {
        var insObj = GameObject.Instantiate(Prefab, Node);
        List.Add(insObj);
        return insObj;
    }

    /// <summary>
    /// 清除Node下所有Prefab GameObject
    /// </summary>
    public void Clear()
    {
        // Only objects made by NewObj are destroyed; other children of Node stay.
        foreach (var item in List)
        {
            GameObject.Destroy(item);
        }
        // Destroy is deferred to the end of the frame, so the objects still exist right after this
        // returns.
        List.Clear();
    }
}

/// <summary>
/// 自动维护子节点下挂载的component
/// </summary>
[Serializable]
public class GameObject_ListGroup
{
    /// <summary>
    /// ins子节点的挂载节点
    /// </summary>
    public Transform Node;
    public List<GameObject> List;

    public GameObject_ListGroup()
    {

    }
}
