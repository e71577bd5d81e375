/*
 * Tests, against the test world and its server, the cooking-party event page, the ad and pure-ad
 * requests, the fake-egg present box, egg and home-screen sharing, and the cooking notices
 * scheduled on pause. Each test writes the server data it needs with ServerData before it builds
 * its TestWorld, then registers the prefabs it will open through Prefab or Popup. It drives frames
 * with Engine.Tick, Ticks or TestWorld.TickUntil, and reads results back from the server record
 * through ServerUser. Dispose unregisters every recorded Resources path and deletes every written
 * data file, so the next test starts without them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The cooking-party event page, ads, the fake-egg present box, sharing, screenshots and notifications.</summary>
public class EventAdsShareTests : IDisposable
{
    /// <summary>
    /// The same id goes into the event row in events.json and into the page's prefab path through
    /// the D5 format: $"Event/event{5:D5}/Event_EventPage" gives
    /// "Event/event00005/Event_EventPage".
    /// </summary>
    const int EventId = 5;
    /// <summary>
    /// Resources paths registered by Prefab, kept so that Dispose can unregister them and Popup can
    /// tell whether the popup camera is already in place.
    /// </summary>
    readonly List<string> registered = new List<string>();
    /// <summary>
    /// Server data files written by ServerData, deleted in Dispose.
    /// </summary>
    readonly List<string> dataFiles = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so these lists only
    /// ever hold what one test added.
    /// </summary>
    public void Dispose()
    {
        foreach (string path in registered) Resources.Unregister(path);
        foreach (string file in dataFiles) File.Delete(file);
    }

    /// <summary>A prefab at a Resources path: an active tree kept under an inactive holder, as an asset is out of the scene.</summary>
    GameObject Prefab(string path, params Type[] components)
    {
        var holder = new GameObject("prefabs");
        holder.SetActive(false);
        // The path is recorded before the prefab is built.
        registered.Add(path);
        return TestWorld.Prefab(holder, path, components);
    }

    /// <summary>A popup prefab under Panels/ (the popup camera it opens on too).</summary>
    GameObject Popup(string name, params Type[] components)
    {
        // Registers the popup camera on the first popup of a test and skips it afterwards;
        // SharePopup, for one, asks for two popups.
        if (!registered.Contains("Camera/Camera(20)Pop")) Prefab("Camera/Camera(20)Pop");
        // Every popup prefab gets UIPanel and Animator ahead of the given components, so
        // Popup("PopupPresent", typeof(PopupPresent)) yields Panels/PopupPresent with UIPanel,
        // Animator and PopupPresent.
        return Prefab("Panels/" + name, new[] { typeof(UIPanel), typeof(Animator) }.Concat(components).ToArray());
    }

    /// <summary>
    /// Writes JSON into the server's data folder under the given name. Every test here calls it
    /// before the TestWorld that reads the data is built.
    /// </summary>
    void ServerData(string name, string json)
    {
        string file = TestWorld.Server.DataPath(name);
        File.WriteAllText(file, json);
        dataFiles.Add(file);
    }

    /// <summary>The user's record on the server (written whole, so never read half-written).</summary>
    static JsonObject ServerUser(TestWorld w) { return TestWorld.Server.LoadUser(w.Global.user.guid); }

    /// <summary>
    /// Single throws when there is no instance of T or more than one, so this also checks that
    /// exactly one is open.
    /// </summary>
    static T Opened<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Single(); }

    /// <summary>
    /// Advances a fixed number of frames, for steps that need a set count rather than a condition
    /// to wait on.
    /// </summary>
    static void Ticks(int frames) { for (int i = 0; i < frames; i++) Engine.Tick(); }

    /// <summary>The share popup with its SNS part, as DiscoverSnsButton and HomeScreenshot open it.</summary>
    void SharePopup()
    {
        var popup = Popup("PopupDiscoverShare", typeof(PopupDiscoverShare));
        World.Node(popup, "Sns", typeof(GDSns));
        // The present popup is registered with the share popup because a first share opens it.
        var present = Popup("PopupPresent", typeof(PopupPresent));
        World.Node(present, "TransformObject/LabelName", typeof(UILabel));
        World.Node(present, "TransformObject/Explain/Label", typeof(UILabel));
    }

    void CookingPartyEvent()
    {
        // The event opened an hour ago and closes a day ahead, and its rewards date is two days
        // ahead. The three steps need 100, 300 and 600 points.
        long now = GameServer.Server.Now();
        ServerData("events.json", new JsonArray(new JsonObject
        {
            ["id"] = EventId, ["category"] = (int)EventServer.eCategory.COOKING_PARTY, ["union_int"] = 0,
            ["from_date"] = now - 3600, ["to_date"] = now + 86400, ["reward_date"] = now + 2 * 86400,
            ["title"] = "Party", ["description"] = "About the party",
            ["rewards"] = new JsonArray(
                new JsonObject { ["need_point"] = 100, ["content_type"] = (int)Present.eType.GP, ["content_num"] = 50, ["title"] = "Step 1" },
                new JsonObject { ["need_point"] = 300, ["content_type"] = (int)Present.eType.GOLD_GP, ["content_num"] = 1, ["gacha_course"] = 2, ["title"] = "Step 2" },
                new JsonObject { ["need_point"] = 600, ["content_type"] = (int)Present.eType.GP, ["content_num"] = 90, ["title"] = "Step 3" }),
        }).ToJsonString());
    }

    [Fact]
    public void TheEventPageLoadsTheProgressLevelsUpAndClaimsTheReachedRewards()
    {
        CookingPartyEvent();
        // The world is built without booting and then booted explicitly, with events.json already
        // written.
        using var w = new TestWorld(boot: false);
        w.Boot();
        // 350 points pass step 1 (100) and step 2 (300) but not step 3 (600).
        TestWorld.Server.AddEventPoint(w.Global.user.guid, EventId, 350);
        var page = Prefab($"Event/event{EventId:D5}/Event_EventPage");
        World.Node(page, "StepCount/StepValue", typeof(UILabel));
        foreach (string label in new[] { "NextValue", "CurrentValue" }) World.Node(page, "Infomation/TransformObject/NextGage/Points/" + label, typeof(UILabel));
        World.Node(page, "Infomation/TransformObject/NextGage/ProgressBar/GageValue");
        World.Node(page, "RewardGet/TransformObject/ButtonRewardGet", typeof(UIButton));
        // RewardGet starts inactive, so its later activation marks the end of the gauge animation.
        World.Node(page, "RewardGet").SetActive(false);
        Prefab($"Event/event{EventId:D5}/Event_PopupLevelUp");

        // The event scene as the scene manager places it: its root with the page's camera part.
        var root = World.Node(null, "SceneEvent", typeof(EventCookingPartyManager), typeof(SceneEvent));
        World.Node(root, "Camera(00)Main/2DOpacity");
        var manager = root.GetComponent<EventCookingPartyManager>();
        // This root carries SceneEvent, and the manager reaches standby without the test calling
        // Init.
        TestWorld.TickUntil(() => manager.IsStandby);
        var top = root.transform.Find("Camera(00)Main/2DOpacity/Event_EventPage(Clone)").gameObject;
        Assert.Equal("2", top.transform.Find("StepCount/StepValue").GetComponent<UILabel>().text);

        // Two steps passed since the last visit: the gauge replays the last one and the level-up shows.
        TestWorld.TickUntil(() => GameObject.Find("Event_PopupLevelUp(Clone)") != null, 100);
        // The level-up popup is removed by the test instead of being closed through a button.
        UnityEngine.Object.Destroy(GameObject.Find("Event_PopupLevelUp(Clone)"));
        var rewardGet = top.transform.Find("RewardGet").gameObject;
        TestWorld.TickUntil(() => rewardGet.activeSelf, 100);
        // After the level-up the page is on step 3, and CurrentValue is 350 − 300 = 50 points into
        // it. The saved progress is 2 steps and the saved points are 350.
        Assert.Equal("3", top.transform.Find("StepCount/StepValue").GetComponent<UILabel>().text);
        Assert.Equal("50", top.transform.Find("Infomation/TransformObject/NextGage/Points/CurrentValue").GetComponent<UILabel>().text);
        Assert.Equal(2, w.Global.saveLoad.GetEventProgress(EventId));
        Assert.Equal(350L, w.Global.saveLoad.GetEventPoint(EventId));

        // SendMessage calls OnClick on the button's object, as an NGUI click does.
        top.transform.Find("RewardGet/TransformObject/ButtonRewardGet").gameObject.SendMessage("OnClick");
        TestWorld.TickUntil(() => !rewardGet.activeSelf);
        var presents = ServerUser(w)["presents"].AsArray();
        // Only the two reached steps become presents, and each present's mDesc is its step title.
        Assert.Equal(new[] { "Step 1", "Step 2" }, presents.Select(p => (string)p["mDesc"]));

        // The claimed steps are no longer offered.
        EventCookingPartyServer.RequestGetData(EventId);
        TestWorld.TickUntil(EventCookingPartyServer.IsFinishedGetData);
        // The flags follow claims rather than reach: steps 1 and 2 are false after the claim, and
        // step 3 stays true although its 600 points are not reached.
        Assert.Equal(new[] { false, false, true }, EventCookingPartyServer.GetData().mRewardDataList.Select(r => r.mIsCanRecieve));
    }

    [Fact]
    public void AnEventServerFailureInMaintenanceShowsTheEventServersMessage()
    {
        CookingPartyEvent();
        using var w = new TestWorld(boot: false);
        w.Boot();
        var notice = Popup("PopupGameNoticeMaintaince", typeof(PopupFailedConnectGameNotice));
        World.Node(notice, "TransformObject/Explain/Label", typeof(UILabel));
        var root = World.Node(null, "SceneEvent", typeof(EventCookingPartyManager));
        var manager = root.GetComponent<EventCookingPartyManager>();
        // Maintenance is switched on after the boot, so only the event request that follows meets
        // it.
        TestWorld.Server.Maintenance = true;
        // Unlike the first test, this root has no SceneEvent, so the test calls Init itself with
        // the enabled cooking-party event.
        manager.Init(EventServer.GetEnableEventInfo(EventServer.eCategory.COOKING_PARTY));
        TestWorld.TickUntil(() => manager.IsStandby);
        Assert.True(EventCookingPartyServer.IsMaintaince());
        var shown = Opened<PopupFailedConnectGameNotice>();
        // The notice shows the event server's own error text.
        Assert.Equal(EventCookingPartyServer.GetErrorMessage(), shown.transform.Find("TransformObject/Explain/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheAdListIsFilteredByTypeAndARequestDuringARewardClaimIsDropped()
    {
        // Two ads of type 1 and one of type 2. The single reward row is of type 1 and worth 30.
        ServerData("ads.json", "[{\"mAdId\":1,\"mAdType\":1},{\"mAdId\":2,\"mAdType\":2},{\"mAdId\":3,\"mAdType\":1}]");
        ServerData("ad_rewards.json", "[{\"mId\":0,\"mType\":1,\"mCountentNum\":30}]");
        using var w = new TestWorld();
        string guid = w.Global.user.guid;

        bool rewarded = false;
        // The reward claim starts first, and the list request goes out while it runs.
        AdServer.AdRewardRequest(guid, 1, () => rewarded = true);
        AdServer.Request(guid);
        TestWorld.TickUntil(() => rewarded);
        Assert.True(AdServer.IsSuccess());
        Assert.Equal((int)AdServer.eAdRewardType.GP, AdServer.GetAdRewardData().mType);
        Assert.Equal(30, AdServer.GetAdRewardData().mCountentNum);
        // The list request sent during the claim left no ad list behind.
        Assert.Null(AdServer.GetAdDatas());

        bool listed = false;
        // With no claim running, the same request fills the list.
        AdServer.Request(guid, () => listed = true);
        TestWorld.TickUntil(() => listed);
        // Type 1 maps to BANNER (ids 1 and 3, in file order) and type 2 to INTERSTITIAL (id 2).
        Assert.Equal(new[] { 1, 3 }, AdServer.GetAdDatas(AdServer.eAdType.BANNER).Select(a => a.mAdId));
        Assert.Equal(new[] { 2 }, AdServer.GetAdDatas(AdServer.eAdType.INTERSTITIAL).Select(a => a.mAdId));
    }

    [Fact]
    public void ThePureAdBannersComeWithTheBootAndEachPureAdPopupIsCounted()
    {
        // The second entry has no mUrl, yet both entries become banners during boot.
        ServerData("pure_ads.json", "[{\"mId\":7,\"mTitle\":\"A\",\"mUrl\":\"u\"},{\"mId\":8,\"mTitle\":\"B\"}]");
        using var w = new TestWorld();
        TestWorld.TickUntil(() => BannerManager.Instance.pureAdBanners.Count == 2);

        bool answered = false;
        AdServer.PureAdRequest(w.Global.user.guid, () => answered = true);
        TestWorld.TickUntil(() => answered);
        // The pure-ad request returns the first entry, id 7.
        Assert.Equal(7, AdServer.GetPureAdData().mId);
        var popup = Popup("PopupPureAdvertisement", typeof(PopupPureAdvertisement));
        World.Node(popup, "TransformObject/Sprite", typeof(UISprite));
        int before = AdServer.GetPureAdReqCount();
        // Loads the registered prefab as a PopupController and opens an instance through it.
        var shown = Resources.Load<PopupController>("Panels/PopupPureAdvertisement").OpenByChildAndGetInstance();
        shown.GetComponent<PopupPureAdvertisement>().Init(null);
        // Init counts one pure-ad request on the ad server, even with a null argument.
        Assert.Equal(before + 1, AdServer.GetPureAdReqCount());
    }

    [Fact]
    public void AMovieAdThatNeverFillsIsDeclinedAndTheNoIsLogged()
    {
        using var w = new TestWorld();
        var settings = UserServer.GetUserData();
        // Turns on movie ads and a log state that records both yes and no answers.
        settings.mIsEnableVungle = true;
        settings.mMovieLogState = (int)AdServer.LogState.ENABLE_YES_NO;
        var popup = Popup("PopupGachaAdMovie", typeof(PopupGachaAdMovie));
        foreach (string label in new[] { "LabelTitle", "ExplainBG/LabelExPlain", "ExplainBGMovieStop/LabelExPlain" }) World.Node(popup, "TransformObject/" + label, typeof(UILabel));
        World.Node(popup, "TransformObject/BtnPlayMovie", typeof(UIButton));
        World.Node(popup, "TransformObject/AnimParent");

        bool completed = false, declined = false;
        var shown = Resources.Load<PopupGachaAdMovie>("Panels/PopupGachaAdMovie").OpenByChildAndGetInstance().GetComponent<PopupGachaAdMovie>();
        shown.Init(new EventDelegate(() => completed = true), new EventDelegate(() => declined = true));
        Ticks(3);
        // FinishOpen ends the opening step by hand between frame runs.
        shown.FinishOpen();
        Ticks(3);
        // With no movie filled, the play button stays disabled.
        Assert.False(shown.transform.Find("TransformObject/BtnPlayMovie").GetComponent<UIButton>().isEnabled);

        // Closing calls the second delegate passed to Init, not the first.
        shown.OnClickClose();
        Assert.True(declined);
        Assert.False(completed);
        // The log is sent asynchronously, so the test waits until the record holds a movie_logs
        // array.
        TestWorld.TickUntil(() => ServerUser(w)["movie_logs"] is JsonArray);
        var log = ServerUser(w)["movie_logs"].AsArray().Single();
        Assert.Equal(((int)AdServer.MoviePlace.GACHA).ToString(), (string)log["place"]);
        // Place and state are stored as the decimal strings of the enum values.
        Assert.Equal(((int)AdServer.SelectState.SELECT_NO).ToString(), (string)log["state"]);
    }

    GameObject PresentBox()
    {
        // Builds only the parts the box reads: the box sprite and its rest-count label.
        var box = World.Node(null, "PresentNisetama", typeof(PresentNisetama));
        World.Node(box, "Animator/AnimationObjects/PresentBox", typeof(UISprite));
        World.Node(box, "Animator/AnimationObjects/PresentBox/RestCount/Label", typeof(UILabel));
        return box;
    }

    [Fact]
    public void TheFakeEggPresentBoxGivesTheAdRewardOfAWatchedMovie()
    {
        using var w = new TestWorld();
        var presentBox = PresentBox().GetComponent<PresentNisetama>();
        // One frame runs before the enable check and two after it, before the box settles in IDLE.
        Engine.Tick();
        presentBox.CheckPresentEnable();
        Ticks(2);
        Assert.Equal(PresentNisetama.eState.IDLE, presentBox.state);
        Assert.Equal("presentbox01", presentBox.transform.Find("Animator/AnimationObjects/PresentBox").GetComponent<UISprite>().spriteName);
        Assert.True(presentBox.transform.Find("Animator").gameObject.activeSelf);

        var popup = Popup("PopupNisetamaPresentMovie", typeof(PopupNisetamaPresentMovie));
        World.Node(popup, "TransformObject/BtnPlayMovie", typeof(UIButton));
        SharePopup();
        presentBox.OnClickPresent();
        Assert.Equal(PresentNisetama.eState.OPEN_POP, presentBox.state);
        // The ad SDK reports a full watch (the stand-ins never fill, so the test stands in for it).
        Opened<PopupNisetamaPresentMovie>().OnMovieAdFinished(true);
        // With no ad_rewards.json written in this test, the watched movie gives one present jewel,
        // recorded both on the server and in the device's user data, and opens the present popup.
        TestWorld.TickUntil(() => w.Global.user.NisetamaPresentCount == 1);
        Assert.Equal(1, (int)ServerUser(w)["present_jewel"]);
        Assert.Equal(1, UserServer.GetUserData().mPresentJewel);
        Assert.NotNull(Opened<PopupPresent>());

        Ticks(3);
        Assert.Equal(PresentNisetama.eState.IDLE, presentBox.state);
        // After the first present, the box returns to IDLE showing presentbox02 instead of
        // presentbox01.
        Assert.Equal("presentbox02", presentBox.transform.Find("Animator/AnimationObjects/PresentBox").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ASilverEggAdRewardIsCountedOnTheServerAndTheDevice()
    {
        // The reward row is a silver egg worth 2, and the amount appears both in the server record
        // and on the device user.
        ServerData("ad_rewards.json", "[{\"mId\":0,\"mType\":" + (int)AdServer.eAdRewardType.SILVER_EGG + ",\"mCountentNum\":2}]");
        using var w = new TestWorld();
        var presentBox = PresentBox().GetComponent<PresentNisetama>();
        Engine.Tick();
        presentBox.CheckPresentEnable();
        Ticks(2);
        World.Node(Popup("PopupNisetamaPresentMovie", typeof(PopupNisetamaPresentMovie)), "TransformObject/BtnPlayMovie", typeof(UIButton));
        SharePopup();
        presentBox.OnClickPresent();
        Opened<PopupNisetamaPresentMovie>().OnMovieAdFinished(true);
        TestWorld.TickUntil(() => w.Global.user.NisetamaPresentCount == 1);
        Assert.Equal(2, (int)ServerUser(w)["egg_spall_count"]);
        Assert.Equal(2, w.Global.user.eggSpall);
    }

    [Fact]
    public void ThePresentBoxHidesAtTheLimitUntilTheCoolTimeHasPassed()
    {
        using var w = new TestWorld();
        var presentBox = PresentBox().GetComponent<PresentNisetama>();
        var user = w.Global.user;
        // The count at its maximum with the last present made just now puts the box in END.
        user.NisetamaPresentCount = UserServer.GetUserData().mNisetamaMovieCountMax;
        user.NisetamaPresentTime = UserServer.GetNowDataTime();
        presentBox.CheckPresentEnable();
        Assert.Equal(PresentNisetama.eState.END, presentBox.state);

        // Setting the last present exactly one cool time back already counts as passed. The box
        // re-enters, and the count goes back to 0.
        user.NisetamaPresentTime = UserServer.GetNowDataTime().AddSeconds(-UserServer.GetUserData().mNisetamaCoolTime);
        presentBox.CheckPresentEnable();
        Assert.Equal(PresentNisetama.eState.NISETAMA_ENTRY, presentBox.state);
        Assert.Equal(0, user.NisetamaPresentCount);
    }

    [Fact]
    public void ADiscoveredEggIsSharedAndTheShareBonusComesOnce()
    {
        using var w = new TestWorld();
        SharePopup();
        var button = World.Node(null, "DiscoverSnsButton", typeof(DiscoverSnsButton));
        World.Node(button, "Button", typeof(BoxCollider));
        World.Node(button, "CaptureScreen", typeof(CaptureScreen));
        var card = World.Node(button, "ShareScreen", typeof(DiscoverEggShare));
        card.SetActive(false);
        // The egg picture is a sprite, while the name and explanation are labels.
        foreach (string part in new[] { "Gudetama/Chara_1", "Name/LabelName", "Explain/LabelExplain" }) World.Node(card, part, part.StartsWith("Gudetama") ? typeof(UISprite) : typeof(UILabel));
        var share = button.GetComponent<DiscoverSnsButton>();
        // Egg id 1 is the egg whose name the post text must contain.
        share.Init(1);
        Engine.Tick();
        share.OnShareButton();
        // The share card is shown at once so that it can be captured.
        Assert.True(card.activeSelf);
        // The capture takes frames, so the test waits up to 200 of them for the share popup.
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupDiscoverShare>().Length == 1, 200);
        Assert.True(File.Exists(Constants.discoverCapturePath));
        // Input blocking is lifted again by the time the popup is open.
        Assert.False(w.Global.blinderPanel.inputStealer.activeSelf);

        var popup = Opened<PopupDiscoverShare>();
        // The post count is taken before sharing, so that later posts are counted as a difference.
        int posts = SocialConnector.posts.Count;
        popup.OnClickTwitter();
        var post = SocialConnector.posts.Last();
        Assert.Equal(SocialConnector.ServiceType.Twitter, post.type);
        Assert.Equal(Constants.discoverCapturePath, post.imagePath);
        Assert.Contains(StaticDataLoader.GetEggNameById(1), post.text);
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupPresent>().Length == 1);
        // The first share opens a present popup and grants one present jewel.
        Assert.Equal(1, (int)ServerUser(w)["present_jewel"]);

        // A second share through LINE still posts but leaves the jewel count at 1, because the
        // bonus comes once.
        popup.OnClickLINE();
        Ticks(5);
        Assert.Equal(posts + 2, SocialConnector.posts.Count);
        Assert.Equal(1, (int)ServerUser(w)["present_jewel"]);

        Opened<PopupPresent>().OnClickClose();
        popup.FinishOpen();
        popup.OnClickClose();
        // Closing the share popup hides the share card again.
        Assert.False(card.activeSelf);
    }

    [Fact]
    public void AHomeScreenshotIsWrittenToAFileAndOfferedForSharing()
    {
        using var w = new TestWorld();
        SharePopup();
        Prefab("Share/CaptureDeco");
        // The header gets a parent for the capture decoration.
        World.Node(HeaderAccessor.header.gameObject, "CaptureDecoObjParent");
        var buttons = World.Node(null, "HomeButtons");
        var scrollLeft = World.Node(buttons, "ScrollButtonLeft");
        var shotButton = World.Node(buttons, "ButtonScreenShot");
        var screenshot = World.Node(buttons, "Screenshot", typeof(HomeScreenshot), typeof(CaptureScreen));
        // Deleting the file first makes the later existence check prove that this capture wrote
        // it.
        File.Delete(Constants.homeCapturePath);

        screenshot.GetComponent<HomeScreenshot>().OnClickCaputureButton();
        // During the capture the screenshot button is hidden and the footer banner is off.
        Assert.False(shotButton.activeSelf);
        Assert.False(BannerManager.Instance.isFooterBannerActive);
        TestWorld.TickUntil(() => UnityEngine.Object.FindObjectsOfType<PopupDiscoverShare>().Length == 1, 200);
        Assert.True(File.Exists(Constants.homeCapturePath));
        // Once the share popup is open, the file exists and the footer banner is back.
        Assert.True(BannerManager.Instance.isFooterBannerActive);

        var popup = Opened<PopupDiscoverShare>();
        popup.FinishOpen();
        popup.OnClickClose();
        // Closing the popup restores the screenshot button and the left scroll button.
        Assert.True(shotButton.activeSelf);
        Assert.True(scrollLeft.activeSelf);
    }

    [Fact]
    public void EachCookingCookwareGetsItsNoticesOnPauseAndTheyAreClearedOnResume()
    {
        using var w = new TestWorld();
        var cookwares = w.Global.userItems.cookWareDatas;
        // The test needs a second cookware because it sets up index 1.
        Assert.True(cookwares.Count >= 2);
        cookwares[1].cooking_state = HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF;
        // The second cookware is cooking and finishes 10 minutes from now, and the user has
        // notices enabled.
        cookwares[1].finishProcessingTime = UserServer.GetNowDataTime().AddMinutes(10);
        w.Global.user.isEnableNotice = true;

        Engine.Pause(true);
        // Pausing schedules notices 3 and 4 and nothing else.
        Assert.Equal(new[] { 3, 4 }, ELANManager.scheduled.Keys.OrderBy(k => k));
        var finish = ELANManager.scheduled[3];
        // Notice 3 fires at the finish time, which is checked within 9 to 11 minutes to allow for
        // the clock moving between steps. Notice 4 fires after it.
        Assert.InRange((finish.fireDate - DateTime.Now).TotalMinutes, 9, 11);
        Assert.True(ELANManager.scheduled[4].fireDate > finish.fireDate);

        int cancels = ELANManager.cancelCount;
        // Resuming empties the schedule with one cancel call.
        Engine.Pause(false);
        Assert.Empty(ELANManager.scheduled);
        Assert.Equal(cancels + 1, ELANManager.cancelCount);
    }
}
