/*
 * Builds UI prefab trees by hand under an inactive holder, opens shop screens and popups through
 * their real components, and checks both client state and the records TestWorld.Server keeps.
 * CommonPrefabs supplies the buy, failure, common and paid-gold popups and writes the server's
 * shop list and purchase table. OpenShop and Cooking build on it. Gold is seeded on the server
 * with ServerGold; where a test also sets the device balance higher, the server's refusal is the
 * check. UnibillHelper's static requests and paid flag stand between the tests and the billing
 * flow. Most tests end by asserting Debug.errors is empty, so any logged error fails them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Cat = Constants.SHOP_CATEGORY;

// The shop and purchases: shop scene, buy popup (GP, gold), paid gold, useful items, save slots, lock hint.
public class ShopTests
{
    /// <summary>
    /// Created on the first Prefab call and shared by that test's prefabs; xUnit makes a new class
    /// instance per test, so no holder outlives one test.
    /// </summary>
    GameObject holder;

    // A prefab: an active tree under an inactive holder, so it does not run but its copies do.
    GameObject Prefab(string path, params Type[] components)
    {
        if (holder == null) { holder = new GameObject("Prefabs"); holder.SetActive(false); }
        return TestWorld.Prefab(holder, path, components);
    }

    /// <summary>
    /// Every popup prefab sits under Panels/ and carries UIPanel and Animator besides its own
    /// component.
    /// </summary>
    GameObject Popup(string name, Type component) { return Prefab("Panels/" + name, typeof(UIPanel), typeof(Animator), component); }

    /// <summary>
    /// A null type makes bare nodes with no components, used for parts that are only shown or
    /// hidden.
    /// </summary>
    static void Add(GameObject go, Type type, params string[] paths) { foreach (var p in paths) World.Node(go, p, type == null ? Type.EmptyTypes : new[] { type }); }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so destroyed or hidden popups drop out of the
    /// counts.
    /// </summary>
    static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    static string Text(Component c, string path) { return c.transform.Find(path).GetComponent<UILabel>().text; }
    /// <summary>
    /// activeSelf is the node's own flag, so this holds even when a parent is hidden.
    /// </summary>
    static bool Shown(Component c, string path) { return c.transform.Find(path).gameObject.activeSelf; }

    // The close animation's end, for each popup closing.
    static void CloseAnimationsEnd()
    {
        // A popup that is not idle is closing; destroying it and then ticking lets the destruction
        // and what follows it run before assertions.
        foreach (PopupController p in All<PopupController>())
            if (!p.IsIdle()) p.DestroySelf();
        Engine.Tick();
    }

    void CommonPrefabs()
    {
        Prefab("Camera/Camera(20)Pop");
        var buy = World.Node(Popup("BuyPopup_Item", typeof(PopupBuyItem)), "TransformObject");
        Add(buy, typeof(UILabel), "LabelName", "LabelExplain", "Lock/LabelCondition", "Purchaseable/ButtonGPPurchase/Label", "Purchaseable/ButtonGoldPurchase/Label");
        Add(buy, typeof(UISprite), "Item", "Purchaseable/ButtonGPPurchase", "Purchaseable/ButtonGoldPurchase");
        Add(buy, typeof(UIButton), "Purchaseable/ButtonGPPurchase", "Purchaseable/ButtonGoldPurchase");
        Add(buy, null, "Purchased", "ButtonBuyGoldEgg");
        foreach (var type in new[] { typeof(PopupFailedConnectGameNotice), typeof(PopupCommon) })
        {
            var p = World.Node(Popup(type.Name, type), "TransformObject");
            Add(p, typeof(UILabel), "LabelTitle", "Explain/Label");
            Add(p, null, "Button", "ButtonOK", "ButtonYes", "ButtonNo");
        }
        var purchase = Popup("PopupPurchase", typeof(PopupPurchase));
        Add(purchase, typeof(UIGrid), "TransformObject/Grid");
        var row = Prefab("PurchaseItem", typeof(ButtonPurchaseItem));
        Add(row, typeof(UILabel), "Frame/Name", "Frame/LabelGp", "Frame/ItemCount/Label");
        World.SetField(purchase.GetComponent<PopupPurchase>(), "purchaseItemPrefab", row);
        // The shop list is the game's own static data; the purchase table maps product id gold_50
        // to 50 gold, the amount later tests read back.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources/StaticData/ja/s_gamedatas/s_shop_list.json"), TestWorld.Server.DataPath("shop_list.json"), true);
        File.WriteAllText(TestWorld.Server.DataPath("purchase_items.json"), "{\"gold_50\": 50}");
        // Setup may log errors; clearing them keeps the end-of-test Assert.Empty(Debug.errors)
        // about the test itself.
        Debug.errors.Clear();
    }

    /// <summary>
    /// One tab button is built per category listed here, each with its shopCategory set by
    /// reflection.
    /// </summary>
    static readonly Cat[] Tabs = { Cat.KitchenWare, Cat.Okazu, Cat.LunchBox, Cat.IngredientItem, Cat.RateSerifRateUp };

    // The shop scene, loaded as the blinder's close loads it.
    ShopManager OpenShop()
    {
        CommonPrefabs();
        var item = Prefab("ShopItem", typeof(ButtonShopItem));
        Add(item, typeof(UILabel), "LabelGp", "Name", "ItemCount/Label");
        Add(item, typeof(UISprite), "Frame", "ItemImage", "ItemCount");
        Add(item, typeof(Animator), "PurchasedIcon");
        Add(item, null, "NewIcon", "Lock");
        var scene = Prefab("Scenes/Shop", typeof(SceneRoot), typeof(SceneShop));
        var manager = World.Node(scene, "ShopManager", typeof(ShopManager));
        World.SetField(manager.GetComponent<ShopManager>(), "shopItemPrefab", item);
        World.Node(manager, "ScrollView", typeof(UIScrollView));
        World.Node(manager, "ScrollView/Grid", typeof(UIGrid));
        foreach (var category in Tabs)
        {
            var tab = World.Node(manager, "Tabs/" + category, typeof(UIButton), typeof(ButtonShopTab));
            Add(tab, null, "NewIcon", "Lock");
            World.SetField(tab.GetComponent<ButtonShopTab>(), "shopCategory", category);
        }
        // The scene loads over several ticks, so the wait is for both the manager and its first
        // built rows.
        SceneManager.Search().ChangeScene("Shop");
        TestWorld.TickUntil(() => GameObject.Find("ShopManager") != null && Rows().Length > 0);
        return GameObject.Find("ShopManager").GetComponent<ShopManager>();
    }

    static ButtonShopItem[] Rows() { return GameObject.Find("ShopManager").transform.Find("ScrollView/Grid").GetComponentsInChildren<ButtonShopItem>(); }
    /// <summary>
    /// Single throws when the id is missing or listed twice, so each lookup also checks the row
    /// appears exactly once.
    /// </summary>
    static ButtonShopItem Row(int id) { return Rows().Single(r => r.shop_data.id == id); }
    static ButtonShopTab Tab(Cat c) { return GameObject.Find("ShopManager").transform.Find("Tabs/" + c).GetComponent<ButtonShopTab>(); }

    static PopupBuyItem OpenBuy(int id) { Row(id).OnClick(); return TestWorld.Opened<PopupBuyItem>(); }

    /// <summary>
    /// The device's goldGP is compared against the sum of present and purchase jewels stored for
    /// the user.
    /// </summary>
    static int ServerJewels(User user) { var r = TestWorld.Server.LoadUser(user.guid); return (int)r["present_jewel"] + (int)r["purchase_jewel"]; }

    [Fact]
    public void TheShopListsATabsRowsWithPriceLockAndNewMark()
    {
        using var w = new TestWorld();
        // Cook item 2 is marked new before the shop opens, so its row and the KitchenWare tab both
        // show NewIcon.
        w.Global.userNewIcon.AddCookItem(2);
        var shop = OpenShop();

        // The nine rows of the tab shown on opening, taken from the copied shop list.
        Assert.Equal(9, Rows().Length);
        var two = Row(2);
        Assert.Equal("200", Text(two, "LabelGp"));
        Assert.Equal("Itemkitchen02", two.transform.Find("ItemImage").GetComponent<UISprite>().spriteName);
        Assert.True(Shown(two, "NewIcon"));
        Assert.True(Shown(Tab(Cat.KitchenWare), "NewIcon"));
        Assert.False(Shown(two, "Lock"));
        Assert.True(Shown(Row(7), "Lock"));
        // Unlocked rows sort first; a refresh keeps one prefix.
        shop.CheckNewIcon();
        // Name format is order prefix, able or non, three-digit id, category: row 2, unlocked,
        // gives "00_able_002_KitchenWare", and locked row 7 gives "01_non_007_KitchenWare".
        Assert.Equal("00_able_002_KitchenWare", two.name);
        Assert.Equal("01_non_007_KitchenWare", Row(7).name);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SwitchingTabsListsTheirRowsAndLockedTabsStayShut()
    {
        using var w = new TestWorld();
        var shop = OpenShop();

        Tab(Cat.IngredientItem).ChangeTab();
        Engine.Tick();
        // Ids are sorted here because the grid orders rows by lock state, not by id.
        Assert.Equal(new[] { 301, 302, 303, 304, 305 }, Rows().Select(r => r.shop_data.id).OrderBy(i => i));
        Assert.Equal("0", Text(Row(301), "ItemCount/Label"));

        // The lunch box tabs open once the lunch box item is owned.
        var okazu = Tab(Cat.Okazu);
        // The locked Okazu tab is disabled; calling ChangeTab on it anyway leaves the ingredient
        // tab's five rows in place.
        Assert.False(okazu.GetComponent<UIButton>().isEnabled);
        Assert.True(Shown(okazu, "Lock"));
        okazu.ChangeTab();
        Engine.Tick();
        Assert.Equal(5, Rows().Length);
        w.Global.user.cookItemIds.Add(1);
        // UnLockTabs rereads the owned cook items, so adding item 1 first is what opens the tab.
        shop.UnLockTabs();
        okazu.ChangeTab();
        Engine.Tick();
        Assert.Equal(new[] { 1102, 1104 }, Rows().Select(r => r.shop_data.id).OrderBy(i => i));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void BuyingACookwareAnItemAndALunchBoxObjectWithGP()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        user.cookItemIds.Add(1);
        // 2000 GP covers all three buys: 2000 - 200 - 50 - 800 leaves 950, checked both on the
        // user and in the saved string.
        user.gp = 2000;
        OpenShop();

        void Buy(int id)
        {
            var popup = OpenBuy(id);
            // The GP button's label is the row's price formatted with N0.
            Assert.Equal(Row(id).shop_data.price.ToString("N0"), Text(popup, "TransformObject/Purchaseable/ButtonGPPurchase/Label"));
            popup.OnClickBuyButton();
            CloseAnimationsEnd();
            // After a successful purchase the buy popup closes, leaving no popup open in the
            // scene.
            Assert.False(SceneManager.Search().sceneRoot.IsOpenPopup());
        }
        Buy(2);
        Assert.Contains(2, user.cookItemIds);
        Assert.True(Shown(Row(2), "PurchasedIcon"));
        Tab(Cat.IngredientItem).ChangeTab();
        Engine.Tick();
        Buy(301);
        Assert.Equal(1, w.Global.userItems.dicUseful[301].count);
        Assert.Equal("1", Text(Row(301), "ItemCount/Label"));
        Tab(Cat.LunchBox).ChangeTab();
        Engine.Tick();
        Buy(2001);
        Assert.Contains(2001, user.lunchBoxObjectIds);

        Assert.Equal(2000 - 200 - 50 - 800, user.gp);
        // The saved user data is JSON whose values are strings, so gp reads back as "950" and the
        // lunch box ids as one string.
        var saved = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(w.Global.saveLoad.StrUserData);
        Assert.Equal("950", saved["gp"]);
        Assert.Contains("2001", (string)saved["lunchBoxObjectids"]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void APurchaseIsRefusedForWantOfGP()
    {
        using var w = new TestWorld();
        // 150 GP is below row 2's price of 200.
        w.Global.user.gp = 150;
        OpenShop();

        var popup = OpenBuy(2);
        var button = popup.transform.Find("TransformObject/Purchaseable/ButtonGPPurchase");
        Assert.False(button.GetComponent<UIButton>().isEnabled);
        // The buy handler is called even though the button is disabled; the popup stays idle and
        // GP and items are unchanged.
        popup.OnClickBuyButton();
        Engine.Tick();
        Assert.True(popup.IsIdle());
        Assert.Equal(150, w.Global.user.gp);
        Assert.DoesNotContain(2, w.Global.user.cookItemIds);
    }

    [Fact]
    public void BuyingWithGoldIsChargedByTheServer()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        OpenShop();
        // 15 gold on the server; buying row 601 leaves 5 on both device and server, a price of 10.
        TestWorld.ServerGold(user, 15);
        Tab(Cat.RateSerifRateUp).ChangeTab();
        Engine.Tick();

        var popup = OpenBuy(601);
        Assert.True(Shown(popup, "TransformObject/Purchaseable/ButtonGoldPurchase"));
        popup.OnClickBuyButton();
        // The popup leaving idle means it started closing after the charge succeeded.
        TestWorld.TickUntil(() => !popup.IsIdle());
        Assert.Equal(5, user.goldGP);
        Assert.Equal(5, ServerJewels(user));
        Assert.True(user.RareSerifRateUpTime > UserServer.GetNowDataTime());
        Assert.False(user.IsBuyDataFile());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void GoldTheServerDoesNotHoldIsRefusedAndASecondTapGrantsNothing()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        OpenShop();
        // The server holds 5, below the price of 10, while the device claims 100.
        TestWorld.ServerGold(user, 5);
        user.goldGP = 100; // a stale balance on the device
        Tab(Cat.RateSerifRateUp).ChangeTab();
        Engine.Tick();

        var popup = OpenBuy(601);
        popup.OnClickBuyButton();
        var failed = TickForPopup<PopupFailedConnectGameNotice>();
        Assert.True(Shown(failed, "TransformObject/Button"));
        Assert.False(user.IsBuyDataFile());

        // Tapped again, the server is asked again and refuses again.
        popup.OnClickBuyButton();
        // The wait also ends if the popup starts closing, so a wrong outcome cannot stall the
        // test.
        TestWorld.TickUntil(() => All<PopupFailedConnectGameNotice>().Length == 2 || !popup.IsIdle());
        Assert.True(popup.IsIdle());
        Assert.Equal(2, All<PopupFailedConnectGameNotice>().Length);
        Assert.Equal(5, ServerJewels(user));
        // A refused purchase leaves the rate-up time unextended.
        Assert.False(user.RareSerifRateUpTime > UserServer.GetNowDataTime());
    }

    /// <summary>
    /// Waits until at least one popup of the type is active and returns the first one found.
    /// </summary>
    static T TickForPopup<T>() where T : PopupController { TestWorld.TickUntil(() => All<T>().Length > 0); return All<T>()[0]; }

    // Short of gold, the buy popup's buy-gold button opens the paid-gold list.
    ButtonPurchaseItem OpenPaidGoldList(TestWorld w, out PopupBuyItem buy)
    {
        OpenShop();
        // 1 gold is below row 601's price, so the buy popup offers the buy-gold button instead.
        TestWorld.ServerGold(w.Global.user, 1);
        Tab(Cat.RateSerifRateUp).ChangeTab();
        Engine.Tick();
        buy = OpenBuy(601);
        Assert.True(Shown(buy, "TransformObject/ButtonBuyGoldEgg"));
        buy.OnClickButtonBuyGoldEgg();
        var list = TestWorld.Opened<PopupPurchase>();
        TestWorld.TickUntil(() => list.GetComponentInChildren<ButtonPurchaseItem>() != null);
        var row = list.GetComponentInChildren<ButtonPurchaseItem>();
        Assert.Equal("Count: 50", Text(row, "Frame/ItemCount/Label"));
        // Requests are static; clearing them leaves only those made by the test's own tap.
        UnibillHelper.requests.Clear();
        return row;
    }

    [Fact]
    public void PaidGoldWithTheBillingUnpaidIsRefusedAndNothingCredited()
    {
        using var w = new TestWorld();
        var row = OpenPaidGoldList(w, out _);

        row.OnClickPurchase();
        // Waits for the single billing request and the blinder's input stealer to turn off, then
        // ticks five more times so a late credit would show.
        TestWorld.TickUntil(() => UnibillHelper.requests.Count == 1 && !w.Global.blinderPanel.inputStealer.activeSelf);
        for (int i = 0; i < 5; i++) Engine.Tick();
        Assert.Equal(1, w.Global.user.goldGP);
        Assert.Equal(1, ServerJewels(w.Global.user));
        Assert.False(UserPurchase.IsReceiptFile());
        // The billing request carries gold_50, the product id from the server's purchase table.
        Assert.Equal("gold_50", UnibillHelper.requests.Single());
    }

    [Fact]
    public void PaidGoldBoughtWritesSendsAndCreditsTheReceipt()
    {
        using var w = new TestWorld();
        var row = OpenPaidGoldList(w, out var buy);
        // paid is static, so it is reset in finally to keep later tests on unpaid billing even if
        // this one fails.
        UnibillHelper.paid = true;
        try
        {
            row.OnClickPurchase();
            // 1 gold seeded plus the 50 bought gives 51.
            TestWorld.TickUntil(() => w.Global.user.goldGP == 51);
        }
        finally { UnibillHelper.paid = false; }
        Assert.Equal(51, ServerJewels(w.Global.user));
        var receipts = TestWorld.Server.LoadUser(w.Global.user.guid)["receipts"].AsArray();
        // The server records exactly one receipt, the one held in the current purchase info.
        Assert.Equal(UserPurchase.mPurchaseInfo.mPurchasableReceipt, (string)receipts.Single());
        // Once the server accepted the receipt, no receipt file remains on the device.
        Assert.False(UserPurchase.IsReceiptFile());

        // Closing the list shows the buy popup again, now able to pay.
        All<PopupPurchase>().Single().OnClickClose();
        Assert.True(buy.gameObject.activeSelf);
        Assert.True(Shown(buy, "TransformObject/Purchaseable/ButtonGoldPurchase"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AReceiptLeftByAnEarlierPurchaseIsSentBeforeAnyNewOne()
    {
        using var w = new TestWorld();
        var row = OpenPaidGoldList(w, out _);
        // A receipt file is written from this purchase info, which is then cleared so only the
        // file carries it.
        UserPurchase.mPurchaseInfo = new UserPurchase.PurchaseInfo("gold_50", "earlier-receipt", 50, true, "gold_50", "JPY", 1, "50", 50);
        UserPurchase.WriteReceiptFile();
        UserPurchase.mPurchaseInfo = null;

        row.OnClickPurchase();
        TestWorld.TickUntil(() => w.Global.user.goldGP == 51);
        // No billing request was made: the tap sent the stored receipt, whose 50 gold brings the
        // balance to 51.
        Assert.Empty(UnibillHelper.requests);
        Assert.Equal("earlier-receipt", (string)TestWorld.Server.LoadUser(w.Global.user.guid)["receipts"].AsArray().Single());
        Assert.False(UserPurchase.IsReceiptFile());
    }

    // The cooking screen of cookware 1, an hour to go.
    DuringCooking Cooking(TestWorld w)
    {
        CommonPrefabs();
        var list = Popup("PopupUsefulItem", typeof(PopupUsefulItem));
        Add(list, typeof(UIGrid), "TransformObject/Grid");
        var entry = Prefab("UsefulItem", typeof(UsefulItem));
        Add(entry, typeof(UILabel), "Name", "Pay/Price");
        Add(entry, typeof(UISprite), "Icon");
        list.GetComponent<PopupUsefulItem>().usefulItemPrefab = entry;
        var confirm = World.Node(Popup("PopupUsefulItemConfirm", typeof(PopupUsefulItemConfirm)), "TransformObject");
        Add(confirm, typeof(UILabel), "Name", "Fram/Explain", "Pay/Price");
        Add(confirm, typeof(UISprite), "Icon", "Attention", "BuyButton");
        Add(confirm, typeof(UIButton), "BuyButton", "ConnectionButton");
        Add(confirm, null, "ButtonBuyGoldEgg");

        // The component is added to an inactive object and disabled before activation, so its
        // OnEnable and Start do not run.
        var home = new GameObject("HomeStateCooking");
        home.SetActive(false);
        var homeState = home.AddComponent<HomeStateCooking>();
        homeState.enabled = false;
        home.SetActive(true);
        // Private fields set by reflection select cookware index 1 and allow popups.
        World.SetField(homeState, "mActiveCookWareIndex", 1);
        World.SetField(homeState, "isPopUpEnable", true);
        // The first cookware's finish time is an hour past the server's current time.
        w.Global.userItems.cookWareDatas[0].finishProcessingTime = UserServer.GetNowDataTime().AddHours(1);

        var screen = World.Node(null, "DuringCooking", typeof(DuringCooking)).GetComponent<DuringCooking>();
        Add(screen.gameObject, typeof(UILabel), "CookingTimeObj/time");
        Add(screen.gameObject, typeof(ButtonUsefulItem), "UsefulItemObj");
        Add(screen.gameObject, null, "TimeOverIcon");
        screen.Init(homeState);
        return screen;
    }

    [Fact]
    public void AUsefulItemIsListedAndUsedWhileCooking()
    {
        using var w = new TestWorld();
        var cooking = Cooking(w);
        TestWorld.ServerGold(w.Global.user, 8);
        var finish = w.Global.userItems.cookWareDatas[0].finishProcessingTime;

        cooking.transform.Find("UsefulItemObj").GetComponent<ButtonUsefulItem>().OpenUsefulItem();
        var list = TestWorld.Opened<PopupUsefulItem>();
        var rows = list.GetComponentsInChildren<UsefulItem>();
        Assert.Equal(new[] { "Quick timer", "Big quick timer" }, rows.Select(r => r.nameLabel.text));
        // The first item's price is 5 gold, shown as "x5".
        Assert.Equal("x5", rows[0].payPrice.text);

        rows[0].OnClcikUseConfirm();
        var confirm = TestWorld.Opened<PopupUsefulItemConfirm>();
        Assert.True(confirm.buyButton.isEnabled);
        confirm.OnClickUseItem();
        TestWorld.TickUntil(() => !confirm.IsIdle());
        // The first item cuts 600 seconds off the finish time, and the 8 gold seeded drops to 3 on
        // device and server.
        Assert.Equal(finish.AddSeconds(-600), w.Global.userItems.cookWareDatas[0].finishProcessingTime);
        Assert.Equal(3, w.Global.user.goldGP);
        Assert.Equal(3, ServerJewels(w.Global.user));
        // The list popup is closing as well as the confirm.
        Assert.False(list.IsIdle());
        CloseAnimationsEnd();
        Assert.False(SceneManager.Search().sceneRoot.IsOpenPopup());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AUsefulItemTheServerRefusesIsNotAppliedOnASecondTap()
    {
        using var w = new TestWorld();
        var cooking = Cooking(w);
        // The server holds 3, below the item's price of 5, while the device claims 100.
        TestWorld.ServerGold(w.Global.user, 3);
        w.Global.user.goldGP = 100; // a stale balance on the device
        var finish = w.Global.userItems.cookWareDatas[0].finishProcessingTime;
        cooking.transform.Find("UsefulItemObj").GetComponent<ButtonUsefulItem>().OpenUsefulItem();
        TestWorld.Opened<PopupUsefulItem>().GetComponentsInChildren<UsefulItem>()[0].OnClcikUseConfirm();
        var confirm = TestWorld.Opened<PopupUsefulItemConfirm>();

        confirm.OnClickUseItem();
        TickForPopup<PopupFailedConnectGameNotice>();
        confirm.OnClickUseItem();
        TestWorld.TickUntil(() => All<PopupFailedConnectGameNotice>().Length == 2 || !confirm.IsIdle());
        Assert.True(confirm.IsIdle());
        // Neither tap moved the finish time, and the server balance is untouched.
        Assert.Equal(finish, w.Global.userItems.cookWareDatas[0].finishProcessingTime);
        Assert.Equal(3, ServerJewels(w.Global.user));
    }

    [Fact]
    public void TheConfirmOfAFinishedCookingClosesBothPopupsAndLeavesNoBackEntry()
    {
        using var w = new TestWorld();
        var cooking = Cooking(w);
        cooking.transform.Find("UsefulItemObj").GetComponent<ButtonUsefulItem>().OpenUsefulItem();
        var list = TestWorld.Opened<PopupUsefulItem>();
        // The finish time is moved into the past after the list is open, so the confirm sees
        // finished cooking.
        w.Global.userItems.cookWareDatas[0].finishProcessingTime = UserServer.GetNowDataTime().AddSeconds(-1);

        // Counted with only the list open; after both popups close there is one entry fewer, so
        // the confirm left none behind.
        int backEntries = BackButtonDispatcher.Count();
        list.GetComponentsInChildren<UsefulItem>()[0].OnClcikUseConfirm();
        Engine.Tick();
        Assert.False(list.IsIdle());
        Assert.All(All<PopupUsefulItemConfirm>(), p => Assert.False(p.IsIdle()));
        CloseAnimationsEnd();
        Assert.False(SceneManager.Search().sceneRoot.IsOpenPopup());
        Assert.Equal(backEntries - 1, BackButtonDispatcher.Count());
    }

    [Fact]
    public void BuyingALunchBoxSaveSlot()
    {
        using var w = new TestWorld();
        CommonPrefabs();
        var slots = Popup("PopupBuyLunchBoxSlotSave", typeof(PopupBuyLunchBoxSlotSave));
        Add(slots, typeof(UIGrid), "TransformObject/Grid");
        var button = Prefab("SlotItem", typeof(ButtonBuyLunchboxSlotItem));
        Add(button, typeof(UILabel), "Frame/LabelGp", "Frame/Name");
        Add(button, typeof(UISprite), "Frame", "Frame/ItemImage");
        slots.GetComponent<PopupBuyLunchBoxSlotSave>().buttonPrefab = button;
        // 40 gold seeded; a slot costs 30, leaving 10.
        TestWorld.ServerGold(w.Global.user, 40);

        // Opened as a child instance and initialised with null, then found again as the opened
        // popup.
        slots.GetComponent<PopupController>().OpenByChildAndGetInstance().GetComponent<PopupBuyLunchBoxSlotSave>().Init(null);
        var list = TestWorld.Opened<PopupBuyLunchBoxSlotSave>();
        var item = list.GetComponentInChildren<ButtonBuyLunchboxSlotItem>();
        Assert.Equal("Save slot", Text(item, "Frame/Name"));
        item.OnClickButton();
        var buy = TestWorld.Opened<PopupBuyItem>();
        buy.OnClickBuyButton();
        var done = TickForPopup<PopupCommon>();
        Assert.Equal("1 save slot added.", Text(done, "TransformObject/Explain/Label"));
        // The bought slot is counted as useful item 701.
        Assert.Equal(1, w.Global.userItems.dicUseful[701].count);
        Assert.Equal(10, w.Global.user.goldGP);
        Assert.Equal(10, ServerJewels(w.Global.user));
        Assert.False(list.IsIdle());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ALockedRecipeShowsItsLockHint()
    {
        using var w = new TestWorld();
        CommonPrefabs();
        var popup = Popup("PopupSimpleLock", typeof(PopupSimpleLock));
        Add(popup, typeof(UILabel), "TransformObject/LabelName", "TransformObject/Lock/LabelCondition");
        var root = SceneManager.Search().sceneRoot.gameObject;
        // SceneHome and HomeMoveController are added disabled so they do not update, and the
        // controller's state is set to IDLE by hand.
        var home = root.AddComponent<SceneHome>();
        home.enabled = false;
        World.Node(root, "MoveController", typeof(HomeMoveController)).GetComponent<HomeMoveController>().enabled = false;
        home.moveController.state = HomeMoveController.eState.IDLE;
        var recipe = World.Node(root, "Recipe202", typeof(DisableRecipeObject)).GetComponent<DisableRecipeObject>();
        recipe.Init(202);

        recipe.OnClick();
        var hint = TestWorld.Opened<PopupSimpleLock>();
        // The name label is the cookware name followed by the recipe text, with no separator.
        Assert.Equal("Frying panRecipe 202", Text(hint, "TransformObject/LabelName"));
        Assert.Equal("Make every egg of Frying panRecipe 202.", Text(hint, "TransformObject/Lock/LabelCondition"));
        recipe.OnClick(); // a second lock popup does not stack
        Assert.Single(All<PopupSimpleLock>());
    }
}
