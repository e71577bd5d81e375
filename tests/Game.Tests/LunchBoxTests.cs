using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lunch box editor: the "LunchBox" scene built in code (the manager and the children its code
/// finds), entered as a scene change, driven by the handlers NGUI and the engine call.
/// Under the manager (scale 2/1136, as the UI root gives) a local unit is a screen pixel.
/// </summary>
public class LunchBoxTests
{
    const int EggPiece = 1001, Dish = 1101, Stamp = 1201; // egg piece opened by egg 9's eat count
    static readonly Vector3 Centre = new Vector3(320, 568);

    static GameObject Prefab(GameObject holder, string path, params Type[] components)
    {
        var go = World.Node(holder, path.Substring(path.LastIndexOf('/') + 1), components);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>Boots, opens eggs and box 2001 to the user, places the scene and piece prefabs, enters the editor.</summary>
    static LunchBoxManager Open(TestWorld w, int eggs = 3)
    {
        w.Global.userDictionary.Add(9);
        w.Global.userDictionary.SetEatCount(9, eggs);
        if (!w.Global.user.lunchBoxObjectIds.Contains(2001)) w.Global.user.lunchBoxObjectIds.Add(2001);

        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var scene = Prefab(holder, "Scenes/LunchBox", typeof(SceneRoot), typeof(SceneLunchBox));
        var m = World.Node(scene, "LunchBoxManager", typeof(LunchBoxManager));
        m.transform.localScale = Vector3.one * (2f / 1136);
        foreach (string n in new[] { "FoodObjectSourcesParent", "FoodObjectParent", "ButtonUIPanel", "OperationPanel/Button" }) World.Node(m, n);
        World.Node(m, "LunchBox", typeof(UISprite));
        World.Node(m, "OperationPanel", typeof(UISprite), typeof(OperationPanel));
        World.Node(m, "DustPanel/Dustbox", typeof(UISprite), typeof(BoxCollider), typeof(LunchBoxDustBox));
        foreach (string p in new[] { "GudePanel", "FoodPanel", "BoxPanel" })
        {
            World.Node(m, p + "/Pivot/Panel", typeof(UIScrollView));
            World.Node(m, p + "/Pivot/Panel/Grid", typeof(UIGrid));
            World.Node(m, p + "/Pivot/BG", typeof(UISprite), typeof(BoxCollider));
            World.Node(m, p + "/Pivot/LabelCategoryName", typeof(UILabel));
            World.Node(m, p, typeof(FoodPanel)).SetActive(false);
        }
        World.Node(m, "CountObject/ButtonIcon/Labels/LabelNum", typeof(UILabel));
        World.Node(m, "CountObject/ButtonIcon/Labels/LabelMax", typeof(UILabel));
        World.Node(m, "CountObject", typeof(LunchBoxLabelObjectCount));
        World.Node(m, "ButtonUndo", typeof(LunchBoxUndo));
        World.Node(m, "ButtonTop", typeof(LunchBoxButtonUI));
        World.Node(m, "CaptureScreen", typeof(CaptureScreen));

        Prefab(holder, "Scenes/LunchBox/FoodObject", typeof(FoodObject), typeof(BoxCollider));
        Prefab(holder, "Scenes/LunchBox/FoodSprite", typeof(UISprite)).GetComponent<UISprite>().SetDimensions(100, 80);
        World.Node(Prefab(holder, "Scenes/LunchBox/FoodIcon", typeof(UISprite), typeof(BoxCollider), typeof(FoodIcon)), "Label", typeof(UILabel));
        World.Node(Prefab(holder, "Scenes/LunchBox/BoxIcon", typeof(UISprite), typeof(BoxIcon)), "SelectedIcon", typeof(UISprite));
        Prefab(holder, "Scenes/LunchBox/LunchBoxCollider", typeof(BoxCollider), typeof(SphereCollider), typeof(Rigidbody)).tag = "LunchBoxCollider";
        Prefab(holder, "Scenes/LunchBox/LunchBoxSharePanel");
        Prefab(holder, "Scenes/Empty", typeof(SceneRoot));
        Prefab(holder, "Camera/Camera(20)Pop");
        foreach (var t in new[] { typeof(PopupBuyLunchBoxLimit), typeof(PopupController), typeof(PopupConfirmAllDeleteFood), typeof(PopupLunchBoxSlotSaveList) })
        {
            string name = t == typeof(PopupController) ? "PopupMaxLunchBoxLimit" : t.Name;
            var popup = Prefab(holder, "Panels/" + name, typeof(UIPanel), typeof(Animator), t);
            foreach (string n in new[] { "LabelLimit", "LabelPrice", "Warning", "ButtonBuy", "ScrollView/Grid" })
                World.Node(popup, "TransformObject/" + n, n == "ButtonBuy" ? typeof(UIButton) : n == "ScrollView/Grid" ? typeof(UIGrid) : typeof(UILabel));
        }
        var row = Prefab(holder, "Scenes/LunchBox/SlotSaveListItem");
        World.Node(row, "LabelName", typeof(UILabel));
        foreach (string b in new[] { "ButtonSave", "ButtonLoad", "ButtonDelete" }) World.Node(row, b, typeof(UIButton));
        return Enter(w);
    }

    static LunchBoxManager Enter(TestWorld w, string scene = "LunchBox")
    {
        SceneManager.Search().ChangeSceneWithAnimation(scene);
        w.Global.blinderPanel.OnCloseEnd(); // the blind's close animation event
        if (scene != "LunchBox") { Engine.Tick(); return null; }
        var m = SceneManager.Search().sceneRootObject.GetComponentInChildren<LunchBoxManager>();
        TestWorld.TickUntil(() => LunchBoxManager.GetInstance() == m);
        return m;
    }

    static T Icon<T>(LunchBoxManager m, int id) where T : Component
    {
        return m.GetComponentsInChildren<T>(true).First(i => (int)typeof(T).GetField("foodId").GetValue(i) == id);
    }

    static string Count(LunchBoxManager m) { return m.transform.Find("CountObject/ButtonIcon/Labels/LabelNum").GetComponent<UILabel>().text; }

    static void Undo(LunchBoxManager m) { m.GetComponentInChildren<LunchBoxUndo>().SendMessage("OnClick"); }

    static T Popup<T>() where T : Component
    {
        var p = UnityEngine.Object.FindObjectsOfType<T>().Last();
        Engine.Tick(); Engine.Tick();
        (p as PopupController)?.FinishOpen(); // the open animation's event
        return p;
    }

    /// <summary>Presses a piece, drags the mouse to a screen point over some frames, releases (TouchMove, then NGUI's OnPress(false)).</summary>
    static void Drag(FoodObject food, Vector3 to)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(food.transform.position);
        Input.mouseHeld[0] = true;
        food.OnPress(true);
        Engine.Tick();
        Input.mousePosition = to;
        Engine.Tick();
        Input.mouseHeld[0] = false;
        Engine.Tick();
        food.OnPress(false);
    }

    [Fact]
    public void OpeningRestoresTheBoxAndPiecesSavedOnLeaving()
    {
        using var w = new TestWorld();
        var m = Open(w);
        Assert.Equal(new[] { EggPiece, Dish, Stamp, 1202 }.OrderBy(i => i), m.GetComponentsInChildren<FoodIcon>(true).Select(i => i.foodId).OrderBy(i => i));
        Icon<FoodIcon>(m, EggPiece).SendMessage("OnClick");
        Icon<FoodIcon>(m, Dish).SendMessage("OnClick");
        Icon<BoxIcon>(m, 2001).SendMessage("OnClick");
        Vector2 dishAt = m.foodObjects[1].mPosition;
        Enter(w, "Empty");

        m = Enter(w);
        Assert.Equal(2001, m.selectingBoxId);
        Assert.Equal(new[] { EggPiece, Dish }, m.foodObjects.Select(f => f.mFoodData.id));
        Assert.Equal(dishAt, m.foodObjects[1].mPosition);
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
        for (int i = 0; i < 3; i++) egg.SendMessage("OnClick");
        Assert.Equal(2, m.foodObjects.Count); // no stock left for a third egg
        Assert.Equal(0, egg.have);
        Assert.False(egg.GetComponent<BoxCollider>().enabled);
        Assert.Same(m.foodObjects[1], m.GetSelectingFood());
        Assert.True(m.foodObjects[1].GetDepth() > m.foodObjects[0].GetDepth());

        var dish = Icon<FoodIcon>(m, Dish);
        for (int i = 0; i < 8; i++) dish.SendMessage("OnClick");
        Assert.Equal("010", Count(m));
        Assert.Equal("010", m.transform.Find("CountObject/ButtonIcon/Labels/LabelMax").GetComponent<UILabel>().text);
        dish.SendMessage("OnClick"); // at the limit: the buy popup, warning shown
        Assert.Equal(10, m.foodObjects.Count);
        var popup = Popup<PopupBuyLunchBoxLimit>();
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
        Assert.Equal(2, egg.have);
        Undo(m); // then the move
        Assert.Equal(start, back.mPosition);
        Undo(m); // then the tap that placed it
        Engine.Tick();
        Assert.Empty(m.foodObjects);
    }
}
