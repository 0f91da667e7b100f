/*
 * Base for units owning a prefab GameObject and a camp; the Unit_Prefab component returns child
 * nodes by index and forwards OnAnimCall strings to AnimCall if set.
 */
using System;
using DG.Tweening;
using static Unit_Prefab;
using UnityEngine;

public abstract class Unit
{
    public GameObject Prefab { get; set; }
    public eCamp Camp { get; set; }

    public abstract void OnInit(Config config);
    public abstract void Update();

    public void ClearPrefab()
    {
        UnityEngine.Object.Destroy(Prefab);
    }
}

public class Unit_Prefab : MonoBehaviour
{
    public object UnitHandler;
    public Transform[] Nodes;
    public StrDelegate AnimCall;

    public Transform GetNode(int index)
    {
        return Nodes[index];
    }

    public void OnAnimCall(string str)
    {
        AnimCall?.Invoke(str);
    }
}
