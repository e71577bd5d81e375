/*
 * Drives the gacha scene through its public click handlers, then checks the manager's state, label
 * texts, charges and saved records after each step. The constructor writes a two-course catalogue
 * into TestWorld.Server's data folder. It also registers every prefab the scene loads under one
 * inactive holder. Each test starts with Enter, which boots the scene and waits for the manager to
 * leave LOADING. The draw tests then chain Draw, PullHandle, the skip button and the result popup
 * in that order, because each step relies on the state the one before it left. Opened finds the
 * manager and popups by type.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The gacha scene: the scene prefab with the manager, carousel, draw machine and course buttons, and
/// the popups and result animation it loads, built in code on a booted test world; the courses are the
/// game server stand-in's catalogue.
/// </summary>
public class GachaTests : IDisposable
{
    // Course 1 draws the spice (weight 1; the second prize never comes); course 2 has no draw left.
    const string Catalogue = @"{""courses"": [
 {""course_id"": 1, ""course_name"": ""Course A"", ""prefab_name"": ""course_a"", ""info"": ""A"", ""free_num"": 1, ""gp_num"": 2,
  ""price_gp"": 100, ""price_gold_egg"": 5, ""prizes"": [
   {""item_id"": 301, ""value"": 2, ""weight"": 1, ""performance"": 5, ""win_flag"": 1, ""item_name"": ""Spice"", ""info"": ""Tasty""},
   {""item_id"": 302, ""value"": 1, ""weight"": 0, ""performance"": 1, ""win_flag"": 0, ""item_name"": ""Chance"", ""info"": ""Again""}]},
 {""course_id"": 2, ""course_name"": ""Course B"", ""prefab_name"": ""course_b"", ""info"": ""B"", ""free_num"": 0, ""gp_num"": 0,
  ""price_gp"": 50, ""price_gold_egg"": 0, ""prizes"": [
   {""item_id"": 401, ""value"": 1, ""weight"": 1, ""performance"": 8, ""win_flag"": 0, ""item_name"": ""Egg"", ""info"": ""E""}]}]}";

    /// <summary>
    /// Each test gets its own world, because xUnit builds a new instance of the class per test.
    /// Dispose tears the world down.
    /// </summary>
    readonly TestWorld w = new TestWorld();
    /// <summary>
    /// Parent of every registered template. The constructor makes it inactive before adding
    /// children, so the templates stay inactive and only the copies the scene makes run.
    /// </summary>
    readonly GameObject prefabs = new GameObject("Prefabs");
    /// <summary>
    /// Set only by Enter. Scene dereferences it, so any lookup made before Enter fails.
    /// </summary>
    GachaManager manager;
    User User => w.Global.user;
    UserGacha Gacha => w.Global.userGacha;
    /// <summary>
    /// Every scene path in these tests is relative to the GachaManager node, not to the scene root.
    /// </summary>
    Transform Scene => manager.transform;

    public GachaTests()
    {
        // Written before any scene exists, so the catalogue is already in place when Enter boots
        // the scene.
        File.WriteAllText(TestWorld.Server.DataPath("gacha_courses.json"), Catalogue);
        prefabs.SetActive(false);
        Prefab("Camera/Camera(20)Pop");
        var scene = Prefab("Scenes/Gacha", typeof(SceneRoot), typeof(SceneGacha));
        // Nodes are added under the manager with slash paths, and Text and FindChild later look
        // them up by the same paths.
        var m = World.Node(scene, "GachaManager", typeof(GachaManager));
        // CourseSprites and CourseRotateObjects start empty. The first test expects the scene to
        // add one child to each per catalogue course, two in all.
        World.Node(m, "GachaCourseSelect/CourseSprites");
        World.Node(m, "GachaCourseSelect/CourseRotateObjects");
        World.Node(m, "GachaCourseSelect", typeof(GachaCourseSelect));
        var action = World.Node(m, "GachaAction", typeof(Animator), typeof(GachaAction));
        // The GP draw test expects EggB to be active after the draw.
        foreach (string egg in new[] { "EggA", "EggB", "EggC" }) World.Node(action, "Egg/" + egg);
        // PullHandle sends OnPress to this GachaActionCollider.
        World.Node(action, "Handle", typeof(BoxCollider), typeof(GachaActionCollider));
        // The skip button starts hidden. The skip test expects it shown while the result animation
        // plays and hidden again after it is clicked.
        World.Node(m, "AnimParent/SkipButton", typeof(GachaButtonSkip)).SetActive(false);
        foreach (string label in new[] { "LabelCourseName", "ButtonFree/Label", "ButtonGP/Label", "ButtonGold/Label" })
            World.Node(m, "Buttons/" + label, typeof(UILabel));

        // Each course's arm leans back, so the course at the bottom of the circle is the nearest.
        var arm = Prefab("Gacha/GachaCourseRotObject", typeof(GachaCourseRotObject));
        arm.transform.localRotation = Quaternion.Euler(60, 0, 0);
        World.Node(arm, "Locater").transform.localPosition = new Vector3(0, -100, 0);
        // One entry prefab per prefab_name in the catalogue, each with the Sprite node under it.
        foreach (string course in new[] { "course_a", "course_b" }) World.Node(Prefab("Event/gachaentry/" + course), "Sprite", typeof(UISprite));
        // Only course_a gets a result animation. Its name ends in 5, the same number as the Spice
        // prize's performance value.
        Prefab("Event/course_a/GachaAnim5", typeof(Animator), typeof(GachaResultAnim));
        // Row template for the prize list. The prize-list test reads each row's ItemName label.
        var row = Prefab("Gacha/GachaItemInfo", typeof(GachaItemInfo));
        World.Node(row, "ItemName", typeof(UILabel));
        World.Node(row, "Info", typeof(UILabel));

        // The prize popup's rows go under this Grid.
        World.Node(Popup("PopupGachaItemInfo", typeof(PopupGachaItemInfo)), "TransformObject/ScrollView/Grid", typeof(UIGrid));
        var execute = Popup("PopupExecuteGacha", typeof(PopupExecuteGacha));
        foreach (string button in new[] { "ButtonGPPurchase", "ButtonGoldPurchase" })
            World.Node(execute, "TransformObject/Purchaseable/" + button + "/Label", typeof(UILabel));
        // The purchase buttons get a sprite and a collider because the refusal test checks the
        // collider's enabled flag and the sprite's colour.
        foreach (string button in new[] { "ButtonGPPurchase", "ButtonGoldPurchase" })
            World.Node(execute, "TransformObject/Purchaseable/" + button, typeof(UISprite), typeof(BoxCollider));
        foreach (string label in new[] { "Purchaseable/LabelNotEnough", "LabelName" }) World.Node(execute, "TransformObject/" + label, typeof(UILabel));
        foreach (string node in new[] { "Close", "ButtonBuyGoldEgg" }) World.Node(execute, "TransformObject/" + node);
        // The gold shop that the confirmation's buy-gold button opens.
        World.Node(Popup("PopupPurchase", typeof(PopupPurchase)), "TransformObject/Grid", typeof(UIGrid));
        // The tests read the Result sprite's spriteName ("Good" or "Normal") and the MessageBG
        // label's text.
        var result = Popup("PopupGachaResult", typeof(PopupGachaResult));
        foreach (string sprite in new[] { "Result", "Item" }) World.Node(result, "TransformObject/" + sprite, typeof(UISprite));
        World.Node(result, "TransformObject/MessageBG/Label", typeof(UILabel));
        foreach (string node in new[] { "GoodBG", "NormalBG", "Share", "Buttons" }) World.Node(result, "TransformObject/" + node);
        var again = Popup("PopupGachaContinue", typeof(PopupGachaContinue));
        foreach (string label in new[] { "LabelTitle", "Base/ButtonGold/Sprite/Label", "Base/ButtonGP/Sprite/Label", "Base/ButtonGP/Sprite/GpRest", "Base/ButtonFree/Sprite/Label" })
            World.Node(again, "TransformObject/" + label, typeof(UILabel));
        // Registered under the maintenance name but carrying PopupFailedConnectGameNotice. The
        // refused-draw test waits for that component to appear.
        var notice = Popup("PopupGameNoticeMaintaince", typeof(PopupFailedConnectGameNotice));
        World.Node(notice, "TransformObject/Explain/Label", typeof(UILabel));
    }

    public void Dispose() { w.Dispose(); }

    /// <summary>
    /// Adds a template with the given components under the inactive holder, at the Resources path
    /// given.
    /// </summary>
    GameObject Prefab(string path, params Type[] types) { return TestWorld.Prefab(prefabs, path, types); }

    /// <summary>
    /// Every popup template sits under "Panels/" and carries a UIPanel, an Animator and its own
    /// popup component.
    /// </summary>
    GameObject Popup(string name, Type type) { return Prefab("Panels/" + name, typeof(UIPanel), typeof(Animator), type); }

    /// <summary>
    /// Returns the last object of type T that Unity finds, or null when there is none. Tests use it
    /// to reach the manager and popups by type.
    /// </summary>
    static T Opened<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(); }

    /// <summary>
    /// FindChild returns null for a missing path, so a wrong path fails here with a
    /// NullReferenceException instead of a failed assertion.
    /// </summary>
    string Text(string path) { return Scene.FindChild(path).GetComponent<UILabel>().text; }

    /// <summary>Enters the scene as the home's gacha button does, once the blind has closed.</summary>
    void Enter()
    {
        SceneGacha.Boot();
        // Calling the blinder's OnCloseEnd directly lets the load go ahead without playing the
        // close animation.
        GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>().OnCloseEnd();
        // The manager exists only once the scene has loaded, so it is looked up after OnCloseEnd.
        manager = Opened<GachaManager>();
        // Waits only for LOADING to end. The tests then expect IDLE, or PERFORMANCE when a saved
        // result is still waiting to be shown.
        TestWorld.TickUntil(() => manager.State != GachaManager.eState.LOADING);
    }

    /// <summary>
    /// AddGP takes a change, not a total, so passing gp - User.gp sets the balance to exactly gp.
    /// For example, from 250, SetGP(1000) adds 750.
    /// </summary>
    void SetGP(int gp) { User.AddGP(gp - User.gp, false); }

    /// <summary>Confirms a GP or gold draw and waits for the server's draw.</summary>
    void Draw(bool gold, Func<bool> answered = null)
    {
        if (gold) manager.OnClickGold(); else manager.OnClickGP();
        // Confirms on the PopupExecuteGacha that the click opened.
        Opened<PopupExecuteGacha>().OnClickBuyButton();
        // By default this waits for PERFORMANCE, which marks the server's draw as applied. A
        // caller that expects a refusal passes its own condition, because PERFORMANCE would never
        // come.
        TestWorld.TickUntil(answered ?? (() => manager.State == GachaManager.eState.PERFORMANCE));
    }

    /// <summary>Pulls the handle; the machine's controller moves on to the put-egg state.</summary>
    void PullHandle()
    {
        var handle = Scene.GetComponentInChildren<GachaActionCollider>();
        // Press and release are sent as NGUI messages, the same way a touch on the collider
        // arrives.
        handle.SendMessage("OnPress", true);
        handle.SendMessage("OnPress", false);
        // Playing the state by name skips the animation that leads up to it. The single Tick runs
        // one frame so the scene can respond before the caller looks for the result animation.
        Scene.FindChild("GachaAction").GetComponent<Animator>().Play("GachaActionPutEgg");
        Engine.Tick();
    }

    int Spice => w.ItemCount(301);

    [Fact]
    public void EnteringTheSceneListsTheCoursesAndTheCarouselTurnsToTheNext()
    {
        Enter();
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        // The two catalogue courses give two carousel arms and two course sprites.
        Assert.Equal(2, Scene.FindChild("GachaCourseSelect/CourseRotateObjects").childCount);
        Assert.Equal(2, Scene.FindChild("GachaCourseSelect/CourseSprites").childCount);
        Assert.Equal("Course A", Text("Buttons/LabelCourseName"));
        // Course A's free_num 1 and gp_num 2 appear as counts left. Its price_gold_egg of 5
        // appears on the gold button.
        Assert.Equal("Free left: 1", Text("Buttons/ButtonFree/Label"));
        Assert.Equal("Coins left: 2", Text("Buttons/ButtonGP/Label"));
        Assert.Equal("5", Text("Buttons/ButtonGold/Label"));

        manager.OnClickRight();
        // Ticks until IDLE so the rotation has finished before the current course is read.
        TestWorld.TickUntil(() => manager.State == GachaManager.eState.IDLE);
        Assert.Equal(2, manager.GetCurrentCourse().course_id);
        Assert.Equal("Course B", Text("Buttons/LabelCourseName"));
        // Course B has free_num 0, gp_num 0 and price_gold_egg 0, and all three of its buttons are
        // expected to be hidden.
        foreach (string button in new[] { "ButtonFree", "ButtonGP", "ButtonGold" })
            Assert.False(Scene.FindChild("Buttons/" + button).gameObject.activeSelf);
    }

    [Fact]
    public void ThePrizeListShowsTheCoursesPrizesAndItsBackFreesTheScene()
    {
        Enter();
        manager.OnClickItemInfo();
        TestWorld.TickUntil(() => Opened<PopupGachaItemInfo>() != null);
        var grid = Opened<PopupGachaItemInfo>().transform.FindChild("TransformObject/ScrollView/Grid");
        // Rows follow the catalogue's prize order, and each name is wrapped in an NGUI colour tag.
        // The zero-weight Chance prize is listed even though it is never drawn.
        Assert.Equal(new[] { "[401F0E]Spice[-]", "[401F0E]Chance[-]" },
            Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).FindChild("ItemName").GetComponent<UILabel>().text));
        Assert.Equal(GachaManager.eState.OPEN_POPUP, manager.State);
        // The back button closes the popup, and the manager goes from OPEN_POPUP back to IDLE.
        BackButtonDispatcher.PopAndExecute();
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
    }

    [Fact]
    public void AGPDrawChargesTheGPRecordsTheResultAndItsLogAndGrantsThePrize()
    {
        Enter();
        SetGP(1000);
        Draw(gold: false);
        // price_gp of 100 is charged: 1000 - 100 = 900.
        Assert.Equal(900, User.gp);
        // The drawn Spice prize has value 2, so one draw grants two.
        Assert.Equal(2, Spice);
        // gp_num 2 less one draw leaves gp_rest at 1.
        Assert.Equal(1, manager.GetCurrentCourse().gp_rest);
        Assert.True(Scene.FindChild("GachaAction/Egg/EggB").gameObject.activeSelf);
        // Read back from the device files, as the next start would.
        var saved = new GameObject("Saved").AddComponent<UserGacha>();
        // The drawn result is saved as still pending on the device.
        Assert.Equal(301, saved.gachaResults.Single().items.Single().item_id);
        var log = saved.gachaLogs.Single();
        // Price type 2 marks a GP draw. The gold and free tests expect types 3 and 1.
        Assert.Equal((2, 100, 1), (log.price_type, log.price_value, log.course_id));
        // The saved passedTrackNumber matches the track number of the only log.
        Assert.Equal(log.track_number, saved.passedTrackNumber);
    }

    [Fact]
    public void AGoldDrawChargesTheGoldOnTheServerAndGrantsThePrize()
    {
        Enter();
        // Gives seven gold in total across the two amounts.
        TestWorld.ServerGold(User, 3, 4);

        Draw(gold: true);
        Assert.Equal(2, User.goldGP);
        var record = TestWorld.Server.LoadUser(User.guid);
        // After the 5-egg draw, the 2 gold left on the server are all in purchase_jewel.
        Assert.Equal((0, 2), ((int)record["present_jewel"], (int)record["purchase_jewel"]));
        Assert.Equal(2, Spice);
        // Price type 3 with value 5, which is course A's price_gold_egg.
        Assert.Equal((3, 5), (Gacha.gachaLogs.Single().price_type, Gacha.gachaLogs.Single().price_value));
    }

    [Fact]
    public void ADrawIsRefusedForWantOfGPOrGoldAndBackTellsTheScene()
    {
        Enter();
        // 99 is one short of price_gp 100.
        SetGP(99);
        manager.OnClickGP();
        var popup = Opened<PopupExecuteGacha>();
        var gpButton = popup.transform.FindChild("TransformObject/Purchaseable/ButtonGPPurchase");
        Assert.Equal("Not enough coins.", popup.transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>().text);
        // The GP button is made unclickable by disabling its collider and is greyed out.
        Assert.False(gpButton.GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.gray, gpButton.GetComponent<UISprite>().color);
        BackButtonDispatcher.PopAndExecute();
        Assert.Equal(GachaManager.eState.IDLE, manager.State);

        // No gold was given in this test, so the gold confirmation refuses the draw too.
        manager.OnClickGold();
        popup = Opened<PopupExecuteGacha>();
        Assert.Equal("Not enough gold coins.", popup.transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>().text);
        // Instead of a gold purchase button, the popup offers the buy-gold button.
        Assert.False(popup.transform.FindChild("TransformObject/Purchaseable/ButtonGoldPurchase").gameObject.activeSelf);
        Assert.True(popup.transform.FindChild("TransformObject/ButtonBuyGoldEgg").gameObject.activeSelf);
        // The gold shop opens over the hidden confirmation, which comes back when the shop closes.
        popup.OnClickButtonBuyGoldEgg();
        Assert.NotNull(Opened<PopupPurchase>());
        Assert.False(popup.gameObject.activeSelf);
        // The first back closes the shop and brings the confirmation back. The second back closes
        // the confirmation.
        BackButtonDispatcher.PopAndExecute();
        Assert.True(popup.gameObject.activeSelf);
        BackButtonDispatcher.PopAndExecute();
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        // A refused draw charges nothing, logs nothing and grants nothing.
        Assert.Equal(99, User.gp);
        Assert.Empty(Gacha.gachaLogs);
        Assert.Equal(0, Spice);
    }

    [Fact]
    public void SkippingTheResultAnimationShowsTheResultAndCancellingDrawAgainEndsThePerformance()
    {
        Enter();
        SetGP(1000);
        Draw(gold: false);
        PullHandle();
        var skip = Scene.FindChild("AnimParent/SkipButton");
        var anim = Scene.FindChild("AnimParent").GetComponentInChildren<GachaResultAnim>();
        Assert.NotNull(anim);
        // While the result animation plays, the skip button is shown and the header is hidden.
        Assert.True(skip.gameObject.activeSelf);
        Assert.False(HeaderAccessor.headerUIObject.activeSelf);

        skip.GetComponent<GachaButtonSkip>().OnClick();
        // Skipping freezes the result animator at speed 0 rather than removing it.
        Assert.Equal(0f, anim.GetComponent<Animator>().speed);
        Assert.False(skip.gameObject.activeSelf);
        // Once the result is on screen it is no longer pending in the device files.
        Assert.Empty(new GameObject("Saved").AddComponent<UserGacha>().gachaResults);
        var result = Opened<PopupGachaResult>();
        // The message is built from the prize's item_name and value.
        Assert.Equal("You got Spice x2!", result.transform.FindChild("TransformObject/MessageBG/Label").GetComponent<UILabel>().text);
        // A drawn Spice shows "Good". The same item restored as a pending result on entering shows
        // "Normal" in the last test.
        Assert.Equal("Good", result.transform.FindChild("TransformObject/Result").GetComponent<UISprite>().spriteName);

        // Draw again is offered; cancelling it closes both popups and ends the performance once.
        result.OnClickOK();
        var again = Opened<PopupGachaContinue>();
        // FinishOpen is called before the click, as the end of the open animation would.
        again.FinishOpen();
        again.OnClickCancel();
        // One frame lets both popups close and the performance end.
        Engine.Tick();
        // Only the single draw's 100 has been charged.
        Assert.Equal(900, User.gp);
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        Assert.Null(Scene.FindChild("AnimParent").GetComponentInChildren<GachaResultAnim>());
        Assert.True(HeaderAccessor.headerUIObject.activeSelf);
        Assert.True(Scene.FindChild("Buttons").gameObject.activeSelf);
        // The log that existed right after the draw is gone once the performance ends.
        Assert.Empty(Gacha.gachaLogs);
    }

    [Fact]
    public void DrawAgainDrawsWithTheSamePriceUntilNoGPDrawIsLeft()
    {
        Enter();
        SetGP(1000);
        Draw(gold: false);
        PullHandle();
        Scene.FindChild("AnimParent/SkipButton").GetComponent<GachaButtonSkip>().OnClick();
        Opened<PopupGachaResult>().OnClickOK();
        var again = Opened<PopupGachaContinue>();
        // Draw again offers the same price_gp of 100, with gp_rest 1 left.
        Assert.Equal("100", again.transform.FindChild("TransformObject/Base/ButtonGP/Sprite/Label").GetComponent<UILabel>().text);
        Assert.Equal("Coins left: 1", again.transform.FindChild("TransformObject/Base/ButtonGP/Sprite/GpRest").GetComponent<UILabel>().text);
        again.FinishOpen();
        again.OnClickContinue();
        TestWorld.TickUntil(() => manager.State == GachaManager.eState.PERFORMANCE);
        // The second draw charges another 100 (900 to 800) and grants two more Spice (2 to 4), and
        // only a single log exists afterwards.
        Assert.Equal(800, User.gp);
        Assert.Equal(4, Spice);
        Assert.Single(Gacha.gachaLogs);

        // The day's last GP draw offers no other: OK closes the result and ends the performance.
        PullHandle();
        Scene.FindChild("AnimParent/SkipButton").GetComponent<GachaButtonSkip>().OnClick();
        Opened<PopupGachaResult>().OnClickOK();
        // Exactly one continue popup exists, so this OK opened no second one.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PopupGachaContinue>());
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        Assert.Equal(0, manager.GetCurrentCourse().gp_rest);
        // gp_rest 0 hides the GP button for this course.
        Assert.False(Scene.FindChild("Buttons/ButtonGP").gameObject.activeSelf);
    }

    [Fact]
    public void AFreeDrawUsesTheFreeCountAndOffersNoAdvertWhenTheServerHasNone()
    {
        Enter();
        SetGP(1000);
        // A free draw opens no confirmation and goes straight to the server.
        manager.OnClickFree();
        TestWorld.TickUntil(() => manager.State == GachaManager.eState.PERFORMANCE);
        Assert.Equal(1000, User.gp);
        Assert.Equal(2, Spice);
        // Price type 1 with value 0 marks the free draw, and no GP is charged.
        Assert.Equal((1, 0), (Gacha.gachaLogs.Single().price_type, Gacha.gachaLogs.Single().price_value));
        PullHandle();
        Scene.FindChild("AnimParent/SkipButton").GetComponent<GachaButtonSkip>().OnClick();
        Opened<PopupGachaResult>().OnClickOK();
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        // free_num 1 is used up, so the free button is hidden.
        Assert.False(Scene.FindChild("Buttons/ButtonFree").gameObject.activeSelf);
    }

    [Fact]
    public void ADrawTheServerRefusesShowsItsNoticeAndChargesNothing()
    {
        Enter();
        SetGP(1000);
        TestWorld.Server.Maintenance = true;
        // A refusal never reaches PERFORMANCE, so the test waits for the notice popup instead.
        Draw(gold: false, answered: () => Opened<PopupFailedConnectGameNotice>() != null);
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
        Assert.Equal(1000, User.gp);
        Assert.Empty(Gacha.gachaLogs);
        Assert.Equal(0, Spice);
    }

    [Fact]
    public void AResultLeftUnshownIsShownOnEnteringWithoutDrawAgain()
    {
        // A pending result built by hand with only an item and value. Save writes it to the device
        // files before the scene is entered.
        Gacha.gachaResults.Add(new GachaTypes.GachaResultData { items = { new GachaTypes.GachaResultData.Item { item_id = 301, value = 2 } } });
        Gacha.Save(false);
        Enter();
        var result = Opened<PopupGachaResult>();
        // The restored result shows "Normal" for the same item that shows "Good" after a draw.
        Assert.Equal("Normal", result.transform.FindChild("TransformObject/Result").GetComponent<UISprite>().spriteName);
        Assert.Empty(new GameObject("Saved").AddComponent<UserGacha>().gachaResults);
        // The manager stays in PERFORMANCE while the restored result is on screen.
        Assert.Equal(GachaManager.eState.PERFORMANCE, manager.State);
        result.OnClickOK();
        // A restored result offers no draw again.
        Assert.Null(Opened<PopupGachaContinue>());
        Assert.Equal(GachaManager.eState.IDLE, manager.State);
    }
}
