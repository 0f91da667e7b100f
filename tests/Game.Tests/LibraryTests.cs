/*
 * Exercises game and library pieces in process, on the game booted once by GameFixture and shared
 * with the other "Game" tests. Covered are language switching, text and XML config tables loaded
 * from Resources (t7, t7x), SerializableDictionary through XmlSerializer, PoolManager and
 * MsgManager, UI components, the settings screen and scene components. The components are driven
 * by Engine.Step and Engine.Run, or by calling OnUpdate directly. Destroy takes effect only at a
 * frame's end, so checks of the form obj == null come after an Engine.Step. Each test destroys
 * what it made, and undoes any shared state it changed, so later tests find the singletons as they
 * were.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>In process: language calls, config calls, library pieces and scene components.</summary>
[Collection("Game")]
public class LibraryTests
{
    static GameCenter Center { get { return Singleton<GameCenter>.Instance; } }

    /// <summary>
    /// Swaps Console.Error for a StringWriter, runs the action and returns what it wrote. The
    /// finally block restores the real error writer even when an assertion inside the action
    /// throws.
    /// </summary>
    static string ErrorsOf(Action action)
    {
        TextWriter err = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { action(); } finally { Console.SetError(err); }
        return log.ToString();
    }

    /// <summary>
    /// A new named GameObject, placed at the origin unless a position is given.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void SetLanguageTypeSwitchesTextsAMissingIdShowsItselfAndBinderLabelsTakeTheirText()
    {
        // The finally block switches back to English even if an assertion fails, since later tests
        // in the collection read English texts.
        try
        {
            TextManager.SetLanguageType(LanguageType.cn);
            Assert.Equal("波次", TextManager.GetText("UI_Wave"));
            // The Text is added before the binder so the binder has a label to fill.
            var label = Make("Label").AddComponent<Text>().gameObject.AddComponent<UITextBinder>();
            label.textID = "Skill_PowerStrike_Effect";
            // The binder fills its label only when a frame runs, so a step is needed before
            // reading the text.
            Engine.Step();
            Assert.Equal("伤害：30+120%攻击力\n护甲-4，持续4秒", label.GetComponent<Text>().text);
            TextManager.SetLanguageType(LanguageType.en);
            Assert.Equal("Wave", TextManager.GetText("UI_Wave"));
            // An unknown id gives a fixed prefix followed by the id itself, in English as well.
            Assert.Equal("缺少文本:No_Such_Id", TextManager.GetText("No_Such_Id"));
            UnityEngine.Object.Destroy(label.gameObject);
        }
        finally
        {
            TextManager.SetLanguageType(LanguageType.en);
        }
    }

    [Fact]
    public void TableCallsOnATableOfOurOwn()
    {
        // Config/t7.txt: a title line, field names, a row with quotes, a row of two cells, a blank row.
        CfgData<Config> table = Center.GetConfigTable("t7");
        // A table is loaded once and cached, so a second call returns the same instance.
        Assert.Same(table, Center.GetConfigTable("t7"));
        Assert.Equal(new[] { "a", "b" }, table.Keys);
        Config a = Center.GetConfig("t7", "a");
        Assert.Equal("Alpha", a.GetData("Name"));
        Assert.Equal("Beta", Center.GetConfig("t7", "b").GetData("Name"));
        // An id with no row gives null rather than an empty Config.
        Assert.Null(Center.GetConfig("t7", "c"));
        Assert.True(Center.HasConfig("t7", "b"));
        Assert.False(Center.HasConfig("t7", "c"));
        Assert.Equal(table.Keys, Center.GetConfigGroups("t7").Cast<string>());
        // With true, the same groups come back as Config objects in key order rather than as their
        // ids.
        Assert.Equal(new[] { a.GetCfgId(), "b" }, Center.GetConfigGroups("t7", true).Cast<Config>().Select(c => c.Id));
        // The "1,2.5" cell splits into an int key of 1 and a float value of 2.5.
        var pair = new Int2FloatPair(a.GetData("Pair"));
        Assert.Equal((1, 2.5f), (pair.key, pair.value));
        // Only the first piece after the key is kept, so "3,x,y" gives (3, "x") and "y" is
        // dropped.
        var text = new Int2StringPair("3,x,y");
        Assert.Equal((3, "x"), (text.key, text.value));

        // Readfile skips both header lines and keeps quotes; ReadfileByData keeps the field names and strips them.
        var beacon = Beacon.Logic.Config.Instance;
        List<string[]> rows = beacon.Readfile("t7");
        Assert.Equal(new[] { "a", "\"Alpha\"", "1,2.5" }, rows[0]);
        Assert.Equal(4, rows.Count);
        // This reader takes a loaded asset rather than a name, and it keeps the field-name line as
        // row 0.
        List<string[]> data = beacon.ReadfileByData(Resources.Load("Config/t7"));
        Assert.Equal(new[] { "Id", "Name", "Pair" }, data[0]);
        Assert.Equal("Alpha", data[1][1]);
        var pairs = new List<string>();
        beacon.ReadConfig("t7", row => { pairs.Add(string.Join("=", row)); return true; });
        Assert.Equal(new[] { "b=Beta" }, pairs);
    }

    [Fact]
    public void XmlTablesTakeEachChildOfRootAsARowKeyedById()
    {
        // Both entry points are checked: one loads by resource path, the other takes an asset
        // already loaded.
        foreach (CfgData<Config> table in new[] { ConfigLoader.LoadConfigData("Config/t7x"), ConfigLoader.LoadConfig(Resources.Load("Config/t7x")) })
        {
            Assert.Equal(new[] { "a", "b" }, table.Keys);
            Assert.Equal("Alpha", table.GetCfgData("a").GetData("Name"));
            Assert.Equal("x", new Int2StringPair(table.GetCfgData("a").GetData("Pair")).value);
            // The Id is also readable as an ordinary field of its row.
            Assert.Equal("b", table.GetCfgData("b").GetData("Id"));
        }
        // Unlike GetConfigTable, both loaders give null, not an empty table, for a missing path or
        // a null asset.
        Assert.Null(ConfigLoader.LoadConfigData("Config/none"));
        Assert.Null(ConfigLoader.LoadConfig(null));
    }

    [Fact]
    public void AnEmptyNameOrAMissingTableIsLoggedAndGivesAnEmptyTable()
    {
        Center.GetConfigTable("t7"); // HasConfig reads a table loaded before
        CfgData<Config> empty = null, missing = null;
        // Each of the three calls logs one error, and the messages are checked below.
        string log = ErrorsOf(() =>
        {
            empty = Center.GetConfigTable("");
            missing = Center.GetConfigTable("t7_missing");
            Assert.False(Center.HasConfig("t7", ""));
        });
        Assert.Contains("寻求空配置表", log);
        Assert.Contains("不存在配置表t7_missing", log);
        Assert.Contains("空配置字段", log);
        Assert.Empty(empty.Keys);
        Assert.Empty(missing.Keys);
        // Readfile gives null for a table that does not exist.
        Assert.Null(Beacon.Logic.Config.Instance.Readfile("t7_missing"));
    }

    public class Holder
    {
        public SerializableDictionary<string, int> Map;
        /// <summary>
        /// After follows Map, so a dictionary that reads too far or too little would corrupt this
        /// value.
        /// </summary>
        public int After;
    }

    [Fact]
    public void SerializableDictionaryRoundTripsThroughXmlAndLeavesTheReaderAfterIt()
    {
        var serializer = new XmlSerializer(typeof(Holder));
        // Covers both a filled dictionary and an empty one.
        foreach (var map in new[] { new SerializableDictionary<string, int> { { "a", 1 }, { "b", 2 } }, new SerializableDictionary<string, int>() })
        {
            var writer = new StringWriter();
            serializer.Serialize(writer, new Holder { Map = map, After = 7 });
            var back = (Holder)serializer.Deserialize(new StringReader(writer.ToString()));
            // Assert.Equal compares the two dictionaries entry by entry.
            Assert.Equal(map, back.Map);
            Assert.Equal(7, back.After);
        }
    }

    [Fact]
    public void PoolManagerReusesUpToItsLimitAndMsgManagerDispatchesToCurrentObservers()
    {
        GameObject prefab = (GameObject)Resources.Load("Prefab/VFX/VFX_Hit");
        Assert.True(PoolManager.AddEntry("t7", prefab, 1, 2));
        Assert.False(PoolManager.AddEntry("t7", prefab, 5));
        Poolable first = PoolManager.Dequeue("t7"), second = PoolManager.Dequeue("t7"), third = PoolManager.Dequeue("t7");
        // A fresh dequeue is not marked as pooled.
        Assert.False(first.isPooled);
        Assert.Equal("t7", third.key);
        Assert.Null(PoolManager.Dequeue("t7_none"));
        foreach (Poolable p in new[] { first, second, third, first })
        {
            PoolManager.Enqueue(p);
        }
        // The Enqueue destroys and deactivations settle within a frame; third == null then uses
        // Unity's overloaded equality for a destroyed object.
        Engine.Step();
        Assert.True(first.isPooled && !first.gameObject.activeSelf);
        Assert.True(third == null);
        // The pooled first is handed out again rather than a new copy being made.
        Assert.Same(first, PoolManager.Dequeue("t7"));
        // Clearing destroys the pooled objects and drops the key, so Dequeue then gives null.
        PoolManager.ClearEntry("t7");
        Engine.Step();
        Assert.True(second == null);
        Assert.Null(PoolManager.Dequeue("t7"));

        var msg = Singleton<MsgManager>.Instance;
        var got = new List<string>();
        MsgHandler late = data => got.Add("late");
        MsgHandler removed = data => got.Add("removed");
        // During the send, this handler removes one observer and adds another. The assertions show
        // that the removed one is not called and the added one is called only from the next send.
        MsgHandler first1 = data => { got.Add("first " + data[0] + data[1]); msg.RemoveObserver("t7", removed); msg.AddObserver("t7", late); };
        msg.AddObserver("t7", first1);
        msg.AddObserver("t7", removed);
        // The extra arguments arrive as data[0] and data[1], so the handler records "first 1x".
        msg.SendMessage("t7", 1, "x");
        Assert.Equal(new[] { "first 1x" }, got);
        msg.RemoveObserver("t7", first1);
        msg.SendMessage("t7");
        // A message with no observers does nothing and does not throw.
        msg.SendMessage("t7_nobody");
        Assert.Equal(new[] { "first 1x", "late" }, got);
        // The shared MsgManager is left with no test observers for the tests that follow.
        msg.RemoveObserver("t7", late);
    }

    [Fact]
    public void UiPiecesDoTheirJobsAsTheGameSetsThemUp()
    {
        Assert.Equal("Icon_Knight", AtlasManager.GetSprite("Icon_Knight").name);

        // A scene object with a UI_Prefab: lists make and clear instances, messages and drags reach the delegates.
        var root = Make("Panel").AddComponent<UI_Prefab>();
        Transform node = Make("Node").transform;
        node.SetParent(root.transform);
        Make("Fixed").transform.SetParent(node);
        // The list's node already holds one fixed child, which must survive a Clear.
        root.Lists = new List<UI_ListManager> { new UI_ListManager { Node = node, Prefab = Make("Item") } };
        root.Components = new List<Component> { node };
        // The test works on a copy. In it, the list and the component refer to the copy's own
        // node: two instances plus Fixed give that node three children.
        var copy = UnityEngine.Object.Instantiate(root);
        string said = null;
        bool dragged = false;
        copy.MsgDeli = s => said = s;
        copy.Delivery = data => dragged = true;
        copy.GetListIns(0);
        copy.GetListIns(0);
        Transform copyNode = copy.GetComponentByIndex<Transform>(0);
        Assert.Equal(3, copyNode.childCount);
        // Clear removes only the made instances, and they go once a frame has run.
        copy.Lists[0].Clear();
        Engine.Step();
        Assert.Equal("Fixed", copyNode.GetChild(0).name);
        Assert.Equal(1, copyNode.childCount);
        copy.OnMsg("hi");
        // Null event data is enough, since the drag is only passed on to Delivery.
        copy.OnBeginDrag(null);
        Assert.Equal(("hi", true), (said, dragged));

        // A pressed button shrinks and springs back when released.
        var button = Make("Button").AddComponent<UIButtonEffect>();
        // Pressing scales the button toward 0.9 over 0.2 s, and releasing brings it back to 1.
        button.OnPointerDown(null);
        Engine.Run(0.2f);
        Assert.Equal(0.9f, button.transform.localScale.x, 3);
        button.OnPointerUp(null);
        Engine.Run(0.2f);
        Assert.Equal(1f, button.transform.localScale.x, 3);

        // The tip shows its text for a second.
        UIManager.ShowTip("t7 tip");
        // The tip is found under GameBase by its text.
        TipMessageUI tip = GameObject.Find("GameBase").GetComponentsInChildren<TipMessageUI>().Single(t => t.msgTxt.text == "t7 tip");
        Engine.Run(1.1f);
        // About a second later, the tip object has been destroyed.
        Assert.True(tip == null);

        // The drag arrow reaches from its start to its end.
        var arrow = ResourceManager.AllocObjectSync("Prefab/UI/UIArrow").GetComponent<UIArrow>();
        // From (10,10) to (10,210): dx 0 and dy 200 give a width of 200 and a rotation of 90°,
        // pointing straight up.
        arrow.Start = new Vector3(10, 10, 0);
        arrow.End = new Vector3(10, 210, 0);
        Assert.Equal(200f, arrow.GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.Equal(90f, arrow.transform.eulerAngles.z, 3);

        // Destroys the Item prefab made for the list as well.
        foreach (GameObject go in new[] { root.gameObject, copy.gameObject, root.Lists[0].Prefab, button.gameObject, arrow.gameObject })
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void SettingsSliderButtonsFlipAfterTheirMoveAndTheBackdropFadesAndClosesTheUi()
    {
        var audio = Singleton<AudioManager>.Instance;
        var ui = UIManager.OpenUI<SettingUI>();
        SliderButton music = ui.musicSliderButton;
        Assert.True(music.IsOn);
        // A click starts the handle moving. IsOn flips only when the 0.2 s move ends, which is why
        // it is still true here.
        music.OnClickHandler();
        Assert.True(music.IsOn);
        Engine.Run(0.2f);
        Assert.False(music.IsOn);
        Assert.True(audio.IsMusicMute);
        // Off leaves the handle at leftPos and shows the close image.
        Assert.Equal(music.leftPos.localPosition, music.handler.transform.localPosition);
        Assert.True(music.closeImg.gameObject.activeSelf);
        music.OnClickHandler();
        Engine.Run(0.2f);
        Assert.False(audio.IsMusicMute);
        Assert.False(music.closeImg.gameObject.activeSelf);

        Image backdrop = ui.transform.Find("BG").GetComponent<Image>();
        // The backdrop fades in to an alpha of 0.25 within half a second.
        Engine.Run(0.5f);
        Assert.Equal(0.25f, backdrop.color.a, 3);
        // The stub button accepts null event data. The click closes the settings UI.
        backdrop.GetComponent<Button>().OnPointerClick(null);
        Assert.False(UIManager.CheckUI<SettingUI>());
    }

    [Fact]
    public void SceneComponentsDoTheirJobsUnderTheEngine()
    {
        // Every object made is collected so it can be destroyed at the end.
        var made = new List<GameObject>();
        GameObject New(string name, Vector3 position = default(Vector3))
        {
            made.Add(Make(name, position));
            return made[made.Count - 1];
        }

        // The drag arrow: hidden until a drag on the background, then from it to the pointer.
        var arrowGo = new GameObject("Arrow", typeof(RectTransform));
        made.Add(arrowGo);
        // Adding the Arrow hides its object until a drag shows it.
        var arrow = arrowGo.AddComponent<Arrow>();
        Assert.False(arrowGo.activeSelf);
        var bg = New("Bg", new Vector3(100, 100, 0)).AddComponent<ImageBg>();
        // Beginning a drag puts the arrow at the background's position, (100,100).
        bg.OnBeginDrag(null);
        Assert.Equal(new Vector3(100, 100, 0), arrow.transform.position);
        Input.mousePosition = new Vector3(100, 300, 0);
        bg.OnDrag(null);
        Assert.True(arrowGo.activeSelf);
        // This arrow grows along y, unlike UIArrow's x. The pointer 200 above gives a height of
        // 200 and an angle of 0°.
        Assert.Equal(200f, arrowGo.GetComponent<RectTransform>().sizeDelta.y, 3);
        Assert.Equal(0f, arrow.transform.eulerAngles.z, 3);
        Input.mousePosition = new Vector3(0, 100, 0);
        bg.OnDrag(null);
        // The pointer at (0,100) lies 100 to the left, so the arrow turns 90°.
        Assert.Equal(90f, arrow.transform.eulerAngles.z, 3);
        bg.OnEndDrag(null);
        Assert.False(arrowGo.activeSelf);

        var follower = New("Camera").AddComponent<CameraCtr>();
        follower.Node = New("Target", new Vector3(10, 0, 0)).transform;
        follower.FollowLerp = 5;
        // A CameraRoot places itself at a fixed position as soon as it is added.
        Assert.Equal(new Vector3(6, 10.5f, 5.42f), New("CameraRoot").AddComponent<CameraRoot>().transform.position);
        var map = New("Map").AddComponent<MapCtr>();
        map.EnemyBorns = new[] { New("E0").transform, New("E1").transform };
        map.Init();
        Assert.Equal(new[] { "E1", "E0", "E1" }, new[] { map.GetEnemyBornPoint(), map.GetEnemyBornPoint(), map.GetEnemyBornPoint() }.Select(t => t.name));
        var nav = New("Nav").AddComponent<NavTest>();
        nav.target = New("Goal", new Vector3(5, 0, 5)).transform;
        (nav.speed, nav.rotaPow) = (3, 5);
        var model = New("Modle").AddComponent<TestModle>();
        model.test1 = new Vector3(1, -2, 0);
        var pull = New("Pull").AddComponent<TestMovePull>();
        pull.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Rotated 90° about y, the local direction (0,0,3) moves the object along world +x at 3 a
        // second. Over the 8 s run below, that is 24.
        pull.direct = new Vector3(0, 0, 3);
        var straight = New("Straight").AddComponent<Action_Straight>();
        (straight.Range, straight.Speed, straight.Delay, straight.Direction) = (2, 15, 0.2f, Vector3.forward);
        var stops = new List<float>();
        // Records the z at which the straight move stops. With a range of 2 it stops at z 2, then
        // destroys itself.
        straight.StopAction = () => stops.Add(straight.transform.position.z);

        // Two role triggers: each reports its own and the other's kind when they meet; M drops the first test item.
        var met = new List<string>();
        // Each trigger is a sphere trigger at z 50, clear of the other objects. It records its
        // report as "own>other".
        TestRoleTrigger Trigger(string name, TestRoleTrigger.TriggerType type, float x)
        {
            GameObject go = New(name, new Vector3(x, 0, 50));
            go.AddComponent<SphereCollider>().isTrigger = true;
            var t = go.AddComponent<TestRoleTrigger>();
            t.triggerType = type;
            t.DelMessage = data => met.Add(data[0] + ">" + data[1]);
            return t;
        }
        TestRoleTrigger body = Trigger("Body", TestRoleTrigger.TriggerType.body, 0), sight = Trigger("Sight", TestRoleTrigger.TriggerType.sight, 5);
        // One frame at 30 a second with a follow rate of 5 moves the camera 10 × 5 / 30 ≈ 1.67
        // toward x 10. The triggers, 5 apart, do not meet.
        Engine.Step();
        Assert.Equal(10f * 5 / 30, follower.transform.position.x, 3);
        Assert.Empty(met);
        sight.transform.position = body.transform.position;
        // Moving the sight onto the body and holding M, then stepping, makes both triggers report
        // and the M handlers run in the same frame.
        Input.PressKey(KeyCode.M);
        Engine.Step();
        Assert.Equal(new[] { "body>sight", "sight>body" }, met.OrderBy(m => m));
        Assert.Equal(new[] { 2, 3 }, body.tests.Select(t => t.Count));
        // The same frame turned test1's -2 in y into 2.
        Assert.Equal(new Vector3(1, 2, 0), model.test1);

        float pulled = pull.transform.position.x;
        Engine.Run(8);
        Assert.Equal(2f, stops.Single(), 3);
        Assert.True(straight == null);
        // After 8 s the walker is within 1 of its goal.
        Assert.True((nav.transform.position - nav.target.position).magnitude < 1);
        Assert.Equal(pulled + 8f * 3, pull.transform.position.x, 1);

        // An effect ends after its Life (0.5 s at 30 frames a second), a following one too while
        // its role lives; one without a Life stays.
        var effect = New("Effect").AddComponent<EffectHandler>();
        New("Particles").AddComponent<ParticleSystem>().transform.SetParent(effect.transform);
        effect.Life = 0.5f;
        var lasting = New("Lasting").AddComponent<EffectHandler>();
        var following = New("Following").AddComponent<EffectHandler_Follow>();
        (following.Node, following.Life) = (New("Role").transform, 0.5f);
        effect.Setup();
        lasting.Setup();
        following.Setup();
        int frames = 0;
        // OnUpdate is called by hand, with a cap of 100 so an effect that never ends cannot hang
        // the test.
        while (!effect.IsRemoved && frames < 100)
        {
            effect.OnUpdate();
            lasting.OnUpdate();
            following.OnUpdate();
            frames++;
        }
        // 0.5 s at 30 frames a second is 15 frames; a 16th is allowed for the frame on which Life
        // runs out.
        Assert.InRange(frames, 15, 16);
        // The following effect ends with its Life too, since its role's node is still alive.
        Assert.True(following.IsRemoved);
        Assert.False(lasting.IsRemoved);

        made.ForEach(UnityEngine.Object.Destroy);
        // The step lets the destroys take effect before the next test.
        Engine.Step();
    }
}
