/*
 * Drives the main menu through Host.Run commands named after its buttons ("play", "store", "exit",
 * "buy 1", "yes", "close") and checks which panels of the Buttons component are active, the texts
 * shown and the saved coins and prefs. Panels close through an animation, so tests wait 20 frames
 * after "close" before checking. One test also runs Host.Main on scripted console input, with
 * Console streams swapped and then restored, to see a command given in the wrong scene reported
 * while the run still reaches quit.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
    /// <summary>
    /// Loads the menu scene and returns the Buttons component on the "Menu" object.
    /// </summary>
    static Buttons Menu() { Play.Menu(); return Play.Get<Buttons>("Menu"); }

    [Fact]
    public void M1_MenuOpensOnePanelAtATimeAndExitAsksBeforeQuitting() {
        Buttons b = Menu();
        // With the level select open, "store" and "exit" are ignored, so only one panel is open at
        // a time.
        Host.Run("play");
        Host.Run("store");
        Host.Run("exit");
        Assert.True(b.playSelect.activeSelf);
        Assert.False(b.Store.activeSelf);
        Assert.False(b.Warning.activeSelf);
        Host.Run("close");
        Host.Run("wait 20");
        Assert.False(b.playSelect.activeSelf);
        // With nothing open, exit asks for confirmation, and "no" hides the question without
        // quitting.
        Host.Run("exit");
        Assert.Equal("Do you really want to quit ?", Play.Text(b.Warning.transform.GetChild(0).gameObject));
        Host.Run("no");
        Assert.False(b.Warning.activeSelf);
        Assert.False(Engine.QuitCalled);
        Library.SetCoins(600);
        Host.Run("store");
        // A buy prompt that is already showing is not replaced by the quit prompt.
        Host.Run("buy 1");
        Host.Run("exit");
        Assert.Equal("Do you really want to buy ?", Play.Text(b.Warning.transform.GetChild(0).gameObject));
        Host.Run("no");
        Host.Run("close");
        Host.Run("wait 20");
        Host.Run("exit");
        Host.Run("yes");
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void M2_LevelSelectShowsStarsAndLocksPagesAndLoadsAnUnlockedLevel() {
        Buttons b = Menu();
        // Unlocked up to level 3, with three stars on level 1 and one on level 2; child i of the
        // page is level i.
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("Level 1 Star", 3);
        PlayerPrefs.SetInt("Level 2 Star", 1);
        Host.Run("play");
        LevelSelect select = b.playSelect.GetComponent<LevelSelect>();
        Transform page = b.playSelect.transform;
        Assert.Equal(select.Level3Star, page.GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal(select.Level1Star, page.GetChild(2).GetComponent<Image>().sprite);
        // The unlocked level 3 is tinted and its lock child hidden, while level 4 keeps its lock
        // shown.
        Assert.Equal(Library.HexColor("#A3FF10FF"), page.GetChild(3).GetComponent<Image>().color);
        Assert.False(page.GetChild(3).GetChild(1).gameObject.activeSelf);
        Assert.True(page.GetChild(4).GetChild(1).gameObject.activeSelf);

        // Choosing the locked level 4 leaves the level select open.
        Host.Run("level 4");
        Host.Run("wait 20");
        Assert.True(b.playSelect.activeSelf);

        // Pages hold ten levels, so the next page starts at "11"; going past the last page shows
        // the "infoupdate" text for under 50 frames.
        Host.Run("next");
        Assert.Equal("11", Play.Text(page.GetChild(1).GetChild(0).gameObject));
        Host.Run("next");
        Assert.True(Play.Get<Text>("infoupdate").enabled);
        Host.Run("wait 50");
        Assert.False(Play.Get<Text>("infoupdate").enabled);
        Host.Run("back");
        Assert.Equal("1", Play.Text(page.GetChild(1).GetChild(0).gameObject));

        BannerView banner = Play.Get<ADS>("Admob").bannerView;
        // Loading a level destroys the menu banner ad, and the scene change finishes on "close".
        Host.Run("level 3");
        Host.Run("wait 20");
        Assert.True(banner.Destroyed);
        Host.Run("close");
        Assert.Equal("level3", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Player"));

        // Typed at the start, a menu click in a level is reported and the start goes on.
        StringWriter output = new StringWriter();
        TextWriter stdout = Console.Out, stderr = Console.Error;
        // After level 1 loads, "play" finds no Menu, the error is written to the output and the
        // script continues to "quit".
        Console.SetIn(new StringReader("play\nlevel 1\nwait 30\nplay\nwait 1\nquit\n"));
        Console.SetOut(output);
        Console.SetError(output);
        Host.Main();
        Console.SetOut(stdout);
        Console.SetError(stderr);
        Assert.Contains("no Menu in this scene", output.ToString());
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void M3_StoreSellsAffordableCharactersAndSelectsOwnedOnes() {
        Buttons b = Menu();
        Library.SetCoins(600);
        Host.Run("store");
        Transform shop = b.Store.GetComponent<Store>().Shop.transform;
        // Reads the label on the button of shop item i.
        string State(int i) { return Play.Text(shop.GetChild(i).GetChild(1).GetChild(0).gameObject); }
        Assert.Equal("600$", b.Store.GetComponent<Store>().Coins.text);
        // Character 0 is in use, and the others show their prices of 500 and 2000.
        Assert.Equal(new[] { "Used", "500", "2000" }, new[] { State(0), State(1), State(2) });

        // At 2000, item 2 is beyond the 600 coins, so no buy prompt opens.
        Host.Run("buy 2");
        Assert.False(b.Warning.activeSelf);
        Host.Run("buy 1");
        Assert.Equal("Do you really want to buy ?", Play.Text(b.Warning.transform.GetChild(0).gameObject));
        // Confirming takes 600 to 100 coins, updates the store label and turns item 1 to "Use".
        Host.Run("yes");
        Assert.Equal(100, Library.GetCoins());
        Assert.Equal("100$", b.Store.GetComponent<Store>().Coins.text);
        Assert.Equal("Use", State(1));
        Assert.False(shop.GetChild(1).GetChild(1).GetChild(1).gameObject.activeSelf);

        // Buying an owned character selects it, so the "Used" label moves to it.
        Host.Run("buy 1");
        Assert.Equal(1, Library.GetCharacter());
        Assert.Equal(new[] { "Use", "Used" }, new[] { State(0), State(1) });
    }

    [Fact]
    public void M4_UpgradeShowsEachCharactersStarsAndTheCoins() {
        Buttons b = Menu();
        // The second character, set up with 2, shows "3" while the others show "1".
        Library.StartPlayer("Hero B", 2);
        Library.SetCoins(42);
        Host.Run("upgrade");
        Upgrade u = b.upgrade.GetComponent<Upgrade>();
        Assert.Equal("42$", u.Coins.text);
        Assert.Equal(new[] { "1", "3", "1" }, Enumerable.Range(0, 3).Select(i => Play.Text(u.Characters.transform.GetChild(i).GetChild(0).gameObject)));
    }

    [Fact]
    public void M5_CreditsOpenAndCloseAfterTheirAnimation() {
        Buttons b = Menu();
        Host.Run("credit");
        Assert.True(b.Credit.activeSelf);
        // Credits stay open right after "close" and are hidden only after the closing animation's
        // 20 frames.
        Host.Run("close");
        Assert.True(b.Credit.activeSelf);
        Host.Run("wait 20");
        Assert.False(b.Credit.activeSelf);
    }

    [Fact]
    public void M6_RateOpensTheMarketAndTheFirstShareGives3000CoinsLater() {
        Buttons b = Menu();
        Host.Run("rate");
        // Exactly one URL is opened, the store page.
        Assert.Equal("market://details?id=com.SelveTo.BattleofSaiyanHeroes", Engine.OpenedURLs.Single());
        Host.Run("share");
        // Sharing goes through an Android startActivity call.
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("startActivity"));
        // The share reward arrives between 240 and 260 frames later, and updates the saved coins,
        // the "Info Plus" message and the store label.
        Host.Run("wait 240");
        Assert.Equal(0, Library.GetCoins());
        Host.Run("wait 20");
        Assert.Equal(3000, Library.GetCoins());
        Assert.Equal("You get 3000 coins", Play.Text(GameObject.Find("Info Plus")));
        Assert.True(Play.Get<Text>("Info Plus").enabled);
        Assert.Equal("3000$", b.Store.GetComponent<Store>().Coins.text);
        // A second share gives nothing, so the reward is paid once.
        Host.Run("share");
        Host.Run("wait 300");
        Assert.Equal(3000, Library.GetCoins());
    }
}
