// The start: a console host that does the engine's part (see README). It builds the Load and Battle
// scenes, runs frames and takes typed pointer commands on standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Click, drag and key commands each end with Engine.Step, so their effects have run before the
/// next input line is read.
/// </summary>
static class Program
{
    /// <summary>
    /// Set when the Battle scene is built. Show lists role models under it and skips that listing
    /// while it is still null.
    /// </summary>
    static Transform s_unitParent;

    static void Main()
    {
        // The tables hold numbers with a decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.RegisterScene("Load", BuildLoad);
        SceneManager.RegisterScene("Battle", BuildBattle);
        // Only Load is built at start, and its builder is also what creates GameBase.
        SceneManager.LoadScene("Load");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries collapses runs of spaces, so "drag  A   B" still splits into
            // three words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are dropped before the echo, so they never
            // appear in the output.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
            {
                return;
            }
            // As Unity's event system does, an exception in a handler is logged and play goes on.
            try
            {
                switch (words[0])
                {
                    // A missing or malformed argument throws here and is only logged by the catch
                    // below. For example, a bare "wait" gives an index error, while "wait 0.5"
                    // parses under the invariant culture.
                    case "wait": Engine.Run(float.Parse(words[1])); break;
                    case "click": Click(words[1]); break;
                    case "drag": Drag(words[1], words[2]); break;
                    // Key names match case-insensitively, so "space" gives KeyCode.Space; an
                    // unknown name throws and is logged.
                    case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); Engine.Step(); break;
                    case "show": Show(); break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // Load: GameBase (kept across scenes) and LoadManager with its bar, percent text and cover.
    static void BuildLoad()
    {
        new GameObject("GameBase").AddComponent<GameBase>();
        GameObject load = new GameObject("Load");
        LoadManager manager = load.AddComponent<LoadManager>();
        manager.loadbar = Child(load.transform, "Bar").AddComponent<Slider>();
        manager.loadpercent = Child(load.transform, "Percent").AddComponent<Text>();
        manager.initcorver = Child(load.transform, "Cover").AddComponent<Image>();
    }

    // Battle: the main camera, 30 player and 30 enemy grid nodes, the unit parent and BattleMono.
    static void BuildBattle()
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag makes Camera.main return this camera, which Drag needs to project
        // world objects.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // From (0, 10, -10), pitched 45 degrees down, the view centre falls on the origin between
        // the two grids.
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.rotation = Quaternion.Euler(45, 0, 0);
        Transform board = new GameObject("Board").transform;
        s_unitParent = new GameObject("Units").transform;
        GameObject battle = new GameObject("Battle");
        // Unity defers Awake on an inactive object, so BattleMono's fields are all assigned before
        // the SetActive(true) below starts it.
        battle.SetActive(false);
        BattleMono mono = battle.AddComponent<BattleMono>();
        // Index 0 is the player grid at negative z, and index 1 is the enemy grid at positive z.
        mono.GroupNodes = new GroupNodes[] { Grids(board, "P", -1), Grids(board, "E", 1) };
        mono.RareColors = new Color[] { Color.white, new Color(0.2f, 0.8f, 0.2f, 1), new Color(0.2f, 0.4f, 1, 1), new Color(0.6f, 0.2f, 0.8f, 1), new Color(1, 0.6f, 0, 1) };
        mono.UnitParent = s_unitParent;
        battle.SetActive(true);
    }

    // Six columns and five rows a side, row 0 next to the middle line.
    static GroupNodes Grids(Transform board, string prefix, int side)
    {
        GroupNodes group = new GroupNodes { Nodes = new Transform[30] };
        for (int i = 0; i < 30; i++)
        {
            GameObject node = Child(board, prefix + i);
            // For example, i 7 is column 1, row 1: x = 1 - 2.5 = -1.5 and z = side * 2. So P7 sits
            // at (-1.5, 0, -2) and E7 at (-1.5, 0, 2); x runs from -2.5 to 2.5.
            node.transform.position = new Vector3(i % 6 - 2.5f, 0, side * (i / 6 + 1));
            ModelGridHandler handler = node.AddComponent<ModelGridHandler>();
            // Slot 0 is the Hover child and slot 1 the Check child; both start hidden.
            handler.Nodes = new Transform[] { Child(node.transform, "Hover").transform, Child(node.transform, "Check").transform };
            handler.Nodes[0].gameObject.SetActive(false);
            handler.Nodes[1].gameObject.SetActive(false);
            // Index i matches the node's name suffix, so P7 is Nodes[7].
            group.Nodes[i] = node.transform;
        }
        return group;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the new object keeps a zero local position and so sits at
        // its parent's origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Every IPointerClickHandler on the found object gets its own event whose raycast hit is that
    /// object. A missing path is reported by Find, and the frame still steps.
    /// </summary>
    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go != null)
        {
            foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(Pointer(go));
            }
        }
        Engine.Step();
    }

    /// <summary>
    /// Replays begin, drag and end on the source's handlers, stepping the engine after each phase.
    /// A missing source stops before any event is sent.
    /// </summary>
    static void Drag(string from, string to)
    {
        GameObject source = Find(from);
        if (source == null)
        {
            return;
        }
        foreach (IBeginDragHandler handler in source.GetComponents<IBeginDragHandler>())
        {
            // The begin event carries no object under the pointer.
            handler.OnBeginDrag(Pointer(null));
        }
        Engine.Step();
        // Looked up after the drag began: a drop target such as the sell slot shows only then.
        GameObject target = Find(to);
        if (target != null && Camera.main != null)
        {
            // A RectTransform's world position is used directly as the screen point, while other
            // objects are projected through Camera.main. With no target or no main camera, the
            // mouse position is left as it was.
            Input.mousePosition = target.GetComponent<RectTransform>() != null ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position);
        }
        foreach (IDragHandler handler in source.GetComponents<IDragHandler>())
        {
            // Drag and end events carry the target as the object under the pointer, or null when
            // it was not found.
            handler.OnDrag(Pointer(target));
        }
        Engine.Step();
        foreach (IEndDragHandler handler in source.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(Pointer(target));
        }
        Engine.Step();
    }

    /// <summary>
    /// The event has no EventSystem and only its raycast object set, so handlers reading other
    /// fields get defaults.
    /// </summary>
    static PointerEventData Pointer(GameObject over)
    {
        return new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = over } };
    }

    // A path starts at an open UI or at a scene root; "(Clone)" is left out of names.
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (Transform root in Roots())
        {
            Transform t = Name(root) == names[0] ? root : null;
            for (int i = 1; i < names.Length && t != null; i++)
            {
                Transform next = null;
                for (int c = 0; c < t.childCount && next == null; c++)
                {
                    if (Name(t.GetChild(c)) == names[i])
                    {
                        next = t.GetChild(c);
                    }
                }
                t = next;
            }
            if (t != null)
            {
                return t.gameObject;
            }
        }
        Console.WriteLine("not found: " + path);
        return null;
    }

    static System.Collections.Generic.List<Transform> Roots()
    {
        var roots = new System.Collections.Generic.List<Transform>();
        // Open UIs sit under GameBase's "UI Root" and are listed before Engine.Roots. Without
        // GameBase, this loop adds nothing.
        Transform uiRoot = GameObject.Find("GameBase")?.transform.Find("UI Root");
        for (int i = 0; uiRoot != null && i < uiRoot.childCount; i++)
        {
            roots.Add(uiRoot.GetChild(i));
        }
        foreach (GameObject go in Engine.Roots)
        {
            roots.Add(go.transform);
        }
        return roots;
    }

    static string Name(Transform t)
    {
        // Every "(Clone)" is removed, so "Hero(Clone)" becomes "Hero" and paths can use prefab
        // names.
        return t.name.Replace("(Clone)", "");
    }

    static string PathOf(Transform t, Transform root)
    {
        // Recurses up through parents to root, so a Text at Root/Frame/Title prints
        // "Root/Frame/Title".
        return t == root ? Name(t) : PathOf(t.parent, root) + "/" + Name(t);
    }

    // Each active Text and Slider, then each role model under the unit parent with its position.
    static void Show()
    {
        foreach (Transform root in Roots())
        {
            // GameBase is skipped because its open UIs were already listed as roots of their own
            // by Roots().
            if (!root.gameObject.activeInHierarchy || root.name == "GameBase")
            {
                continue;
            }
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                Console.WriteLine(PathOf(text.transform, root) + " = " + text.text);
            }
            foreach (Slider slider in root.GetComponentsInChildren<Slider>())
            {
                // The "0.##" format prints 0.5 as "0.5" and 1 as "1".
                Console.WriteLine(PathOf(slider.transform, root) + " = " + slider.value.ToString("0.##"));
            }
        }
        for (int i = 0; s_unitParent != null && i < s_unitParent.childCount; i++)
        {
            Transform unit = s_unitParent.GetChild(i);
            // Only active units with at least two children are printed, and the second child's
            // name labels the model, as in "model X = (-1.5, 0.0, -2.0)".
            if (unit.gameObject.activeInHierarchy && unit.childCount > 1)
            {
                Vector3 p = unit.position;
                Console.WriteLine("model " + Name(unit.GetChild(1)) + " = (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ", " + p.z.ToString("0.0") + ")");
            }
        }
    }
}
