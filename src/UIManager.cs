/*
 * Opened UIs are tracked by their exact type, one instance per type. OpenUI returns the open one,
 * or instantiates the matching prefab under the UI root, sets up any UIModelBG and calls OnOpen.
 * InitializeManager must run first to create that root and the UI camera. CloseUI calls OnClose,
 * forgets the type and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 界面管理：界面预制体在 Prefab/UI/ 下，以界面类名命名，每种界面同时只开一个
/// </summary>
public class UIManager : Manager<UIManager>
{
    private const string UI_PATH = "Prefab/UI/";
    private const string TIP_PATH = "Prefab/UI/TipMessageUI";

    static Transform m_uiRoot;
    static Dictionary<Type, UIBase> m_uis = new Dictionary<Type, UIBase>();

    public Camera UICamera { get; private set; }

    public void InitializeManager(GameBase gameBase)
    {
        // 挂在 GameBase 下，切换场景时不会销毁
        GameObject root = new GameObject("UI Root", typeof(RectTransform));
        root.transform.SetParent(gameBase.transform);
        m_uiRoot = root.transform;

        GameObject camera = new GameObject("UI Camera");
        camera.transform.SetParent(gameBase.transform);
        UICamera = camera.AddComponent<Camera>();
    }

    public static T OpenUI<T>() where T : UIBase
    {
        if (m_uis.ContainsKey(typeof(T)))
        {
            // A repeated OpenUI returns the open instance without calling OnOpen again.
            return (T)m_uis[typeof(T)];
        }
        GameObject go = Object.Instantiate(ResourceManager.LoadPrefabSync(UI_PATH + typeof(T).Name) as GameObject, m_uiRoot);
        T ui = go.GetComponent<T>();
        // The UI is registered before InitBG and OnOpen run, so code called from them already
        // finds it through GetUI or CheckUI.
        m_uis.Add(typeof(T), ui);
        UIModelBG bg = go.GetComponentInChildren<UIModelBG>();
        if (bg != null)
        {
            bg.InitBG(ui, true);
        }
        ui.OnOpen();
        return ui;
    }

    public static void CloseUI<T>() where T : UIBase
    {
        if (m_uis.ContainsKey(typeof(T)))
        {
            CloseUI(m_uis[typeof(T)]);
        }
    }

    public static void CloseUI(UIBase ui)
    {
        // 已关闭的界面不再处理
        UIBase open;
        // The stored instance must match, not just the type, so an older reference of the same
        // type cannot close the one now open.
        if (!m_uis.TryGetValue(ui.GetType(), out open) || open != ui)
        {
            return;
        }
        ui.OnClose();
        m_uis.Remove(ui.GetType());
        Object.Destroy(ui.gameObject);
    }

    public static T GetUI<T>() where T : UIBase
    {
        UIBase ui;
        m_uis.TryGetValue(typeof(T), out ui);
        // Gives null when no UI of that type is open.
        return (T)ui;
    }

    public static bool CheckUI<T>() where T : UIBase
    {
        return m_uis.ContainsKey(typeof(T));
    }

    public static void ShowTip(string text)
    {
        // Tips are not kept in m_uis, so any number can be shown at once and CloseUI ignores them.
        GameObject go = Object.Instantiate(ResourceManager.LoadPrefabSync(TIP_PATH) as GameObject, m_uiRoot);
        go.GetComponent<TipMessageUI>().msgTxt.text = text;
    }
}
