/*
 * Drives the game through scene loads and fixed 0.02 s frames, fifty to a second, and checks what
 * race, shop, consent and analytics code leave in objects, texts and PlayerPrefs. Race tests write
 * the track, level and barrier keys and load scene 1; shop tests load scene 0 and call its
 * handlers directly. Contacts are faked by sending OnTriggerEnter both ways, in the order play
 * needs, such as rivals finishing before the player. The constructor resets static state, but keys
 * written earlier in a test stay visible to its later loads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using io.topvpn.vpn_api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The game as the host loads and plays it, through the example's scenes.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one; these values are static
    /// and would otherwise carry over, and 1280×720 is the size the resizer test starts from.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        api.clear_selection();
        Time.timeScale = 1f;
        Screen.width = 1280;
        Screen.height = 720;
    }

    /// <summary>
    /// Seeding before the load makes rival speeds and other random draws repeat for a seed; the
    /// frame after the load lets the new scene take effect.
    /// </summary>
    static void Load(int scene, int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(scene);
        Engine.RunFrame(0.02f);
    }

    /// <summary>
    /// Seconds become 0.02 s frames, rounded: 1.6 s gives 80, 0.04 s gives 2, under 0.01 s gives
    /// none.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 50); i > 0; i--) Engine.RunFrame(0.02f);
    }

    static ShopManager Menu()
    {
        Load(0);
        return ShopManager.Instance;
    }

    static GeneralController Race(int level = 0, bool barriers = true, int seed = 1)
    {
        PlayerPrefs.SetInt("TrackNum", 1);
        PlayerPrefs.SetInt("levelCurrent", level);
        PlayerPrefs.SetInt("TrackBarierEnable", barriers ? 1 : 0);
        Load(1, seed);
        return GeneralController.Instance;
    }

    /// The contact physics would report: OnTriggerEnter on both objects.
    static void Touch(string a, string b)
    {
        GameObject first = GameObject.Find(a), second = GameObject.Find(b);
        first.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        second.SendMessage("OnTriggerEnter", first.GetComponent<Collider>());
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    /// rivalsIn rivals reach the finish, then the player passes every waypoint of track 1.
    static void Finish(int rivalsIn)
    {
        for (int i = 0; i < rivalsIn; i++) Touch("Bot" + i, "T1WP2");
        foreach (var wp in new[] { "T1WP0", "T1WP1", "T1WP2" }) Touch("Player", wp);
    }

    [Fact]
    public void RaceSetup_ShowsSavedTrackWithFood_PlacesPlayerWithSkinAndRivalsByLevel()
    {
        PlayerPrefs.SetInt("selectedanimal", 2);
        PlayerPrefs.SetInt("matselect 2", 3);
        PlayerPrefs.SetInt("upgrade_2_0", 4);
        var gc = Race(level: 1);
        var track = GameObject.Find("Track1").GetComponent<Track>();
        var player = PlayerController.Instance;

        Assert.False(Shown("Track0"));
        // Each food clone sits on a foodPosition point in the same order; the (Clone) filter drops
        // the parent Transform, which GetComponentsInChildren also returns.
        Assert.Equal(track.foodPosition.Select(p => p.position),
            track.foodParrent.gameObject.GetComponentsInChildren<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)")).Select(t => t.position));
        Assert.Contains(player.startPos, track.startPosition);
        Assert.Equal(player.startPos.position, player.transform.position);
        Assert.Equal("Skin3", player.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
        Assert.Equal(14f, player.NMA.speed, 3);
        // Rivals take every start point but the player's; both sides are ordered by x so the order
        // of gc.bots does not matter.
        Assert.Equal(track.startPosition.Except(new[] { player.startPos }).OrderBy(t => t.position.x), gc.bots.Select(b => b.startPoint).OrderBy(t => t.position.x));
        Assert.All(gc.bots, b => Assert.Equal(b.startPoint.position, b.transform.position));
        Assert.Equal(new[] { 11f, 12f, 13f }, gc.bots.Select(b => b.MaxBotSpeed).OrderBy(s => s));
        Assert.Equal("0/2", gc.Lap.text);
    }

    [Fact]
    public void Countdown_ThenGo_StartsPlayerAndRivals_AndRunsTheClock()
    {
        var gc = Race();
        Wait(3f);
        Assert.False(gc.GoText.activeSelf);
        Assert.False(gc.PC.NMA.enabled);
        // The countdown starts at 3.5 (see the pause test), so GO and the agent switch on between
        // the 3 s and 4 s checks.
        Wait(1f);
        Assert.True(gc.GoText.activeSelf);
        Assert.True(gc.PC.NMA.enabled);
        Assert.Equal(gc.dinoLastWP.transform.position, gc.PC.NMA.destination);
        Assert.All(gc.bots, b => Assert.True(b.NMA.enabled && b.NMA.destination == b.Target.position));
        string time = gc.GeneralTime.text;
        Engine.RunFrame(0.02f);
        Assert.NotEqual(time, gc.GeneralTime.text);
    }

    [Fact]
    public void Rival_HeadsForItsLaneOnTheNextWaypoint_AndCountsItsFinishOnce()
    {
        var gc = Race();
        var bot = gc.bots[0];
        // Touching WP0 sends the rival to its own lane on WP1: the childPosition entry at its
        // trackNumber.
        Touch("Bot0", "T1WP0");
        Assert.Equal(GameObject.Find("T1WP1").GetComponent<WP>().childPosition[bot.trackNumber].position, bot.NMA.destination);
        Touch("Bot0", "T1WP2");
        Touch("Bot0", "T1WP2");
        Assert.Equal(1, gc.BotCount);
        Assert.True(bot.NMA.isStopped);
    }

    [Fact]
    public void RivalPickupsAndBarriers_OneSpeedChangeAtATime_JumpAndCrouch()
    {
        var bot = Race(seed: 3).bots[1];
        float speed = bot.CurrentBotSpeed;
        var pickup = GameObject.Find("SpeedUp");
        Touch("Bot1", "SpeedUp");
        Assert.Equal(speed + 5, bot.CurrentBotSpeed);
        Assert.False(pickup.transform.parent.gameObject.activeSelf);
        // SpeedDown during the boost changes nothing, and 1.6 s later the speed is back where it
        // started.
        Touch("Bot1", "SpeedDown");
        Assert.Equal(speed + 5, bot.CurrentBotSpeed);
        Wait(1.6f);
        Assert.Equal(speed, bot.CurrentBotSpeed);
        Touch("Bot1", "T1Up");
        Assert.True(bot.AnimHorse.GetBool("crouching"));
        Touch("Bot1", "T1Down");
        Assert.True(bot.AnimHorse.GetBool("jump"));
    }

    [Fact]
    public void PlayerCheckpoints_CountOnlyTheActiveWaypoint()
    {
        var gc = Race();
        // WP1 is not active yet and counts nothing; after WP0 it is, and the count reaches 2/2.
        Touch("Player", "T1WP1");
        Assert.Equal("0/2", gc.Lap.text);
        Touch("Player", "T1WP0");
        Assert.Equal("1/2", gc.Lap.text);
        Touch("Player", "T1WP1");
        Assert.Equal("2/2", gc.Lap.text);
    }

    [Fact]
    public void Finish_WinPaysStarsAndOpensNextLevel_LossShowsLoseWindow()
    {
        var gc = Race(level: 1);
        Finish(0);
        Assert.Equal(200, PlayerPrefs.GetInt("money"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars1"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelOpened_2"));
        Assert.True(gc.GM.WinWindow.activeSelf);

        // PlayerPrefs carry into this second race; with three rivals in first the player is
        // fourth, so no pay and the 200 stays.
        gc = Race(level: 1);
        Finish(3);
        Assert.True(gc.GM.LoseWindow.activeSelf);
        Assert.False(gc.GM.WinWindow.activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void PlayerFinish_PointsByPlaceAndBarriers_KeepsTheBestStars()
    {
        // Each tuple is (rivals in first, barriers on, money paid, stars): places one to three pay
        // 200, 150 and 50 with barriers, 50 more without, and give 3, 2 and 1 stars.
        var cases = new[] { (0, true, 200, 3), (0, false, 250, 3), (1, true, 150, 2), (1, false, 200, 2), (2, true, 50, 1), (2, false, 100, 1) };
        for (int level = 0; level < cases.Length; level++)
        {
            var (rivalsIn, barriers, points, stars) = cases[level];
            int money = PlayerPrefs.GetInt("money");
            Race(level, barriers);
            Finish(rivalsIn);
            // A difference, since PlayerPrefs keep the earlier cases' money.
            Assert.Equal(points, PlayerPrefs.GetInt("money") - money);
            Assert.Equal(stars, PlayerPrefs.GetInt("levelStars" + level));
        }
        // A later third place on level 0 does not lower its stored 3 stars.
        Race();
        Finish(2);
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars0"));
    }

    [Fact]
    public void ShopFirstLaunch_WritesStartingSave_AndShowsIt()
    {
        var shop = Menu();
        Assert.Equal("0", shop.moneyText.text);
        Assert.Equal("Owned", shop.HelicopterCostText.text);
        Assert.All(shop.Bars, b => Assert.Equal(0f, b.fillAmount));
        Assert.All(shop.BarsMaxAvailable, b => Assert.Equal(0.75f, b.fillAmount));
        Assert.Equal("150", shop.UpgradeCostTexts[0].text);
        Assert.False(Shown("Trase0Lock"));
        Assert.True(Shown("Trase1Lock") && Shown("Trase2Lock"));
        Assert.DoesNotContain(Engine.objects, g => g.name.Contains("Star") && g.activeInHierarchy);
    }

    [Fact]
    public void BuyAnimal_ShowsPrice_NoMoneyKeepsMoney_ThenPaysAndReports()
    {
        var shop = Menu();
        shop.BTN_ChangeHelicopter(1);
        Assert.Equal("2000", shop.HelicopterCostText.text);
        shop.BTN_BuyHelicopter();
        Assert.True(shop.noMoney.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        Assert.False(PlayerPrefs.HasKey("helicopterbought_1"));

        shop.GiveHimSomeMoney(2500);
        shop.BTN_BuyHelicopter();
        Assert.Equal(500, PlayerPrefs.GetInt("money"));
        Assert.Equal("Owned", shop.HelicopterCostText.text);
        Assert.Equal("Buy Item: Dino №1", LANRIDORFlurry.Instance.events.Last());
        Assert.Equal("buyitem", GBNHZshow.Instance.shown.Last());
    }

    [Fact]
    public void BuyUpgrade_PaysCurrentLevel_ShowsMaxAtTheCap()
    {
        var shop = Menu();
        shop.GiveHimSomeMoney(1000);
        // Slot 2's first level costs 150 (1000 → 850) and the next shows 250; paying it (850 →
        // 600) reaches the cap, where the text reads MAX and the button hides.
        shop.BTN_BuyUpgrade(2);
        Assert.Equal(850, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("upgrade_0_2"));
        Assert.Equal("250", shop.UpgradeCostTexts[2].text);
        shop.BTN_BuyUpgrade(2);
        Assert.Equal(600, PlayerPrefs.GetInt("money"));
        Assert.Equal("MAX", GameObject.Find("Max2Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(shop.UpgradeButtons[2].activeSelf);
    }

    [Fact]
    public void Skins_PaidOnceOnOwnedAnimal_NotChargedWhenShort_ShownInTheRace()
    {
        var shop = Menu();
        shop.GiveHimSomeMoney(50);
        shop.SetMaterial(1);
        Assert.Equal(50, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, shop.selectedmaterial);
        Assert.Equal(0, PlayerPrefs.GetInt("material"));
        Assert.True(Shown("Lock1"));

        shop.GiveHimSomeMoney(950);
        shop.BTN_ChangeHelicopter(1);
        shop.SetMaterial(3);
        Assert.Equal(0, shop.selectedmaterial);
        Assert.Equal(0, PlayerPrefs.GetInt("material"));
        shop.BTN_ChangeHelicopter(-1);
        // Back on animal 0, skin 2 costs 200 once (1000 → 800); picking 0 and then 2 again charges
        // nothing.
        shop.SetMaterial(2);
        shop.SetMaterial(0);
        shop.SetMaterial(2);
        Assert.Equal(800, PlayerPrefs.GetInt("money"));
        Assert.Equal(2, shop.selectedmaterial);

        shop.btnSelectTrack(0, 0, true);
        Wait(0.04f);
        Assert.Equal("Skin2", PlayerController.Instance.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
    }

    [Fact]
    public void SelectTrack_OpenLevelSavesAndLoadsRace_LockedStays()
    {
        var shop = Menu();
        shop.btnSelectTrack(1, 1, true);
        Engine.RunFrame(0.02f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("TrackNum"));

        // The arguments are track, level and barriers, saved as 1, 0 and 0; the race loads a frame
        // later.
        shop.btnSelectTrack(1, 0, false);
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("TrackNum"), PlayerPrefs.GetInt("levelCurrent"), PlayerPrefs.GetInt("TrackBarierEnable")));
        Engine.RunFrame(0.02f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Pause_FreezesAndResumesPlay_ShopReportsOpenCloseAndExit()
    {
        var shop = Menu();
        shop.gameObject.SetActive(false);
        Assert.Equal("Close Shop", LANRIDORFlurry.Instance.events.Last());
        shop.gameObject.SetActive(true);
        Assert.Equal("Shop", LANRIDORFlurry.Instance.events.Last());
        shop.ExitShop();
        Assert.Equal("shop", GBNHZshow.Instance.shown.Last());

        // Pause set in the menu holds across loading the race: after a second the countdown still
        // reads 3.5.
        shop.SetPause(true);
        shop.btnSelectTrack(0, 0, true);
        Wait(1f);
        Assert.Equal(3.5f, GeneralController.Instance.startCount);
        shop.SetPause(false);
        Wait(1f);
        Assert.True(GeneralController.Instance.startCount < 2.6f);
    }

    [Fact]
    public void Cheats_AddMoney_OpenLevels_WipeAndReload()
    {
        var shop = Menu();
        var cheats = UnityEngine.Object.FindObjectOfType<NotFinalVersionAddMoney>();
        cheats.AddMoney(700);
        Engine.RunFrame(0.02f);
        Assert.Equal("700", shop.moneyText.text);
        cheats.OpenLevel();
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(1, PlayerPrefs.GetInt("levelOpened_" + i)));
        // A frame later the menu reloads: a new ShopManager shows 0, and its starting save does
        // not reopen level 1.
        cheats.ClearPlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("money"));
        Engine.RunFrame(0.02f);
        Assert.NotSame(shop, ShopManager.Instance);
        Assert.Equal("0", ShopManager.Instance.moneyText.text);
        Assert.False(PlayerPrefs.HasKey("levelOpened_1"));
    }

    [Fact]
    public void Resizer_ScalesXByAspect_FromTheFirstPositions()
    {
        Menu();
        // x is 400 scaled by the aspect over 4:3: at 1280×720, 400 × (16/9) / (4/3) = 533.3; at
        // 800×600 after U the factor is 1 and x is 400, worked from the first position.
        Assert.Equal(400f * 4 / 3, GameObject.Find("Settings").transform.position.x, 3);
        Screen.width = 800;
        Screen.height = 600;
        Input.PressKey(KeyCode.U);
        Engine.RunFrame(0.02f);
        Assert.Equal(400f, GameObject.Find("Settings").transform.position.x, 3);
    }

    [Fact]
    public void ShowHide_ButtonsFollowTheConsentWindow()
    {
        Menu();
        Assert.False(Shown("ShowHideOk") || Shown("ShowHideBack"));
        UnityEngine.Object.FindObjectOfType<Luminati>().ButtonSettings();
        Engine.RunFrame(0.02f);
        Assert.True(Shown("ShowHideOk") && Shown("ShowHideBack"));
        GameObject.Find("ConsentSettings").SetActive(false);
        Engine.RunFrame(0.02f);
        Assert.False(Shown("ShowHideOk") || Shown("ShowHideBack"));
    }

    /// The example program as a new run, fed lines that reload the menu once.
    static string RunExample(string key)
    {
        // A separate process has fresh statics, so a once-per-run send can be counted; removing
        // the variable first keeps an outside key out when key is null.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment.Remove("SDK_KEY_HUQ");
        if (key != null) start.Environment["SDK_KEY_HUQ"] = key;
        using var process = Process.Start(start);
        process.StandardInput.Write("SceneManager.LoadScene 0\nwait 0.1\n");
        process.StandardInput.Close();
        // Output is read to the end before WaitForExit so a full pipe can't block the child.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    [Fact]
    public void Huq_SendsTheKeyOncePerRun_NothingWithoutKey()
    {
        // Exactly one call with the key, though the input loads the menu again.
        Assert.Single(Regex.Matches(RunExample("test-key"), @"\.recordWithAPIKey\(test-key, .*getApplication"));
        Assert.DoesNotContain("recordWithAPIKey", RunExample(null));
    }

    [Fact]
    public void Consent_DialogFirst_ChoiceLightsIndicator_StoredChoiceSkipsDialog_OnOffAndClear()
    {
        Menu();
        Assert.True(api.dialogOpen);
        api.choose(1);
        Assert.True(Shown("ConsentOn"));

        // The stored choice keeps the dialog closed on this load; ButtonOnOff reopens it and
        // ButtonClearSelection sets the selection to 0.
        Menu();
        Assert.False(api.dialogOpen);
        var consent = UnityEngine.Object.FindObjectOfType<Luminati>();
        consent.ButtonSettings();
        Assert.True(Shown("ConsentOn"));
        consent.ButtonOnOff();
        Assert.True(api.dialogOpen);
        consent.ButtonClearSelection();
        Assert.Equal(0, api.user_selection);
    }

    [Fact]
    public void RivalStumble_AfterLowBarrier_DropsSpeedStopsAndGivesItBack()
    {
        var bot = Race(seed: 3).bots[0];
        float speed = bot.CurrentBotSpeed;
        // Reseeding just before the touch fixes the draw; under 14 this rival stumbles, as isFail
        // shows.
        UnityEngine.Random.InitState(14);
        Touch("Bot0", "T1Down");
        Assert.True(bot.isFail);
        // The stumble runs in steps: 5 slower by 0.4 s, at 0 by 0.9 s, and back to the start speed
        // with isFail cleared by 2.9 s.
        Wait(0.4f);
        Assert.Equal(speed - 5, bot.CurrentBotSpeed);
        Wait(0.5f);
        Assert.Equal(0f, bot.CurrentBotSpeed);
        Wait(2f);
        Assert.Equal(speed, bot.CurrentBotSpeed);
        Assert.False(bot.isFail);

        // A pickup that ends while the stumble holds the speed at 0, or one taken then, leaves nothing behind.
        Touch("Bot0", "SpeedUp");
        UnityEngine.Random.InitState(14);
        Touch("Bot0", "T1Down");
        Wait(3f);
        Assert.Equal(speed, bot.CurrentBotSpeed);
        UnityEngine.Random.InitState(14);
        Touch("Bot0", "T1Down");
        Wait(2f);
        Touch("Bot0", "SpeedDown");
        Wait(2f);
        Assert.Equal(speed, bot.CurrentBotSpeed);
    }
}
