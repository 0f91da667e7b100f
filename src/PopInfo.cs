/*
 * Floating text that shows param as a string 50 units above its bound transform and follows it
 * each frame. It removes itself after 2 seconds, or once the transform is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopInfo : BattleInfoBase
{
    public Text infoTxt;

    private float m_lifeTime = 2.0f;

    public override void Setup(RectTransform parent, Transform bindTrans, object param)
    {
        base.Setup(parent, bindTrans, param);

        // Reset here because pooled instances are set up again after earlier use.
        m_lifeTime = 2.0f;

        infoTxt.text = (string)param;

        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, m_bindTrans.position) + new Vector2(0.0f, 50.0f);
    }

    public override void OnUpdate()
    {
        m_lifeTime -= Time.deltaTime;
        if (m_lifeTime <= 0.0f || m_bindTrans == null)
        {
            Remove();
            return;
        }

        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, m_bindTrans.position) + new Vector2(0.0f, 50.0f);
    }
}
