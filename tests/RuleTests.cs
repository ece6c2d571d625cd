/*
 * Checks game rules through the test host: Library's saved-state defaults and updates, how much a
 * hit takes off an enemy with and without the lucky roll, and what the level menu does past the
 * shipped levels. Each test first resets preferences through Play.Menu or Play.Level, and tests
 * never run in parallel.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests {
    [Fact]
    public void LibraryKeepsTheSavedStateFromItsDefaults() {
        Play.Menu();
        Assert.Equal(new[] { 0, 0, 1, 0, 1, 0 }, new[] { Library.GetCoins(), Library.GetCharacter(), Library.GetLevel(), Library.GetStar(4), Library.StartPlayer("Hero C", 0), Library.Getowned(2) });
        Library.SetCoins(100);
        // SetCoins adds its argument, so 100 then -30 leaves 70, written to the prefs file as a
        // tab-separated line.
        Library.SetCoins(-30);
        Assert.Equal(70, Library.GetCoins());
        Assert.Contains("Coins\t70", File.ReadAllLines(Engine.PrefsFile));
        Assert.Equal(3, Library.StartPlayer("Hero C", 2));
        // A later call with 0 still expects 3, so the stored value outlives the argument.
        Assert.Equal(3, Library.StartPlayer("Hero C", 0));
        Library.Setowned(2);
        Assert.Equal(1, Library.Getowned(2));
        // The first IsShare call reports false and changes state, so the second reports true.
        Assert.False(Library.IsShare());
        Assert.True(Library.IsShare());
        Assert.Equal(new Color(1, 0, 0x80 / 255f, 1), Library.HexColor("#FF0080FF"));

        GameObject body = Scenes.Obj("Body", null, 5, 5);
        Library.heart = 3;
        Library.SavePosition = null;
        // Without a saved position revival only costs a heart (3 to 2) and leaves x at 5.
        Library.RevivalPlayer(body);
        Assert.Equal(2, Library.heart);
        Assert.Equal(5, body.transform.position.x);
        Library.SavePosition = new Vector3(1, 1, 0);
        Library.RevivalPlayer(body);
        Assert.Equal(1, body.transform.position.x);
    }

    [Fact]
    public void HitsDealFrom80To120PercentAndTheLuckyRollIsACriticalOf150To180() {
        Play.Level();
        GameObject target = Play.Enemy("Target", 2, 1, "Enmitys", 100000);
        EnmitysHealth eh = target.GetComponent<EnmitysHealth>();
        // A lucky value of 1 forces the critical branch, while int.MaxValue below rules it out.
        Library.lucky = 1;
        Host.Run("press J");
        Host.Run("wait 8");
        Assert.InRange(100000 - eh.CurrentHealth, 90, 107);
        Assert.StartsWith("Critical\n-", Play.Text(target.transform.FindChild("Health Bar").FindChild("Damage Number(Clone)").gameObject));
        // The pause lets the first attack and its damage number finish before the second swing.
        Host.Run("wait 20");
        Library.lucky = int.MaxValue;
        int before = eh.CurrentHealth;
        Host.Run("press J");
        Host.Run("wait 8");
        Assert.InRange(before - eh.CurrentHealth, 57, 86);
        Assert.StartsWith("-", Play.Text(target.transform.FindChild("Health Bar").FindChild("Damage Number(Clone)").gameObject));
    }

    [Fact]
    public void AnUnlockedLevelPastTheShippedOnesShowsTheUpdateNoteAndLevel13IsTheFlyLevel() {
        Play.Menu();
        PlayerPrefs.SetInt("Level", 15);
        Host.Run("play");
        Host.Run("next");
        // After "next", button 3 opens Level13, so button 5 is level 15, which is unlocked but not
        // shipped.
        Host.Run("level 5");
        Host.Run("wait 20");
        Assert.True(Play.Get<UnityEngine.UI.Text>("infoupdate").enabled);
        Assert.Equal("Menu", Application.loadedLevelName);
        Host.Run("level 3");
        Host.Run("wait 20");
        Assert.Equal("Level13", Application.loadedLevelName);
        Assert.True(Play.Get<Controller>("Player").IsFly);
    }
}
