/*
 * Holds a base sort order, a parent transform and a list of uint ids.
 */
using System.Collections.Generic;
using UnityEngine;

//ui栈
internal class UIStack
{
    public int m_baseOrder;
    public Transform m_parentTrans;
    public List<uint> m_UIList = new List<uint>();
}
