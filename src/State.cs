/*
 * Describes one node of the adventure: a story text and its exits, plus, for logical states, a
 * list of alternative stories chosen by the game's eight flags. GetStateStory and GetNextStates
 * run the same test over the same entries in the same order. As long as the flags do not change
 * between the two calls, the text and exits come from one entry. Non-logical states return their
 * own storyText and nextStates.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "State")]
public class State : ScriptableObject
{
    /// <summary>
    /// When false, stories is never read and the plain storyText and nextStates are used.
    /// </summary>
    [SerializeField] bool isLogical;
    [SerializeField] public bool isVictoryState;
    [SerializeField] public bool isDeathState;
    [SerializeField] LogicStory[] stories;
    [TextArea(10, 14)] [SerializeField] string storyText;
    [SerializeField] State[] nextStates;

    

    public string GetStateStory()
    {
        if (isLogical)
        {
            // Entries are tried in order and the first match wins. An entry with no logicTests
            // keeps isMatch true and so always matches, which hides every entry after it.
            for (int i = 0; i < stories.Length; i++)
            {
                bool isMatch = true;
                var game = GameObject.Find("Game").GetComponent<AdventureGame>();
                // Each LogicList must match all eight flags exactly; one mismatch rejects that
                // entry, and the story matches when any entry does.
                for (int j = 0; j < stories[i].logicTests.Length; j++)
                {
                    // Example: with only gotHammer true, a test with gotHammer set and the other
                    // seven flags clear matches, while one that also sets gotRocks fails at its
                    // gotRocks check.
                    isMatch = true;
                    if (stories[i].logicTests[j].gotHammer != game.gotHammer)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotRocks != game.gotRocks)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotBottles != game.gotBottles)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotClay != game.gotClay)
                        isMatch = false;
                    else if (stories[i].logicTests[j].hasSling != game.hasSling)
                        isMatch = false;
                    else if (stories[i].logicTests[j].brokenBottles != game.brokenBottles)
                        isMatch = false;
                    else if (stories[i].logicTests[j].brokenRocks != game.brokenRocks)
                        isMatch = false;
                    else if (stories[i].logicTests[j].rockyClay != game.rockyClay)
                        isMatch = false;
                    if (isMatch)
                        break;
                }
                if(isMatch)
                    return stories[i].storyText;
            }
        }
        // Reached when the state is not logical or when no entry matches the current flags.
        return storyText;
    }


    public State[] GetNextStates()
    {
        if (isLogical)
        {
            for (int i = 0; i < stories.Length; i++)
            {
                bool isMatch = true;
                var game = GameObject.Find("Game").GetComponent<AdventureGame>();
                for (int j = 0; j < stories[i].logicTests.Length; j++)
                {
                    isMatch = true;
                    if (stories[i].logicTests[j].gotHammer != game.gotHammer)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotRocks != game.gotRocks)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotBottles != game.gotBottles)
                        isMatch = false;
                    else if (stories[i].logicTests[j].gotClay != game.gotClay)
                        isMatch = false;
                    else if (stories[i].logicTests[j].hasSling != game.hasSling)
                        isMatch = false;
                    else if (stories[i].logicTests[j].brokenBottles != game.brokenBottles)
                        isMatch = false;
                    else if (stories[i].logicTests[j].brokenRocks != game.brokenRocks)
                        isMatch = false;
                    else if (stories[i].logicTests[j].rockyClay != game.rockyClay)
                        isMatch = false;
                    if (isMatch)
                        break;
                }
                if (isMatch)
                    return stories[i].nextStates;
            }
        }
        // AdventureGame indexes this array by key number and by [0] for toggle and death states,
        // so those states need at least one exit here or in each entry that can match.
        return nextStates;
    }
}
