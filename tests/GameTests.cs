/*
 * Plays the example scene and small hand-built scenes through the engine stubs one key per frame,
 * then checks the text shown and the AdventureGame's public bool flags. In these scenes key "1"
 * picks a state's first next state, "2" its second, and so on. Each test keeps its scene in game
 * so that Dispose can take it out of the static object list. The death tests wait in real time,
 * polling a frame every 16 ms until the text changes, with a 12-second cap.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run in sequence: Find, Input and the quit flag are global, as in Unity.
public class GameTests : IDisposable
{
    const string StartText = "You wake in a dark cave.";
    GameObject game;

    string Shown => game.GetComponent<Text>().text;

    /// <summary>
    /// The key is down for this one frame only; the first Frame() runs Start, which shows the
    /// starting story.
    /// </summary>
    void Frame(string key = null)
    {
        if (key != null)
            Input.Press(key);
        Application.RunFrame();
    }

    public void Dispose()
    {
        // Without this, the previous test's components would keep running in every later test's
        // frames.
        GameObject.Destroy(game);
    }

    [Fact]
    public void StartShowsTheStartingStory()
    {
        game = Scene.Load();
        Frame();
        Assert.StartsWith(StartText, Shown);
    }

    [Fact]
    public void NumberKeysPickTheirExitAndOthersDoNothing()
    {
        game = Scene.Load();
        Frame();
        // "[2]", the keypad name, works like "2"; then "0" and "4" lie outside start's three exits
        // and change nothing.
        Frame("[2]");
        Assert.StartsWith("A bat hangs over the way out.\n", Shown);
        Frame("2");
        Assert.StartsWith(StartText, Shown);
        Frame("0");
        Frame("4");
        Assert.StartsWith(StartText, Shown);
    }

    [Theory]
    [InlineData(typeof(gotHammerToggle))]
    [InlineData(typeof(gotRocksToggle))]
    [InlineData(typeof(gotBottlesToggle))]
    [InlineData(typeof(gotClayToggle))]
    [InlineData(typeof(hasSlingToggle))]
    [InlineData(typeof(brokenBottlesToggle))]
    [InlineData(typeof(brokenRocksToggle))]
    [InlineData(typeof(rockyClayToggle))]
    public void ToggleSetsItsOwnFlagAndPassesOn(Type toggle)
    {
        var hub = new State();
        var on = Scene.Set(Scene.Plain((State)Activator.CreateInstance(toggle), "on", hub), "isTrue", true);
        var off = Scene.Plain((State)Activator.CreateInstance(toggle), "off", hub);
        game = Scene.Load(Scene.Plain(hub, "hub", on, off));
        var adventure = game.GetComponent<AdventureGame>();
        // Exactly one flag is expected to be true, named as the toggle type without "Toggle", e.g.
        // gotRocksToggle gives gotRocks.
        var flags = typeof(AdventureGame).GetFields().Where(f => f.FieldType == typeof(bool)).ToArray();
        Frame();
        Frame("1");
        Assert.Equal("hub", Shown);
        Assert.Equal(toggle.Name.Replace("Toggle", ""), flags.Single(f => (bool)f.GetValue(adventure)).Name);
        Frame("2");
        Assert.Equal("hub", Shown);
        Assert.DoesNotContain(flags, f => (bool)f.GetValue(adventure));
    }

    [Fact]
    public void LogicalStateTakesTheFirstStoryWithAnEntryMatchingAllFlags()
    {
        var hub = new State();
        var rocks = new LogicList { gotRocks = true };
        var clay = new LogicList { gotClay = true };
        var first = Scene.Story("rocks", new[] { Scene.Plain(new State(), "rocks exit", hub) }, clay, rocks);
        var second = Scene.Story("second", new[] { hub }, rocks);
        var any = Scene.Story("any", new[] { hub });
        var matching = Scene.Set(new State(), "isLogical", true);
        Scene.Set(matching, "stories", new[] { first, second, any });
        var unmatched = Scene.Plain(Scene.Set(new State(), "isLogical", true), "own", Scene.Plain(new State(), "own exit", hub));
        Scene.Set(unmatched, "stories", new[] { first });
        var takeRocks = Scene.Set(Scene.Plain(new gotRocksToggle(), "", hub), "isTrue", true);
        var takeClay = Scene.Set(Scene.Plain(new gotClayToggle(), "", hub), "isTrue", true);
        // Hub exits: 1 takes rocks, 2 takes clay, 3 leads to matching, 4 leads to unmatched.
        game = Scene.Load(Scene.Plain(hub, "hub", takeRocks, takeClay, matching, unmatched));
        Frame();

        // With no flag set, unmatched's only story fails, so its own text and exits apply.
        Frame("4");
        Assert.Equal("own", Shown);
        Frame("1");
        Assert.Equal("own exit", Shown);
        Frame("1");
        // No flag set: first and second fail, and any, with no entries, is taken.
        Frame("3");
        Assert.Equal("any", Shown);
        Frame("1");

        Frame("1");
        // Only gotRocks is set, so first matches through its rocks entry and its exits replace the
        // state's own.
        Frame("3");
        Assert.Equal("rocks", Shown);
        Frame("1");
        Assert.Equal("rocks exit", Shown);
        Frame("1");

        Frame("2");
        // With both flags set, no single-flag entry matches all flags, so any is taken.
        Frame("3");
        Assert.Equal("any", Shown);
    }

    [Fact]
    public void DeathHoldsItsTextAndIgnoresKeysForTenSeconds()
    {
        game = Scene.Load();
        Frame();
        Frame("2");
        var clock = Stopwatch.StartNew();
        Frame("1");
        var death = Shown;
        Assert.StartsWith("The bat bites you.", death);
        // This key falls inside the death wait and must be ignored.
        Frame("1");
        while (Shown == death && clock.Elapsed.TotalSeconds < 12)
        {
            Thread.Sleep(16);
            Frame();
        }
        // The clock started before entering death, so the wait must measure 10 to 12 seconds and
        // end at start.
        Assert.InRange(clock.Elapsed.TotalSeconds, 10, 12);
        Assert.StartsWith(StartText, Shown);
    }

    [Fact]
    public void TogglesAndDeathsPassOnThroughTogglesAndDeaths()
    {
        var hub = new State();
        var takeClay = Scene.Set(Scene.Plain(new gotClayToggle(), "", hub), "isTrue", true);
        // One key passes through the hammer and rocks toggles into death; after the wait, death
        // passes through takeClay back to hub.
        var death = Scene.Set(Scene.Plain(new State(), "dead", takeClay), "isDeathState", true);
        var takeRocks = Scene.Set(Scene.Plain(new gotRocksToggle(), "", death), "isTrue", true);
        var takeHammer = Scene.Set(Scene.Plain(new gotHammerToggle(), "", takeRocks), "isTrue", true);
        game = Scene.Load(Scene.Plain(hub, "hub", takeHammer));
        var adventure = game.GetComponent<AdventureGame>();
        Frame();
        Frame("1");
        Assert.Equal("dead", Shown);
        Assert.True(adventure.gotHammer && adventure.gotRocks);
        var clock = Stopwatch.StartNew();
        while (Shown == "dead" && clock.Elapsed.TotalSeconds < 12)
        {
            Thread.Sleep(16);
            Frame();
        }
        Assert.Equal("hub", Shown);
        Assert.True(adventure.gotClay);
    }

    [Fact]
    public void VictoryIgnoresKeys()
    {
        game = Scene.Load();
        Frame();
        // "1" picks up the rocks, so the tunnel shows its rocks story, and "1" there throws a rock
        // and wins.
        Frame("1");
        Frame("1");
        var victory = Shown;
        Assert.EndsWith("You won!", victory);
        Frame("1");
        Assert.Equal(victory, Shown);
    }

    [Fact]
    public void QuitStateAsksToQuit()
    {
        game = Scene.Load();
        Frame();
        Assert.False(Application.quitRequested);
        // Start's third exit is the QUIT state.
        Frame("3");
        Assert.True(Application.quitRequested);
    }
}
