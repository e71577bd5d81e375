/*
 * Exercises the debug menu and its tool panels on a booted TestWorld. Each test builds the menu
 * and the panel prefabs as in-code GameObjects and registers them with Resources. It then drives
 * the panels through their public handlers or an OnClick message. Results are read back from the
 * global user objects, the saved cookware strings, the error log or the test server. Engine.Tick
 * lets a submitted panel close and its effects settle before the asserts run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug menu and its tool panels, built in code as their code finds them, on a booted test world.
/// </summary>
public class DebugTests
{
    /// <summary>
    /// Inactive parent for every prefab a test builds, so the templates never run as live objects.
    /// Menu sets it, so Prefab can only be called after Menu.
    /// </summary>
    GameObject prefabs;

    /// <summary>
    /// Builds the node at path under the prefab parent with the given components, then registers it
    /// with Resources under the same path so code loading by that path gets this object.
    /// </summary>
    GameObject Prefab(string path, params Type[] types)
    {
        var go = World.Node(prefabs, path, types);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// Builds the DebugMenu root, its Contents node, the two time labels and the shared meal-count
    /// input prefab with its labels. DebugManager is added last, so all of these already exist when
    /// the component is attached.
    /// </summary>
    DebugManager Menu()
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var menu = World.Node(null, "DebugMenu");
        World.Node(menu, "Contents");
        foreach (string l in new[] { "ServerTime", "ClientTime" }) World.Node(menu, l, typeof(UILabel));
        World.Node(Prefab("DebugInputEatCount", typeof(DebugInputEatCount)), "Input/LabelInput", typeof(UILabel));
        World.Node(prefabs, "DebugInputEatCount/LabelTitle", typeof(UILabel));
        return menu.AddComponent<DebugManager>();
    }

    /// <summary>
    /// Takes the last matching component in hierarchy order under the menu, which is where a newly
    /// created panel ends up in these tests.
    /// </summary>
    static T Panel<T>(DebugManager menu) where T : Component { return menu.GetComponentsInChildren<T>().Last(); }

    /// <summary>
    /// Writes the text into the UILabel at path, as typed input that Submit then reads.
    /// </summary>
    static void Input(Component panel, string path, string text) { panel.transform.Find(path).GetComponent<UILabel>().text = text; }

    [Fact]
    public void TheGPInputSetsTheGP()
    {
        using var w = new TestWorld();
        var menu = Menu();
        World.Node(Prefab("DebugInputGP", typeof(DebugInputGP)), "InputGp/LabelInput", typeof(UILabel));

        // Called twice on purpose: the single-panel assert below shows that a second call does not
        // stack a second input.
        menu.DebugGP();
        menu.DebugGP();
        Assert.Single(menu.GetComponentsInChildren<DebugInputGP>());
        var panel = Panel<DebugInputGP>(menu);
        Input(panel, "InputGp/LabelInput", "500");
        panel.Submit();
        // The tick lets the submitted panel be destroyed, so the empty check below holds.
        Engine.Tick();
        Assert.Equal(500, w.Global.user.gp);
        Assert.Empty(menu.GetComponentsInChildren<DebugInputGP>());
    }

    [Fact]
    public void TheDictionaryEditorAddsAnEggAndItsMealCountAndRefusesACountThatIsNotANumber()
    {
        using var w = new TestWorld();
        var dic = w.Global.userDictionary;
        var menu = Menu();
        var editor = Prefab("DebugDictionary", typeof(DebugDictionary));
        World.Node(editor, "DragPanel/Grid", typeof(UIGrid));
        World.Node(editor, "TotalEatCount", typeof(UILabel));
        var row = Prefab("DebugDictionaryContents", typeof(DebugDictionaryContents));
        World.Node(row, "Name", typeof(UILabel));
        World.Node(row, "DebugEatCount", typeof(UISprite), typeof(UIButton));
        World.Node(row, "SerifMark", typeof(UISprite));

        menu.DebugDictionary();
        var rows = menu.GetComponentsInChildren<DebugDictionaryContents>();
        // The editor makes one row per egg in the static data, whether or not the user has it.
        Assert.Equal(StaticDataLoader.GetEggDatas().Length, rows.Length);
        string name = StaticDataLoader.GetEggNameById(5);
        // Matches the row by its name label prefix, because the label is the name followed by a
        // bracketed count or mark.
        var egg5 = rows.Single(r => r.transform.Find("Name").GetComponent<UILabel>().text.StartsWith(name + "("));
        Assert.Equal(name + "(未)", egg5.transform.Find("Name").GetComponent<UILabel>().text);
        // Before the egg is added, its meal-count button is disabled, so no count can be typed for
        // it.
        Assert.False(egg5.transform.Find("DebugEatCount").GetComponent<UIButton>().enabled);

        egg5.AddDictionary();
        Assert.True(dic.dicAdults.ContainsKey(5));
        Assert.True(egg5.transform.Find("DebugEatCount").GetComponent<UIButton>().enabled);
        // The count is read after AddDictionary, so the +3 below is measured from whatever adding
        // the egg set.
        int count = dic.GetEatCount(5);
        egg5.EatCountInput();
        var input = Panel<DebugInputEatCount>(menu);
        // The input opened from a row carries that row's egg id, which Submit adds the count to.
        Assert.Equal(5, input.id);
        Input(input, "Input/LabelInput", "3");
        input.Submit();
        Engine.Tick();
        Assert.Equal(count + 3, dic.GetEatCount(5));
        // The row label is rebuilt with the new total; for example, a count of 0 gives the name
        // followed by "(3)".
        Assert.Equal(name + "(" + (count + 3) + ")", egg5.transform.Find("Name").GetComponent<UILabel>().text);

        // Not a number: nothing added, and the input closes all the same.
        egg5.EatCountInput();
        input = Panel<DebugInputEatCount>(menu);
        Input(input, "Input/LabelInput", "three");
        input.Submit();
        Engine.Tick();
        Assert.Equal(count + 3, dic.GetEatCount(5));
        Assert.Empty(menu.GetComponentsInChildren<DebugInputEatCount>());

        // The menu's own meal-count input is for the egg on the table.
        w.Global.user.gudetamaID = 5;
        menu.DebugInputEatCount();
        Assert.Equal(5, Panel<DebugInputEatCount>(menu).id);
    }

    [Fact]
    public void TheRecipePanelOpensEveryRecipeOfEachCookware()
    {
        using var w = new TestWorld();
        var g = w.Global;
        var menu = Menu();
        Prefab("DebugRecipe", typeof(DebugRecipe));

        menu.DebugRecipe();
        // OllOpen unlocks recipes for each of the cookware ids 1 to 4 checked below.
        Panel<DebugRecipe>(menu).OllOpen();
        for (int ware = 1; ware <= 4; ware++)
        {
            // Grade -1 yields a longer list than grade 0, and the unlocked ids must equal it as a
            // set; both sides are sorted so that order does not matter.
            var ids = StaticDataLoader.GetReipeDatasByCookWareId(ware, -1).Select(r => r.recipe_id).ToList();
            Assert.True(ids.Count > StaticDataLoader.GetReipeDatasByCookWareId(ware, 0).Length); // every grade
            Assert.Equal(ids.OrderBy(id => id), g.userItems.cookWareDatas[ware - 1].unlock_recipe_ids.OrderBy(id => id));
            // The cookware's save string must contain every unlocked id in decimal, so the unlock
            // is persisted and not only held in memory.
            string saved = g.saveLoad.GetStrUserItemsCookware((Constants.CookWareType)ware);
            Assert.All(ids, id => Assert.Contains(id.ToString(), saved));
        }
        // Run again, nothing is opened twice.
        Panel<DebugRecipe>(menu).OllOpen();
        // An equal count after the second run shows that no id was appended again.
        Assert.Equal(StaticDataLoader.GetReipeDatasByCookWareId(1, -1).Length, g.userItems.cookWareDatas[0].unlock_recipe_ids.Count);
    }

    [Fact]
    public void TheSpriteFinderLogsEachSpriteWithNoAtlasOnce()
    {
        // Runs without booting, so only the sprite tree and the finder are involved.
        using var w = new TestWorld(boot: false);
        var root = World.Node(null, "Root", typeof(UISprite));
        World.Node(World.Node(root, "A", typeof(UISprite)), "B", typeof(UISprite));
        // C has an atlas, so it must not appear in the log.
        World.Node(root, "C", typeof(UISprite)).GetComponent<UISprite>().atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        root.AddComponent<DebugUISpriteFinder>();
        // Clears the shared error list under its lock, so only messages from the finder are
        // counted.
        lock (Debug.errors) Debug.errors.Clear();
        Engine.Tick();
        // A second tick must add nothing, which shows that each sprite is reported once and not
        // once per frame.
        Engine.Tick();
        // Extracts the bracketed name from each message, so "... (A) ..." gives "(A)". It expects
        // Root, A and B in that order and nothing for C.
        Assert.Equal(new[] { "(Root)", "(A)", "(B)" }, Debug.errors.Select(e => e.Substring(e.IndexOf('('), e.IndexOf(')') - e.IndexOf('(') + 1)));
    }

    [Fact]
    public void FinishingCookingEndsEveryCookwareThatIsCooking()
    {
        using var w = new TestWorld();
        var wares = w.Global.userItems.cookWareDatas;
        var menu = Menu();
        var pan = wares[1];
        pan.cooking_state = HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA;
        // The pan finishes an hour out. The idle cookware's time is kept so the test can show that
        // only cooking ware changes.
        pan.SetFinishProcessingTime(3600);
        DateTime idle = wares[0].finishProcessingTime;
        var button = World.Node(menu.gameObject, "FinishCook", typeof(DebugFinishCook)).GetComponent<DebugFinishCook>();

        button.SendMessage("OnClick");
        // The default mode pulls the finish time to at most one second after now, and the Frypan
        // save string records the new ticks.
        Assert.True(pan.finishProcessingTime <= UserServer.GetNowDataTime().AddSeconds(1));
        Assert.Equal(idle, wares[0].finishProcessingTime);
        Assert.Contains(pan.finishProcessingTime.Ticks.ToString(), w.Global.saveLoad.GetStrUserItemsCookware(Constants.CookWareType.Frypan));

        // The private type field is switched by reflection to TIME_OVER, a mode that sets the
        // fixed time asserted below, again only on the cooking pan.
        var type = typeof(DebugFinishCook).GetField("type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        type.SetValue(button, Enum.Parse(type.FieldType, "TIME_OVER"));
        button.SendMessage("OnClick");
        Assert.Equal(new DateTime(2000, 8, 1), pan.finishProcessingTime);
        Assert.Equal(idle, wares[0].finishProcessingTime);
    }

    [Fact]
    public void TheDebugRequestAddsGoldEggsToTheUserOnTheServer()
    {
        using var w = new TestWorld();
        bool done = false;
        // The callback sets done, and TickUntil advances the engine until the asynchronous request
        // completes.
        DebugServer.Request(w.Global.user.guid, 3, () => done = true);
        TestWorld.TickUntil(() => done);
        Assert.True(DebugServer.IsSuccess());
        // The requested amount of 3 shows up as mPresentJewel on the refreshed user data.
        Assert.Equal(3, UserServer.GetUserData().mPresentJewel);

        done = false;
        // An unknown guid must complete as a failure with a non-empty error message.
        DebugServer.Request("no-such-user", 3, () => done = true);
        TestWorld.TickUntil(() => done);
        Assert.False(DebugServer.IsSuccess());
        Assert.False(string.IsNullOrEmpty(DebugServer.GetErrorMessage()));
    }
}
