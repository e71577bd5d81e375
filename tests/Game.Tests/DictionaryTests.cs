/*
 * Exercises the collection dictionary and the achievement scene on a booted TestWorld. Each test
 * builds in code the scene prefabs, cells, rows and popups the scene code instantiates, and
 * registers them under the paths it loads. It then enters the scene as the scene manager does and
 * drives buttons by OnClick or public handlers. Boot must run first, because it creates the
 * inactive prefab parent that every Prefab call needs. Tests read results from labels, active
 * flags and sprite names, from the global user objects, and from the test server's stored user and
 * data files. Server calls are asynchronous, so tests tick until a condition holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The collection dictionary and the achievement scene: the scenes and popups built in code as their
/// code finds them, entered through the scene manager, on a booted test world.
/// </summary>
public class DictionaryTests
{
    /// <summary>
    /// Inactive parent for the prefabs built here. Boot sets it.
    /// </summary>
    GameObject prefabs;

    /// <summary>
    /// Passes this class's prefab parent to TestWorld.Prefab, which builds the node and registers
    /// it under the path.
    /// </summary>
    GameObject Prefab(string path, params Type[] types) { return TestWorld.Prefab(prefabs, path, types); }

    /// <summary>
    /// Makes a popup prefab under Panels/ with a UIPanel, an Animator and the popup type, plus a
    /// UILabel under TransformObject for each label path given. Callers add other nodes to the
    /// returned object.
    /// </summary>
    GameObject Popup(string name, Type type, params string[] labels)
    {
        var go = Prefab("Panels/" + name, typeof(UIPanel), typeof(Animator), type);
        foreach (string l in labels) World.Node(go, "TransformObject/" + l, typeof(UILabel));
        return go;
    }

    /// <summary>
    /// Creates the inactive prefab parent and registers a Camera prefab at Camera/Camera(20)Pop
    /// before any scene is entered.
    /// </summary>
    GlobalObject Boot(TestWorld w)
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Prefab("Camera/Camera(20)Pop", typeof(Camera));
        return w.Global;
    }

    /// <summary>Changes to the scene as the scene manager does: the blinder closes, then the prefab loads.</summary>
    static T Enter<T>(string scene) where T : Component
    {
        SceneManager.Search().ChangeSceneWithAnimation(scene);
        // Ending the blinder close by hand is the step after which the scene prefab is loaded into
        // sceneRoot.
        SceneManager.Search().blinderPanel.OnCloseEnd();
        T root = SceneManager.Search().sceneRoot.GetComponent<T>();
        // T is only known as Component, so IsLoaded is read by reflection. The wait is given a
        // limit of 50 ticks.
        TestWorld.TickUntil(() => (bool)typeof(T).GetProperty("IsLoaded").GetValue(root), 50);
        return root;
    }

    /// <summary>
    /// Takes the last object of type T found, which the tests treat as the popup just opened.
    /// </summary>
    static T Opened<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Last(); }

    static void Click(Component c) { c.SendMessage("OnClick"); }

    // ---------------------------------------------------------------- dictionary

    DictionaryManager EnterDictionary()
    {
        // This is the egg cell prefab the grids instantiate. Its name, number and voice-bubble
        // labels are found by the paths below.
        var cell = Prefab("Scenes/Dictionary/ButtonDictionaryEgg", typeof(UISprite), typeof(ButtonDictionaryEgg));
        foreach (string l in new[] { "LabelName", "LabelNumber", "Serif/Label" }) World.Node(cell, l, typeof(UILabel));
        World.Node(cell, "Chara", typeof(UISprite));
        World.Node(cell, "Serif", typeof(UISprite));
        // The Lock node starts inactive, so an active lock in the asserts was switched on by the
        // cell code.
        World.Node(cell, "Lock").SetActive(false);
        // The cell's private targetPopup points at the egg popup, so clicking a discovered cell
        // opens it.
        World.SetField(cell.GetComponent<ButtonDictionaryEgg>(), "targetPopup", EggPopup().GetComponent<PopupDictionary>());
        // The recipe and category group prefabs share a grid and a completion sprite, and differ
        // only in the name of their title label.
        foreach (var (set, title) in new[] { ("RecipGridSet", "RecipeTitle"), ("CategoryGridSet", "LabelTitle") })
        {
            var g = Prefab("Scenes/Dictionary/" + set);
            World.Node(g, "Grid", typeof(UIGrid));
            World.Node(g, title, typeof(UILabel));
            World.Node(g, "RecipeComp", typeof(UISprite));
        }

        var scene = Prefab("Scenes/Dictionary", typeof(SceneRoot), typeof(SceneDictionary));
        var back = World.Node(scene, "Camera(00)Main/2DOpacity/Panel(00)back");
        World.Node(back, "Banner/Label", typeof(UILabel));
        var manager = World.Node(back, "DictionaryManager");
        foreach (string l in new[] { "LabelTitle", "LabelDiscoverCount" }) World.Node(manager, "Tab/DiscoverCount/" + l, typeof(UILabel));
        World.Node(manager, "Tab/TabAll/DictionaryEggs/Grid", typeof(UIGrid));
        World.Node(manager, "Tab/TabAll/DictionaryEggs", typeof(UIScrollView), typeof(DictionaryEggs));
        World.Node(manager, "Tab/TabRecipe/DictionaryEggRecipes", typeof(UIScrollView), typeof(DictionaryEggRecipes));
        World.Node(manager, "Tab/TabCategory/DictionaryEggCategories", typeof(UIScrollView), typeof(DictionaryEggCategories));
        // The manager is added after every tab, grid and label node exists, so its setup can find
        // them.
        manager.AddComponent<DictionaryManager>();
        return Enter<SceneDictionary>("Dictionary").GetComponentInChildren<DictionaryManager>();
    }

    /// <summary>The egg's detail popup, with the table egg of the content pack, its voice bubble and its voices.</summary>
    GameObject EggPopup()
    {
        // Every label path is created under TransformObject by Popup.
        var popup = Popup("PopupDictionary", typeof(PopupDictionary), "MakeCount/Label", "GP/Label", "Category", "Explain/LabelExplain", "Name/LabelName",
            "Name/LabelNumber", "GP/LabelGP", "MakeCount/LabelMakeCount");
        foreach (string b in new[] { "ButtonSerif1", "ButtonSerif2", "Menu/ButtonTableSet" }) World.Node(popup, "TransformObject/" + b, typeof(UIButton));
        // One rarity node is made for each level from 1 to the rarity maximum.
        for (int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i++) World.Node(popup, "TransformObject/Rarity/Rarity" + i);
        World.Node(popup, "TransformObject/Lock");
        var table = World.Node(popup, "TransformObject/Gudetama", typeof(GameEggTable));
        World.Node(table, "SerifSpawn");
        // The table's private plate and voice-bubble prefab fields are set directly, because no
        // inspector assigns them here.
        World.SetField(table.GetComponent<GameEggTable>(), "plate", World.Node(table, "Plate"));
        World.SetField(table.GetComponent<GameEggTable>(), "serifEffectPrefab", World.Node(prefabs, "Serif", typeof(UISprite), typeof(Animator), typeof(EggSerif)));
        var adult = World.Node(prefabs, "GudeAdult", typeof(Animation), typeof(GudeAdultAnimControl));
        World.Node(adult, "Pivot/Sprite1", typeof(UISprite), typeof(BoxCollider), typeof(GudetamaSprite));
        // The adult prefab is registered at the path it is loaded from, with its sprite under
        // Pivot.
        Resources.Register("gudetamaadults/GudeAdult", adult);
        var emitters = World.Node(prefabs, "Emitters");
        // The same emitter object is registered under all four size names.
        foreach (string size in new[] { "S", "M", "L", "LL" }) Resources.Register("Scenes/Home/" + size + "Emitters", emitters);
        // Registers one AudioClip per voice record, named by its voice id. That id string is what
        // the isNowPlayingVoices asserts ask about.
        foreach (var voice in StaticDataLoader.s_AbVoices.records)
            Resources.Register("Sound/Voice/" + voice.ab_file + "/" + voice.voice_id, new AudioClip { name = voice.voice_id.ToString() });
        return popup;
    }

    static ButtonDictionaryEgg Cell(Component tab, int eggId)
    {
        // A cell's name is its dictionary id padded to four digits followed by
        // ButtonDictionaryEgg, so id 2 gives 0002ButtonDictionaryEgg. Single fails if there is no
        // match or more than one.
        return tab.GetComponentsInChildren<ButtonDictionaryEgg>().Single(b => b.name == StaticDataLoader.GetEggDataById(eggId).dictionary_id.ToString("D4") + "ButtonDictionaryEgg");
    }

    static string Text(Component under, string path) { return under.transform.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void TheBookShowsEveryEggOnItsTabsDiscoveredOrNot()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        // Five eggs are discovered and recipe 101 is unlocked on the first cookware, which sets
        // the counts, names and locks checked below.
        foreach (int egg in new[] { 2, 8, 18, 27, 36 }) g.userDictionary.Add(egg);
        g.userItems.cookWareDatas[0].unlock_recipe_ids.Add(101);
        var manager = EnterDictionary();

        var all = manager.GetComponentInChildren<DictionaryEggs>();
        var eggs = StaticDataLoader.GetEggDatas();
        Assert.Equal(eggs.Length, all.GetComponentsInChildren<ButtonDictionaryEgg>().Length);
        // The discover count reads discovered, a spaced slash, then the total egg count.
        Assert.Equal(g.userDictionary.dicAdults.Count + " / " + eggs.Length, Text(manager, "Tab/DiscoverCount/LabelDiscoverCount"));
        Assert.Equal(StaticDataLoader.GetEggNameById(2), Text(Cell(all, 2), "LabelName"));
        Assert.Equal("No.0002", Text(Cell(all, 2), "LabelNumber"));
        Assert.False(Cell(all, 2).transform.Find("Lock").gameObject.activeSelf);
        // Undiscovered: the name hidden, and a lock unless its recipe is unlocked.
        Assert.Equal("？？？", Text(Cell(all, 3), "LabelName"));
        // Which undiscovered cells show a lock depends on the static data and on the recipe
        // unlocked above.
        Assert.False(Cell(all, 3).transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Cell(all, 10).transform.Find("Lock").gameObject.activeSelf);

        manager.ChangeToRecipe();
        var recipes = manager.GetComponentInChildren<DictionaryEggRecipes>();
        // The recipe tab holds one set per recipe. Its first set is titled with the cookware name
        // followed by the recipe name.
        var sets = recipes.transform.Cast<Transform>().ToArray();
        Assert.Equal(StaticDataLoader.GetRecipeDatas().Length, sets.Length);
        Assert.Equal(StaticDataLoader.GetCookwareNameById(1) + StaticDataLoader.GetRecipeNameByRecipeId(101), sets[0].Find("RecipeTitle").GetComponent<UILabel>().text);
        Assert.Equal(StaticDataLoader.GetEggDatasByRecipeId(101, -1, false, false).Length, sets[0].Find("Grid").childCount);
        Assert.False(sets[0].Find("RecipeComp").gameObject.activeSelf);
        // Changing tabs activates the recipe tab and deactivates the all-eggs tab.
        Assert.True(manager.transform.Find("Tab/TabRecipe").gameObject.activeSelf);
        Assert.False(manager.transform.Find("Tab/TabAll").gameObject.activeSelf);

        // The category of secret eggs is all discovered, none has said its lines: the silver star.
        manager.ChangeToCategory();
        var categories = manager.GetComponentInChildren<DictionaryEggCategories>().transform.Cast<Transform>().ToArray();
        // There is one category set per category name record, in record order.
        Assert.Equal(StaticDataLoader.s_AchievementCategoryName.records.Select(r => r.text), categories.Select(c => c.Find("LabelTitle").GetComponent<UILabel>().text));
        Assert.False(categories[0].Find("RecipeComp").gameObject.activeSelf);
        Assert.True(categories[4].Find("RecipeComp").gameObject.activeSelf);
        Assert.Equal("DictionarySilver", categories[4].Find("RecipeComp").GetComponent<UISprite>().spriteName);

        // Opened again: back on the all-eggs tab, its cells laid out from the first place on.
        manager.Init();
        Engine.Tick();
        Assert.True(manager.transform.Find("Tab/TabAll").gameObject.activeSelf);
        Assert.False(manager.transform.Find("Tab/TabCategory").gameObject.activeSelf);
        var cells = all.transform.Find("Grid").Cast<Transform>().ToArray();
        Assert.Equal(eggs.Length, cells.Length);
        // A minimum x of 0 shows that the grid was laid out again from its origin after Init.
        Assert.Equal(0f, cells.Min(c => c.localPosition.x));
    }

    [Fact]
    public void AnEggsPopupShowsItsMakeCountAndReplaysAHeardVoice()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        var egg = StaticDataLoader.GetEggDataById(2);
        // Egg 2 is discovered with 4 meals and its unique voice marked as heard, which sets the
        // count label and the voice buttons in the popup.
        g.userDictionary.Add(2);
        g.userDictionary.AddEatCount(egg, 4);
        g.userDictionary.SetIsSayIdentitySerif(2, egg.unique_voice);
        var manager = EnterDictionary();

        // Egg 3 is undiscovered, so clicking its cell opens nothing and the manager stays in
        // STANDBY.
        Click(Cell(manager, 3));
        Assert.Equal(DictionaryManager.eState.STANDBY, manager.State);
        Click(Cell(manager, 2));
        Assert.Equal(DictionaryManager.eState.OPEN_POPUP, manager.State);
        var popup = Opened<PopupDictionary>();
        // The count label is the stored eatCount followed by the localized TimesCount term.
        Assert.Equal(g.userDictionary.dicAdults[2].eatCount + I2.Loc.LocalizationManager.GetTermTranslation("TimesCount"), Text(popup, "TransformObject/MakeCount/LabelMakeCount"));
        Assert.Equal(StaticDataLoader.GetEggNameById(2), Text(popup, "TransformObject/Name/LabelName"));
        // Only the heard unique voice enables its button, and the rare voice button stays
        // disabled.
        Assert.True(popup.transform.Find("TransformObject/ButtonSerif1").GetComponent<UIButton>().isEnabled);
        Assert.False(popup.transform.Find("TransformObject/ButtonSerif2").GetComponent<UIButton>().isEnabled);

        // Tapping the rare button plays nothing, while the heard unique voice starts playing.
        popup.TapSerif_RareUnique();
        Assert.False(g.soundManager.isNowPlayingVoices(egg.unique_rare_voice.ToString()));
        popup.TapSerif_Unique();
        Assert.True(g.soundManager.isNowPlayingVoices(egg.unique_voice.ToString()));

        // Closing stops the voice and lets the cells open a popup again.
        UnityEngine.Object.DestroyImmediate(popup.gameObject);
        Assert.False(g.soundManager.isNowPlayingVoices(egg.unique_voice.ToString()));
        Assert.Equal(DictionaryManager.eState.STANDBY, manager.State);
    }

    [Fact]
    public void TheCookwareListCountsDiscoveredEggsAndOpensTheCookwaresEggs()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        // Egg 10 is discovered, so the pan's count is 1, egg 10 is named in the popup and egg 11
        // is locked.
        g.userDictionary.Add(10);
        var popup = Popup("PopupDictionaryCookWare", typeof(PopupDictionaryCookWare));
        World.Node(popup, "TransformObject/Grid", typeof(UIGrid));
        var button = Prefab("Scenes/Dictionary/ButtonDictionaryCookWare", typeof(ButtonDictionaryCookWare));
        World.Node(button, "Icon", typeof(UISprite));
        World.Node(button, "LabelDiscoverCount", typeof(UILabel));
        // The button's private popup field is a PopupPanelController added to the popup prefab.
        World.SetField(button.GetComponent<ButtonDictionaryCookWare>(), "dictionaryCookWarePopup", popup.AddComponent<PopupPanelController>());
        // Four CookWareData assets are registered under the current language code, and the list
        // makes one button per asset.
        for (int id = 1; id <= 4; id++)
        {
            var data = ScriptableObject.CreateInstance<CookWareData>();
            data.id = id;
            Resources.Register(I2.Loc.LocalizationManager.CurrentLanguageCode + "/CookWare/CookWare" + id, data);
        }
        var manager = EnterDictionary();

        // The list is added inside the entered scene after its Grid node exists. The tick lets it
        // build its buttons.
        var list = World.Node(manager.gameObject, "Tab/TabCookWare/DictionaryCookWares");
        World.Node(list, "Grid", typeof(UIGrid));
        list.AddComponent<DictionaryCookWares>();
        Engine.Tick();
        var buttons = list.GetComponentsInChildren<ButtonDictionaryCookWare>();
        Assert.Equal(4, buttons.Length);
        var pan = buttons.Single(b => b.name == "CookWare2");
        // Button and icon names carry the cookware id: CookWare2 uses CookWareIcon002, padded to
        // three digits.
        Assert.Equal("CookWareIcon002", pan.transform.Find("Icon").GetComponent<UISprite>().spriteName);
        int total = GDUtillity.GetCanCookEggByCookWare(2).Count;
        // This label has no spaces around the slash, unlike the book's discover count.
        Assert.Equal("1/" + total, Text(pan, "LabelDiscoverCount"));

        Click(pan);
        var cells = Opened<PopupDictionaryCookWare>().GetComponentsInChildren<ButtonDictionaryEgg>();
        // The popup holds one cell for each egg that GDUtillity lists for the pan.
        Assert.Equal(total, cells.Length);
        Assert.Equal(StaticDataLoader.GetEggNameById(10), Text(Cell(Opened<PopupDictionaryCookWare>(), 10), "LabelName"));
        Assert.True(Cell(Opened<PopupDictionaryCookWare>(), 11).transform.Find("Lock").gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- achievements

    AchievementManager EnterAchievements()
    {
        var row = Prefab("Scenes/Achievement/AchievementItem");
        foreach (string l in new[] { "LabelExplain", "LabelCount" }) World.Node(row, l, typeof(UILabel));
        foreach (string n in new[] { "Clear", "ButtonReceive" }) World.Node(row, n);
        var scene = Prefab("Scenes/Achievement", typeof(SceneRoot), typeof(SceneAchievement));
        // The Grid node is created before the manager so the manager's rows have a parent to go
        // into.
        World.Node(scene, "Camera(00)Main/2DOpacity/Panel(00)back/AchievementManager/Grid", typeof(UIGrid));
        World.Node(scene, "Camera(00)Main/2DOpacity/Panel(00)back/AchievementManager", typeof(AchievementManager));
        // The scene change is started by SceneAchievement.Boot rather than
        // ChangeSceneWithAnimation. The blinder close and load wait then follow the same pattern
        // as Enter.
        SceneAchievement.Boot();
        SceneManager.Search().blinderPanel.OnCloseEnd();
        var root = SceneManager.Search().sceneRoot.GetComponent<SceneAchievement>();
        TestWorld.TickUntil(() => root.IsLoaded, 50);
        return root.GetComponentInChildren<AchievementManager>();
    }

    /// <summary>
    /// Rows are named Achievement plus the id padded to four digits. Find returns null when a row
    /// was not created, which is how hidden achievements are checked.
    /// </summary>
    static Transform Row(AchievementManager m, int id) { return m.transform.Find("Grid/Achievement" + id.ToString("D4")); }

    /// <summary>The announcement popups and the failed-connection notice they may open.</summary>
    void AnnouncePopups()
    {
        // These are the popups announcements open, and the failed-connection notice with its
        // Button node.
        Popup("PopupAnnounceAchievement", typeof(PopupAnnounceAchievement), "LabelTitle", "LabelSubTitle", "Explain/LabelExplain");
        Popup("PopupAnnounceSilverEggExchange", typeof(PopupAnnounceSilverEggExchange), "LabelTitle", "LabelSubTitle", "Explain/LabelExplain");
        World.Node(Popup("PopupFailedConnectGameNotice", typeof(PopupFailedConnectGameNotice), "LabelTitle", "Explain/Label"), "TransformObject/Button");
    }

    [Fact]
    public void TheAchievementListShowsProgressAndHidesAchievementsBehindAnUnclearedOne()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        // Three adds, even with egg 2 repeated, give achievement 1 a progress of 3, shown as 3
        // over its target.
        foreach (int egg in new[] { 2, 2, 3 }) g.userAchievement.Add(Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT, egg);
        var manager = EnterAchievements();

        Assert.Equal("Achievement", g.currentSceneName);
        var first = StaticDataLoader.GetAchievementDataById(1);
        Assert.Equal(StaticDataLoader.GetAchievementExplainById(first.explain_id), Row(manager, 1).Find("LabelExplain").GetComponent<UILabel>().text);
        // Achievement 1 is cleared: its count label, Clear node and receive button all reflect it.
        Assert.Equal("3/" + first.count, Row(manager, 1).Find("LabelCount").GetComponent<UILabel>().text);
        Assert.True(Row(manager, 1).Find("Clear").gameObject.activeSelf);
        // A GP reward waits for its claim; the other rows have no progress yet.
        Assert.True(Row(manager, 1).Find("ButtonReceive").gameObject.activeSelf);
        Assert.Equal("0/" + StaticDataLoader.GetAchievementDataById(2).count, Row(manager, 2).Find("LabelCount").GetComponent<UILabel>().text);
        Assert.False(Row(manager, 2).Find("Clear").gameObject.activeSelf);
        // 13 needs 1 cleared (the next test's user, without it, has no row 13).
        Assert.NotNull(Row(manager, 13));
        // With achievement 1 cleared, there is one row for every achievement data record.
        Assert.Equal(StaticDataLoader.GetAchievementDatas().Length, manager.transform.Find("Grid").childCount);
    }

    [Fact]
    public void AClearedAchievementsRewardIsClaimedOnceFromTheServer()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        AnnouncePopups();
        // The server reward file maps achievement 3's reward id to 5, for example {"id": 5}. The
        // claim below pays this amount.
        File.WriteAllText(TestWorld.Server.DataPath("achievement_rewards.json"), "{\"" + StaticDataLoader.GetAchieveRewardDataByAchieveId(3).reward_id + "\": 5}");
        // Three SERIF_COMP voice entries clear achievement 3, as CheckClear confirms.
        foreach (int voice in new[] { 1001, 1002, 1003 }) g.userAchievement.Add(Constants.eAchievementType.SERIF_COMP, voice);
        Assert.True(g.userAchievement.CheckClear(3));
        var manager = EnterAchievements();
        // Achievement 1 is not cleared for this user, so row 13 is not created.
        Assert.Null(Row(manager, 13));
        var receive = Row(manager, 3).Find("ButtonReceive").gameObject;
        Assert.True(receive.activeSelf);
        int gold = g.user.goldGP;

        receive.SendMessage("OnClick");
        // The receive button hides once the server call completes. The gold, present jewel and
        // announcement reservation are then updated.
        TestWorld.TickUntil(() => !receive.activeSelf);
        Assert.Equal(gold + 5, g.user.goldGP);
        Assert.Equal(5, UserServer.GetUserData().mPresentJewel);
        Assert.False(g.userAnnounce.IsReserveAchievementClear(3));

        // Announced again, the claim is refused: the announcement is kept and the failure shown.
        g.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, 3);
        Assert.True(g.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME));
        var popup = TestWorld.Opened<PopupAnnounceAchievement>();
        Assert.Equal(StaticDataLoader.GetAchievementExplainById(3), Text(popup, "TransformObject/Explain/LabelExplain"));
        popup.OnClickOK();
        // The failure notice appears, the reservation is kept and gold is unchanged.
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupFailedConnectGameNotice>().Length > 0);
        Assert.True(g.userAnnounce.IsReserveAchievementClear(3));
        Assert.Equal(gold + 5, g.user.goldGP);

        // A GP reward (achievement 1) goes to the present box, since GP is kept on the device.
        File.WriteAllText(TestWorld.Server.DataPath("achievement_rewards.json"), "{\"" + StaticDataLoader.GetAchieveRewardDataByAchieveId(1).reward_id + "\": 50}");
        foreach (int egg in new[] { 1, 2, 3 }) g.userAchievement.Add(Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT, egg);
        manager = EnterAchievements();
        receive = Row(manager, 1).Find("ButtonReceive").gameObject;
        receive.SendMessage("OnClick");
        TestWorld.TickUntil(() => !receive.activeSelf);
        // A present list request with a null callback, ticked until a GP present of 50 is listed.
        PresentServer.PresentDataRequest(g.user.guid, null);
        TestWorld.TickUntil(() => PresentServer.GetPresentList() != null && PresentServer.GetPresentList().Exists(p => p.mContent_type == (int)Present.eType.GP && p.mContent_num == 50));
    }

    [Fact]
    public void AnAnnouncedAchievementIsClaimedOnceAndItsPopupCloses()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        AnnouncePopups();
        File.WriteAllText(TestWorld.Server.DataPath("achievement_rewards.json"), "{\"" + StaticDataLoader.GetAchieveRewardDataByAchieveId(6).reward_id + "\": 25}");
        g.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.CLEAR_ACHIEVEMENT, 6);
        Assert.True(g.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME));
        var popup = TestWorld.Opened<PopupAnnounceAchievement>();
        // The back-button entry count is taken before, so the assert can show that the closed
        // popup removed exactly one entry.
        int backEntries = BackButtonDispatcher.Count();

        popup.OnClickOK();
        // Ticks until the popup leaves idle or a failure appears, then five more ticks let the
        // close settle before the no-failure checks.
        TestWorld.TickUntil(() => !popup.IsIdle() || UnityEngine.Object.FindObjectsOfType<PopupFailedConnectGameNotice>().Length > 0);
        for (int i = 0; i < 5; i++) Engine.Tick();
        Assert.False(popup.IsIdle());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopupFailedConnectGameNotice>());
        Assert.False(g.userAnnounce.IsReserveAchievementClear(6));
        Assert.Equal(backEntries - 1, BackButtonDispatcher.Count());
        // The stored server user holds exactly one present worth 25, so the claim was made once.
        Assert.Single(TestWorld.Server.LoadUser(g.user.guid)["presents"].AsArray(), p => (int)p["mContent_num"] == 25);
    }

    [Fact]
    public void FullEggShellsAreExchangedForAGoldEgg()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        AnnouncePopups();
        string guid = g.user.guid;
        // The server user is set one shell below the maximum, then the local user data is fetched
        // again from the server.
        TestWorld.Server.EditUser(guid, u => u["egg_spall_count"] = (int)u["egg_spall_max"] - 1);
        UserServer.ReqServerGetUser(guid, null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);

        // One shell short: nothing is asked.
        AchievementServer.ReqSilverEggExchangeServer(guid);
        // With too few shells, the request finishes at once without ticking and the server count
        // is unchanged.
        Assert.True(AchievementServer.IsFinishResServer());
        Assert.Equal(UserServer.GetUserData().mEggSpallMax - 1, (int)TestWorld.Server.LoadUser(guid)["egg_spall_count"]);

        // At the maximum, the exchange popup is opened through a reserved announcement.
        TestWorld.Server.EditUser(guid, u => u["egg_spall_count"] = (int)u["egg_spall_max"]);
        UserServer.ReqServerGetUser(guid, null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);
        g.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SILVER_EGG_EXCHANGE);
        Assert.True(g.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME));
        var popup = TestWorld.Opened<PopupAnnounceSilverEggExchange>();
        int gold = g.user.goldGP;
        popup.OnClickExchange();
        // Ticks until the shell count resets to 0. Gold rises by 1 and one present jewel is
        // recorded.
        TestWorld.TickUntil(() => UserServer.GetUserData().mEggSpallCount == 0);
        Assert.Equal(gold + 1, g.user.goldGP);
        Assert.Equal(1, UserServer.GetUserData().mPresentJewel);
    }
}
