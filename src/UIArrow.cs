/*
 * Stretches a UI image into an arrow between two local points. Start positions it; End sets its
 * width, rotation and the material's _Length. Start must be set before End, because End measures
 * from the stored start.
 */
using UnityEngine;
public class UIArrow : MonoBehaviour
{
    private RectTransform m_rectTrans;
    private Material m_arrowMat;

    private Vector3 m_start;
    private Vector3 m_end;

    private void Awake()
    {
        m_rectTrans = GetComponent<RectTransform>();
        m_arrowMat = GetComponent<UnityEngine.UI.Image>().material;
    }

    public Vector3 Start
    {
        set
        {
            m_start = value;
            m_rectTrans.localPosition = value;
        }
    }

    public Vector3 End
    {
        set
        {
            m_end = value;
            var delta = m_end - m_start;
            var len = delta.magnitude;
            m_rectTrans.sizeDelta = new Vector2(len, m_rectTrans.sizeDelta.y);
            m_rectTrans.eulerAngles = new Vector3(0, 0, Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
            // Example: from (0,0) to (300,400) gives length 500, a rotation of about 53 degrees
            // and a _Length of 2.5.
            m_arrowMat.SetFloat("_Length", len / 200);
        }
    }

}
