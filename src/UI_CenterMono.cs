/*
 * Exposes one UI root through a static Instance set in Awake, keeps it across scene loads, and
 * gives indexed access to its Nodes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_CenterMono : MonoBehaviour
{
    public List<GameObject> List;
    public Transform[] Nodes;

    public static UI_CenterMono Instance { get; private set; }

    private RectTransform m_rectTransform;
    public RectTransform RectTransform => m_rectTransform;

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public Transform GetNode(int index)
    {
        // An index outside Nodes throws.
        return Nodes[index];
    }
}
