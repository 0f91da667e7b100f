/*
 * Base for UI infos that track a scene transform: Setup clears the removed flag and stores the
 * coordinate parent and bound transform, and OnUpdate runs each frame until Remove sets the flag
 * for the owner to collect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class BattleInfoBase : MonoBehaviour
{
    public bool IsRemoved { get { return m_isRemoved; } }   // already removed

    protected bool m_isRemoved;

    protected Transform m_bindTrans;
    protected RectTransform m_parent;

    public virtual void Setup(RectTransform parent, Transform bindTrans, object param)
    {
        m_isRemoved = false;

        m_parent = parent;
        m_bindTrans = bindTrans;
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void Remove()
    {
        m_isRemoved = true;
    }
}
