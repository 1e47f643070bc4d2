/*
 * Builds a small cave adventure out of State objects, writing their private serialized fields by
 * reflection, and puts it on a "Game" object. It then plays that adventure through the engine
 * stubs. A background thread reads console lines into a queue. The main loop turns at most one
 * queued line per frame into a key press, runs the frame, and prints the Text only when it has
 * changed. The loop stops when the game asks to quit, or when input has ended and no queued key is
 * left.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part of Unity: builds the scene a Unity scene and its State assets would hold,
/// then runs its frames from keys typed at the console.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Sets a [SerializeField] field by name, as Unity's loader does, and answers the target.
    /// </summary>
    public static T Set<T>(T target, string field, object value)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var type = target.GetType();
        FieldInfo info;
        // GetField with these flags does not find private fields declared on a base class, so the
        // search climbs the base types; if no type declares the field, type ends up null and the
        // next GetField call throws.
        while ((info = type.GetField(field, flags)) == null)
            type = type.BaseType;
        info.SetValue(target, value);
        return target;
    }

    public static T Plain<T>(T state, string storyText, params State[] nextStates) where T : State
    {
        return Set(Set(state, "storyText", storyText), "nextStates", nextStates);
    }

    /// <summary>
    /// The object named "Game" with its Text and an AdventureGame that starts at startingState.
    /// </summary>
    public static GameObject Load(State startingState)
    {
        var game = new GameObject("Game");
        var text = game.AddComponent<Text>();
        // The AdventureGame writes its story into this Text, which Main and the tests read back
        // with GetComponent<Text>.
        Set(Set(game.AddComponent<AdventureGame>(), "textCompontent", text), "startingState", startingState);
        return game;
    }

    public static GameObject Load()
    {
        var start = new State();
        var tunnel = new State();
        var death = new State();
        var victory = new State();
        // takeRocks sets its flag and dropRocks, whose isTrue stays false, clears it; the tests
        // show both passing straight on to the tunnel.
        var takeRocks = Set(new gotRocksToggle(), "isTrue", true);
        var dropRocks = new gotRocksToggle();
        Plain(start, "You wake in a dark cave.\n1: pick up rocks\n2: go into the tunnel\n3: quit",
            takeRocks, tunnel, Plain(new State(), "QUIT"));
        Plain(takeRocks, "", tunnel);
        Plain(dropRocks, "", tunnel);
        Set(tunnel, "isLogical", true);
        // Entries are compared against all flags at once, so the empty LogicList matches only
        // while no flag is set; with rocks held, the first story is taken.
        Set(tunnel, "stories", new[]
        {
            Story("A bat hangs over the way out. Your rocks are heavy.\n1: throw a rock\n2: drop the rocks\n3: go back",
                new[] { victory, dropRocks, start }, new LogicList { gotRocks = true }),
            Story("A bat hangs over the way out.\n1: walk past it\n2: go back", new[] { death, start }, new LogicList()),
            Story("The tunnel is quiet.\n1: go back", new[] { start }),
        });
        // The tests show a death state ignoring keys for about ten seconds before going on to
        // start; victory ignores keys.
        Set(Plain(death, "The bat bites you. You died.", start), "isDeathState", true);
        Set(Plain(victory, "The bat flees and you climb out into the sun. You won!", start), "isVictoryState", true);
        return Load(start);
    }

    internal static LogicStory Story(string storyText, State[] nextStates, params LogicList[] logicTests)
    {
        return new LogicStory { logicTests = logicTests, storyText = storyText, nextStates = nextStates };
    }
}

static class Program
{
    static void Main()
    {
        var text = Scene.Load().GetComponent<Text>();
        var keys = new ConcurrentQueue<string>();
        var inputEnded = false;
        // Console.ReadLine blocks, so it runs on its own thread; IsBackground keeps it from
        // holding the process open once the loop ends.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                keys.Enqueue(line.Trim());
            // Set only after the last line is queued, so the loop below still uses up every queued
            // key before it stops.
            inputEnded = true;
        }) { IsBackground = true }.Start();

        string shown = null;
        while (!Application.quitRequested && !(inputEnded && keys.IsEmpty))
        {
            // One key per frame, since Input holds a single down key and RunFrame releases it at
            // the end of each frame.
            if (keys.TryDequeue(out var key))
                Input.Press(key);
            Application.RunFrame();
            // shown starts null, so the first text set by Start is always printed.
            if (text.text != shown)
                Console.WriteLine("\n" + (shown = text.text));
            Thread.Sleep(16);
        }
    }
}
