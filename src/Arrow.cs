/*
 * Shows a UI arrow during a drag: StartDrag places and shows it, OnDraging stretches and turns it,
 * and EndDrag hides it and resets its height and rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 箭头
/// </summary>
public class Arrow : MonoBehaviour
{
    public static Arrow Instance;
    private RectTransform rt;
    private Vector3 angleV3;
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
        rt = GetComponent<RectTransform>();
        angleV3 = new Vector3(0, 0, 0);
    }
    public void StartDrag(Vector3 imageBgPosition)
    {
        gameObject.SetActive(true);
        transform.position = imageBgPosition;      //设置箭头的默认位置
    }
    public void OnDraging(float distance, float angle)//接收宽，高，方向向量的方向角
    {
        // Dividing by the y scale keeps the drawn length equal to distance, e.g. a distance of 200
        // at scale 2 gives height 100.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, distance / rt.localScale.y);
        // An angle of 90 (straight up) maps to rotation 0.
        angleV3.z = angle - 90;
        transform.localRotation = Quaternion.Euler(angleV3);
    }
    public void EndDrag()
    {
        gameObject.SetActive(false);
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 0);
        transform.localRotation = Quaternion.identity;       //设置方向为0
    }
}
