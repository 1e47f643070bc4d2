/*
 * Runs a text adventure over State assets. Each frame it reads number keys, moves to the chosen
 * exit and shows the current story in a UI Text. Eight public flags record items and world
 * changes: State reads them to pick story and exits, and toggle states set them. After each move,
 * testSpecial applies any chain of toggle states by following their first exit. Death and victory
 * states move on by their first exit after ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class AdventureGame : MonoBehaviour
{
    /// <summary>
    /// State and the toggle classes reach these flags through GameObject.Find("Game"), so this
    /// component must sit on an object with that name.
    /// </summary>
    public bool gotHammer = false;
    public bool gotRocks = false;
    public bool gotBottles = false;
    public bool gotClay = false;
    public bool hasSling = false;
    public bool brokenBottles = false;
    public bool brokenRocks = false;
    public bool rockyClay = false;

    [SerializeField] Text textCompontent;
    [SerializeField] State startingState;
    public State state;
    public Dictionary<string, GameObject> globals = new Dictionary<string, GameObject>();
    private string[] daysOfTheWeek = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };



    // Start is called before the first frame update
    void Start()
    {
        state = startingState;
        textCompontent.text = state.GetStateStory();
    }



    // Update is called once per frame
    void Update()
    {
        ManageState();
    }

    private void ManageState()
    {


        // Input is ignored on death and victory states, because the Die coroutine moves on from
        // them.
        if (!state.isDeathState && !state.isVictoryState)
        {
            var nextStates = state.GetNextStates();
            // Keys 1 to 9, on the top row or keypad, pick exit i - 1, and 0 picks nothing.
            // nextStates is read once before the loop, so if two keys go down in one frame both
            // index the original exits and the last one wins.
            for (int i = 0; i < 10; i++)   // test for number keys ==> limited number of options for player to choose from
            {
                
                if (Input.GetKeyDown(i.ToString()) || Input.GetKeyDown("[" + i + "]"))
                {
                    if (i >= 1 && i <= nextStates.Length )
                    {
                        state = nextStates[i - 1];
                        testSpecial();

                    }
                }
            }
        }

        // A story text of exactly QUIT ends the application instead of being shown.
        if (state.GetStateStory() == "QUIT")
        {
            Application.Quit();
            return;
        }
        // The text is refreshed every frame after testSpecial has run, so a logical state's story
        // reflects flags that were just changed.
        textCompontent.text = state.GetStateStory();
    }

    void testSpecial()
    {
        if (state.isDeathState || state.isVictoryState)
        {
            StartCoroutine(Die());
            return;
        }
        // Types are compared exactly, so only these eight classes count as toggles, not subclasses
        // of them.
        if(state.GetType() == typeof(hasSlingToggle) || state.GetType() == typeof(gotRocksToggle) || state.GetType() == typeof(gotHammerToggle) || state.GetType() == typeof(gotBottlesToggle) || state.GetType() == typeof(gotClayToggle) || state.GetType() == typeof(brokenBottlesToggle) || state.GetType() == typeof(brokenRocksToggle) || state.GetType() == typeof(rockyClayToggle))
        {


            if (state.GetType() == typeof(hasSlingToggle))
            {
                ((hasSlingToggle)state).Toggle();
            }
            if (state.GetType() == typeof(gotRocksToggle))
            {
                ((gotRocksToggle)state).Toggle();
            }
            if (state.GetType() == typeof(gotHammerToggle))
            {
                ((gotHammerToggle)state).Toggle();
            }
            if (state.GetType() == typeof(gotBottlesToggle))
            {
                ((gotBottlesToggle)state).Toggle();
            }
            if (state.GetType() == typeof(gotClayToggle))
            {
                ((gotClayToggle)state).Toggle();
            }
            if (state.GetType() == typeof(brokenBottlesToggle))
            {
                ((brokenBottlesToggle)state).Toggle();
            }
            if (state.GetType() == typeof(brokenRocksToggle))
            {
                ((brokenRocksToggle)state).Toggle();
            }
            if (state.GetType() == typeof(rockyClayToggle))
            {
                ((rockyClayToggle)state).Toggle();
            }

            // Exits are resolved after the toggle, so a logical toggle state picks its exit from
            // the flag it just set; that exit may itself be a toggle, death or victory state.
            var nextStates = state.GetNextStates();
            state = nextStates[0];
            testSpecial();
        }
    }

    IEnumerator Die()
    {        
        // A realtime wait ignores Time.timeScale. Ten seconds after entering, Dead advances from
        // whatever state is current at that moment.
        yield return new WaitForSecondsRealtime(10);
        Dead();
    }

    private void Dead()
    {
        var nextStates = state.GetNextStates();
        // Takes the first exit and reruns testSpecial, so a following toggle chain or another
        // death state is handled the same way.
        state = nextStates[0];
        testSpecial();
    }
}
