/*
 * Panel background that fades its image to 0.25 alpha over 0.4 s and closes the panel on click
 * when InitBG allowed it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIModelBG : MonoBehaviour {
    public Image image;

    UIBase m_ui;
    bool m_clickClose;

    public void InitBG(UIBase ui, bool clickClose) {
        m_ui = ui;
        m_clickClose = clickClose;
    }

    public void OnClick() {
        if(m_clickClose && m_ui != null) {
            m_ui.Close();
        }
    }

    void Start() {
        image.DOFade(0.25f, 0.4f);
    }
}
