// The engine's part of the start scene: the objects the boot finds by name and tag, built in code
// (Unity would load them from the scene). Used by the host and by the tests.
using System;
using UnityEngine;

public static class World
{
    /// <summary>Builds a child path under parent (or a root) and adds the components to its last object.</summary>
    public static GameObject Node(GameObject parent, string path, params Type[] components)
    {
        GameObject go = parent;
        foreach (string part in path.Split('/'))
        {
            Transform t = go == null ? null : go.transform.Find(part);
            if (t == null)
            {
                var n = new GameObject(part);
                if (go != null) n.transform.SetParent(go.transform, false);
                go = n;
            }
            else go = t.gameObject;
        }
        foreach (Type c in components) go.AddComponent(c);
        return go;
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>The start scene: Global with the user stores, SoundManager, GameManager with its UI root, StartScene.</summary>
    public static GameObject BuildStartScene()
    {
        Engine.Reset();
        // Missing art is a blank placeholder: the tap effect the blinder clones.
        var tapEffect = new GameObject("TapEffect");
        tapEffect.SetActive(false);
        tapEffect.AddComponent<TapEffect>();
        Resources.Register("TapEffect/TapEffect", tapEffect);

        var global = new GameObject("Global") { tag = "GlobalObject" };
        global.SetActive(false);
        foreach (var (name, type) in new[] { ("User", typeof(User)), ("UserItems", typeof(UserItems)), ("UserDictionary", typeof(UserDictionary)),
            ("UserNewIcon", typeof(UserNewIcon)), ("UserAnnounce", typeof(UserAnnounce)), ("UserGacha", typeof(UserGacha)), ("Atlases", typeof(Atlases)) })
            Node(global, name, type);

        Node(null, "SoundManager", typeof(SoundManager));

        var gameManager = new GameObject("GameManager") { tag = "SceneManager" };
        gameManager.SetActive(false);
        var uiRoot = Node(gameManager, "UIRoot", typeof(UIRoot));
        var camera = Node(uiRoot, "Camera", typeof(Camera));
        camera.tag = "MainCamera";
        var blinder = Node(uiRoot, "Camera(90)Blinder/Panel(90)Blinder", typeof(Animator), typeof(BlinderPanel));
        blinder.tag = "BlinderPanel";
        Node(blinder, "InputStealer").SetActive(false);
        var connection = Node(uiRoot, "Camera(90)Blinder/Panel(85)Connection", typeof(Animator), typeof(ConnectionPanel));
        Node(connection, "InputStealer").SetActive(false);
        Node(uiRoot, "Camera(90)Blinder/Panel(88)AssetBundle", typeof(ABDownloadManager));
        var header = Node(uiRoot, "Camera(30)Header/2DOpacity/Panel(30)Header");
        header.tag = "HeaderPanel";
        // The "+N" popup the header's labels emit: a blank placeholder prefab.
        var addedNumber = new GameObject("AddedNumber");
        addedNumber.SetActive(false);
        addedNumber.AddComponent<UILabel>();
        addedNumber.AddComponent<AddedNumber>();
        foreach (string label in new[] { "Header/HeaderUI/GP/LabelGP", "Header/HeaderUI/Gold/LabelGoldGP", "Header/HeaderUI/Lv/LabelLevel" })
            SetField(Node(header, label, typeof(UILabel), typeof(AddedNumberVisualizer)).GetComponent<AddedNumberVisualizer>(), "addedNumberPrefab", addedNumber);
        foreach (string anim in new[] { "Header/HeaderUI/Gold/CoinGold", "Header/HeaderUI/GP/CoinSilver" })
            Node(header, anim, typeof(Animator));
        foreach (string plain in new[] { "Header/HeaderUI/Gold/OffLineIcon", "Header/Flash", "Header/BGBottom", "Header/GPPlusPoint", "Header/BGTopObi",
            "Footer/HomeButton", "Footer/ReloadHomeButton" })
            Node(header, plain);
        foreach (string button in new[] { "ButtonOption", "ButtonDictionary", "ButtonHome", "ButtonRecommend", "ButtonShop" })
            Node(header, "SceneTab/" + button, typeof(UIButton));
        Node(header, "Header/HeaderUI/ItemUsedRoot/ItemUsed/TransformObject/Panel(32)ItemMessage/ItemMessage", typeof(UILabel));
        Node(header, "Header/HeaderUI/ItemUsedRoot", typeof(ItemUsedRoot));
        header.AddComponent<Header>();
        gameManager.AddComponent<GameManager>();
        var sceneManager = gameManager.AddComponent<SceneManager>();
        // The first scene placed under the manager: the opening notice's root.
        sceneManager.sceneRootObject = Node(uiRoot, "Attention", typeof(SceneRoot));
        sceneManager.sceneRoot = sceneManager.sceneRootObject.GetComponent<SceneRoot>();

        new GameObject("StartScene");
        global.AddComponent<GlobalObject>();
        global.AddComponent<LocalNotificationHelper>();
        gameManager.SetActive(true);
        global.SetActive(true);
        return global;
    }

    /// <summary>Ticks frames until the boot reaches STANDBY or SERVER_ERROR (or the time limit); returns the state.</summary>
    public static GlobalObject.eState RunBoot(GlobalObject globalObject, int maxSeconds = 60)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < maxSeconds)
        {
            Engine.Tick();
            var state = State(globalObject);
            if (state == GlobalObject.eState.STANDBY || state == GlobalObject.eState.SERVER_ERROR) return state;
            System.Threading.Thread.Sleep(1);
        }
        return State(globalObject);
    }

    /// <summary>The boot state, read as the engine's inspector would (the field is private).</summary>
    public static GlobalObject.eState State(GlobalObject globalObject)
    {
        return (GlobalObject.eState)typeof(GlobalObject).GetField("state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(globalObject);
    }
}
