/*
 * Drives the lunch box editor end to end with no real input. Open grants egg stock and a box,
 * builds the scene and piece prefabs under an inactive holder, and enters the scene. Enter waits
 * until the manager has registered itself. Each test then acts only through the handlers NGUI and
 * the engine would call (SendMessage of OnClick, OnPress, OnDragStart, triggers), with mouse state
 * advanced by Engine.Tick. It then checks pieces, stock, counts, popups and undo. Switching to the
 * Empty scene and back checks what is saved on leaving. Tests that overwrite static tables unload
 * them in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The lunch box editor: the "LunchBox" scene built in code (the manager and the children its code
/// finds), entered as a scene change, driven by the handlers NGUI and the engine call.
/// Under the manager (scale 2/1136, as the UI root gives) a local unit is a screen pixel.
/// </summary>
public class LunchBoxTests
{
    /// <summary>
    /// Food ids that Icon and the piece assertions match against each icon's foodId and each
    /// piece's mFoodData.id.
    /// </summary>
    const int EggPiece = 1001, Dish = 1101, Stamp = 1201; // egg piece opened by egg 9's eat count
    /// <summary>
    /// Screen point of the manager's local origin, as the operation test uses it: the mouse
    /// position for a piece is Centre plus the piece's local position plus an offset in pixels.
    /// </summary>
    static readonly Vector3 Centre = new Vector3(320, 568);

    /// <summary>Boots, opens eggs and box 2001 to the user, places the scene and piece prefabs, enters the editor.</summary>
    static LunchBoxManager Open(TestWorld w, int eggs = 3)
    {
        // The eat count becomes the egg piece's stock (have): with eggs 3 a placed egg leaves have
        // 2, and binning it brings it back to 3.
        w.Global.userDictionary.Add(9);
        w.Global.userDictionary.SetEatCount(9, eggs);
        // Guarded so that opening twice in one world does not list box 2001 twice.
        if (!w.Global.user.lunchBoxObjectIds.Contains(2001)) w.Global.user.lunchBoxObjectIds.Add(2001);

        // The holder is switched off before any prefab goes under it, so the prefabs' components
        // stay inactive until the scene change makes copies.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        // Scene prefab that ChangeSceneWithAnimation loads by this resource path; everything below
        // is built under it at the paths the manager's code looks up.
        var scene = TestWorld.Prefab(holder, "Scenes/LunchBox", typeof(SceneRoot), typeof(SceneLunchBox));
        var m = World.Node(scene, "LunchBoxManager", typeof(LunchBoxManager));
        m.transform.localScale = Vector3.one * (2f / 1136);
        // These nodes need only their paths, so they get no components.
        foreach (string n in new[] { "FoodObjectSourcesParent", "FoodObjectParent", "ButtonUIPanel", "OperationPanel/Button" }) World.Node(m, n);
        World.Node(m, "LunchBox", typeof(UISprite));
        World.Node(m, "OperationPanel", typeof(UISprite), typeof(OperationPanel));
        World.Node(m, "DustPanel/Dustbox", typeof(UISprite), typeof(BoxCollider), typeof(LunchBoxDustBox));
        // Each category panel gets the same scroll view, grid, background with collider and
        // category label.
        foreach (string p in new[] { "GudePanel", "FoodPanel", "BoxPanel" })
        {
            World.Node(m, p + "/Pivot/Panel", typeof(UIScrollView));
            World.Node(m, p + "/Pivot/Panel/Grid", typeof(UIGrid));
            World.Node(m, p + "/Pivot/BG", typeof(UISprite), typeof(BoxCollider));
            World.Node(m, p + "/Pivot/LabelCategoryName", typeof(UILabel));
            // The panel root gets its FoodPanel after its nested nodes exist, and then it is
            // switched off.
            World.Node(m, p, typeof(FoodPanel)).SetActive(false);
        }
        // Count reads LabelNum, which shows three digits, e.g. "002". The limit test reads
        // LabelMax.
        World.Node(m, "CountObject/ButtonIcon/Labels/LabelNum", typeof(UILabel));
        World.Node(m, "CountObject/ButtonIcon/Labels/LabelMax", typeof(UILabel));
        World.Node(m, "CountObject", typeof(LunchBoxLabelObjectCount));
        World.Node(m, "ButtonUndo", typeof(LunchBoxUndo));
        World.Node(m, "ButtonTop", typeof(LunchBoxButtonUI));
        World.Node(m, "CaptureScreen", typeof(CaptureScreen));

        TestWorld.Prefab(holder, "Scenes/LunchBox/FoodObject", typeof(FoodObject), typeof(BoxCollider));
        // Pieces draw with a 100 by 80 sprite. The operation test's handle sits at the corner (50,
        // 40) from the piece centre, about 64.03 pixels away at atan2(40, 50), roughly 38.7
        // degrees.
        TestWorld.Prefab(holder, "Scenes/LunchBox/FoodSprite", typeof(UISprite)).GetComponent<UISprite>().SetDimensions(100, 80);
        World.Node(TestWorld.Prefab(holder, "Scenes/LunchBox/FoodIcon", typeof(UISprite), typeof(BoxCollider), typeof(FoodIcon)), "Label", typeof(UILabel));
        World.Node(TestWorld.Prefab(holder, "Scenes/LunchBox/BoxIcon", typeof(UISprite), typeof(BoxIcon)), "SelectedIcon", typeof(UISprite));
        // Collider prefab with a box collider, a sphere collider and a rigidbody, tagged
        // LunchBoxCollider. After box 2001 is chosen, the box has children named Box0 and Sphere1.
        TestWorld.Prefab(holder, "Scenes/LunchBox/LunchBoxCollider", typeof(BoxCollider), typeof(SphereCollider), typeof(Rigidbody)).tag = "LunchBoxCollider";
        var share = TestWorld.Prefab(holder, "Scenes/LunchBox/LunchBoxSharePanel");
        World.Node(share, "Diagnostication/Label", typeof(UILabel));
        World.Node(World.Node(share, "FortuneResult", typeof(LunchBoxFortuneResult)), "Label", typeof(UILabel));
        TestWorld.Prefab(holder, "Scenes/Empty", typeof(SceneRoot));
        TestWorld.Prefab(holder, "Camera/Camera(20)Pop");
        // Every popup prefab gets the same TransformObject children, whether or not that popup
        // reads them.
        foreach (var t in new[] { typeof(PopupBuyLunchBoxLimit), typeof(PopupController), typeof(PopupConfirmAllDeleteFood), typeof(PopupLunchBoxSlotSaveList), typeof(PopupFailedConnectGameNotice) })
        {
            // PopupController's prefab goes by the name PopupMaxLunchBoxLimit, the panel the limit
            // test expects once no step is left to buy.
            string name = t == typeof(PopupController) ? "PopupMaxLunchBoxLimit" : t.Name;
            var popup = TestWorld.Prefab(holder, "Panels/" + name, typeof(UIPanel), typeof(Animator), t);
            foreach (string n in new[] { "LabelLimit", "LabelPrice", "Warning", "ButtonBuy", "ScrollView/Grid", "LabelTitle", "Explain/Label", "Button" })
                World.Node(popup, "TransformObject/" + n, n == "ButtonBuy" ? typeof(UIButton) : n == "ScrollView/Grid" ? typeof(UIGrid) : typeof(UILabel));
        }
        // Row prefab for the slot list. The slot test finds rows such as Slot02 and presses their
        // buttons.
        var row = TestWorld.Prefab(holder, "Scenes/LunchBox/SlotSaveListItem");
        World.Node(row, "LabelName", typeof(UILabel));
        foreach (string b in new[] { "ButtonSave", "ButtonLoad", "ButtonDelete" }) World.Node(row, b, typeof(UIButton));
        // With every prefab in place, the scene is entered and the new manager is returned.
        return Enter(w);
    }

    static LunchBoxManager Enter(TestWorld w, string scene = "LunchBox")
    {
        // The change only completes once the blinder reports its close has ended, which the next
        // line does by hand.
        SceneManager.Search().ChangeSceneWithAnimation(scene);
        w.Global.blinderPanel.OnCloseEnd(); // the blind's close animation event
        // Other scenes have no manager. One tick is run so the change settles, and null is
        // returned.
        if (scene != "LunchBox") { Engine.Tick(); return null; }
        var m = SceneManager.Search().sceneRootObject.GetComponentInChildren<LunchBoxManager>();
        // Ticks until the static instance is this new manager. An instance left over from an
        // earlier entry does not satisfy the wait.
        TestWorld.TickUntil(() => LunchBoxManager.GetInstance() == m);
        return m;
    }

    static T Icon<T>(LunchBoxManager m, int id) where T : Component
    {
        // Reads the public foodId field by reflection, so one helper serves both FoodIcon and
        // BoxIcon (box ids such as 2001 sit in that field too). Icons in inactive panels are
        // included, and First throws when no icon has the id.
        return m.GetComponentsInChildren<T>(true).First(i => (int)typeof(T).GetField("foodId").GetValue(i) == id);
    }

    /// <summary>
    /// LabelNum text of the piece counter, three digits such as "010".
    /// </summary>
    static string Count(LunchBoxManager m) { return m.transform.Find("CountObject/ButtonIcon/Labels/LabelNum").GetComponent<UILabel>().text; }

    /// <summary>
    /// Presses the undo button the way NGUI would, by sending OnClick.
    /// </summary>
    static void Undo(LunchBoxManager m) { m.GetComponentInChildren<LunchBoxUndo>().SendMessage("OnClick"); }

    /// <summary>Presses a piece, drags the mouse to a screen point over some frames, releases (TouchMove, then NGUI's OnPress(false)).</summary>
    static void Drag(FoodObject food, Vector3 to)
    {
        // The press starts at the piece's own screen position, so the grab offset is zero and the
        // piece ends exactly under the release point.
        Input.mousePosition = Camera.main.WorldToScreenPoint(food.transform.position);
        Input.mouseHeld[0] = true;
        food.OnPress(true);
        // One frame with the button held and the mouse at the start, then one at the target, so
        // the move is seen while held.
        Engine.Tick();
        Input.mousePosition = to;
        Engine.Tick();
        // The mouse is let go and a frame runs before the press ends on the piece.
        Input.mouseHeld[0] = false;
        Engine.Tick();
        food.OnPress(false);
    }

    [Fact]
    public void OpeningRestoresTheBoxAndPiecesSavedOnLeaving()
    {
        using var w = new TestWorld();
        var m = Open(w);
        // Four icons in all, counting those in inactive panels.
        Assert.Equal(new[] { EggPiece, Dish, Stamp, 1202 }.OrderBy(i => i), m.GetComponentsInChildren<FoodIcon>(true).Select(i => i.foodId).OrderBy(i => i));
        Icon<FoodIcon>(m, EggPiece).SendMessage("OnClick");
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        Icon<BoxIcon>(m, 2001).SendMessage("OnClick");
        // The dish is the second piece placed. Its position is kept to compare after the round
        // trip.
        Vector2 dishAt = m.foodObjects[1].mPosition;
        // Leaving the scene saves the box and its pieces.
        Enter(w, "Empty");

        // Entering again makes a new manager, which is read from the saved record.
        m = Enter(w);
        Assert.Equal(2001, m.selectingBoxId);
        Assert.Equal(new[] { EggPiece, Dish }, m.foodObjects.Select(f => f.mFoodData.id));
        Assert.Equal(dishAt, m.foodObjects[1].mPosition);
        // Stock of 3 minus the one restored egg piece.
        Assert.Equal(2, Icon<FoodIcon>(m, EggPiece).have);
        Assert.Equal("002", Count(m));
        Undo(m); // the load left nothing to undo
        Assert.Equal(2, m.foodObjects.Count);
    }

    [Fact]
    public void AddingPiecesTakesEggStockAndStopsAtTheLimit()
    {
        using var w = new TestWorld();
        var m = Open(w, eggs: 2);
        var egg = Icon<FoodIcon>(m, EggPiece);
        // The first egg piece comes from a tap, the second from a drag.
        egg.SendMessage("OnClick");
        Input.mousePosition = Camera.main.WorldToScreenPoint(egg.transform.position);
        Input.mouseHeld[0] = true; // a drag out of the icon takes a piece along
        egg.SendMessage("OnDragStart");
        Input.mousePosition = Centre + new Vector3(0, 100);
        Engine.Tick();
        Input.mouseHeld[0] = false;
        Engine.Tick();
        // The dragged piece sits at the world point of the release position, within 1e-4.
        Assert.True(((Vector3)m.foodObjects[1].mPosition - Camera.main.ScreenToWorldPoint(Input.mousePosition)).magnitude < 1e-4f);
        egg.SendMessage("OnClick");
        Assert.Equal(2, m.foodObjects.Count); // no stock left for a third egg
        Assert.Equal(0, egg.have);
        // At zero stock the icon's collider is switched off, so it takes no more taps or drags.
        Assert.False(egg.GetComponent<BoxCollider>().enabled);
        // The piece added last, the dragged one, is the selected piece.
        Assert.Same(m.foodObjects[1], m.GetSelectingFood());

        var dish = Icon<FoodIcon>(m, Dish);
        // Two eggs plus eight dishes make 10 pieces, shown as "010", which reaches the limit.
        for (int i = 0; i < 8; i++) dish.SendMessage("OnClick");
        Assert.Equal("010", Count(m));
        dish.SendMessage("OnDragStart"); // a drag out of the icon at the limit goes the tap's way: the buy popup, warning shown
        Assert.Equal(10, m.foodObjects.Count);
        var popup = TestWorld.Opened<PopupBuyLunchBoxLimit>();
        Assert.True(popup.transform.Find("TransformObject/Warning").gameObject.activeSelf);

        Undo(m); // the last tap's piece goes
        Assert.Equal(9, m.foodObjects.Count);
    }

    [Fact]
    public void MovingAndBinningAPieceAreUndone()
    {
        using var w = new TestWorld();
        var m = Open(w);
        var egg = Icon<FoodIcon>(m, EggPiece);
        egg.SendMessage("OnClick");
        var food = m.foodObjects[0];
        Vector2 start = food.mPosition;
        // The target is 50 pixels right of and 100 below the origin point.
        Drag(food, Centre + new Vector3(50, -100));
        Assert.True(((Vector3)food.mPosition - Camera.main.ScreenToWorldPoint(Centre + new Vector3(50, -100))).magnitude < 1e-4f); // follows the mouse
        Assert.False(m.isMoving);
        Vector2 moved = food.mPosition;
        Assert.NotEqual(start, moved);

        Drag(food, new Vector3(320, 5000)); // far above the screen: clamped to the top, over the bin line
        Assert.Empty(m.foodObjects);
        Assert.Equal(3, egg.have); // the egg goes back to stock

        Undo(m); // the piece comes back where it was grabbed
        var back = Assert.Single(m.foodObjects);
        Assert.Equal(moved, back.mPosition);
        // The restored piece takes its egg from stock again.
        Assert.Equal(2, egg.have);
        Undo(m); // then the move
        Assert.Equal(start, back.mPosition);
        // The check comes one frame after this undo.
        Undo(m); // then the tap that placed it
        Engine.Tick();
        Assert.Empty(m.foodObjects);
    }

    [Fact]
    public void TheOperationButtonScalesAndRotatesWithinTheLimits()
    {
        using var w = new TestWorld();
        var m = Open(w);
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        var food = m.foodObjects[0];
        var button = m.transform.Find("OperationPanel/Button").gameObject;
        Assert.True(button.transform.parent.gameObject.activeSelf); // the tapped piece is selected
        // Angle and distance of the sprite's corner handle from the piece centre at scale 1 and no
        // rotation, about 0.675 rad and 64.03 pixels.
        float rest = Mathf.Atan2(40, 50), half = new Vector2(50, 40).magnitude;
        // Under the manager a local unit is a screen pixel: the drag vector is the mouse minus the piece.
        Vector3 Drag(float scale, float degrees)
        {
            // The handle's angle is the corner angle plus the wanted rotation. Its distance is the
            // corner distance times the wanted scale.
            float a = rest + degrees * Mathf.Deg2Rad;
            return Centre + food.transform.localPosition + new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * half * scale;
        }
        Input.mousePosition = Drag(1, 0);
        // The press starts on the handle at scale 1 and 0 degrees, so later moves read as ratios
        // and angle differences from it.
        button.SendMessage("OnPress", true);
        // A move to 1.2 times the distance, turned 30 degrees, gives scale 1.2 and rotation 30.
        Input.mousePosition = Drag(1.2f, 30);
        Engine.Tick();
        Assert.Equal(1.2f, food.mScale, 3);
        Assert.Equal(30f, food.mRotation, 2);
        // Three times the distance asks for scale 3, which is held at 1.5.
        Input.mousePosition = Drag(3, 30);
        Engine.Tick();
        Assert.Equal(1.5f, food.mScale); // scale_max 150
        // A tenth of the distance asks for 0.1, which is held at 0.8. Rotation still follows
        // freely to -45.
        Input.mousePosition = Drag(0.1f, -45);
        Engine.Tick();
        Assert.Equal(0.8f, food.mScale); // scale_min 80
        Assert.Equal(-45f, food.mRotation, 2);
        button.SendMessage("OnPress", false);
        Engine.Tick();

        Undo(m); // one step for the whole drag
        Assert.Equal(1f, food.mScale);
        Assert.Equal(0f, food.mRotation);
    }

    [Fact]
    public void ChangingTheBoxRebuildsItsCollidersAndIsUndone()
    {
        using var w = new TestWorld();
        var m = Open(w);
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        var food = m.foodObjects[0];
        var box = m.transform.Find("LunchBox");
        // Sent as the engine would send it: a trigger from the box's first child collider marks
        // the piece as inside.
        food.SendMessage("OnTriggerStay", box.GetChild(0).GetComponent<Collider>()); // the engine's trigger
        Assert.False(food.IsOut());

        m.SetActiveBoxPanel();
        // Box 2000 is the one selected at the start.
        Assert.True(Icon<BoxIcon>(m, 2000).transform.Find("SelectedIcon").gameObject.activeSelf);
        Icon<BoxIcon>(m, 2001).SendMessage("OnClick");
        Engine.Tick();
        Assert.Equal(2001, m.selectingBoxId);
        Assert.Equal("Lunch2001", box.GetComponent<UISprite>().spriteName);
        // The box's collider children are replaced: box 2001 has exactly a box collider child and
        // a sphere child.
        Assert.Equal(new[] { "Box0", "Sphere1" }, Enumerable.Range(0, box.childCount).Select(i => box.GetChild(i).name));
        Assert.Equal(150f, box.Find("Sphere1").GetComponent<SphereCollider>().radius);
        Assert.True(food.IsOut()); // out until a trigger says otherwise
        Assert.False(Icon<BoxIcon>(m, 2000).transform.Find("SelectedIcon").gameObject.activeSelf);
        // An exit leaves the piece out.
        food.SendMessage("OnTriggerExit", box.GetChild(0).GetComponent<Collider>());
        Assert.True(food.IsOut());

        // Undoing the box change puts back box 2000 with a single collider child, and keeps the
        // piece.
        Undo(m);
        Engine.Tick();
        Assert.Equal(2000, m.selectingBoxId);
        Assert.Equal(1, box.childCount);
        Assert.Single(m.foodObjects);
    }

    [Fact]
    public void DeleteAllAsksFirstAndGivesTheEggsBack()
    {
        using var w = new TestWorld();
        var m = Open(w);
        var egg = Icon<FoodIcon>(m, EggPiece);
        egg.SendMessage("OnClick");
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        var top = m.GetComponentInChildren<LunchBoxButtonUI>();

        // Deleting everything first opens a confirmation popup.
        top.OnLuchBoxAllDelete();
        BackButtonDispatcher.PopAndExecute(); // the back key answers no
        Assert.Equal(2, m.foodObjects.Count);
        top.OnLuchBoxAllDelete(); // not locked by the first popup
        // Answering yes clears the pieces once a frame has run.
        TestWorld.Opened<PopupConfirmAllDeleteFood>().OnClickYes();
        Engine.Tick();
        Assert.Empty(m.foodObjects);
        // Both pieces are gone and the egg stock is back to its full 3.
        Assert.Equal(3, egg.have);
        Assert.Equal("000", Count(m));
        Undo(m); // nothing to undo after it
        Assert.Empty(m.foodObjects);
    }

    [Fact]
    public void SaveSlotsSaveLoadAndDelete()
    {
        using var w = new TestWorld();
        var m = Open(w);
        Icon<FoodIcon>(m, EggPiece).SendMessage("OnClick");
        Icon<BoxIcon>(m, 2001).SendMessage("OnClick");
        // The box state saved into a slot is one egg piece in box 2001.
        m.OnClickOpenSlotList();
        var list = TestWorld.Opened<PopupLunchBoxSlotSaveList>();
        var grid = list.transform.Find("TransformObject/ScrollView/Grid");
        Assert.Equal(3, grid.childCount); // s_constants: three slots to start with
        // Saving into the second row. The same slot is loaded and deleted below with the number 2.
        grid.Find("Slot02/ButtonSave").SendMessage("OnClick");
        Engine.Tick();
        // The slot name starts with today's date in year/month/day form.
        Assert.StartsWith(DateTime.Now.ToString("yyyy/MM/dd"), grid.Find("Slot02/LabelName").GetComponent<UILabel>().text); // named by the time
        Assert.True(grid.Find("Slot02/ButtonLoad").GetComponent<UIButton>().isEnabled);
        Assert.Equal(2001, LunchBoxSaveData.Load().slot_save_datas.Single().box_id); // written at once

        // Clears the pieces and switches to box 2000, so that the load below visibly brings back
        // both.
        m.DeleteAllFoodObject();
        m.SetSelectingBox(2000);
        list.OnClickLoad(2);
        Assert.Equal(2001, m.selectingBoxId);
        Assert.Equal(EggPiece, Assert.Single(m.foodObjects).mFoodData.id);
        // Loading takes the restored egg from stock again: 3 minus 1.
        Assert.Equal(2, Icon<FoodIcon>(m, EggPiece).have);

        m.OnClickOpenSlotList();
        list = TestWorld.Opened<PopupLunchBoxSlotSaveList>();
        list.OnClickDelete(2);
        Assert.Empty(LunchBoxSaveData.Load().slot_save_datas);
        // After the delete, the list rows are rebuilt and the row's load button is disabled.
        Assert.False(list.transform.Find("TransformObject/ScrollView/Grid/Slot02/ButtonLoad").GetComponent<UIButton>().isEnabled); // rows rebuilt

        // The slot shop opened from the list refreshes it once a slot item is bought.
        var holder = new GameObject("SlotShopPrefabs");
        holder.SetActive(false);
        var shop = TestWorld.Prefab(holder, "Panels/PopupBuyLunchBoxSlotSave", typeof(UIPanel), typeof(Animator), typeof(PopupBuyLunchBoxSlotSave));
        World.Node(shop, "TransformObject/Grid", typeof(UIGrid));
        var item = World.Node(holder, "SlotItem", typeof(ButtonBuyLunchboxSlotItem));
        foreach (string n in new[] { "Frame/LabelGp", "Frame/Name" }) World.Node(item, n, typeof(UILabel));
        foreach (string n in new[] { "Frame", "Frame/ItemImage" }) World.Node(item, n, typeof(UISprite));
        shop.GetComponent<PopupBuyLunchBoxSlotSave>().buttonPrefab = item;
        list.OnClickBuySlot();
        // An item is granted to the user before the shop refreshes; after that the list shows a
        // fourth row.
        w.Global.user.AddItem(701, 1);
        TestWorld.Opened<PopupBuyLunchBoxSlotSave>().Reflesh();
        Assert.Equal(4, list.transform.Find("TransformObject/ScrollView/Grid").childCount);
    }

    [Fact]
    public void ABoxSavedWithAPieceNoLongerInTheDataLoadsTheRest()
    {
        using var w = new TestWorld();
        var m = Open(w);
        // Slot 1 holds a piece id with no food data and a dish placed far off screen (y 5).
        var slot = new LunchboxSlotData { slot_id = 1, box_id = 2000 };
        slot.foodObject_list.Add(new LunchBoxSaveData.FoodDataRecord { id = 9999, scale = 1 });
        slot.foodObject_list.Add(new LunchBoxSaveData.FoodDataRecord { id = Dish, position = new Vector2(0.1f, 5f), scale = 1.2f, rotation = 10 });
        m.lunchBoxRecord.slot_save_datas.Add(slot);
        m.SlotLoad(1);
        var dish = Assert.Single(m.foodObjects);
        // x 0.1 is kept, y 5 is brought back to 1; the unknown id is skipped.
        Assert.Equal(new Vector2(0.1f, 1f), dish.mPosition); // kept on screen
        Assert.Equal(1.2f, dish.mScale);
    }

    [Fact]
    public void ARefusedLimitBuyKeepsNothingAndBuyingRaisesItUpToTheLast()
    {
        using var w = new TestWorld();
        // The server's price list gets the two limit steps (shop category LunchBox_Limit), beside what it holds.
        string file = TestWorld.Server.DataPath("shop_list.json");
        var list = File.Exists(file) ? System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file)) : System.Text.Json.Nodes.JsonNode.Parse("{\"records\":[]}");
        // Step 1 costs 10 and step 2 costs 20, both with pay type 1.
        foreach (var (id, price) in new[] { (1, 10), (2, 20) })
            list["records"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse($"{{\"id\":{id},\"category\":{(int)Constants.SHOP_CATEGORY.LunchBox_Limit},\"price\":{price},\"pay_type\":1}}"));
        File.WriteAllText(file, list.ToJsonString());
        // The server holds 5 while the client believes 30.
        TestWorld.Server.EditUser(w.Global.user.guid, u => u["present_jewel"] = 5);
        w.Global.user.goldGP = 30; // a stale balance: the server refuses, and a later check grants nothing
        var m = Open(w);
        m.labelObjectCount.OnButtonLimitUnLock();
        TestWorld.Opened<PopupBuyLunchBoxLimit>().OnClickBuy();
        // The failed buy ends in the connection failure notice, and no purchase is recorded.
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupFailedConnectGameNotice>().Any());
        Assert.False(w.Global.user.IsBuyDataFile());
        // The engine is reset and the world booted again, so the next Open starts from what the
        // server now holds.
        Engine.Reset();
        w.Boot();
        TestWorld.Server.EditUser(w.Global.user.guid, u => u["present_jewel"] = 30);
        w.Global.user.goldGP = 30;
        m = Open(w);

        // Each pass buys the next step and waits until the user's limit id reaches it.
        for (int id = 1; id <= 2; id++)
        {
            m.labelObjectCount.OnButtonLimitUnLock();
            var popup = TestWorld.Opened<PopupBuyLunchBoxLimit>();
            // The warning stays hidden here, unlike the buy popup opened at the piece limit.
            Assert.False(popup.transform.Find("TransformObject/Warning").gameObject.activeSelf);
            popup.OnClickBuy();
            TestWorld.TickUntil(() => w.Global.user.lunchBoxLimitId == id);
            popup.DestroySelf(); // the close animation's event
            Assert.False(SceneManager.Search().sceneRoot.IsOpenPopup());
        }
        // Two steps raise the limit to 20. 30 minus 10 minus 20 leaves no gold.
        Assert.Equal(20, m.foodObjectLimitNum);
        Assert.Equal("020", m.transform.Find("CountObject/ButtonIcon/Labels/LabelMax").GetComponent<UILabel>().text);
        Assert.Equal(0, w.Global.user.goldGP);

        m.labelObjectCount.OnButtonLimitUnLock(); // the last step: nothing more to buy
        Assert.NotNull(UnityEngine.Object.FindObjectsOfType<PopupController>().SingleOrDefault(p => p.name.EndsWith("PopupMaxLunchBoxLimit")));
    }

    [Fact]
    public void FinishingRatesTheBoxDrawsItsFortuneCountsTheAchievementsAndTheBoxIsSavedOnLeaving()
    {
        using var w = new TestWorld();
        var m = Open(w);
        Icon<FoodIcon>(m, EggPiece).SendMessage("OnClick"); // one egg in the box meets only rating 1 (ALWAYS)
        // Finishing adds 1 to achievement 9's count and shows the share panel as a child of the
        // manager.
        m.GetComponentInChildren<LunchBoxButtonUI>().OnLunchBoxFinish();
        Assert.Equal(1, w.Global.userAchievement.GetUserAchievement(9).count);
        var panel = m.transform.Find("LunchBoxSharePanel(Clone)");
        Assert.Equal("A calm lunch.", panel.Find("Diagnostication/Label").GetComponent<UILabel>().text);
        // The saved user data keeps the rating ids under the key "diagostication", written as it
        // stands.
        Assert.Equal("[1]", ((System.Collections.IDictionary)MiniJSON.Json.Deserialize(w.Global.saveLoad.StrUserData))["diagostication"]);
        string fortune = panel.Find("FortuneResult/Label").GetComponent<UILabel>().text;
        // Each divination text is turned into a pattern with {0} as a wildcard; the fortune label
        // must match one of them in full.
        Assert.Contains(StaticDataLoader.s_DivinationsText.records, r => Regex.IsMatch(fortune, "^" + Regex.Escape(r.text).Replace(@"\{0}", ".+") + "$"));
        Assert.True(w.Global.userAchievement.CheckDiagnos()); // as the next home set-up runs it (HomeStateInitialize.Init)
        Assert.True(w.Global.userAchievement.GetUserAchievement(7).is_clear);
        Assert.Contains("LunchBox/Finish//", TapJoyHelper.events);

        // Leaving clears the static instance and saves the pieces.
        Enter(w, "Empty");
        Assert.Null(LunchBoxManager.GetInstance());
        var saved = LunchBoxSaveData.Load();
        Assert.Equal(EggPiece, Assert.Single(saved.foodDataRecord).id);
    }

    [Fact]
    public void TheRatingDrawsAmongTheGroupsTheBoxMeets()
    {
        using var w = new TestWorld();
        var m = Open(w);
        // Three eggs and one dish, then the first egg is marked out of the box.
        for (int i = 0; i < 3; i++) Icon<FoodIcon>(m, EggPiece).SendMessage("OnClick");
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        m.foodObjects[0].SetIsOut(true);
        // Builds one condition row: rows that share an id form one rating group.
        s_diagnostication.Record R(int id, Diagnostication.eType type, int value) =>
            new s_diagnostication.Record { diagnostication_id = id, diagnostication_type = (int)type, union_int = value };
        try
        {
            var table = StaticDataLoader.s_Diagnostication;
            // Only group 1 is met here, so it is the only possible draw.
            table.records = new[] {
                R(1, Diagnostication.eType.NO_EGG, 0), R(1, Diagnostication.eType.EGG_COUNT_OVER, 3),   // either one: met
                R(2, Diagnostication.eType.OKAZU_COUNT_OVER, 2),                                          // one side dish only
                R(3, Diagnostication.eType.SELECT_KIND_ONLY, 1), R(3, Diagnostication.eType.CALORIE_OVER, 201),
                R(4, Diagnostication.eType.DESIGNATION_LUNCHBOX, 2001),
            };
            Assert.Equal(1, Diagnostication.Execution(m.foodObjects).diagnostication_id);
            // Neither condition holds, so no rating is drawn.
            table.records = new[] { R(5, Diagnostication.eType.BENTO_SIZE_OVER_COUNT, 2), R(6, Diagnostication.eType.ONLY_EGG_COUNT_OVER, 4) };
            Assert.Null(Diagnostication.Execution(m.foodObjects));
            table.records = new[] { R(5, Diagnostication.eType.BENTO_SIZE_OVER_COUNT, 1), R(7, Diagnostication.eType.LOW_PROBABILITY, 100), R(8, Diagnostication.eType.ALWAYS, 0) };
            Assert.Equal(7, Diagnostication.Execution(m.foodObjects).diagnostication_id); // the rare one wins alone
        }
        finally { StaticDataLoader.StaticDataUnload(); } // the tables read afresh
    }

    [Fact]
    public void TheFortuneNamesAFreshEggOnEachDraw()
    {
        using var w = new TestWorld();
        // A fortune label with no parent, separate from any scene.
        var label = World.Node(null, "FortuneResult", typeof(LunchBoxFortuneResult));
        World.Node(label, "Label", typeof(UILabel));
        var table = StaticDataLoader.s_Divinations;
        // The single record of the random-egg type. Only it stays in the table, so every draw uses
        // it.
        var eggRand = table.records.Single(r => r.type == (int)Divinations.eType.GUDETAMA_RAND);
        try
        {
            table.records = new[] { eggRand };
            // Forty draws must name more than one distinct egg.
            var eggs = Enumerable.Range(0, 40).Select(_ => Divinations.Execution().contents_id).Distinct().ToList();
            Assert.True(eggs.Count > 1);
            Assert.Equal(0, eggRand.contents_id); // the master record keeps no draw

            var drawn = Divinations.Execution();
            // The label text is "Lucky egg: " plus the drawn egg's name and a full stop.
            label.GetComponent<LunchBoxFortuneResult>().Init(new FortuneResult(drawn));
            Assert.Equal("Lucky egg: " + StaticDataLoader.GetEggNameById(drawn.contents_id) + ".", label.GetComponentInChildren<UILabel>().text);
            }
        finally { StaticDataLoader.StaticDataUnload(); } // the tables read afresh
    }
}
