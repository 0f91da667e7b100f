using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 挂在图片背景上，是ui界面的
/// </summary>
public class ImageBg : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //开始拖拽触发
    public void OnBeginDrag(PointerEventData eventData)
    {
        // This background's position is also the origin of every later distance and angle.
        Arrow.Instance.StartDrag(transform.position);      //调取箭头的拖拽初始化函数
    }
    /// <summary>
    /// 拖拽触发 
    /// 当鼠标拖拽时，计算箭头要显示的长度，以及要显示的方向
    /// 通过公式change（△x，△y）= end（x,y） - start（x,y）计算方向，方向用向量表示
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // Compares transform.position with Input.mousePosition directly, which assumes the UI
        // position is in screen pixels.
        float distance = Vector2.Distance(transform.position, Input.mousePosition);  //计算两物体之间的距离

        Vector2 offset = Input.mousePosition - transform.position;
        Vector2 direction = offset.normalized;

        //atan2求得弧度和计算机的pai单位不一样，所以 Mathf.Atan2（y,x）*Mathf.Rad2Deg     Rad2Deg 用来转换角度值和弧度值
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;    //根据两个轴上的值求的方向角（默认指右）
        Arrow.Instance.OnDraging(distance, angle);// 传参 传距离和方向角，将其传个箭头
    }
    //拖拽结束触发
    public void OnEndDrag(PointerEventData eventData)
    {
        Arrow.Instance.EndDrag();//借用箭头的拖拽结束函数
    }
}
