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
    GameObject prefabs;

    GameObject Prefab(string path, params Type[] types)
    {
        var go = World.Node(prefabs, path.Substring(path.LastIndexOf('/') + 1), types);
        Resources.Register(path, go);
        return go;
    }

    GameObject Popup(string name, Type type, params string[] labels)
    {
        var go = Prefab("Panels/" + name, typeof(UIPanel), typeof(Animator), type);
        foreach (string l in labels) World.Node(go, "TransformObject/" + l, typeof(UILabel));
        return go;
    }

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
        SceneManager.Search().blinderPanel.OnCloseEnd();
        T root = SceneManager.Search().sceneRoot.GetComponent<T>();
        TestWorld.TickUntil(() => (bool)typeof(T).GetProperty("IsLoaded").GetValue(root), 50);
        return root;
    }

    static T Opened<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Last(); }

    static void Click(Component c) { c.SendMessage("OnClick"); }

    // ---------------------------------------------------------------- dictionary

    DictionaryManager EnterDictionary()
    {
        var cell = Prefab("Scenes/Dictionary/ButtonDictionaryEgg", typeof(UISprite), typeof(ButtonDictionaryEgg));
        foreach (string l in new[] { "LabelName", "LabelNumber", "Serif/Label" }) World.Node(cell, l, typeof(UILabel));
        World.Node(cell, "Chara", typeof(UISprite));
        World.Node(cell, "Serif", typeof(UISprite));
        World.Node(cell, "Lock").SetActive(false);
        World.SetField(cell.GetComponent<ButtonDictionaryEgg>(), "targetPopup", EggPopup().GetComponent<PopupDictionary>());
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
        manager.AddComponent<DictionaryManager>();
        return Enter<SceneDictionary>("Dictionary").GetComponentInChildren<DictionaryManager>();
    }

    /// <summary>The egg's detail popup, with the table egg of the content pack, its voice bubble and its voices.</summary>
    GameObject EggPopup()
    {
        var popup = Popup("PopupDictionary", typeof(PopupDictionary), "MakeCount/Label", "GP/Label", "Category", "Explain/LabelExplain", "Name/LabelName",
            "Name/LabelNumber", "GP/LabelGP", "MakeCount/LabelMakeCount");
        foreach (string b in new[] { "ButtonSerif1", "ButtonSerif2", "Menu/ButtonTableSet" }) World.Node(popup, "TransformObject/" + b, typeof(UIButton));
        for (int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i++) World.Node(popup, "TransformObject/Rarity/Rarity" + i);
        World.Node(popup, "TransformObject/Lock");
        var table = World.Node(popup, "TransformObject/Gudetama", typeof(GameEggTable));
        World.Node(table, "SerifSpawn");
        World.SetField(table.GetComponent<GameEggTable>(), "plate", World.Node(table, "Plate"));
        World.SetField(table.GetComponent<GameEggTable>(), "serifEffectPrefab", World.Node(prefabs, "Serif", typeof(UISprite), typeof(Animator), typeof(EggSerif)));
        var adult = World.Node(prefabs, "GudeAdult", typeof(Animation), typeof(GudeAdultAnimControl));
        World.Node(adult, "Pivot/Sprite1", typeof(UISprite), typeof(BoxCollider), typeof(GudetamaSprite));
        Resources.Register("gudetamaadults/GudeAdult", adult);
        var emitters = World.Node(prefabs, "Emitters");
        foreach (string size in new[] { "S", "M", "L", "LL" }) Resources.Register("Scenes/Home/" + size + "Emitters", emitters);
        foreach (var voice in StaticDataLoader.s_AbVoices.records)
            Resources.Register("Sound/Voice/" + voice.ab_file + "/" + voice.voice_id, new AudioClip { name = voice.voice_id.ToString() });
        return popup;
    }

    static ButtonDictionaryEgg Cell(Component tab, int eggId)
    {
        return tab.GetComponentsInChildren<ButtonDictionaryEgg>().Single(b => b.name == StaticDataLoader.GetEggDataById(eggId).dictionary_id.ToString("D4") + "ButtonDictionaryEgg");
    }

    static string Text(Component under, string path) { return under.transform.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void TheBookShowsEveryEggOnItsTabsDiscoveredOrNot()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        foreach (int egg in new[] { 2, 8, 18, 27, 36 }) g.userDictionary.Add(egg);
        g.userItems.cookWareDatas[0].unlock_recipe_ids.Add(101);
        var manager = EnterDictionary();

        var all = manager.GetComponentInChildren<DictionaryEggs>();
        var eggs = StaticDataLoader.GetEggDatas();
        Assert.Equal(eggs.Length, all.GetComponentsInChildren<ButtonDictionaryEgg>().Length);
        Assert.Equal(g.userDictionary.dicAdults.Count + " / " + eggs.Length, Text(manager, "Tab/DiscoverCount/LabelDiscoverCount"));
        Assert.Equal(StaticDataLoader.GetEggNameById(2), Text(Cell(all, 2), "LabelName"));
        Assert.Equal("No.0002", Text(Cell(all, 2), "LabelNumber"));
        Assert.False(Cell(all, 2).transform.Find("Lock").gameObject.activeSelf);
        // Undiscovered: the name hidden, and a lock unless its recipe is unlocked.
        Assert.Equal("？？？", Text(Cell(all, 3), "LabelName"));
        Assert.False(Cell(all, 3).transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Cell(all, 10).transform.Find("Lock").gameObject.activeSelf);

        manager.ChangeToRecipe();
        var recipes = manager.GetComponentInChildren<DictionaryEggRecipes>();
        var sets = recipes.transform.Cast<Transform>().ToArray();
        Assert.Equal(StaticDataLoader.GetRecipeDatas().Length, sets.Length);
        Assert.Equal(StaticDataLoader.GetCookwareNameById(1) + StaticDataLoader.GetRecipeNameByRecipeId(101), sets[0].Find("RecipeTitle").GetComponent<UILabel>().text);
        Assert.Equal(StaticDataLoader.GetEggDatasByRecipeId(101, -1, false, false).Length, sets[0].Find("Grid").childCount);
        Assert.False(sets[0].Find("RecipeComp").gameObject.activeSelf);
        Assert.True(manager.transform.Find("Tab/TabRecipe").gameObject.activeSelf);
        Assert.False(manager.transform.Find("Tab/TabAll").gameObject.activeSelf);

        // The category of secret eggs is all discovered, none has said its lines: the silver star.
        manager.ChangeToCategory();
        var categories = manager.GetComponentInChildren<DictionaryEggCategories>().transform.Cast<Transform>().ToArray();
        Assert.Equal(StaticDataLoader.s_AchievementCategoryName.records.Select(r => r.text), categories.Select(c => c.Find("LabelTitle").GetComponent<UILabel>().text));
        Assert.False(categories[0].Find("RecipeComp").gameObject.activeSelf);
        Assert.True(categories[4].Find("RecipeComp").gameObject.activeSelf);
        Assert.Equal("DictionarySilver", categories[4].Find("RecipeComp").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void AnEggsPopupShowsItsMakeCountAndReplaysAHeardVoice()
    {
        using var w = new TestWorld();
        var g = Boot(w);
        var egg = StaticDataLoader.GetEggDataById(2);
        g.userDictionary.Add(2);
        g.userDictionary.AddEatCount(egg, 4);
        g.userDictionary.SetIsSayIdentitySerif(2, egg.unique_voice);
        var manager = EnterDictionary();

        Click(Cell(manager, 3));
        Assert.Equal(DictionaryManager.eState.STANDBY, manager.State);
        Click(Cell(manager, 2));
        Assert.Equal(DictionaryManager.eState.OPEN_POPUP, manager.State);
        var popup = Opened<PopupDictionary>();
        Assert.Equal(g.userDictionary.dicAdults[2].eatCount + I2.Loc.LocalizationManager.GetTermTranslation("TimesCount"), Text(popup, "TransformObject/MakeCount/LabelMakeCount"));
        Assert.Equal(StaticDataLoader.GetEggNameById(2), Text(popup, "TransformObject/Name/LabelName"));
        Assert.True(popup.transform.Find("TransformObject/ButtonSerif1").GetComponent<UIButton>().isEnabled);
        Assert.False(popup.transform.Find("TransformObject/ButtonSerif2").GetComponent<UIButton>().isEnabled);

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
        g.userDictionary.Add(10);
        var popup = Popup("PopupDictionaryCookWare", typeof(PopupDictionaryCookWare));
        World.Node(popup, "TransformObject/Grid", typeof(UIGrid));
        var button = Prefab("Scenes/Dictionary/ButtonDictionaryCookWare", typeof(ButtonDictionaryCookWare));
        World.Node(button, "Icon", typeof(UISprite));
        World.Node(button, "LabelDiscoverCount", typeof(UILabel));
        World.SetField(button.GetComponent<ButtonDictionaryCookWare>(), "dictionaryCookWarePopup", popup.AddComponent<PopupPanelController>());
        for (int id = 1; id <= 4; id++)
        {
            var data = ScriptableObject.CreateInstance<CookWareData>();
            data.id = id;
            Resources.Register(I2.Loc.LocalizationManager.CurrentLanguageCode + "/CookWare/CookWare" + id, data);
        }
        var manager = EnterDictionary();

        var list = World.Node(manager.gameObject, "Tab/TabCookWare/DictionaryCookWares");
        World.Node(list, "Grid", typeof(UIGrid));
        list.AddComponent<DictionaryCookWares>();
        Engine.Tick();
        var buttons = list.GetComponentsInChildren<ButtonDictionaryCookWare>();
        Assert.Equal(4, buttons.Length);
        var pan = buttons.Single(b => b.name == "CookWare2");
        Assert.Equal("CookWareIcon002", pan.transform.Find("Icon").GetComponent<UISprite>().spriteName);
        int total = GDUtillity.GetCanCookEggByCookWare(2).Count;
        Assert.Equal("1/" + total, Text(pan, "LabelDiscoverCount"));

        Click(pan);
        var cells = Opened<PopupDictionaryCookWare>().GetComponentsInChildren<ButtonDictionaryEgg>();
        Assert.Equal(total, cells.Length);
        Assert.Equal(StaticDataLoader.GetEggNameById(10), Text(Cell(Opened<PopupDictionaryCookWare>(), 10), "LabelName"));
        Assert.True(Cell(Opened<PopupDictionaryCookWare>(), 11).transform.Find("Lock").gameObject.activeSelf);
    }
}
