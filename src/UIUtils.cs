/*
 * Converts a world position to local coordinates in a RectTransform, projecting with the main
 * camera and mapping with the UI camera.
 */
using UnityEngine;

public static class UIUtils {
    public static Vector2 TransPointWorldToUI(RectTransform parent, Vector3 worldPos) {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, Camera.main.WorldToScreenPoint(worldPos), Singleton<UIManager>.Instance.UICamera, out localPos);
        return localPos;
    }
}
