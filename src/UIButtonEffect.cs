/*
 * Shrinks the control to 90% scale on pointer down and restores full scale on release, each over
 * 0.1s. DOKill first stops any unfinished scale tween so the two do not overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class UIButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        transform.DOKill();
        transform.DOScale(0.9f, 0.1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOKill();
        transform.DOScale(1, 0.1f);
    }
}
