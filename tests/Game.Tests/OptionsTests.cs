/*
 * Drives the Options screen through its popups, using prefabs built in code and registered with
 * Resources under the paths the game loads from. A popup opens when a ButtonOption holding the
 * popup's prefab gets an OnClick; the opened copy is then found as the newest such component under
 * the scene root. Close stands in for the back key and the end of the close animation, and the
 * manager's state is checked to go back to IDLE. Each test runs inside a TestWorld disposed at its
 * end; server work is awaited with TickUntil. Files put in the server's data folder, and the
 * server URL variable, are restored so later tests don't see them.
 */
using System;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

/// <summary>
/// The Options screen's jobs: its buttons open the popups (ButtonOption), settings, legal texts, help,
/// present codes and the present list, announcements, deleting data.
/// </summary>
public class OptionsTests
{
    /// <summary>
    /// Paths of the title label and the body label; index 0 is read as the title and index 1 as the
    /// body.
    /// </summary>
    static readonly string[] TextLabels = { "TransformObject/LabelTitle", "TransformObject/ScrollPanel/Label" };

    /// <summary>A prefab built in code: an inactive root with a panel, an animator, the component T and labels.</summary>
    static T Prefab<T>(string path, params string[] labels) where T : Component
    {
        // Each call registers the popup camera prefab again, so it is there before whichever popup
        // opens first.
        Resources.Register("Camera/Camera(20)Pop", Inactive(new GameObject("Camera(20)Pop")));
        // The name is the path's last segment, e.g. "Panels/PopupAgreement" gives
        // "PopupAgreement", which OpenWith also uses to name the button.
        var go = Inactive(new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
        go.AddComponent<UIPanel>();
        go.AddComponent<Animator>();
        foreach (string label in labels) World.Node(go, label, typeof(UILabel));
        Resources.Register(path, go);
        // T is added last, so the panel, animator and labels already sit on its object.
        return go.AddComponent<T>();
    }

    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>The Options screen's manager and one of its grid buttons, tapped: the popup it opened.</summary>
    static T Open<T>(string panel, params string[] labels) where T : PopupController
    {
        var prefab = Prefab<T>("Panels/" + panel, labels);
        return OpenWith<T>(prefab);
    }

    static T OpenWith<T>(PopupController prefab) where T : Component
    {
        // The manager is made only once per scene, so several popups opened in one test share it
        // and its state.
        if (GameObject.Find("Options") == null) World.Node(null, "Options", typeof(OptionManager));
        var button = World.Node(null, "Button" + prefab.name, typeof(ButtonOption));
        // The private field targetPopup holds the prefab that the button opens.
        World.SetField(button.GetComponent<ButtonOption>(), "targetPopup", prefab);
        button.SendMessage("OnClick");
        Assert.Equal(OptionManager.eState.OPEN_POPUP, Options.State);
        // The assertion above must pass first; a popup that failed to open makes the test stop
        // here rather than return null.
        return Last<T>();
    }

    static OptionManager Options { get { return GameObject.Find("Options").GetComponent<OptionManager>(); } }

    /// <summary>The newest opened popup of a type (popups sit under the scene root's popup camera).</summary>
    static T Last<T>() where T : Component
    {
        // Inactive children are searched too; with no match the result is null.
        return SceneManager.Search().sceneRoot.GetComponentsInChildren<T>(true).LastOrDefault();
    }

    /// <summary>
    /// Also used to show a popup was refused (count 0) or to notice that an answer popup has
    /// appeared.
    /// </summary>
    static int Count<T>() where T : Component { return SceneManager.Search().sceneRoot.GetComponentsInChildren<T>(true).Length; }

    static string Text(Component root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

    /// <summary>The back key (each popup registers its Close), then the end of the Close animation.</summary>
    static void Close(PopupController popup)
    {
        BackButtonDispatcher.PopAndExecute();
        popup.DestroySelf();
        // A tick runs after the removal, before the next Count or Last looks at the scene.
        Engine.Tick();
    }

    [Fact]
    public void TheNotificationSwitchSnapsOnReleaseAndIsSavedInTheProfile()
    {
        using var w = new TestWorld();
        var slider = World.Node(null, "Notice", typeof(UISlider)).GetComponent<UISlider>();
        var thumb = World.Node(slider.gameObject, "Thumb", typeof(OptionNoticeSlider));
        // The switch starts at 1 when notices are on in the profile and at 0 when they are off.
        Assert.Equal(w.Global.user.isEnableNotice ? 1f : 0f, slider.value);

        slider.value = 0.6f;
        // Released at 0.6, above the midpoint, the switch snaps to 1 and turns notices on.
        thumb.SendMessage("OnPress", false);
        Assert.Equal(1f, slider.value);
        Assert.True(w.Global.user.isEnableNotice);
        slider.value = 0.2f;
        thumb.SendMessage("OnPress", true); // still dragging: nothing changes
        Assert.True(w.Global.user.isEnableNotice);
        slider.value = 0.5f; // the midpoint counts as off
        thumb.SendMessage("OnPress", false);
        Assert.Equal(0f, slider.value);
        Assert.False(w.Global.user.isEnableNotice);

        // After a new boot the value is still off, which shows the release also saved the profile.
        w.Boot();
        Assert.False(w.Global.user.isEnableNotice);
    }

    [Fact]
    public void TheVolumesSavedInTheProfileAreSetOnTheSoundAtBoot()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        (user.bgmVolume, user.seVolume, user.voiceVolume) = (0.25f, 0.5f, 0.75f);
        // The three volumes are saved before the boot, which must read them back.
        user.Save();

        w.Boot();
        Assert.Equal((0.25f, 0.5f, 0.75f), (w.Global.user.bgmVolume, w.Global.user.seVolume, w.Global.user.voiceVolume));
        // Only the music volume, 0.25, is checked on the sound manager's AudioSource.
        Assert.Equal(0.25f, w.Global.soundManager.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void TheLanguageListAndButtonsChangeTheLanguage()
    {
        using var w = new TestWorld();
        var popup = World.Node(null, "Language", typeof(UILabel), typeof(UIPopupList), typeof(LanguagePopup));
        // A tick lets the popup fill its list before the items are read.
        Engine.Tick();
        var list = popup.GetComponent<UIPopupList>();
        Assert.Equal(new[] { "English (United States)", "Japanese", "Chinese (Taiwan)" }, list.items);
        // Picking an item changes the current language and the label shows the picked name.
        list.value = "English (United States)";
        Assert.Equal("English (United States)", LocalizationManager.CurrentLanguage);
        Assert.Equal("English (United States)", popup.GetComponent<UILabel>().text);

        var button = World.Node(null, "Chinese", typeof(SetLanguage)).GetComponent<SetLanguage>();
        button.Language = "Chinese (Taiwan)";
        // The button sets the language named in its Language field.
        button.SendMessage("OnClick");
        Assert.Equal("Chinese (Taiwan)", LocalizationManager.CurrentLanguage);
        button.Language = "No such language"; // not in the sources: ignored
        button.SendMessage("OnClick");
        Assert.Equal("Chinese (Taiwan)", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void TheLegalTextsShowTheirTitlesBodiesAndPagesOneAtATime()
    {
        using var w = new TestWorld();
        var terms = Open<PopupOptionAgreement>("PopupOptionAgreement", TextLabels);
        Assert.Equal(("Terms of use", "Placeholder terms of use text."), (Text(terms, TextLabels[0]), Text(terms, TextLabels[1])));
        // Closing the only open popup returns the manager to IDLE.
        Close(terms);
        Assert.Equal(OptionManager.eState.IDLE, Options.State);
        var licence = Open<PopupOptionLicence>("PopupOptionLicence", TextLabels);
        Assert.Equal("Placeholder licence text.", Text(licence, TextLabels[1]));
        Close(licence);

        var menu = Open<PopupAgreement>("PopupAgreement");
        // The detail popup needs the page counter's Curr and Max labels besides the title and
        // body.
        var detail = Prefab<PopupAgreementDetail>("Panels/PopupAgreementDetail", TextLabels.Concat(new[] { "TransformObject/page/Label/Curr", "TransformObject/page/Label/Max" }).ToArray());
        World.Node(detail.gameObject, "TransformObject/ScrollPanel", typeof(UIScrollView));
        // Registered now so that the menu can open these two popups later.
        Prefab<PopupOptionFundSuttlement>("Panels/PopupOptionFundSuttlement", TextLabels);
        Prefab<PopupOptionSpecialCommercial>("Panels/PopupOptionSpecialCommercial", TextLabels);

        menu.OnClickPrivacy();
        var privacy = Last<PopupAgreementDetail>();
        // Privacy has two pages; the counter shows them as two digits, page 01 of 02.
        Assert.Equal(("Privacy", "01", "02"), (Text(privacy, TextLabels[0]), Text(privacy, "TransformObject/page/Label/Curr"), Text(privacy, "TransformObject/page/Label/Max")));
        privacy.OnClickRight();
        privacy.OnClickRight(); // the last page stays
        // Two taps right from page 1 end on page 2, not past it.
        Assert.Equal(("Placeholder privacy text, page 2.", "02"), (Text(privacy, TextLabels[1]), Text(privacy, "TransformObject/page/Label/Curr")));
        privacy.OnClickLeft();
        // One tap left goes back to the first page's text.
        Assert.Equal("Placeholder privacy text.", Text(privacy, TextLabels[1]));
        menu.OnClickFundSuttlement(); // one child at a time
        // The fund popup did not open, since privacy is still open.
        Assert.Equal(0, Count<PopupOptionFundSuttlement>());
        Close(privacy);

        menu.OnClickAgreement();
        var agreement = Last<PopupAgreementDetail>();
        Assert.False(agreement.transform.Find("TransformObject/page").gameObject.activeSelf); // one page: no counter
        Close(agreement);
        menu.OnClickFundSuttlement();
        // Once the previous child is closed, the same tap that was refused earlier opens this
        // popup.
        var fund = Last<PopupOptionFundSuttlement>();
        Assert.Equal(("Prepaid value notice", "Placeholder prepaid value text."), (Text(fund, TextLabels[0]), Text(fund, TextLabels[1])));
        Close(fund);
        menu.OnClickSpecialCommercial();
        var seller = Last<PopupOptionSpecialCommercial>();
        Assert.Equal(("Seller information", "Placeholder seller information."), (Text(seller, TextLabels[0]), Text(seller, TextLabels[1])));
        Close(seller);
        // The menu is closed last, after its children, and the manager is IDLE again.
        Close(menu);
        Assert.Equal(OptionManager.eState.IDLE, Options.State);
    }

    [Fact]
    public void TheHelpTabsOpenTheirContentsOneAtATime()
    {
        using var w = new TestWorld();
        var tab = Inactive(World.Node(null, "HelpTab", typeof(UIButton)));
        World.Node(tab, "Label", typeof(UILabel));
        // The tab prefab, with its Label, goes under the path the help popup loads its tabs from.
        Resources.Register("Scenes/Option/HelpTab", tab);
        var content = Inactive(World.Node(null, "HelpContent", typeof(HelpContent)));
        World.Node(content, "Label", typeof(UILabel));
        World.Node(content, "Image", typeof(UISprite));
        // Each help item is a copy of this prefab, with a label and an image.
        Resources.Register("Scenes/Option/HelpContent", content);
        var contents = Prefab<PopupHelpContents>("Panels/PopupHelpContents", "TransformObject/LabelTitle");
        World.Node(contents.gameObject, "TransformObject/ViewArea/ScrollView/Grid", typeof(UIGrid));
        var helpPrefab = Prefab<PopupOptionHelp>("Panels/PopupOptionHelp");
        World.Node(helpPrefab.gameObject, "TransformObject/ScrollView", typeof(UIScrollView));
        World.Node(helpPrefab.gameObject, "TransformObject/ScrollView/Grid", typeof(UIGrid));
        // The help popup opens this contents popup when a tab is tapped.
        World.SetField(helpPrefab, "targetPopup", contents);

        var help = OpenWith<PopupOptionHelp>(helpPrefab);
        var tabs = help.transform.Find("TransformObject/ScrollView/Grid").Cast<Transform>().ToList();
        // The tabs sit in the help grid, named by number.
        Assert.Equal(new[] { "1", "2", "3" }, tabs.Select(t => t.name));
        Assert.Equal("Eggs", Text(tabs[1], "Label"));

        tabs[1].SendMessage("OnClick");
        var shown = Last<PopupHelpContents>();
        Assert.Equal("Eggs", Text(shown, "TransformObject/LabelTitle"));
        var items = shown.GetComponentsInChildren<HelpContent>(true);
        // The Eggs tab fills the contents grid with two items in this order.
        Assert.Equal(new[] { "Tap the egg.", "Eggs talk now and then." }, items.Select(i => Text(i, "Label")));
        tabs[2].SendMessage("OnClick"); // ignored while a content is open
        Assert.Equal(1, Count<PopupHelpContents>());
        Close(shown);
        // With the contents closed, the third tab now opens its own contents.
        tabs[2].SendMessage("OnClick");
        Assert.Equal("Lunch box", Text(Last<PopupHelpContents>(), "TransformObject/LabelTitle"));
    }

    [Fact]
    public void TheGoldEggViewShowsTheUsersCounts()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        const string grid = "TransformObject/Info/Grid/";
        var view = Open<PopupOptionGoldEgg>("PopupOptionGoldEgg", grid + "Gold/LabelNum", grid + "GoldFree/LabelNum", grid + "Silver/LabelNum");
        // Gold shows PurchaseJewel, GoldFree PresentJewel and Silver eggSpall, each followed by
        // the suffix こ.
        Assert.Equal(new[] { user.PurchaseJewel + "こ", user.PresentJewel + "こ", user.eggSpall + "こ" },
            new[] { "Gold", "GoldFree", "Silver" }.Select(n => Text(view, grid + n + "/LabelNum")));
    }

    static void PresentPopups()
    {
        Prefab<PopupPresent>("Panels/PopupPresent", "TransformObject/LabelName", "TransformObject/Explain/Label");
        var failed = Prefab<PopupFailedConnectGameNotice>("Panels/PopupFailedConnectGameNotice", "TransformObject/LabelTitle", "TransformObject/Explain/Label");
        World.Node(failed.gameObject, "TransformObject/Button");
    }

    [Fact]
    public void APresentCodeIsGrantedOnceAndRefusedAgainOrWhenEmpty()
    {
        using var w = new TestWorld();
        PresentPopups();
        // A fresh code on each run keeps it from clashing with codes already on the shared server.
        string code = "CODE" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The code grants 100 GP under this title.
        TestWorld.Server.AddSerialCode(code, (int)Present.eType.GP, 0, 100, "A code present");
        var popup = Open<PopupInputPresentCode>("PopupInputPresentCode", "TransformObject/Form/Label", "TransformObject/LabelTitle", "TransformObject/Explain/LabelExplain");
        var input = World.Node(popup.gameObject, "TransformObject/Form/InputPanel", typeof(UIInput)).GetComponent<UIInput>();
        // The limit is the code's length, so longer input is cut down to the code.
        input.characterLimit = code.Length;
        // The engine shows the opened popup; its Open animation ends.
        popup.transform.parent.gameObject.SetActive(true);
        popup.gameObject.SetActive(true);
        Engine.Tick();
        popup.FinishOpen();
        // GP before any code is used, as the baseline for the checks below.
        int gp = w.Global.user.gp;

        void Submit(string text)
        {
            // Answers counted before submitting; the wait ends once one more granted popup or
            // failure notice has appeared.
            int answers = Count<PopupPresent>() + Count<PopupFailedConnectGameNotice>();
            input.value = text;
            popup.OnSubmitInput();
            TestWorld.TickUntil(() => Count<PopupPresent>() + Count<PopupFailedConnectGameNotice>() > answers);
        }
        Submit(code + "TOO LONG"); // cut to the input's limit
        Assert.Equal(code, input.value);
        Assert.Equal(1, Count<PopupPresent>());
        // The cut code was granted once: one present popup and 100 GP more.
        Assert.Equal(gp + 100, w.Global.user.gp);
        // The same code again and an empty input are both refused.
        Submit(code);
        Submit("");
        // Two failure notices, and GP unchanged since the first grant.
        Assert.Equal(2, Count<PopupFailedConnectGameNotice>());
        Assert.Equal(gp + 100, w.Global.user.gp);
    }

    /// <summary>The user's presents fetched, and the news popup opened from its Options button on the presents tab.</summary>
    static PopupOptionInformation PresentList(string guid)
    {
        PresentPopups();
        bool listed = false;
        // The callback sets listed once the user's presents have come back.
        PresentServer.PresentDataRequest(guid, () => listed = true);
        TestWorld.TickUntil(() => listed);

        // The row prefab holds a title, a time limit label and a received mark.
        var row = Inactive(World.Node(null, "PresentRow", typeof(UIButton), typeof(OptionPresent)));
        World.Node(row, "Title", typeof(UILabel));
        World.Node(row, "LimitationDay", typeof(UILabel));
        World.Node(row, "ReceivedIcon");
        Resources.Register("Scenes/Option/PresentRow", row);
        var information = Prefab<PopupOptionInformation>("Panels/PopupOptionInformation");
        World.Node(information.gameObject, "TransformObject/Information/ScrollView/Grid", typeof(UIGrid));
        // Two grids: one for the information tab and one for the presents tab.
        World.Node(information.gameObject, "TransformObject/Present/ScrollView/Grid", typeof(UIGrid));
        World.Node(information.gameObject, "TransformObject/TabPresent/IconNew");
        var popup = OpenWith<PopupOptionInformation>(information);
        // The presents tab is opened before the rows are read.
        popup.OnClickTabPresent();
        return popup;
    }

    [Fact]
    public void ThePresentListIsShownAndEachPresentClaimedOnce()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        TestWorld.Server.GivePresent(user.guid, 11, (int)Present.eType.GP, 0, 50, "GP present");
        TestWorld.Server.GivePresent(user.guid, 12, (int)Present.eType.GOLD_GP, 0, 3, "Gold present");
        // Three presents: 50 GP, 3 gold, and 2 of item 301.
        TestWorld.Server.GivePresent(user.guid, 13, (int)Present.eType.USEFUL_ITEM, 301, 2, "Item present");
        var popup = PresentList(user.guid);
        var rows = popup.GetComponentsInChildren<OptionPresent>(true);
        Assert.Equal(new[] { "GP present", "Gold present", "Item present" }, rows.Select(r => Text(r, "Title")));
        // The tab's new mark shows while presents wait to be claimed.
        Assert.True(popup.transform.Find("TransformObject/TabPresent/IconNew").gameObject.activeSelf);

        int gp = user.gp, gold = user.PresentJewel, items = w.ItemCount(301);
        // Rows are claimed from last to first, so every later row is already received and every
        // earlier one is not.
        for (int i = rows.Length - 1; i >= 0; i--) // each row claims its own present only
        {
            rows[i].SendMessage("OnClick");
            // Each claim is awaited until the popup is IDLE again.
            TestWorld.TickUntil(() => popup.GetState() == PopupOptionInformation.eState.IDLE);
            // E.g. at i = 1 the expected marks are off, on, on: the claimed row and the one before
            // it.
            Assert.Equal(rows.Select((r, k) => k >= i), rows.Select(r => r.transform.Find("ReceivedIcon").gameObject.activeSelf));
            // Right after the item claim, item 301 has risen by 2 and GP is unchanged.
            if (i == 2) Assert.Equal((gp, items + 2), (user.gp, w.ItemCount(301)));
        }
        // The gold total is awaited on its own rather than checked right after its row.
        TestWorld.TickUntil(() => user.PresentJewel == gold + 3);
        Assert.Equal((gp + 50, items + 2), (user.gp, w.ItemCount(301)));
        // One present popup per claim.
        Assert.Equal(3, Count<PopupPresent>());
        // With every present received, the new mark is off.
        Assert.False(popup.transform.Find("TransformObject/TabPresent/IconNew").gameObject.activeSelf);
        rows[0].SendMessage("OnClick"); // received already: no second request
        // Still IDLE right after the tap, so no request was started.
        Assert.Equal(PopupOptionInformation.eState.IDLE, popup.GetState());
        Assert.Equal(gp + 50, user.gp);
    }

    [Fact]
    public void ClaimedEventRewardsAreListedInThePresentListAndReceived()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        string events = TestWorld.Server.DataPath("events.json");
        // Event 9 with two rewards that need 0 points; the checks below show type 1 paid as GP and
        // type 2 as gold.
        File.WriteAllText(events, "[{\"id\":9,\"rewards\":[{\"need_point\":0,\"content_type\":1,\"content_num\":30,\"title\":\"Step 1\"},"
            + "{\"need_point\":0,\"content_type\":2,\"content_num\":2,\"title\":\"Step 2\"}]}]");
        try
        {
            // Asks for the event's rewards to be sent as presents and waits for that request.
            EventCookingPartyServer.RequestGetRewardPresent(9);
            TestWorld.TickUntil(EventCookingPartyServer.IsFinishedGetRewardPresent);
        }
        finally { File.Delete(events); }
        var popup = PresentList(user.guid);
        var rows = popup.GetComponentsInChildren<OptionPresent>(true);
        // Each reward becomes a present row titled as its reward.
        Assert.Equal(new[] { "Step 1", "Step 2" }, rows.Select(r => Text(r, "Title")));

        int gp = user.gp, gold = user.PresentJewel;
        foreach (var row in rows)
        {
            row.SendMessage("OnClick");
            TestWorld.TickUntil(() => popup.GetState() == PopupOptionInformation.eState.IDLE);
        }
        TestWorld.TickUntil(() => user.PresentJewel == gold + 2);
        // 30 GP and 2 gold came in, one present popup for each row.
        Assert.Equal(gp + 30, user.gp);
        Assert.Equal(2, Count<PopupPresent>());
    }

    [Fact]
    public void ThePresentCodeButtonShowsWhenTheServerSettingsEnableCodes()
    {
        string settings = TestWorld.Server.DataPath("settings.json");
        // The setting is written before the world boots, since the boot is what reads it.
        File.WriteAllText(settings, "{\"mIsEnableSerial\": true}");
        // boot: false lets the file be in place before Boot runs.
        using var w = new TestWorld(boot: false);
        try { w.Boot(); }
        finally { File.Delete(settings); }
        var grid = World.Node(World.Node(null, "Options", typeof(OptionManager)), "ScrollView/Grid", typeof(UIGrid));
        // The three buttons the manager's Init shows or hides.
        foreach (string button in new[] { "PresentCode", "CollaboSite", "GoldEgg" }) World.Node(grid, button, typeof(BoxCollider));
        Options.Init();
        Assert.True(grid.transform.Find("PresentCode").gameObject.activeSelf);
        // The present code button shows with codes on; the collaboration button stays hidden.
        Assert.False(grid.transform.Find("CollaboSite").gameObject.activeSelf);
    }

    [Fact]
    public void QueuedAnnouncementsPopInTheirPriorityOrderOneAfterAnother()
    {
        using var w = new TestWorld();
        w.Global.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.COOKWARE_OPEN, 2);
        // Two queued announcements, cookware second and system third in the queue.
        w.Global.userAnnounce.ReserveAnnounce(Constants.eAnnounceCategory.SYSTEM_OPEN, 3);
        w.Boot(); // the queues are kept on the device
        Prefab<PopupAnnounce>("Panels/PopupAnnounce", "TransformObject/LabelTitle", "TransformObject/LabelSubTitle", "TransformObject/Explain/LabelExplain");
        var announce = w.Global.userAnnounce;

        // At home a popup is due, and it opens now.
        Assert.True(announce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME));
        var first = Last<PopupAnnounce>();
        Assert.Equal("Item effect 3 is open.", Text(first, "TransformObject/Explain/LabelExplain")); // system opens come first at home
        Close(first); // the next one follows
        var second = Last<PopupAnnounce>();
        Assert.Equal("Announcement 1.", Text(second, "TransformObject/Explain/LabelExplain"));
        // The second announcement is still counted as shown until it closes.
        Assert.True(announce.IsAnnounce());
        Close(second);
        Assert.Equal(0, Count<PopupAnnounce>());
        // With both closed, none is open and none is pending.
        Assert.False(announce.IsAnnounce());
    }

    /// <summary>The restart's scene change: the blind closes, the start scene loads, the boot runs again.</summary>
    static void Restart(TestWorld w, GlobalObject.eState end = GlobalObject.eState.STANDBY)
    {
        var start = Inactive(new GameObject("StartScene"));
        start.AddComponent<SceneRoot>();
        // The start scene the restart loads, with its SceneRoot.
        Resources.Register("Scenes/StartScene", start);
        // The end of the blind's close animation starts the scene change.
        w.Global.blinderPanel.OnCloseEnd();
        // The boot ends in STANDBY unless the caller expects another state, such as a server
        // error.
        Assert.Equal(end, World.RunBoot(w.Global));
    }

    /// <summary>A pack downloaded from the server (then taken off it, so that other tests' boots don't fetch it).</summary>
    static string DownloadPack(string assets)
    {
        // A fresh name each time, stored under the server's bundles folder.
        string name = "pack" + Guid.NewGuid().ToString("N").Substring(0, 8), onServer = Path.Combine(TestWorld.ServerFolder, "bundles", name + ".unity3d");
        Directory.CreateDirectory(Path.GetDirectoryName(onServer));
        File.WriteAllText(onServer, assets);
        // The same 1 is passed to IsExist later for this pack.
        ABLoader.ReqDownload(name, 1);
        TestWorld.TickUntil(() => ABLoader.IsDoneDownload(name));
        // The download is awaited, then finished, before the server copy is removed.
        ABLoader.FinishDownload(name);
        File.Delete(onServer);
        return name;
    }

    [Fact]
    public void DeletingTheDownloadedDataRemovesThePacksAndRestarts()
    {
        using var w = new TestWorld();
        // A second loader put on another object goes away, and the first one keeps downloading.
        new GameObject("SecondLoader").AddComponent<ABLoader>();
        // One tick lets the second loader go away before the download starts.
        Engine.Tick();
        string name = DownloadPack("pack");
        // The pack exists on the device once downloaded.
        Assert.True(ABLoader.IsExist(name, 1));
        var popup = Open<PopupOptionAssetBundleDel>("PopupOptionAssetBundleDel", "TransformObject/LabelTitle", "TransformObject/TextBack/Text");
        popup.OnClickDelete();
        // Deleting from the popup removes the pack, and the restart then boots as normal.
        Assert.False(ABLoader.IsExist(name, 1));
        Restart(w);
    }

    [Fact]
    public void APackOpenedOrLoadedFromTheCallbackOfAnotherStillCompletes()
    {
        using var w = new TestWorld();
        string first = DownloadPack("{\"text\":\"one\"}"), second = DownloadPack("{\"text\":\"two\"}");
        // Error count before the loads; it must be the same after them.
        int errors = Debug.errors.Count;
        var done = new System.Collections.Generic.List<string>();
        // The second open starts inside the first one's callback.
        ABLoader.OpenAsync(first, ab => { done.Add(ab); ABLoader.OpenAsync(second, done.Add); });
        TestWorld.TickUntil(() => done.Count == 2);
        // The second load likewise starts inside the first load's callback.
        ABLoader.LoadAsync<TextAsset>(first, "text", (ab, obj, o) => {
            done.Add(((TextAsset)o).text);
            ABLoader.LoadAsync<TextAsset>(second, "text", (ab2, obj2, o2) => done.Add(((TextAsset)o2).text));
        });
        for (int i = 0; i < 5; i++) Engine.Tick();
        // Both opens and both loads finish, in the order they began.
        Assert.Equal(new[] { first, second, "one", "two" }, done);
        Assert.Equal(errors, Debug.errors.Count);
    }

    [Fact]
    public void DeletingTheSaveDataKeepsTheAccountOrMakesANewOne()
    {
        using var w = new TestWorld();
        Prefab<PopupConfirmDataDelete>("Panels/PopupConfirmDataDelete");
        PresentPopups();
        var button = World.Node(null, "SaveDelete", typeof(SaveDeleteButton)).GetComponent<SaveDeleteButton>();
        var user = w.Global.user;
        string guid = user.guid;
        // The account file the two delete choices treat differently.
        string account = Path.Combine(Application.persistentDataPath, "account.dat");
        void SaveGP()
        {
            // Sets GP to exactly 777, e.g. from 120 it adds 657, then saves and waits for the
            // server save to succeed.
            user.AddGP(777 - user.gp, false);
            user.Save();
            TestWorld.TickUntil(() => w.Global.saveLoad.IsFinishedServerSave() && w.Global.saveLoad.IsSuccessServerSave);
        }

        SaveGP();
        button.Delete();
        Last<PopupConfirmDataDelete>().OnClickDeleteKeepAccount();
        // Keeping the account leaves the account file in place.
        Assert.True(File.Exists(account));
        Restart(w);
        // After the restart the same guid is back, with GP reset to 0.
        Assert.Equal((guid, 0), (user.guid, user.gp));

        SaveGP();
        w.Global.blinderPanel.inputStealer.SetActive(false); // the blind's open animation ends
        button.Delete();
        Last<PopupConfirmDataDelete>().OnClickDeleteAll();
        // Deleting everything removes the account file as well.
        Assert.False(File.Exists(account));
        // The restart finds the server closed; the retry, with the server back, makes a new account.
        var closed = new GameServer.Server(Path.Combine(w.Root, "closed"));
        closed.Start();
        // Started and disposed at once, the server leaves a URL where nothing answers.
        closed.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", closed.Url);
        // With the URL pointing there, the boot ends in SERVER_ERROR.
        Restart(w, GlobalObject.eState.SERVER_ERROR);
        // The real server's URL is restored before the retry.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", TestWorld.Server.Url);
        Last<PopupFailedConnectGameNotice>().OnClick();
        Assert.Equal(GlobalObject.eState.STANDBY, World.RunBoot(w.Global));
        // The retry makes a new account: a new guid, with 0 GP.
        Assert.NotEqual(guid, user.guid);
        Assert.Equal(0, user.gp);
    }
}
