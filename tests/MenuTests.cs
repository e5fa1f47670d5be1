/*
 * Drives the menu scene through its iOS and Mac menus, difficulty choice, score-priced pack shop,
 * remove-ads purchases, startup ad banner, scene loading and translations. The tests check active
 * objects, labels, saved PlayerPrefs and the captured Output. Store outcomes are set up with
 * UnityPurchasing.MarkPaid before the call, and a purchase answers only after a dialog delay that
 * AwaitStore waits out. Interstitials are counted by matching "interstitial shown" in Output, and
 * Click invokes a public parameterless method by name so theories can pass menu actions as
 * strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static MovementMenu Menu
    {
        get { return Get<MovementMenu>("MovementMenu"); }
    }

    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    static string Label(string name)
    {
        return Get<UILabel>(name).text;
    }

    int Ads
    {
        // Counts every interstitial shown so far in this test's output.
        get { return Regex.Matches(Output, "interstitial shown").Count; }
    }

    static void Click(object target, string method)
    {
        // GetMethod finds a public method by name; with a misspelt name it returns null and the
        // Invoke call throws.
        target.GetType().GetMethod(method).Invoke(target, null);
    }

    // The menu after a first game (first-launch key set), with a saved score.
    static void StartMenuAgain(int score = 0)
    {
        // The first-launch key makes Play skip the difficulty question, which
        // FirstIosPlayAsksDifficulty shows happening when the key is missing.
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsFirstLaunch, 1);
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsScore, score);
        StartMenu();
    }

    static SelectPac OpenShop(int score)
    {
        StartMenuAgain(score);
        Menu._ClickOnPlay_iOS();
        // The frame lets the shop widget appear before it is returned.
        Engine.Frame();
        return Get<SelectPac>("SelectPac");
    }

    // The store answers after its purchase dialog.
    static void AwaitStore()
    {
        // 2.1 seconds covers the store's dialog delay before its answer arrives.
        Wait(2.1f);
    }

    static void Play()
    {
        CustomLevelLoader.LoadLevel("game");
        // Loading passes through the loading scene for a frame, so a 0.1-second wait is enough to
        // land in the game.
        Wait(0.1f);
    }

    [Fact]
    public void IosMenuNavigates()
    {
        StartMenuAgain();
        Menu._ClickOnPlay_iOS();
        // Play swaps the play button and logo for the button group and a back button.
        Assert.True(Active("GroupButtons") && Active("BackButton"));
        Assert.False(Active("PlayButton") || Active("Logo"));
        Menu._StartNewGame_iOS();
        Assert.True(Active("SelectLevelPanel") && Active("BackSelectButton"));
        Assert.False(Active("GroupButtons"));
        // The double-underscore back closes the level panel, and the single-underscore back then
        // closes the group.
        Menu.__ClickBack_iOS();
        Assert.False(Active("SelectLevelPanel"));
        Assert.True(Active("GroupButtons"));
        Menu._ClickBack_iOS();
        Assert.True(Active("PlayButton") && Active("Logo"));
        Assert.False(Active("GroupButtons"));
        Menu._ClickOnPlay_iOS();
        // Continue, then the menu's play button, leads to the game scene.
        Menu._ClickContinueGame_iOS();
        Get<NMenu>("NMenu").OnPlayButton_Click();
        Wait(0.1f);
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void FirstIosPlayAsksDifficulty()
    {
        StartMenu();
        // Without the first-launch key, Play goes straight to difficulty selection.
        Menu._ClickOnPlay_iOS();
        Assert.True(Active("SelectLevelPanel"));
        Assert.False(Active("GroupButtons"));
    }

    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, false, false)]
    [InlineData(true, true, true)]
    public void MacPlayAsksDifficultyOnFirstLaunchOrNewGame(bool launched, bool newGame, bool asks)
    {
        if (launched)
        {
            PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsFirstLaunch, 1);
        }
        StartMenu();
        // The panel appears only on a first launch or a new game; otherwise the play tap loads the
        // game directly.
        if (newGame)
        {
            Menu.StartNewGame();
        }
        else
        {
            Get<MacMainMenu>("MacMainMenu").OnPlayTap();
        }
        Wait(0.1f);
        Assert.Equal(asks, Active("DifficultyPanel"));
        Assert.Equal(asks ? "menu" : "game", Scene);
        if (asks)
        {
            // Play on the open panel starts the game at the chosen difficulty
            Menu.ClickEasy();
            Get<MacMainMenu>("MacMainMenu").OnPlayTap();
            Wait(0.1f);
            Assert.Equal("game", Scene);
            // Easy gives the 555 timer.
            Assert.Equal("555", Label("LblTimer"));
        }
    }

    [Fact]
    public void NewGameWipeIsSavedWhenTheStartEnds()
    {
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsMissions, 1);
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsScore, 15);
        PlayerPrefs.Save();
        BannerController.SHOWN = true;
        // Runs the whole program on a scripted stdin that waits, starts a new game and picks hard;
        // SHOWN skips the startup banner.
        Console.SetIn(new StringReader("wait 0.1\ncall MovementMenu.StartNewGame\ncall MovementMenu.ClickHard\n"));
        Program.Main();
        string saved = File.ReadAllText("PlayerPrefs.txt");
        // After the program exits, the saved prefs file holds neither the missions key nor the
        // score key, each of which would be written between tabs.
        Assert.DoesNotContain("\t" + PlayerPrefsController.KeyPrefsMissions + "\t", saved);
        Assert.DoesNotContain("\t" + PlayerPrefsController.KeyPrefsScore + "\t", saved);
    }

    [Theory]
    [InlineData("ClickEasy", "555")]
    [InlineData("ClickMedium", "389")]
    [InlineData("ClickHard", "278")]
    public void DifficultySetsMissionTime(string click, string time)
    {
        StartMenu();
        Click(Menu, click);
        Play();
        Assert.Equal(time, Label("LblTimer"));
        // Resetting the beginning time keeps the difficulty's value, so the label must not change.
        Missions.SetBeginingTime();
        Engine.Frame();
        Assert.Equal(time, Label("LblTimer"));
    }

    [Theory]
    [InlineData(false, "400")]
    [InlineData(true, "555")]
    public void DifficultyClickWipesProgressOnlyInNewGame(bool newGame, string time)
    {
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsMissions, 1);
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsScore, 30);
        // Existing progress comes with a 400 timer. Only a new game makes the difficulty click
        // delete missions and score and restart the timer at 555.
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsTimer, 400);
        PlayerPrefs.SetFloat(PlayerPrefsController.KeyPrefsDifficulty, 0.5f);
        StartMenu();
        if (newGame)
        {
            Menu._StartNewGame_iOS();
        }
        Menu.ClickEasy();
        Assert.Equal(!newGame, PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsMissions));
        Assert.Equal(!newGame, PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsScore));
        Play();
        Assert.Equal(time, Label("LblTimer"));
    }

    [Fact]
    public void PackShopSellsPackForScore()
    {
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsMissions, 1);
        SelectPac shop = OpenShop(200);
        // Pack 2 costs 150 here: 200 leaves 50 shown, SaveScoreBeforeBuy saves it, and the game
        // starts with 55 oxygen.
        shop.ClickPac2();
        Assert.Equal("50", Label("LblMyScore"));
        shop.SaveScoreBeforeBuy();
        Get<PlayLevel>("PlayPack").BuySelectPac();
        Wait(0.1f);
        Assert.Equal("game", Scene);
        Assert.Equal(50, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsScore));
        Assert.Equal(55, PlayerController.StaminaPlayer);
    }

    [Theory]
    [InlineData(true, 10, true)]
    [InlineData(true, 0, false)]
    [InlineData(false, 10, false)]
    public void PackShopShowsOnPlayWithScore(bool play, int score, bool shown)
    {
        // The shop appears only after a Play click and with a score above zero.
        StartMenuAgain(score);
        if (play)
        {
            Menu._ClickOnPlay_iOS();
        }
        Engine.Frame();
        Assert.Equal(shown, Active("WidgetSelect"));
    }

    [Theory]
    [InlineData(120, "ClickPac1", 70, "Selector1")]
    [InlineData(120, "ClickPac2", 120, null)]
    [InlineData(700, "ClickPac3", 50, "Selector3")]
    public void PackCostIsTakenFromScoreWhenAffordable(int score, string click, int left, string selector)
    {
        // The costs follow from the cases: pack 1 takes 50 of 120 and pack 3 takes 650 of 700. 120
        // cannot buy pack 2, so the score stays and no selector lights.
        SelectPac shop = OpenShop(score);
        Click(shop, click);
        Assert.Equal(left.ToString(), Label("LblMyScore"));
        // FirstOrDefault(Active) returns the first active selector, or null when none is active.
        Assert.Equal(selector, new[] { "Selector1", "Selector2", "Selector3" }.FirstOrDefault(Active));
        shop.SaveScoreBeforeBuy();
        Assert.Equal(left, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsScore));
    }

    [Fact]
    public void FirstPackGivesStockOxygenWhenNoneSaved()
    {
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsMissions, 1);
        // Pack 1 with no saved oxygen gives the stock 34.
        OpenShop(100).ClickPac1();
        Get<PlayLevel>("PlayPack").BuySelectPac();
        Wait(0.1f);
        Assert.Equal(34, PlayerController.StaminaPlayer);
    }

    [Fact]
    public void FirstPackBuyOnlySavesMissionOne()
    {
        // With no saved mission, buying keeps the menu scene and only writes mission 1.
        OpenShop(100);
        Get<PlayLevel>("PlayPack").BuySelectPac();
        Wait(0.1f);
        Assert.Equal("menu", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsMissions));
    }

    [Fact]
    public void HighScoreShowsSavedScore()
    {
        PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsScore, 345);
        StartMenu();
        // The saved score appears on both high-score labels.
        Assert.Equal("345", Label("LabelHighScoreMac"));
        Assert.Equal("345", Label("LabelHighScoreiOS"));
    }

    [Fact]
    public void PaidRemoveAdsDisablesAds()
    {
        StartMenu();
        // MarkPaid makes the next purchase of the remove-ads product succeed.
        UnityPurchasing.MarkPaid(Scenes.RemoveAdsId);
        Get<BuyRemoveAds>("RemoveAdsButton").BuyINAPPItemsCombo2();
        AwaitStore();
        // After success, banners are disabled, the button hides and later interstitials are
        // suppressed.
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());
        Assert.False(Active("RemoveAdsButton"));
        AMEvents.Ad.Interstitial.Show();
        Assert.Equal(0, Ads);
    }

    [Theory]
    [InlineData(typeof(BuyRemoveAds), "BuyINAPPItemsCombo2")]
    [InlineData(typeof(BHInAppStoreManager), "NoADS")]
    public void UnpaidRemoveAdsShowsInterstitial(Type type, string method)
    {
        StartMenu();
        // Both entry points, called on the first instance found, share the decline path: one
        // interstitial, and ads stay on.
        Click(UnityEngine.Object.FindObjectsOfType(type)[0], method);
        AwaitStore();
        Assert.Contains("declined", Output);
        Assert.Equal(1, Ads);
        Assert.False(AMEvents.Ad.Banner.IsAdDisabled());
    }

    [Fact]
    public void OfflineRemoveAdsShowsNoConnectionThenInterstitial()
    {
        StartMenu();
        // Clearing inited makes the store seem unavailable, so no purchase is tried and no decline
        // is logged.
        DDDStoreManager.Instance.inited = false;
        BuyRemoveAds buy = Get<BuyRemoveAds>("RemoveAdsButton");
        buy.BuyINAPPItemsCombo2();
        Assert.True(buy.noNet.activeSelf && buy.blackScreen.activeSelf);
        // Closing the no-network popup hides it and its black screen, then shows one interstitial.
        buy.closeNetFail();
        Assert.False(buy.noNet.activeSelf || buy.blackScreen.activeSelf);
        Assert.Equal(1, Ads);
        Assert.DoesNotContain("declined", Output);
    }

    [Theory]
    [InlineData("NoADS")]
    [InlineData("Restore")]
    public void OfflineStoreShowsNoConnection(string method)
    {
        StartMenu();
        DDDStoreManager.Instance.inited = false;
        Click(Get<BHInAppStoreManager>("PurchaseScreen"), method);
        // Both store actions show the noConnect object instead.
        Assert.True(Active("noConnect"));
        Assert.DoesNotContain("declined", Output);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RestoreRemovesAdsOnlyWhenPaid(bool paid)
    {
        StartMenu();
        if (paid)
        {
            UnityPurchasing.MarkPaid(Scenes.RemoveAdsId);
        }
        Get<BHInAppStoreManager>("PurchaseScreen").Restore();
        // Restore disables ads only if the product was paid for.
        Assert.Equal(paid, AMEvents.Ad.Banner.IsAdDisabled());
        Assert.Equal(!paid, Active("RemoveAdsButton"));
    }

    [Fact]
    public void StoreBackShowsButtonsAndInterstitialOnce()
    {
        StartMenu();
        BHInAppStoreManager store = Get<BHInAppStoreManager>("PurchaseScreen");
        // DisabledExcessButtons(false) hides the menu buttons for the store screen and Back
        // restores them; a second round shows no further interstitial.
        store.DisabledExcessButtons(false);
        Assert.True(Active("Exit"));
        Assert.False(Active("PlayButton") || Active("Cross") || Active("NoAdsTrigger") || Active("ExitTrigger") || Active("VolumeSlider"));
        store.Back();
        Assert.True(Active("PlayButton") && Active("Cross") && Active("NoAdsTrigger") && Active("ExitTrigger") && Active("VolumeSlider"));
        store.DisabledExcessButtons(false);
        store.Back();
        Assert.Equal(1, Ads);
    }

    static string BannerText
    {
        get { return Label("text1"); }
    }

    [Fact]
    public void StartupBannerCountsDownThenShowsAdAndMenu()
    {
        StartMenu(banner: true);
        Wait(0.2f);
        // The banner counts down from 10 seconds; 1.5 seconds in it reads 9, and by 14.5 seconds
        // one ad has played and the menu is open.
        Assert.Equal("Your game starts after an ad in 10 s. Remove ads?", BannerText);
        Assert.Equal("Remove ads", Label("text2"));
        Wait(1.3f);
        Assert.Contains(" 9 s", BannerText);
        Wait(13f);
        Assert.Equal(1, Ads);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void PaidBannerBuyGoesToMenuWithoutAd()
    {
        StartMenu(banner: true);
        Wait(1.5f);
        // A paid purchase goes straight to the menu, skips the ad and disables banners.
        UnityPurchasing.MarkPaid(Scenes.RemoveAdsId);
        Get<BannerController>("BannerController").BuyINAPPItemsCombo2();
        AwaitStore();
        Assert.Equal("menu", Scene);
        Assert.Equal(0, Ads);
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());
    }

    [Fact]
    public void UnpaidBannerBuyResumesOneCountdownThenAd()
    {
        StartMenu(banner: true);
        Wait(1.5f);
        // A declined purchase resumes the countdown once, not twice: after the store delay it
        // reads 8, then moves on to 7.
        Get<BannerController>("BannerController").BuyINAPPItemsCombo2();
        AwaitStore();
        Assert.Contains("declined", Output);
        Assert.Contains(" 8 s", BannerText);
        Wait(1.3f);
        Assert.Contains(" 7 s", BannerText);
        Wait(12f);
        Assert.Equal("menu", Scene);
        Assert.Equal(1, Ads);
        Assert.False(AMEvents.Ad.Banner.IsAdDisabled());
    }

    [Fact]
    public void OfflineBannerBuyPausesCountdownUntilClosed()
    {
        StartMenu(banner: true);
        Wait(1.5f);
        // While the no-network popup is open, the countdown holds at 9 for three seconds, and
        // closing the popup resumes it at 8.
        DDDStoreManager.Instance.inited = false;
        BannerController banner = Get<BannerController>("BannerController");
        banner.BuyINAPPItemsCombo2();
        Assert.True(banner.noNet.activeSelf);
        Wait(3f);
        Assert.Contains(" 9 s", BannerText);
        banner.closeNetFail();
        Assert.False(banner.noNet.activeSelf);
        Assert.Contains(" 8 s", BannerText);
        Wait(1.3f);
        Assert.Contains(" 7 s", BannerText);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void ShownBannerOrBoughtItemSkipsBanner(bool shown, bool paid)
    {
        StartMenu(banner: true);
        // Either a banner already shown or a restored purchase sends the player straight to the
        // menu with no ad.
        BannerController.SHOWN = shown;
        if (paid)
        {
            UnityPurchasing.MarkPaid(Scenes.RemoveAdsId);
            DDDStoreManager.Instance.Restore();
        }
        Wait(0.1f);
        Assert.Equal("menu", Scene);
        Assert.Equal(0, Ads);
    }

    [Theory]
    [InlineData(true, 89)]
    [InlineData(false, 0)]
    public void BannerSpaceIsReservedOrFreed(bool banner, int size)
    {
        StartMenu();
        BannerSetup setup = Get<BannerSetup>("BannerSetup");
        // The menu opens with the build's banner flag (on)
        Assert.Equal(89, setup.menuWidget.bottomAnchor.absolute);
        // SetBanner sets all three anchors to 89 when on and 0 when off, and toggles the banner
        // widget.
        setup.SetBanner(banner);
        Assert.Equal(banner, Active("bannerWidget"));
        Assert.Equal(new[] { size, size, size }, new[] { setup.menuWidget.bottomAnchor.absolute, setup.userWidget.bottomAnchor.absolute, setup.bannerWidget.topAnchor.absolute });
    }

    [Theory]
    [InlineData(null, "menu")]
    [InlineData("game", "game")]
    public void LevelsOpenThroughLoading(string level, string opened)
    {
        StartMenu();
        // The loading scene stays for one frame; opened directly it leads to the menu, and through
        // LoadLevel it leads to the named level.
        if (level == null)
        {
            SceneManager.LoadScene("loading");
        }
        else
        {
            CustomLevelLoader.LoadLevel(level);
        }
        Engine.Frame();
        Assert.Equal("loading", Scene);
        Engine.Frame();
        Assert.Equal(opened, Scene);
    }

    [Fact]
    public void MenuButtonsShowTranslations()
    {
        StartMenu();
        Assert.Equal("Play", Get<Text>("PlayButton").text);
        Assert.True(Get<Text>("PlayButton").enabled);
        // The localizer component is removed once the button's text has been set.
        Assert.Null(Get<LocalizeUIText>("PlayButton"));
    }

    [Fact]
    public void TextsWaitForLocalizator()
    {
        GameObject go = new GameObject("Texts");
        Text text = go.AddComponent<Text>();
        text.text = "play";
        go.AddComponent<LocalizeUIText>();
        LocalizedUILabel label = go.AddComponent<LocalizedUILabel>();
        label.text = "removeads";
        Wait(0.1f);
        // Before Localizator starts, the Text stays disabled and the label keeps its key.
        Assert.False(text.enabled);
        Assert.Equal("removeads", label.text);
        // ForceInit followed by one frame translates both texts and enables the Text again.
        Localizator.ForceInit();
        Engine.Frame();
        Assert.True(text.enabled);
        Assert.Equal("Play", text.text);
        Assert.Equal("Remove ads", label.text);
    }
}
