/*
 * These tests drive the home screen's cooking flow frame by frame. Each test builds a kitchen of
 * UI objects and prefabs on a booted TestWorld, enters a cookware state and calls the handlers
 * that taps, animation events and popups would call. It then moves the cook's finish time and
 * ticks the engine until a state is reached. Private fields such as recipe and egg records and
 * roulette panels are read by reflection. Share adds up panel widths per result, so wheel rates
 * compare as fractions of 1.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The kitchen: a home state manager holding HomeStateCooking with the cooking UI children its code
/// finds, and the prefabs it loads, built in code on a booted test world.
/// </summary>
public class CookingTests
{
    /// <summary>
    /// Construction ends with the home state manager initialised and one frame run, so a test can
    /// enter a cookware state right away.
    /// </summary>
    sealed class Kitchen
    {
        public readonly GlobalObject G;
        public readonly HomeStateManagement Home;
        public readonly HomeStateCooking Cooking;
        public readonly Transform UI;
        public readonly Roulette Roulette;
        public readonly Animator CutIn, MoveBlinder;
        readonly GameObject prefabs = new GameObject("Prefabs");

        /// <summary>
        /// The user's first cookware record; the tests use it as the chop board that Enter opens by
        /// default.
        /// </summary>
        public CookWareKitchenData Chop => G.userItems.cookWareDatas[0];

        public Kitchen(GlobalObject g, bool tutorialDone = true)
        {
            G = g;
            // With tutorial 1's flag set, entering the kitchen runs the normal flow. The tutorial
            // test passes false and checks that the flag is 1 once the tutorial ends.
            if (tutorialDone) g.user.gameflags[StaticDataLoader.GetTutorialFlagNameById(1)] = 1;
            GDUtillity.CheckUnlockRecipe(1);   // as the home's initialize state does
            // Made inactive before any prefab is added, so every template placed under it stays
            // out of the active hierarchy.
            prefabs.SetActive(false);
            foreach (string cam in new[] { "Camera/Camera(20)Pop", "Camera/Camera(75)TPop" }) Prefab(cam);
            Prefab("Scenes/Home/SelectRecipe/SelectRecipe", typeof(SelectRecipeObject));
            Prefab("Scenes/Home/SelectRecipe/SelectGudetama", typeof(SelectGudetamaObject));
            World.Node(Prefab("Scenes/Home/CookingUI/FoodStuff", typeof(FoodStuff), typeof(Animator)), "Sprite", typeof(UISprite));
            Popup("Panels/CookingPopup", typeof(PopupCookingStart));
            foreach (string p in new[] { "PopUpBigSuccess", "PopUpSurprise", "PopUpFailure" }) Popup("Panels/" + p, typeof(PopupResultEffect));
            var discover = Popup("Panels/PopupDiscover", typeof(PopupDiscover));
            foreach (string l in new[] { "Name/LabelName", "GP/LabelGPNum", "GP/LabelGet", "GP/LabelGP", "Explain/LabelExplain" })
                World.Node(discover, "TransformObject/NewGetGudetama/" + l, typeof(UILabel));
            foreach (string n in new[] { "NewIcon", "SuccessAnim", "FailureAnim", "SurpriseAnim" }) World.Node(discover, "TransformObject/NewGetGudetama/" + n);
            World.Node(discover, "TransformObject/NewGetGudetama/Gudetama/Anim/Chara_1", typeof(UISprite));
            World.Node(discover, "TransformObject/DiscoverSnsButton/Button", typeof(BoxCollider));
            World.Node(discover, "TransformObject/DiscoverSnsButton", typeof(DiscoverSnsButton));
            foreach (var (path, type) in new[] { ("Panels/PopupAnnounce", typeof(PopupAnnounce)), ("Panels/PopupAnnounceShop", typeof(PopupAnnounceShop)), ("Panels/PopupAnnounceEggSpall", typeof(PopupAnnounceEggSpall)) })
            {
                var announce = Popup(path, type);
                foreach (string l in new[] { "LabelTitle", "LabelSubTitle", "Explain/LabelExplain", "LabelName", "Price/LabelNum" }) World.Node(announce, "TransformObject/" + l, typeof(UILabel));
                World.Node(announce, "TransformObject/Icon", typeof(UISprite));
                World.Node(announce, "TransformObject/Price/IconGold");
            }
            var boost = Popup("Panels/PopupCookingBoostItem", typeof(PopupCookingBoostItem));
            var buy = Popup("Panels/BuyPopup_Item", typeof(PopupBuyItem));
            foreach (string l in new[] { "LabelName", "LabelExplain", "Lock/LabelCondition", "Purchaseable/ButtonGoldPurchase/Label" }) World.Node(buy, "TransformObject/" + l, typeof(UILabel));
            World.Node(buy, "TransformObject/Item", typeof(UISprite));
            World.Node(buy, "TransformObject/Purchaseable/ButtonGPPurchase/Label", typeof(UILabel));
            foreach (string b in new[] { "ButtonGPPurchase", "ButtonGoldPurchase" }) World.Node(buy, "TransformObject/Purchaseable/" + b, typeof(UIButton), typeof(UISprite));
            foreach (string n in new[] { "Purchased", "ButtonBuyGoldEgg" }) World.Node(buy, "TransformObject/" + n);
            var table = Popup("Panels/PopupInquiryOnTable", typeof(PopupInguiryOnTable));
            World.Node(table, "TransformObject/Base/InguiryText", typeof(UILabel));
            World.Node(table, "TransformObject/Base/ButtonOffTable");

            var root = World.Node(null, "Home", typeof(SceneRoot));
            World.Node(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/CookWareItems");
            var hsm = World.Node(root, "HomeStateManagement");
            var idle = World.Node(hsm, "HomeStateIdle", typeof(HomeStateObjectBase)).GetComponent<HomeStateObjectBase>();
            Cooking = World.Node(hsm, "HomeStateCooking", typeof(HomeStateCooking)).GetComponent<HomeStateCooking>();
            var ui = World.Node(root, "CookingUI");
            UI = ui.transform;
            var objects = World.Node(ui, "CookingObjects");
            World.Node(objects, "ObjectRecipeList");
            World.Node(objects, "ObjectEggList");
            World.Node(objects, "ButtonGradeUp", typeof(ButtonGradeUp), typeof(UIButton));
            var during = World.Node(objects, "DuringCooking", typeof(DuringCooking));
            World.Node(during, "CookingTimeObj/time", typeof(UILabel));
            World.Node(during, "UsefulItemObj");
            World.Node(during, "TimeOverIcon");
            // The timer panel starts inactive; the resume and timer tests expect the cooking code
            // to turn it on.
            during.SetActive(false);
            World.Node(objects, "ObjectsManaita/Manaita", typeof(UISprite));
            World.Node(objects, "ObjectsManaita/ChopBoardAnim", typeof(Animator), typeof(MainCookWareAnim));
            World.Node(objects, "ObjectsFlypan/FrypanAnim/Flypan_Center/Frypan_Front", typeof(UISprite));
            World.Node(objects, "ObjectsFlypan/FrypanAnim", typeof(Animator), typeof(MainCookWareAnim));
            World.Node(objects, "ObjectsNabe/PotAnim", typeof(Animator), typeof(MainCookWareAnim));
            World.Node(objects, "ObjectsMicrowave/MicrowaveAnim", typeof(Animator), typeof(MainCookWareAnim));
            World.Node(ui, "Curtain", typeof(Animator));
            CutIn = World.Node(ui, "RouletteCutIn/Anim", typeof(Animator)).GetComponent<Animator>();
            World.Node(ui, "RouletteCutIn", typeof(RouletteCutIn));
            MoveBlinder = World.Node(ui, "Cooking_MoveBlinder", typeof(Animator), typeof(Cooking_MoveBlinder)).GetComponent<Animator>();
            // Starts in the idle clip, so tests can tell an arrow or swipe by currentState turning
            // to Cooking_MoveRight.
            MoveBlinder.Play("Cooking_MoveIdle");
            Roulette = BuildRoulette(World.Node(ui, "ResultRoulette"));
            World.SetField(Roulette, "PopUpBoostItem", boost.GetComponent<PopupCookingBoostItem>());
            // Tagged so these objects can be found by tag, the way Camera.main finds MainCamera.
            World.Node(null, "ScreenPanel", typeof(UIRoot)).tag = "ScreenPanel";
            World.Node(root, "FoodStuffSet", typeof(CookingFoodStuffs)).tag = "FoodStuffSet";
            // The cooking state gets the cooking UI through its private field rather than by
            // looking it up.
            World.SetField(Cooking, "mCookingUI", UI);

            // INITIALIZE and IDLE_LEFT both map to the plain idle object. The four cookware states
            // all map to the single HomeStateCooking, so moving between cookware stays inside that
            // one object.
            var states = new[] { eHOME_STATE.INITIALIZE, eHOME_STATE.IDLE_LEFT }.Select(s => new HomeStateManagement.HomeStatePair { state = s, stateObject = idle })
                .Concat(new[] { eHOME_STATE.COOKING_MANAITA, eHOME_STATE.COOKING_FLYPAN, eHOME_STATE.COOKING_NABE, eHOME_STATE.COOKING_MICROWAVE }
                    .Select(s => new HomeStateManagement.HomeStatePair { state = s, stateObject = Cooking })).ToArray();
            Home = hsm.AddComponent<HomeStateManagement>();
            // The state table must be in place before Init; the tick after Init lets the first
            // state run one frame.
            World.SetField(Home, "m_homeStateObjects", states);
            Home.Init();
            Engine.Tick();
        }

        /// <summary>
        /// Builds the wheel's children and fills Roulette's private fields through reflection. The
        /// three result popups are loaded by path, so the constructor must already have built those
        /// prefabs, as it does before calling this.
        /// </summary>
        Roulette BuildRoulette(GameObject parent)
        {
            var wheel = World.Node(parent, "ObjectRoulette/Wheel");
            var r = parent.AddComponent<Roulette>();
            foreach (string n in new[] { "BG", "BG_OverTime" }) World.Node(parent, "ObjectRoulette/" + n);
            World.Node(parent, "ObjectRoulette/Image", typeof(UISprite));
            for (int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i++) World.Node(parent, "ObjectRoulette/Rarity/Rarity" + i);
            foreach (string s in new[] { "spriteSuccess", "spriteSurprise", "spriteFailure", "spriteSuccessTimeOver" })
                World.SetField(r, s, World.Node(wheel, s, typeof(UISprite)).GetComponent<UISprite>());
            World.SetField(r, "rouletteObject", wheel);
            World.SetField(r, "itemButton", World.Node(parent, "GameObject/ButtonItem"));
            foreach (string s in new[] { "Tap2Start", "Tap2Stop", "WaitAMinuit" }) World.SetField(r, s, World.Node(parent, s));
            World.Node(parent, "RouletteScrollText/TransformObject/Label", typeof(UILabel));
            World.Node(parent, "RouletteScrollText", typeof(ScrollText));
            foreach (string p in new[] { "PopUpBigSuccess", "PopUpSurprise", "PopUpFailure" })
                World.SetField(r, p, ((GameObject)Resources.Load("Panels/" + p)).GetComponent<PopupResultEffect>());
            return r;
        }

        public GameObject Prefab(string path, params Type[] types) { return TestWorld.Prefab(prefabs, path, types); }

        /// <summary>
        /// Each popup prefab gets a UIPanel and an Animator next to its own script. Tests end a
        /// popup's close by calling DestroySelf, as its close animation's event would.
        /// </summary>
        GameObject Popup(string path, Type type) { return Prefab(path, typeof(UIPanel), typeof(Animator), type); }

        /// <summary>The popup of this type opened last.</summary>
        public T Opened<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Last(); }

        /// <summary>
        /// Reserves the state, then ticks one frame so the manager switches to it; the default is
        /// the chop board.
        /// </summary>
        public void Enter(eHOME_STATE state = eHOME_STATE.COOKING_MANAITA) { Home.ReserveNextState(state); Engine.Tick(); }

        /// <summary>
        /// Passing false leaves out inactive objects, so hidden pages and lists don't count.
        /// </summary>
        public T[] Buttons<T>() where T : Component { return UI.GetComponentsInChildren<T>(false); }

        /// <summary>Lets the buttons pop in, then taps the first of the type.</summary>
        public void Tap<T>(Func<T, bool> which = null) where T : SelectMenuObject
        {
            for (int i = 0; i < 30; i++) Engine.Tick();
            var b = Buttons<T>().First(which ?? (_ => true));
            // OnClick is looked up by name on the runtime type and called with no arguments. First
            // throws if no button matches, and Invoke fails if there is no OnClick.
            b.GetType().GetMethod("OnClick").Invoke(b, null);
        }

        /// <summary>Recipe 101, egg, confirm: the cooking starts.</summary>
        public void StartCooking(int eggId = 1)
        {
            Enter();
            Tap<SelectRecipeObject>();
            // Picks the egg button whose record's egg_id equals eggId; if that egg isn't offered,
            // First throws.
            Tap<SelectGudetamaObject>(b => Egg(b) == eggId);
            var start = Opened<PopupCookingStart>();
            start.OnClickOK();
            start.DestroySelf();   // the Close animation's event
        }

        /// <summary>
        /// Reads the button's private mEgg record; the cast fails if the field holds another type.
        /// </summary>
        public static int Egg(SelectGudetamaObject b) { return ((s_egg.Record)Field(b, "mEgg")).egg_id; }

        /// <summary>Cooking done: the time passed, tap the dish, the curtain and cut-in play out.</summary>
        public void OpenRoulette()
        {
            // A finish time one second in the past makes the next frame see the cook as done.
            Chop.finishProcessingTime = UserServer.GetNowDataTime().AddSeconds(-1);
            Engine.Tick();
            Cooking.cookingDuringParent.OnClick();
            Until(() => Cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT);
            CutIn.Play("Idle");   // the cut-in ended
            // One more frame lets the cooking state move on from ROULETTE_INIT; the rate test then
            // finds ROULETTE_START.
            Engine.Tick();
        }
    }

    [Fact]
    public void EnteringTheChopBoardListsItsRecipesByGradePage()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.Enter();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE, k.Cooking.GetCurrentState());
        // The grade-1 chop board sprite; after the grade-up the same sprite reads G02.
        Assert.Equal("CookWare_Manaita_G01", k.UI.Find("CookingObjects/ObjectsManaita/Manaita").GetComponent<UISprite>().spriteName);
        var recipes = k.Buttons<SelectRecipeObject>();
        Assert.Equal(new[] { 101 }, recipes.Select(r => ((s_cooking_recipes.Record)Field(r, "mRecipe")).recipe_id));
        // Grade 1 shows page 0 only: page 1 (recipe 102) counts as empty until the grade-up.
        Assert.Equal(0, k.Cooking.GetCountActiveRecipePage(1));
    }

    /// <summary>
    /// Instance fields that aren't public. Private fields declared on a base class are not found
    /// with these flags, and Field then throws because GetField gave null.
    /// </summary>
    static readonly System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
    static object Field(object o, string name) { return o.GetType().GetField(name, Private).GetValue(o); }

    /// <summary>Wedge shares of the wheel by attribute.</summary>
    static float Share(Roulette r, eROULETTE_ATTRIBUTE a)
    {
        float sum = 0;
        foreach (object p in (System.Collections.IEnumerable)Field(r, "mRoulettePanels"))
            if ((eROULETTE_ATTRIBUTE)p.GetType().GetField("eAttribute").GetValue(p) == a) sum += (float)p.GetType().GetField("width").GetValue(p);
        return sum;
    }

    /// <summary>Ticks frames (no server answer awaited) until the condition holds.</summary>
    static void Until(Func<bool> condition)
    {
        // The loop runs at most 3000 frames. The assert after it fails the test if the condition
        // still doesn't hold, so a stuck flow ends instead of hanging.
        for (int i = 0; i < 3000 && !condition(); i++) Engine.Tick();
        Assert.True(condition(), "condition not reached");
    }

    /// <summary>
    /// Replaces any existing entry, so the user holds exactly one of the item.
    /// </summary>
    static void Have(TestWorld w, int usefulItemId) { w.Global.userItems.dicUseful[usefulItemId] = new UsefulItemData { id = usefulItemId, count = 1 }; }

    /// <summary>
    /// Each arrow is built per test and linked through private fields to the kitchen's cooking
    /// state, its manager and its move blinder. The blinder must already exist under the cooking
    /// UI.
    /// </summary>
    CookingArrow Arrow(Kitchen k, CookingArrow.LR_Arrow dir)
    {
        var a = World.Node(k.UI.gameObject, "Arrow" + dir, typeof(CookingArrow));
        World.Node(a, "ButtonSprite", typeof(UISprite));
        var arrow = a.GetComponent<CookingArrow>();
        World.SetField(arrow, "arrow", dir);
        World.SetField(arrow, "homeStateCooking", k.Cooking);
        World.SetField(arrow, "homeStateManagerment", k.Home);
        World.SetField(arrow, "mCookingMoveBlinder", k.UI.Find("Cooking_MoveBlinder").GetComponent<Cooking_MoveBlinder>());
        return arrow;
    }

    [Fact]
    public void GradeUpBoughtWithGpOpensTheNextRecipePage()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        w.Global.userDictionary.Add(1);   // the grade-up item opens with an egg of this cookware
        // Starting at 1500 GP and ending at 500 GP means the grade-up costs 1000 GP here.
        w.Global.user.gp = 1500;
        k.Enter();
        var button = k.UI.Find("CookingObjects/ButtonGradeUp");
        Assert.True(button.gameObject.activeSelf);
        EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
        var buy = k.Opened<PopupBuyItem>();
        buy.OnClickBuyButton();
        // Ends the buy popup's close directly, as StartCooking does for the start popup.
        buy.DestroySelf();
        Assert.Contains((int)Constants.ITEM_ID.MANAITA_LV2, w.Global.user.cookItemIds);
        Assert.Equal(500, w.Global.user.gp);
        Assert.Equal("CookWare_Manaita_G02", k.UI.Find("CookingObjects/ObjectsManaita/Manaita").GetComponent<UISprite>().spriteName);

        var top = Arrow(k, CookingArrow.LR_Arrow.TOP_ARROW);
        // Thirty frames let the new grade's recipe buttons pop in before the arrow is used.
        for (int i = 0; i < 30; i++) Engine.Tick();
        top.OnClick_Arrow();
        // The top arrow moves to recipe page 1, which holds recipe 102 after the grade-up.
        Assert.Equal(1, k.Cooking.GetPageActiveRecipe());
        Assert.Equal(new[] { 102 }, k.Buttons<SelectRecipeObject>().Select(r => ((s_cooking_recipes.Record)Field(r, "mRecipe")).recipe_id));
        // Waits until the blinder's input stealer is inactive again after the page change.
        Until(() => !w.Global.blinderPanel.inputStealer.activeSelf);
    }

    [Fact]
    public void RightArrowSkipsToTheNextCookwareWithRecipes()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        // Cookware 1 loses its recipes and cookware 2 gains recipe 301. The right arrow must
        // therefore pass over the second record and land on the third, the pot with cookWareId 3.
        w.Global.userItems.cookWareDatas[1].unlock_recipe_ids.Clear();
        w.Global.userItems.cookWareDatas[2].unlock_recipe_ids.Add(301);
        k.Enter();
        Arrow(k, CookingArrow.LR_Arrow.RIGHT_ARROW).OnClick_Arrow();
        var blinder = k.UI.Find("Cooking_MoveBlinder").GetComponent<Cooking_MoveBlinder>();
        Assert.Equal("Cooking_MoveRight", k.MoveBlinder.currentState);
        blinder.Change();   // animation events
        // The blinder's Change and End are separated by a frame, as two separate animation events
        // would be.
        Engine.Tick();
        blinder.End();
        Assert.Equal(eHOME_STATE.COOKING_NABE, k.Home.GetCurrentState());
        Assert.Equal(3, k.Cooking.activeCookWare.cookWareId);
        // Input is taken again once the move has ended.
        Assert.False(w.Global.blinderPanel.inputStealer.activeSelf);
    }

    [Fact]
    public void ASwipeAfterATouchLostWithoutItsEndStillTurnsThePage()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.Enter();
        k.UI.gameObject.AddComponent<CookingScrollPanel>();
        k.UI.localScale = Vector3.one * 0.002f;   // as under the UI root: a panel unit is about a pixel
        // Named Arrow_R; the swipe must end up in the same Cooking_MoveRight as a tap on this
        // arrow.
        Arrow(k, CookingArrow.LR_Arrow.RIGHT_ARROW).gameObject.name = "Arrow_R";
        // Puts one touch in Input for the next frame; it stays there until the list is cleared
        // again.
        void Touch(int finger, float x, TouchPhase phase)
        {
            Input.touchList.Clear();
            Input.touchList.Add(new Touch { fingerId = finger, position = new Vector2(x, 0), phase = phase });
            Engine.Tick();
        }
        Touch(0, 0, TouchPhase.Began);
        Input.touchList.Clear();   // the touch is gone without an Ended phase
        Engine.Tick();
        Touch(1, 0, TouchPhase.Began);
        // Finger 1 ends 300 pixels left of where it began. This must turn the page even though
        // finger 0 never sent Ended.
        Touch(1, -300, TouchPhase.Ended);
        Assert.Equal("Cooking_MoveRight", k.MoveBlinder.currentState);
    }

    [Fact]
    public void PickingRecipeAndEggStartsCookingAndReentryResumesTheTimer()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.StartCooking(1);
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA, k.Cooking.GetCurrentState());
        Assert.Equal(1, k.Chop.cookingEggId);
        Assert.Equal(101, k.Chop.cookingRecipeId);
        // Recipe 101 with egg 1 is expected to take about 60 s; the 55 to 61 s window allows for
        // time passed since the start.
        Assert.InRange((k.Chop.finishProcessingTime - UserServer.GetNowDataTime()).TotalSeconds, 55, 61);
        // Searches from the topmost ancestor of the cooking state, inactive objects included.
        Assert.NotEmpty(k.Cooking.GetComponentsInParent<Transform>().Last().GetComponentsInChildren<FoodStuff>(true));
        // The saved cook is read back: leaving and coming back shows the running timer (the resume slip).
        k.Enter(eHOME_STATE.IDLE_LEFT);
        k.Enter();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA, k.Cooking.GetCurrentState());
        Engine.Tick();
        // Begins with 00:0, as a timer of about one minute should.
        Assert.StartsWith("00:0", k.Cooking.cookingDuringParent.timeLabel.text);
        // Tapping the dish before the end does nothing; at the end the dish is done.
        k.Cooking.cookingDuringParent.OnClick();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA, k.Cooking.GetCurrentState());
        // A finish time of now makes the next frame see the cook as done.
        k.Chop.finishProcessingTime = UserServer.GetNowDataTime();
        Engine.Tick();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA, k.Cooking.GetCurrentState());
        Assert.False(k.Cooking.cookingDuringParent.cookingTimeObject.activeSelf);
    }

    [Fact]
    public void RouletteIsBuiltFromTheRarityRatesAndBoostItemsReshapeIt()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.StartCooking(1);   // rarity 2: failure 20 %, surprise 10 %
        k.OpenRoulette();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.ROULETTE_START, k.Cooking.GetCurrentState());
        // 0.7 = 1 − 0.2 failure − 0.1 surprise.
        Assert.Equal(0.7f, Share(k.Roulette, eROULETTE_ATTRIBUTE.NORMAL), 3);
        Assert.Equal(0.1f, Share(k.Roulette, eROULETTE_ATTRIBUTE.SURPRIZE), 3);
        Have(w, 301);   // ingredient: success +20 %
        k.Roulette.OnClickBoostItem();
        var popup = k.Opened<PopupCookingBoostItem>();
        popup.OnClickItem(301);
        popup.OnClickClose();
        popup.DestroySelf();
        // The +20 % ingredient is taken from failure: success goes from 0.7 to 0.9, and failure
        // drops from 0.2 to 0.
        Assert.Equal(0.9f, Share(k.Roulette, eROULETTE_ATTRIBUTE.NORMAL), 3);
        Assert.Equal(0f, Share(k.Roulette, eROULETTE_ATTRIBUTE.FAILURE), 3);
    }

    [Fact]
    public void ASurpriseItemKeepsTheSuccessItemsBoost()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        // Rarity 3 gives success 1 − 0.25 − 0.1 = 0.65 before any boost.
        k.StartCooking(2);   // rarity 3: failure 25 %, surprise 10 %
        k.OpenRoulette();
        Have(w, 301);   // ingredient: success +20 %
        Have(w, 304);   // surprise ingredient: surprise +20 %
        k.Roulette.OnClickBoostItem();
        var popup = k.Opened<PopupCookingBoostItem>();
        popup.OnClickItem(301);
        popup.OnClickItem(304);
        popup.OnClickClose();
        popup.DestroySelf();
        // Both boosts are taken from failure; the 15 % it lacks comes off the success boost.
        Assert.Equal(0.7f, Share(k.Roulette, eROULETTE_ATTRIBUTE.NORMAL), 3);
        Assert.Equal(0.3f, Share(k.Roulette, eROULETTE_ATTRIBUTE.SURPRIZE), 3);
        Assert.Equal(0f, Share(k.Roulette, eROULETTE_ATTRIBUTE.FAILURE), 3);
    }

    [Fact]
    public void SpinStoppedByTapSavesTheEggAndOpensTheDiscovery()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        w.Global.user.cookItemIds.Add(StaticDataLoader.GetItemDataByEffectId(5).id);   // stop by tap
        k.StartCooking(2);
        k.OpenRoulette();
        Have(w, 302);   // exemption: a sure success
        k.Roulette.OnClickBoostItem();
        var boost = k.Opened<PopupCookingBoostItem>();
        boost.OnClickItem(302);
        boost.OnClickClose();
        boost.DestroySelf();
        // With the stop-by-tap item owned, one tap and one frame reach ROULETTE_STOP here.
        k.Cooking.OnClickRoulette();
        Engine.Tick();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP, k.Cooking.GetCurrentState());
        // The exemption item is used up; its count goes from 1 to 0.
        Assert.Equal(0, w.Global.userItems.dicUseful[302].count);
        Assert.Equal(2, k.Chop.completeEggId);
        Assert.Equal(eROULETTE_ATTRIBUTE.NORMAL, k.Chop.cooking_result);
        // Egg 2 is in the user's dictionary as soon as the spin stops, before the discovery.
        Assert.True(w.Global.userDictionary.dicAdults.ContainsKey(2));
        Until(() => k.Roulette.GetCurrentState() == Roulette.eState.RESULT);
        // Ends the result popup's opening as its animation would, which lets the flow reach the
        // discovery.
        k.Opened<PopupResultEffect>().FinishOpen();
        Until(() => k.Cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER);
        // During the discovery the saved cook waits at COOKING_SERVER. The egg counts as new, and
        // its GP has taken the user to level 2.
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_SERVER, k.Chop.cooking_state);
        Assert.True(k.Chop.is_new_get);
        Assert.Equal(2, w.Global.user.user_level);
    }

    [Fact]
    public void DiscoveryOfAFailureEggSendsTheLogCountsShellsAndPutsTheEggOnTheTable()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        var user = w.Global.user;
        user.gudetamaID = 9;
        // The table starts with egg 9, so the table question at the end can switch it to egg 4.
        user.tableEgg = StaticDataLoader.GetEggDataById(9);
        // The saved cook stopped at the discovery: the recipe's failure egg came out.
        k.Chop.cookingEggId = 1; k.Chop.cookingRecipeId = 101; k.Chop.completeEggId = 4;
        k.Chop.cooking_result = eROULETTE_ATTRIBUTE.FAILURE;
        k.Chop.cooking_state = HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER;
        int gp = user.gp, shells = StaticDataLoader.GetGoldEggSpallData(101), gold = user.goldGP;
        TestWorld.Server.EditUser(user.guid, u => u["egg_spall_count"] = (int)u["egg_spall_max"] - 1);   // a shell short of a gold egg
        k.Enter();
        var discover = k.Opened<PopupDiscover>();
        // The failure egg's born_GP is credited when the discovery opens, before the log is sent.
        Assert.Equal(gp + StaticDataLoader.GetEggDataById(4).born_GP, user.gp);
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_SERVER, k.Chop.cooking_state);
        discover.FinishOpen();
        discover.ClickCloseButton();
        // TickUntil is used because the log goes to the server; Until only ticks frames and awaits
        // no server answer.
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupAnnounceEggSpall>().Any());
        Assert.True(CookingServer.IsSuccess());
        Assert.Equal(shells, CookingServer.GetEggSpallCount());
        Assert.Equal((1, shells - 1, gold + 1), (CookingServer.GetGoldEggCount(), user.eggSpall, user.goldGP));   // the full set became a gold egg
        // The pending log file is gone once the server has taken it.
        Assert.False(UserLogs.IsUserLogFile());
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA, k.Chop.cooking_state);

        k.Opened<PopupAnnounceEggSpall>().OnClickClose();
        // The announcements queued by the discovery (recipe unlocked, level up) are read one by one.
        int announced = 0;
        Until(() =>
        {
            var a = UnityEngine.Object.FindObjectsOfType<PopupAnnounce>().LastOrDefault();
            if (a != null) { a.OnClickClose(); a.DestroySelf(); announced++; }
            return UnityEngine.Object.FindObjectsOfType<PopupInguiryOnTable>().Any();
        });
        Assert.True(announced > 0);
        k.Opened<PopupInguiryOnTable>().OnClickButtonOnTable();
        Assert.Equal(4, user.gudetamaID);
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE, k.Chop.cooking_state);
        // The cook record is cleared: it is back at recipe selection, with completeEggId reset to
        // -1.
        Assert.Equal(-1, k.Chop.completeEggId);
        Assert.True(w.Global.blinderPanel.inputStealer.activeSelf);   // the home scene reboots
    }

    [Fact]
    public void HomeScreenCookwareCountsDownThenShowsTheFinishIcon()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.StartCooking(1);
        // A home-screen cookware item built by hand with the children that CookItemCheck reads.
        var item = World.Node(null, "Manaita");
        World.Node(item, "Button", typeof(UISprite));
        World.Node(item, "Button/Balloon");
        World.Node(item, "CookingTime", typeof(UILabel));
        World.Node(item, "CreateFinishIcon");
        var check = item.AddComponent<CookItemCheck>();
        check.Init();
        Engine.Tick();
        Assert.Equal("CookWare_Manaita_G01", item.transform.Find("Button").GetComponent<UISprite>().spriteName);
        Assert.StartsWith("00:0", item.transform.Find("CookingTime").GetComponent<UILabel>().text);
        Assert.False(item.transform.Find("CreateFinishIcon").gameObject.activeSelf);
        k.Chop.finishProcessingTime = UserServer.GetNowDataTime();
        Engine.Tick();
        // Once the finish time is reached, the finish icon shows and the countdown label hides.
        Assert.True(item.transform.Find("CreateFinishIcon").gameObject.activeSelf);
        Assert.False(item.transform.Find("CookingTime").gameObject.activeSelf);
    }

    [Fact]
    public void BackLeavesTheKitchenByZoomingOut()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        // The zoom controller is linked to a MainUI node and to the cooking UI, which also gets a
        // UIPanel.
        var zoom = World.Node(k.UI.parent.gameObject, "HomeMoveController", typeof(HomeMoveController)).GetComponent<HomeMoveController>();
        World.SetField(zoom, "objectMainUI", World.Node(k.UI.parent.gameObject, "MainUI"));
        World.SetField(zoom, "objectCookingUI", k.UI.gameObject);
        k.UI.gameObject.AddComponent<UIPanel>();
        World.SetField(k.Cooking, "homeZoomController", zoom);
        k.Enter();
        HomeStateCooking.Back();   // the back key, as registered by the kitchen
        Assert.False(k.Cooking.IsPopUpEnable());
        Assert.Equal(HomeMoveController.eState.ZOOM_OUT, zoom.state);
        k.Cooking.ZoomOut_Finish();   // the controller's call when the zoom ends
        // After the zoom-out the footer stays hidden and the chop board's animator is disabled.
        Assert.False(HeaderAccessor.footerObject.activeSelf);
        Assert.False(k.UI.Find("CookingObjects/ObjectsManaita/ChopBoardAnim").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void CookingTutorialStepsFollowTheCookingStates()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global, tutorialDone: false);
        foreach (var (name, type) in new[] { ("TSceneCookingSelectRecipe", typeof(TSceneCookingSelectRecipe)), ("TSceneCookingSelectGudetama", typeof(TSceneCookingSelectGudetama)),
            ("TSceneCookingCookStart", typeof(TSceneCookingStart)), ("TSceneCookingWait", typeof(TSceneCookingWait)), ("TSceneCookingRoulette", typeof(TSceneCookingRoulette)),
            ("TSceneCookingSuccess", typeof(TSceneCookingSuccess)) })
        {
            // Each tutorial step is a prefab under TScenes with a SceneRoot in tutorial mode, its
            // step script and a GuideArrow child.
            var t = k.Prefab("TScenes/" + name, typeof(SceneRoot));
            t.GetComponent<SceneRoot>().isTutorialMode = true;
            if (type != null) t.AddComponent(type);
            World.Node(t, "GuideArrow");
        }
        // The newest tutorial step in the scene, or null once all of them are gone.
        Func<TSceneBase> scene = () => UnityEngine.Object.FindObjectsOfType<TSceneBase>().LastOrDefault();
        k.Enter();
        // Waits for the recipe step to reach its second scene before the recipe is tapped.
        Until(() => scene() is TSceneCookingSelectRecipe r && (int)Field(r, "currScene") == (int)Constants.eTutorialScene.COOKING_SELECT_RECIPE2);
        Assert.True(k.Home.IsTutorial());
        k.Tap<SelectRecipeObject>();
        Until(() => scene() is TSceneCookingSelectGudetama);
        Assert.Equal(9, Kitchen.Egg(k.Buttons<SelectGudetamaObject>().Single()));   // the tutorial offers one egg
        Until(() => (int)Field(scene(), "currScene") == (int)Constants.eTutorialScene.COOKING_SELECT_GUDETAMA2);
        k.Tap<SelectGudetamaObject>();
        Until(() => scene() is TSceneCookingStart s && (int)Field(s, "currScene") == (int)Constants.eTutorialScene.COOKING_COOKSTART2);
        k.Opened<PopupCookingStart>().OnClickOK();
        k.Opened<PopupCookingStart>().DestroySelf();   // the Close animation's event
        // Cooking started: the start step hands over to the waiting step, which waits for the roulette.
        Until(() => scene() is TSceneCookingWait);
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA, k.Cooking.GetCurrentState());
        k.OpenRoulette();
        Until(() => scene() is TSceneCookingRoulette);
        Assert.True(k.Home.IsTutorial());
        // The roulette stopped: the success step waits for the discovery, which runs as the tutorial's.
        w.Global.user.gp = 87;   // the tutorial ends with the egg's GP alone
        // The first tap starts the spin; the second, once the wheel keeps full speed, stops it.
        k.Cooking.OnClickRoulette();
        Until(() => k.Roulette.GetCurrentState() == Roulette.eState.SPEED_KEEP);
        k.Cooking.OnClickRoulette();
        Until(() => scene() is TSceneCookingSuccess);
        Until(() => k.Roulette.GetCurrentState() == Roulette.eState.RESULT);
        k.Opened<PopupResultEffect>().FinishOpen();
        Until(() => k.Cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER);
        Assert.Equal(StaticDataLoader.GetEggDataById(9).born_GP, w.Global.user.gp);
        Until(() => scene() == null);
        // The tutorial flag is set once the last step is gone.
        Assert.Equal(1, w.Global.user.gameflags[StaticDataLoader.GetTutorialFlagNameById(1)]);
        var discover = k.Opened<PopupDiscover>();
        discover.FinishOpen();
        discover.ClickCloseButton();
        TestWorld.TickUntil(() =>
        {
            var a = UnityEngine.Object.FindObjectsOfType<PopupAnnounce>().LastOrDefault();   // the level up, read
            if (a != null) { a.OnClickClose(); a.DestroySelf(); }
            return k.Chop.cooking_state == HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE || UnityEngine.Object.FindObjectsOfType<PopupInguiryOnTable>().Any();
        });
        // In the tutorial no table question opens, and egg 9 stays on the table.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopupInguiryOnTable>());
        Assert.Equal(9, w.Global.user.gudetamaID);
    }

    [Fact]
    public void UsefulItemBoughtWithGoldShortensTheCookingTime()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        // The server's shop catalogue and the user's gold.
        System.IO.File.WriteAllText(TestWorld.Server.DataPath("shop_list.json"), "{\"records\":[{\"id\":201,\"price\":5,\"pay_type\":1}]}");
        // The server holds 10 jewels and local gold is 10; the price-5 item should leave 5.
        TestWorld.Server.EditUser(w.Global.user.guid, u => u["present_jewel"] = 10);
        w.Global.user.goldGP = 10;
        var row = k.Prefab("Rows/UsefulItem", typeof(UsefulItem));
        foreach (string l in new[] { "Name", "Pay/Price" }) World.Node(row, l, typeof(UILabel));
        World.Node(row, "Icon", typeof(UISprite));
        var list = k.Prefab("Panels/PopupUsefulItem", typeof(UIPanel), typeof(Animator), typeof(PopupUsefulItem));
        World.Node(list, "TransformObject/Grid", typeof(UIGrid));
        list.GetComponent<PopupUsefulItem>().usefulItemPrefab = row;
        var confirm = k.Prefab("Panels/PopupUsefulItemConfirm", typeof(UIPanel), typeof(Animator), typeof(PopupUsefulItemConfirm));
        foreach (string l in new[] { "Name", "Fram/Explain", "Pay/Price" }) World.Node(confirm, "TransformObject/" + l, typeof(UILabel));
        foreach (string n in new[] { "Icon", "Attention" }) World.Node(confirm, "TransformObject/" + n, typeof(UISprite));
        foreach (string b in new[] { "BuyButton", "ConnectionButton" }) World.Node(confirm, "TransformObject/" + b, typeof(UIButton), typeof(UISprite));
        World.Node(confirm, "TransformObject/ButtonBuyGoldEgg");

        k.StartCooking(1);
        var before = k.Chop.finishProcessingTime;
        k.Cooking.cookingDuringParent.OnClickUsefulItem();
        Assert.True(k.Cooking.IsOpenPopup());
        // The first row, built from the one-item catalogue written above.
        k.Opened<PopupUsefulItem>().GetComponentsInChildren<UsefulItem>().First(u => u.name == "UsefulItem00").OnClcikUseConfirm();
        var popup = k.Opened<PopupUsefulItemConfirm>();
        popup.FinishOpen();
        popup.OnClickUseItem();
        // TickUntil, because the time change arrives through the server exchange.
        TestWorld.TickUntil(() => k.Chop.finishProcessingTime != before);
        Assert.Equal(UserServer.GetNowDataTime(), k.Chop.finishProcessingTime, TimeSpan.FromSeconds(2));   // 600 s off a 60 s cook
        Assert.Equal(5, w.Global.user.goldGP);
        // The flow ends with every cooking popup closed.
        Until(() => !k.Cooking.IsOpenPopup());
    }

    [Fact]
    public void OverdueCookShrinksSuccessAndBackBeforeTheSpinClosesTheWheel()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        k.StartCooking(1);
        k.OpenRoulette();
        // The wheel is finished and initialised again after the finish time moves, so it is
        // rebuilt for an overdue cook.
        k.Roulette.Fin();
        // Picked up long after the end: success keeps 30 %, no surprise, no boost items.
        k.Chop.finishProcessingTime = UserServer.GetNowDataTime().AddHours(-Constants.COOKING_LEAVE_LIMIT_HOUR - 1);
        k.Roulette.Init(k.Cooking);
        Assert.True(k.Roulette.IsTimeOverd());
        // Success is 0.7 × 0.3 = 0.21 of the wheel.
        Assert.Equal(0.7f * 0.3f, Share(k.Roulette, eROULETTE_ATTRIBUTE.NORMAL), 3);
        Assert.Equal(0f, Share(k.Roulette, eROULETTE_ATTRIBUTE.SURPRIZE), 3);
        Assert.False(k.UI.Find("ResultRoulette/GameObject/ButtonItem").gameObject.activeSelf);
        k.Roulette.OnClickBoostItem();
        // Boost items are refused: the wheel stays IDLE.
        Assert.Equal(Roulette.eState.IDLE, k.Roulette.GetCurrentState());

        k.Cooking.PushEventBackButton();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.ROULETTE_CLOSE, k.Cooking.GetCurrentState());
        Until(() => k.Cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA);
        Assert.False(k.UI.Find("ResultRoulette").gameObject.activeSelf);
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA, k.Chop.cooking_state);   // nothing rolled or saved
    }

    [Fact]
    public void OverdueSpinStoppedOnSuccessGivesTheRecipesFailureItem()
    {
        using var w = new TestWorld();
        var k = new Kitchen(w.Global);
        var itemPopup = k.Prefab("Panels/PopupCookFailureItem", typeof(UIPanel), typeof(Animator), typeof(PopupCookFailureItem));
        World.Node(itemPopup, "TransformObject/LabelName", typeof(UILabel));
        // The count of one item the user holds, by id, as TestWorld reports it.
        Func<int, int> count = w.ItemCount;
        var before = new[] { 201, 301 }.ToDictionary(id => id, count);   // recipe 101's failure items
        w.Global.user.cookItemIds.Add(StaticDataLoader.GetItemDataByEffectId(5).id);   // stop by tap
        k.StartCooking(1);
        k.OpenRoulette();
        k.Roulette.Fin();
        k.Chop.finishProcessingTime = UserServer.GetNowDataTime().AddHours(-Constants.COOKING_LEAVE_LIMIT_HOUR - 1);
        // The overdue wheel has 2 success panels and 7 failure panels; the seed shuffles a success panel first.
        UnityEngine.Random.InitState(Enumerable.Range(1, 1000).First(s => new System.Random(s).Next(0, 9) < 2));
        k.Roulette.Init(k.Cooking);
        k.Cooking.OnClickRoulette();
        Until(() => k.Roulette.GetCurrentState() == Roulette.eState.SPEED_KEEP);
        k.Cooking.OnClickRoulette();   // tapped while the pointer is still in the first panel
        Engine.Tick();
        Assert.Equal(HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP, k.Cooking.GetCurrentState());
        // The wheel stopped on success, yet the overdue cook is saved as FAILURE_ITEM with the
        // recipe's failure egg.
        Assert.Equal(eROULETTE_ATTRIBUTE.NORMAL, k.Roulette.GetResult());
        Assert.Equal(eROULETTE_ATTRIBUTE.FAILURE_ITEM, k.Chop.cooking_result);
        Assert.Equal(StaticDataLoader.GetRecipeDataByRecipeId(101).failure_egg, k.Chop.completeEggId);
        // Exactly one of the two failure items goes up by one; the other stays unchanged.
        int item = k.Chop.failure_item_id, other = item == 201 ? 301 : 201;
        Assert.Contains(item, before.Keys);
        Assert.Equal(before[item] + 1, count(item));
        Assert.Equal(before[other], count(other));
        // The saved chop board data carries the item id.
        Assert.Contains("\"failure_item_id\":\"" + item, w.Global.saveLoad.GetStrUserItemsCookware(Constants.CookWareType.ChopBoard));

        // The discovery tells of the item once the log is sent; the item is not given twice.
        Until(() => k.Roulette.GetCurrentState() == Roulette.eState.RESULT);
        k.Opened<PopupResultEffect>().FinishOpen();
        Until(() => k.Cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER);
        var discover = k.Opened<PopupDiscover>();
        discover.FinishOpen();
        discover.ClickCloseButton();
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupCookFailureItem>().Any());
        Assert.Equal(StaticDataLoader.GetItemeNameByItemId(item), k.Opened<PopupCookFailureItem>().transform.Find("TransformObject/LabelName").GetComponent<UILabel>().text);
        // Still only one more after the popup, so the item was given once.
        Assert.Equal(before[item] + 1, count(item));
    }
}
