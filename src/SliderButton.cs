/*
 * Two-position toggle. Setting IsOn snaps the handle to rightPos when on or leftPos when off and
 * shows the close image only when off, without calling onValueChanged. OnClickHandler animates the
 * same change and reports it through onValueChanged once the move finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderButton : MonoBehaviour
{
    public Button handler;
    public Image closeImg;
    public Transform leftPos, rightPos;
    /// <summary>
    /// A plain delegate that users assign rather than add to, so it holds one listener at a time.
    /// </summary>
    public System.Action<bool> onValueChanged;
    private bool m_isOn;
    public bool IsOn
    {
        get { return m_isOn; }
        set
        {
            m_isOn = value;
            if (m_isOn)
            {
                handler.transform.localPosition = rightPos.localPosition;
                closeImg.gameObject.SetActive(false);
            }
            else
            {
                handler.transform.localPosition = leftPos.localPosition;
                closeImg.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The state takes the side the handle moved to and the callback fires only when the 0.1s move
    /// completes, so IsOn keeps the old value during the tween.
    /// </summary>
    public void OnClickHandler()
    {
        if (m_isOn)
        {
            handler.transform.DOLocalMove(leftPos.localPosition, 0.1f).onComplete = 
                () =>
                {
                    m_isOn = false;
                    onValueChanged?.Invoke(m_isOn);
                };
            // Turning off: the close image is shown fully transparent and fades in alongside the
            // handle move.
            closeImg.gameObject.SetActive(true);
            closeImg.color = new Color(1,1,1,0);
            closeImg.DOFade(1, 0.1f);
        }
        else
        {
            handler.transform.DOLocalMove(rightPos.localPosition, 0.1f).onComplete =
                () =>
                {
                    m_isOn = true;
                    onValueChanged?.Invoke(m_isOn);
                };
            // Turning on: the image starts opaque, fades out and is deactivated only once that
            // fade ends.
            closeImg.color = new Color(1, 1, 1, 1);
            closeImg.DOFade(0, 0.1f).onComplete = () =>
            {
                closeImg.gameObject.SetActive(false);
            };
        }
    } 
}
