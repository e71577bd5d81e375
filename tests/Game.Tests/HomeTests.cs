/*
 * Builds the home scene prefab in code, down to the private fields each state, button and
 * controller reads. It registers the prefab with Resources, loads it through SceneHome.Boot and
 * the blinder's events, and then checks tutorial routing, kitchen contents, egg taps, soy sauce,
 * fever, the login egg, the news badge, ads, arrow and swipe movement, zoom and the door window.
 * Each test does its setup (flags, level, server files, presents, extra popup templates) before
 * calling BootHome. After that it acts only through handlers, input, ticks or Reenter. Movement is
 * driven by writing Input's mouse arrays and ticking Engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home screen: its scene built as the prefab would hold it, loaded by the scene manager.</summary>
public class HomeTests : IDisposable
{
    /// <summary>
    /// A new world per test. Dispose tears it down.
    /// </summary>
    readonly TestWorld w = new TestWorld();
    /// <summary>
    /// All set by BootHome. egg stays null when no GameEggTable is found.
    /// </summary>
    GameObject home, table, egg;
    HomeStateManagement manager;
    HomeMoveController mover;
    HomeStateIdle idle;
    GameEggTable eggTable;

    /// <summary>
    /// Releases the mouse button that the tap test leaves held, since Input's arrays outlast the
    /// world.
    /// </summary>
    public void Dispose() { Input.mouseHeld[0] = false; w.Dispose(); }

    /// <summary>
    /// Path of the room node inside the scene. Both BootHome and the tests find the table and the
    /// kitchen under it.
    /// </summary>
    const string Room = "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome";
    /// <summary>
    /// Sets each named field through World.SetField, in the order the pairs are given.
    /// </summary>
    static void Set(object target, params (string, object)[] fields) { foreach (var (name, value) in fields) World.SetField(target, name, value); }
    User user { get { return w.Global.user; } }
    static string Flag(int id) { return StaticDataLoader.GetTutorialFlagNameById(id); }
    /// <summary>
    /// An inactive parent, so templates added under it stay inactive.
    /// </summary>
    static GameObject Holder() { var h = new GameObject("Prefabs"); h.SetActive(false); return h; }
    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path fails with a
    /// NullReferenceException.
    /// </summary>
    static GameObject Find(GameObject root, string path) { return root.transform.Find(path).gameObject; }

    /// <summary>Registers the home prefabs and loads the scene as the blinder's close animation would.</summary>
    void BootHome()
    {
        // Tutorial flags 0, 1, 2 and 4 are marked done so the boot ends on the table. The routing
        // test then clears them one at a time.
        foreach (int id in new[] { 0, 1, 2, 4 }) user.gameflags[Flag(id)] = 1;
        user.tableEgg = StaticDataLoader.GetEggDataById(1);
        w.Global.isHomeInfoPoped = true;
        var prefabs = Holder();
        var s = World.Node(prefabs, "Home", typeof(SceneRoot), typeof(SceneHome));
        s.tag = "SceneRoot";
        World.Node(prefabs, "Pop", typeof(Camera));
        // The pop camera template is registered at the same path the gacha tests use.
        Resources.Register("Camera/Camera(20)Pop", Find(prefabs, "Pop"));
        // The entry announce popup. The kitchen test expects one to be open after the boot.
        var announce = World.Node(prefabs, "PopupAnnounce", typeof(UIPanel), typeof(Animator), typeof(PopupAnnounce));
        foreach (string label in new[] { "LabelTitle", "LabelSubTitle", "Explain/LabelExplain" }) World.Node(announce, "TransformObject/" + label, typeof(UILabel));
        Resources.Register("Panels/PopupAnnounce", announce);
        // Each tutorial scene is a bare SceneRoot. The routing test checks only the name of the
        // one that is loaded.
        foreach (string t in new[] { "TSceneIntroduction", "TSceneCooking", "TSceneTapEgg", "TSceneLunchbox" })
            Resources.Register("TScenes/" + t, World.Node(prefabs, t, typeof(SceneRoot)));
        // The adult egg of the bundle, the coin, the voice bubble and the emitter set.
        var adult = World.Node(prefabs, "GudeAdult", typeof(Animation), typeof(GudeAdultAnimControl));
        // Sprite1 is the tap target. After the boot, egg points to its copy under
        // "GudeAdult(Clone)/Pivot/Sprite1".
        World.Node(adult, "Pivot/Sprite1", typeof(UISprite), typeof(BoxCollider), typeof(GudetamaSprite));
        Resources.Register("gudetamaadults/GudeAdult", adult);
        var emitters = World.Node(prefabs, "Emitters");
        // One set of eight emitter sprites is registered for all four sizes.
        for (int i = 0; i < 8; i++) World.Node(emitters, "E" + i, typeof(UISprite));
        foreach (string size in new[] { "S", "M", "L", "LL" }) Resources.Register("Scenes/Home/" + size + "Emitters", emitters);
        var coin = World.Node(prefabs, "Coin", typeof(GetCoin));
        // The coin's single Puni sprite is assigned directly and then hidden.
        coin.GetComponent<GetCoin>().SpritePuniMuni = new[] { World.Node(coin, "Puni", typeof(UISprite)).GetComponent<UISprite>() };
        Find(coin, "Puni").SetActive(false);
        var serif = World.Node(prefabs, "Serif", typeof(UISprite), typeof(Animator), typeof(EggSerif));

        var kitchen = World.Node(s, Room);
        World.Node(kitchen, "Room");
        var kitchenWare = World.Node(kitchen, "TransformObject/RootObjectKitchen/TransformObjectKitchen");
        // Each cookware gets a balloon, a time label and a finish icon. The kitchen test expects a
        // cookware to be active only when its cookWareData has unlocked recipes.
        foreach (string ware in new[] { "Manaita", "Frypan", "Nabe", "Microwave" })
        {
            var item = World.Node(kitchenWare, "CookItem/" + ware, typeof(CookItemCheck));
            World.Node(item, "Button/Balloon", typeof(UISprite));
            World.Node(item, "CookingTime", typeof(UILabel));
            World.Node(item, "CreateFinishIcon");
        }
        // One hidden node per home object item. The boot is expected to show the nodes of owned
        // items.
        foreach (var item in StaticDataLoader.GetHomeObjectItems()) World.Node(kitchenWare, "CookWareItems/" + item.home_object).SetActive(false);
        var tableRoot = World.Node(kitchen, "TransformObject/RootTable");
        var gude = World.Node(tableRoot, "Gudetama", typeof(GameEggTable));
        // The table egg is tagged, as the scene code may look it up by tag.
        gude.tag = "Gudetama";
        foreach (string child in new[] { "SerifSpawn", "StartFeverSign", "BG", "SerifSmokeObject", "Plate" }) World.Node(gude, child);
        var soy = World.Node(gude, "SoySauce", typeof(SoySauce));
        World.Node(soy, "Anim", typeof(Animator));
        World.Node(soy, "Collider", typeof(BoxCollider), typeof(SoySauceCollider));
        // Links the collider back to its SoySauce so a click on it reaches the sauce.
        World.SetField(Find(soy, "Collider").GetComponent<SoySauceCollider>(), "parentSoySauce", soy.GetComponent<SoySauce>());
        // The soy sauce stays hidden until SoySoucePororing pops it.
        soy.SetActive(false);
        var tap = World.Node(gude, "TapOverride", typeof(BoxCollider), typeof(HomeColliderOverride));
        // The tap override starts with its collider disabled.
        tap.GetComponent<BoxCollider>().enabled = false;
        var gameEgg = gude.GetComponent<GameEggTable>();
        World.SetField(tap.GetComponent<HomeColliderOverride>(), "gudetama", gameEgg);
        Set(gameEgg, ("mSoySouce", soy.GetComponent<SoySauce>()), ("coinPrefab", coin), ("plate", Find(gude, "Plate")),
            ("serifEffectPrefab", serif), ("homeColliderOverride", tap.GetComponent<HomeColliderOverride>()));

        // The main UI: arrows, screenshot button, cooking UI and its decoration models, icons, news, login egg, window.
        var ui = World.Node(s, "MainUI");
        // Each arrow needs its clickable Button child wired into buttonObject.
        ScrollButton Arrow(string name)
        {
            var a = World.Node(ui, "Arrows/" + name, typeof(ScrollButton));
            World.Node(a, "Button", typeof(BoxCollider));
            World.SetField(a.GetComponent<ScrollButton>(), "buttonObject", Find(a, "Button"));
            return a.GetComponent<ScrollButton>();
        }
        var left = Arrow("ScrollButtonLeft");
        var right = Arrow("ScrollButtonRight");
        World.Node(ui, "Arrows/ButtonScreenShot");
        var cookingUI = World.Node(s, "CookingUI", typeof(UIPanel));
        World.Node(s, "HomeStateManagement/Initialize", typeof(HomeStateInitialize));
        World.Node(s, "HomeStateManagement/Idle", typeof(HomeStateIdle));
        var cooking = World.Node(s, "HomeStateManagement/Cooking");
        cooking.SetActive(false);
        cooking.AddComponent<HomeStateCooking>();
        World.SetField(cooking.GetComponent<HomeStateCooking>(), "cookingObject", World.Node(cooking, "Anim", typeof(MainCookWareAnim)).GetComponent<MainCookWareAnim>());
        World.SetField(cooking.GetComponent<HomeStateCooking>(), "mCookingDuringParent", World.Node(cooking, "During", typeof(DuringCooking)).GetComponent<DuringCooking>());
        var mgr = World.Node(s, "HomeStateManagement", typeof(HomeStateManagement)).GetComponent<HomeStateManagement>();
        var init = Find(s, "HomeStateManagement/Initialize").GetComponent<HomeStateInitialize>();
        var idleState = Find(s, "HomeStateManagement/Idle").GetComponent<HomeStateIdle>();
        // IDLE_LEFT and IDLE_RIGHT share one idle object. COOKING_MANAITA is the only cooking
        // state mapped, since it is the only one the zoom test enters.
        World.SetField(mgr, "m_homeStateObjects", new[] { (eHOME_STATE.INITIALIZE, (HomeStateObjectBase)init), (eHOME_STATE.IDLE_LEFT, idleState), (eHOME_STATE.IDLE_RIGHT, idleState),
            (eHOME_STATE.COOKING_MANAITA, cooking.GetComponent<HomeStateCooking>()) }.Select(p => new HomeStateManagement.HomeStatePair { state = p.Item1, stateObject = p.Item2 }).ToArray());
        var move = World.Node(s, "MoveController", typeof(HomeMoveController)).GetComponent<HomeMoveController>();
        // Both arrows share the same manager, idle state and move controller.
        foreach (var b in new[] { left, right }) Set(b, ("stateManagement", mgr), ("stateIdle", idleState), ("homeMoveController", move));
        // StartHomeScene IDLE_RIGHT is the state the first test expects right after the boot.
        Set(init, ("HomeScrollButtonLeft", World.Node(ui, "HomeLeft")), ("HomeScrollButtonRight", World.Node(ui, "HomeRight")),
            ("gameEggTable", gameEgg), ("buttonDictionary", World.Node(ui, "ButtonDictionary")), ("buttonLunchBox", World.Node(ui, "ButtonLunchBox")), ("StartHomeScene", eHOME_STATE.IDLE_RIGHT));
        // icons[0] holds the four Cooking nodes and icons[1] the four Finish nodes.
        var icons = new[] { "Cooking", "Finish" }.Select(kind => Enumerable.Range(1, 4).Select(i => World.Node(ui, "Icons/" + kind + i)).ToArray()).ToArray();
        Set(idleState, ("ScrollButtonLeft", left), ("ScrollButtonRight", right), ("createCookingAnnounce", World.Node(ui, "CreateCookingAnnounce")),
            ("createCookingIcons", icons[0]), ("createFinishIcons", icons[1]), ("moveController", move), ("homeManagement", mgr), ("gameEggTable", gameEgg));
        // The move controller slides and scales the table, kitchen and room transforms, and shows
        // one Decor model per cookware when zooming.
        Set(move, ("objectScrollButtonL", left), ("objectScrollButtonR", right), ("objectMainUI", ui), ("objectCookingUI", cookingUI),
            ("objectManaita", World.Node(s, "Decor/Manaita")), ("objectFrypan", World.Node(s, "Decor/Frypan")), ("objectNabe", World.Node(s, "Decor/Nabe")), ("objectMicrowave", World.Node(s, "Decor/Microwave")),
            ("homeStateInitialize", init), ("homeStateCooking", cooking.GetComponent<HomeStateCooking>()), ("homeStateManagement", mgr),
            ("transformRootTable", tableRoot.transform), ("transformObjectKitchen", kitchenWare.transform), ("transformObjectHome", kitchen.transform));
        World.Node(ui, "News/Information/IconNew");
        World.Node(ui, "News/Information", typeof(HomeInformation));
        World.Node(ui, "LoginBonus/Sprite");
        World.Node(ui, "LoginBonus", typeof(HomeLoginBonus));
        foreach (string window in new[] { "WindowMorning", "WindowDaytime", "WindowNight" }) World.Node(ui, "DoorWindow/" + window);
        World.Node(ui, "DoorWindow", typeof(DoorWindow));
        // The scene is registered only after every node and field is in place.
        Resources.Register("Scenes/Home", s);

        // The blinder's close and open animations end in these events.
        SceneHome.Boot();
        // OnCloseEnd starts the load, as the end of the blinder's close animation would.
        w.Global.blinderPanel.OnCloseEnd();
        home = SceneManager.Search().sceneRootObject;
        // Gives the load at most 50 ticks.
        TestWorld.TickUntil(() => home.GetComponent<SceneHome>().IsLoaded, 50);
        // OnOpenEnd and one more tick let the opened home run its first frame before the
        // components are looked up.
        w.Global.blinderPanel.OnOpenEnd();
        Engine.Tick();
        manager = home.GetComponentInChildren<HomeStateManagement>();
        mover = home.GetComponentInChildren<HomeMoveController>();
        idle = home.GetComponentInChildren<HomeStateIdle>();
        eggTable = home.GetComponentInChildren<GameEggTable>();
        table = Find(home, Room + "/TransformObject/RootTable");
        // Guarded so that a boot without a GameEggTable leaves egg null instead of throwing.
        egg = eggTable == null ? null : eggTable.transform.Find("GudeAdult(Clone)/Pivot/Sprite1").gameObject;
    }

    /// <summary>Enters the home again, as a new load of the scene would (the tutorial hid the login egg).</summary>
    void Reenter()
    {
        // Closes any tutorial scene first, so the next Init's routing can be checked fresh.
        SceneManager.Search().CloseTScene();
        Find(home, "MainUI/LoginBonus").SetActive(true);
        // Re-runs the state manager's initialisation with the current flags and items.
        manager.Init();
    }

    [Fact]
    public void HomeBootsThroughInitializeToTheTableAndRoutesEachUnfinishedTutorialToItsScene()
    {
        BootHome();
        // After the boot the home rests on the table (IDLE_RIGHT), so only the left arrow is
        // shown.
        Assert.Equal(eHOME_STATE.IDLE_RIGHT, manager.GetCurrentState());
        Assert.False(manager.IsTutorial());
        Assert.True(Find(home, "MainUI/Arrows/ScrollButtonLeft").activeSelf);
        Assert.False(Find(home, "MainUI/Arrows/ScrollButtonRight").activeSelf);
        // The table egg's sprite name is "Chara_" plus its image_id padded to three digits, for
        // example 7 becomes Chara_007.
        Assert.Equal("Chara_" + user.tableEgg.image_id.ToString("D3"), egg.GetComponent<UISprite>().spriteName);
        Assert.Null(SceneManager.Search().tsceneRootObject);

        var sm = SceneManager.Search();
        foreach (var (unset, scene) in new[] { (0, "TSceneIntroduction"), (1, "TSceneCooking"), (2, "TSceneTapEgg") })
        {
            // Clears only the one flag named in the tuple and marks the other three done.
            foreach (int id in new[] { 0, 1, 2, 4 }) user.gameflags[Flag(id)] = id == unset ? 0 : 1;
            Reenter();
            Assert.Equal(scene, sm.tsceneRootObject.name);
            Assert.True(manager.IsTutorial());
        }
        // The lunchbox tutorial waits for the lunchbox item.
        foreach (int id in new[] { 0, 1, 2 }) user.gameflags[Flag(id)] = 1;
        user.gameflags[Flag(4)] = 0;
        Reenter();
        Assert.Null(sm.tsceneRootObject);
        // Gives the item with effect id 1, the lunchbox item.
        user.cookItemIds.Add(StaticDataLoader.GetItemDataByEffectId(1).id);
        Reenter();
        Assert.Equal("TSceneLunchbox", sm.tsceneRootObject.name);
    }

    [Fact]
    public void KitchenShowsCookwaresWithUnlockedRecipesAndOwnedObjectsAndOpensTheKitchenItemAtItsLevel()
    {
        // Sets the level to constant 7, the level at which the boot is expected to grant the
        // effect-9 kitchen item and announce it.
        user.user_level = StaticDataLoader.GetConstantById(7);
        BootHome();
        var open = StaticDataLoader.GetItemDataByEffectId(9);
        Assert.Contains(open.id, user.cookItemIds);
        Assert.NotNull(home.GetComponentInChildren<PopupAnnounce>());
        var kitchen = Find(home, Room + "/TransformObject/RootObjectKitchen/TransformObjectKitchen");
        var wares = new[] { "Manaita", "Frypan", "Nabe", "Microwave" };
        Assert.True(w.Global.userItems.cookWareDatas[0].unlock_recipe_ids.Count > 0);
        // Each cookware's node is active exactly when that cookware has unlocked recipes.
        for (int i = 0; i < 4; i++)
            Assert.Equal(w.Global.userItems.cookWareDatas[i].unlock_recipe_ids.Count > 0, Find(kitchen, "CookItem/" + wares[i]).activeSelf);
        // The owned effect-9 object is shown, and the unowned effect-2 object stays hidden.
        Assert.True(Find(kitchen, "CookWareItems/" + open.home_object).activeSelf);
        Assert.False(Find(kitchen, "CookWareItems/" + StaticDataLoader.GetItemDataByEffectId(2).home_object).activeSelf);
        Assert.False(Find(home, "MainUI/ButtonDictionary").activeSelf);
        // Owning the effect-2 item brings up the dictionary button after re-entering. The lunchbox
        // button stays hidden.
        user.cookItemIds.Add(StaticDataLoader.GetItemDataByEffectId(2).id);
        Reenter();
        Assert.True(Find(home, "MainUI/ButtonDictionary").activeSelf);
        Assert.False(Find(home, "MainUI/ButtonLunchBox").activeSelf);
    }

    [Fact]
    public void TappingTheEggEarnsTheTapGpOfTheLevelAndAVoiceLineAfterTheTapTimerAddsTheVoiceGp()
    {
        user.user_level = 10;
        BootHome();
        var gp = StaticDataLoader.GetGp();
        // The GP table row is the one for level 10.
        Assert.Equal(10, gp.user_level);
        int before = user.gp;
        // A tap alone adds tap_gp.
        egg.SendMessage("OnClick");
        Assert.Equal(before + gp.tap_gp, user.gp);
        Assert.True(eggTable.IsTapping());

        // Every line is said and none is a unique one; the timer runs while the finger stays on the egg.
        foreach (var rate in StaticDataLoader.s_VoiceRate.records)
            rate.rate = rate.id == (int)Constants.eVoiceRateType.SERIF_RATE ? 100 : 0;
        // Holding the button keeps the tap timer running over the next 300 ticks.
        Input.mouseHeld[0] = true;
        for (int i = 0; i < 30 * 10; i++) Engine.Tick();
        before = user.gp;
        egg.SendMessage("OnClick");
        // After the timer, a tap pays tap_gp plus voice_gp, because SERIF_RATE was set to 100.
        Assert.Equal(before + gp.tap_gp + gp.voice_gp, user.gp);
        // The timer restarted: the next tap gives only the tap GP.
        before = user.gp;
        egg.SendMessage("OnClick");
        Assert.Equal(before + gp.tap_gp, user.gp);
    }

    [Fact]
    public void TheSmokeBubbleCountsBarsFromTheLastTapAndItsDropsPayTheSoySauceGpOrFeverStarts()
    {
        var prefabs = Holder();
        var smoke = World.Node(prefabs, "SerifSmoke", typeof(Animator), typeof(SerifSmoke));
        foreach (string child in new[] { "SoySauceEmitter", "Smoke/SoySauce" }) World.Node(smoke, "Anim/TransformObject/Main/" + child);
        World.Node(smoke, "Anim/TransformObject/Main/LabelNum", typeof(UILabel));
        World.Node(smoke, "SoySauceTargetPos");
        World.Node(smoke, "Button", typeof(UIButton));
        // The smoke bubble and drop templates are registered before the boot, since the table egg
        // spawns them.
        Resources.Register("Scenes/Home/SerifSmoke", smoke);
        Resources.Register("Scenes/Home/SmokeSoySauce", World.Node(prefabs, "SmokeSoySauce", typeof(Animator), typeof(SmokeSoySauce)));
        var bars = StaticDataLoader.GetSmokeVoiceTimeDatas();
        // The last tap is set bars[1].time plus 10 seconds in the past, so the bubble shows bar
        // 1's count.
        user.LastEggTapTime = UserServer.GetNowDataTime().AddSeconds(-bars[1].time - 10);
        BootHome();
        Engine.Tick();
        var bubble = eggTable.GetComponentInChildren<SerifSmoke>();
        Assert.Equal(bars[1].num.ToString(), bubble.transform.Find("Anim/TransformObject/Main/LabelNum").GetComponent<UILabel>().text);

        // A roll above constant 3 per bar: one drop per bar, each paying the soy sauce GP on arrival.
        int chance = StaticDataLoader.GetConstantById(3) * bars[1].num;
        // Seeds Unity's random so the next roll lands above the chance.
        UnityEngine.Random.InitState(Seed(roll => roll > chance));
        int before = user.gp, soy = StaticDataLoader.GetGp().soy_souce_gp;
        bubble.OnClickSerifSmoke();
        Assert.Equal(0, user.SmokeEggTapCount);
        // Sixty ticks let every drop arrive and pay out.
        for (int i = 0; i < 60; i++) Engine.Tick();
        Assert.Equal(before + soy * bars[1].num, user.gp);
        // Unity's overloaded == counts a destroyed bubble as null, which Assert.Null would not.
        Assert.True(bubble == null);
        Assert.Equal(0, user.GetTimeAdventSmokeCount());

        // A roll within the chance starts fever and pays all bars at once.
        user.LastEggTapTime = UserServer.GetNowDataTime().AddSeconds(-bars[1].time - 10);
        // One tick spawns a new bubble for the new last-tap time.
        Engine.Tick();
        bubble = eggTable.GetComponentInChildren<SerifSmoke>();
        UnityEngine.Random.InitState(Seed(roll => roll <= chance));
        before = user.gp;
        bubble.OnClickSerifSmoke();
        Assert.True(user.isFeverFlag);
        // The fever scene is named "Ferver", spelled as the code uses it.
        Assert.Equal("Ferver", w.Global.currentSceneName);
        Assert.Equal(before + soy * bars[1].num, user.gp);

        // The fever scene holds the table egg in fever mode until FEVER_SECOND has passed, then the home is back.
        var fever = World.Node(Holder(), "Ferver", typeof(SceneRoot), typeof(SceneFerver));
        // Copies the table egg from the registered home template into the fever scene.
        var feverEgg = UnityEngine.Object.Instantiate(Find(Resources.Load<GameObject>("Scenes/Home"), Room + "/TransformObject/RootTable/Gudetama"));
        feverEgg.transform.SetParent(fever.transform, false);
        Resources.Register("Scenes/Ferver", fever);
        // OnCloseEnd loads the fever scene that was just registered.
        w.Global.blinderPanel.OnCloseEnd();
        var scene = SceneManager.Search().sceneRootObject.GetComponent<SceneFerver>();
        TestWorld.TickUntil(() => scene.IsLoaded, 50);
        Assert.NotEqual(System.DateTime.MinValue, user.FeverTime);
        Engine.Tick();
        Assert.True(user.isFeverFlag);
        // Moves FeverTime back by FEVER_SECOND plus one second, so the next tick ends fever.
        user.FeverTime = UserServer.GetNowDataTime().AddSeconds(-StaticDataLoader.GetConstantById((int)Constants.eConstants.FEVER_SECOND) - 1);
        Engine.Tick();
        Assert.False(user.isFeverFlag);
        Assert.Equal("Home", w.Global.currentSceneName);
    }

    /// <summary>A seed whose first Random.Range(0, 100) meets the condition (the engine's random is System.Random).</summary>
    static int Seed(Func<int, bool> roll) { return Enumerable.Range(1, 1000).First(seed => roll(new System.Random(seed).Next(0, 100))); }

    [Fact]
    public void APoppedSoySauceTappedPaysItsGpAfterTheGetAnimation()
    {
        BootHome();
        // Pops the soy sauce. One tick later its collider can take the click.
        eggTable.SoySoucePororing();
        Assert.True(eggTable.IsSoySoucePororing());
        Engine.Tick();
        int before = user.gp;
        eggTable.transform.Find("SoySauce/Collider").SendMessage("OnClick");
        // Two ticks let the get animation finish before the GP is checked.
        Engine.Tick();
        Engine.Tick();
        Assert.Equal(before + StaticDataLoader.GetGp().soy_souce_gp, user.gp);
        Assert.False(eggTable.IsSoySoucePororing());
    }

    [Fact]
    public void TheLoginEggShowsForALoginPresentAndATapReceivesItOnTheServer()
    {
        var prefabs = Holder();
        var popup = World.Node(prefabs, "PopupPresent", typeof(UIPanel), typeof(Animator), typeof(PopupPresent));
        foreach (string label in new[] { "LabelName", "Explain/Label" }) World.Node(popup, "TransformObject/" + label, typeof(UILabel));
        Resources.Register("Panels/PopupPresent", popup);
        // Login present 7 is expected to add 3 to the user's present jewels when claimed.
        TestWorld.Server.GivePresent(user.guid, 7, 2, 0, 3, "Login bonus", login: true);
        PresentServer.PresentDataRequest(user.guid, null);
        // Presents are fetched before the boot so the home finds login present 7 waiting.
        TestWorld.TickUntil(() => PresentServer.IsSuccess() && PresentServer.GetLoginPresentIds().Contains(7));
        // The jewel count before the claim, to compare against after it.
        int jewel = UserServer.GetUserData().mPresentJewel;
        BootHome();
        var loginEgg = Find(home, "MainUI/LoginBonus/Sprite");
        Assert.True(loginEgg.activeSelf);
        home.GetComponentInChildren<HomeLoginBonus>().OnClickLoginBonus();
        // The tap hides the egg at once, before the server answers.
        Assert.False(loginEgg.activeSelf);
        TestWorld.TickUntil(() => home.GetComponentInChildren<PopupPresent>() != null);
        Assert.Equal("Login bonus", home.GetComponentInChildren<PopupPresent>().transform.Find("TransformObject/Explain/Label").GetComponent<UILabel>().text);
        Assert.Equal(jewel + 3, UserServer.GetUserData().mPresentJewel);
    }

    [Fact]
    public void AFailedLoginBonusClaimOffersARetryAndShowsTheEggAgain()
    {
        var failed = World.Node(Holder(), "PopupFailedConnectGameNotice", typeof(UIPanel), typeof(Animator), typeof(PopupFailedConnectGameNotice));
        foreach (string part in new[] { "LabelTitle", "Explain/Label" }) World.Node(failed, "TransformObject/" + part, typeof(UILabel));
        World.Node(failed, "TransformObject/Button");
        Resources.Register("Panels/PopupFailedConnectGameNotice", failed);
        TestWorld.Server.GivePresent(user.guid, 7, 2, 0, 3, "Login bonus", login: true);
        PresentServer.PresentDataRequest(user.guid, null);
        TestWorld.TickUntil(() => PresentServer.IsSuccess() && PresentServer.GetLoginPresentIds().Contains(7));
        BootHome();
        TestWorld.Server.EditUser(user.guid, u => u.Remove("presents")); // gone on the server: the claim fails
        var loginEgg = Find(home, "MainUI/LoginBonus/Sprite");
        for (int tap = 1; tap <= 2; tap++) // the egg shown again takes the next tap
        {
            home.GetComponentInChildren<HomeLoginBonus>().OnClickLoginBonus();
            Assert.False(loginEgg.activeSelf);
            // The egg shows again after each failed claim, and the failure notice is open.
            TestWorld.TickUntil(() => loginEgg.activeSelf);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PopupFailedConnectGameNotice>());
        }
    }

    [Fact]
    public void TheHomeOpensAPureAdWhenTheServerSettingsAskForOne()
    {
        string[] files = { TestWorld.Server.DataPath("settings.json"), TestWorld.Server.DataPath("pure_ads.json") };
        // A high ad count limit and weight 100, with one ad whose id is 9.
        File.WriteAllText(files[0], "{\"mPureAdCountMax\": 1000, \"mPureAdWeight\": 100}");
        File.WriteAllText(files[1], "[{\"mId\":9,\"mTitle\":\"Ad\",\"mUrl\":\"u\"}]");
        // The finally deletes both files so other tests read no ad settings.
        try
        {
            // Boots again so the new server settings are read.
            w.Boot();
            var popup = World.Node(Holder(), "PopupPureAdvertisement", typeof(UIPanel), typeof(Animator), typeof(PopupPureAdvertisement));
            World.Node(popup, "TransformObject/Sprite", typeof(UISprite));
            Resources.Register("Panels/PopupPureAdvertisement", popup);
            BootHome();
            TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupPureAdvertisement>().Length == 1);
            Assert.Equal(9, AdServer.GetPureAdData().mId);
        }
        finally { foreach (string file in files) File.Delete(file); }
    }

    [Fact]
    public void TheNewsBadgeShowsWhileANewsIdIsUnreadOrAPresentWaits()
    {
        string file = TestWorld.Server.DataPath("information.json");
        File.WriteAllText(file, "[{\"mId\":41,\"mTitle\":\"News\",\"mText\":\"Text\"}]");
        try
        {
            // The news is fetched before the file is deleted. The fetched data stays in
            // InformationServer for the boot.
            InformationServer.Request(user.guid, null);
            TestWorld.TickUntil(() => InformationServer.IsSuccess() && InformationServer.GetInformationData().Length == 1);
        }
        finally { File.Delete(file); }
        BootHome();
        var badge = Find(home, "MainUI/News/Information/IconNew");
        var news = home.GetComponentInChildren<HomeInformation>();
        Assert.True(badge.activeSelf);
        // Marking id 41 as read and returning from the news hides the badge.
        user.checkInfoList.Add(41);
        news.ReturnFromInformation();
        Assert.False(badge.activeSelf);
        // A waiting present brings the badge back even with all news read.
        TestWorld.Server.GivePresent(user.guid, 8, 2, 0, 1, "Gift");
        PresentServer.PresentDataRequest(user.guid, null);
        TestWorld.TickUntil(() => PresentServer.IsSuccess() && PresentServer.GetPresentList().Count == 1);
        news.ReturnFromInformation();
        Assert.True(badge.activeSelf);
    }

    [Fact]
    public void TheArrowsSlideBetweenTableAndKitchenAndAShortSwipeSpringsBack()
    {
        BootHome();
        var kitchen = Find(home, Room + "/TransformObject/RootObjectKitchen/TransformObjectKitchen").transform;
        Find(home, "MainUI/Arrows/ScrollButtonLeft").GetComponent<ScrollButton>().OnClickArrowLeft();
        // The input stealer blocks input while the slide runs.
        Assert.True(w.Global.blinderPanel.inputStealer.activeSelf);
        // Ticks until the mover is idle, at most 40 frames, then one more so the new state
        // settles.
        for (int i = 0; i < 40 && mover.state != HomeMoveController.eState.IDLE; i++) Engine.Tick();
        Engine.Tick();
        Assert.Equal(eHOME_STATE.IDLE_LEFT, manager.GetCurrentState());
        Assert.Equal(ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS, kitchen.localPosition);
        Assert.Equal(ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS, table.transform.localPosition);
        Assert.False(w.Global.blinderPanel.inputStealer.activeSelf);
        Assert.True(Find(home, "MainUI/Arrows/ScrollButtonRight").activeSelf);
        Assert.False(Find(home, "MainUI/Arrows/ButtonScreenShot").activeSelf);

        // With the entry announce closed, a drag of 50 home units springs back; one of 150 commits the slide to the table.
        SceneManager.Search().sceneRoot.ClosePopupAll();
        foreach (var (drag, expected) in new[] { (50f, eHOME_STATE.IDLE_LEFT), (150f, eHOME_STATE.IDLE_RIGHT) })
        {
            // A negative drag moves toward the table.
            Swipe(-drag);
            // && binds tighter than ||, so this keeps ticking while the mover is busy, or while
            // the state is still IDLE_LEFT and the kitchen is away from its left idle position.
            // The loop stops after 40 ticks.
            for (int i = 0; i < 40 && (mover.state != HomeMoveController.eState.IDLE || kitchen.localPosition != ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS && manager.GetCurrentState() == eHOME_STATE.IDLE_LEFT); i++) Engine.Tick();
            Engine.Tick();
            Assert.Equal(expected, manager.GetCurrentState());
        }
        Assert.Equal(ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS, kitchen.localPosition);
    }

    /// <summary>Presses, drags by dx home units over a few frames and releases, as the touch would.</summary>
    void Swipe(float dx)
    {
        var camera = Camera.main;
        // Pixels per home unit: Screen.height / (2 × orthographicSize) pixels per world unit,
        // times the idle state's x scale. For example, height 640 and size 1 give 320, and a scale
        // of 0.0025 gives 0.8, so a drag of 150 home units is 120 pixels.
        float perUnit = Screen.height / (camera.orthographicSize * 2) * idle.transform.lossyScale.x;
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // Down and held on the first frame, at the screen centre.
        Input.mouseDown[0] = Input.mouseHeld[0] = true;
        Engine.Tick();
        for (int i = 1; i <= 4; i++)
        {
            // Each frame moves a quarter of the drag, so the fourth frame reaches the full dx.
            Input.mousePosition = new Vector3(Screen.width / 2f + dx * perUnit * i / 4, Screen.height / 2f, 0);
            Input.mouseHeld[0] = true;
            Engine.Tick();
        }
        Input.mouseHeld[0] = false;
        // Releases on a frame of its own after the drag.
        Input.mouseUp[0] = true;
        Engine.Tick();
    }

    [Fact]
    public void ZoomingIntoACookwareAndBackEndsOnTheKitchen()
    {
        BootHome();
        var ui = Find(home, "MainUI");
        var cookingUI = Find(home, "CookingUI").GetComponent<UIPanel>();
        // Zooming into the cutting board shows only its Decor model.
        mover.ZoomUp(eHOME_STATE.COOKING_MANAITA);
        Assert.True(Find(home, "Decor/Manaita").activeSelf);
        Assert.False(Find(home, "Decor/Nabe").activeSelf);
        for (int i = 0; i < 40 && mover.state != HomeMoveController.eState.IDLE; i++) Engine.Tick();
        Assert.False(ui.activeSelf);
        // Compared to 2 decimal places, as the fade need not land exactly on 1.
        Assert.Equal(1f, cookingUI.alpha, 2);
        Assert.Equal(ConstantsZoomTransforms.ManaitaZoomScale.x, ui.transform.localScale.x, 1);

        // The main UI is shown again as soon as the zoom out starts.
        mover.ZoomOut(eHOME_STATE.COOKING_MANAITA);
        Assert.True(ui.activeSelf);
        for (int i = 0; i < 40 && mover.state != HomeMoveController.eState.IDLE; i++) Engine.Tick();
        Engine.Tick();
        Assert.Equal(ConstantsZoomTransforms.MainScale, ui.transform.localScale);
        Assert.False(cookingUI.enabled);
        // Zooming out ends on the kitchen side, IDLE_LEFT, with the input stealer off.
        Assert.Equal(eHOME_STATE.IDLE_LEFT, manager.GetCurrentState());
        Assert.False(w.Global.blinderPanel.inputStealer.activeSelf);
    }

    [Fact]
    public void TheDoorWindowShowsTheWindowOfTheTimeOfDay()
    {
        BootHome();
        var window = Find(home, "MainUI/DoorWindow");
        var zone = GDUtillity.GetTimeZone();
        string expected = zone == GDUtillity.eTimeZone.MORNING ? "WindowMorning" : zone == GDUtillity.eTimeZone.DAYTIME ? "WindowDaytime" : "WindowNight";
        // Exactly one window is active, the one for the current time zone.
        Assert.Equal(new[] { expected }, window.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray());
    }
}
