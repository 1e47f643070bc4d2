/*
 * Eight State subclasses, each tied to one AdventureGame flag, set that flag when AdventureGame
 * reaches them and calls Toggle. Each asset's isTrue gives the value, and Toggle assigns it.
 * Applying the same asset twice therefore leaves the flag unchanged rather than flipping it back.
 * Being States, they also carry story text and exits, and AdventureGame follows the first exit
 * right after Toggle.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Toggle brokenBottles")]
public class brokenBottlesToggle : State
{
    /// <summary>
    /// Target value for the flag, set per asset in the inspector, so two assets of this class can
    /// set and clear the same flag.
    /// </summary>
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        // Looks up the game by object name on every call, the same way State does.
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        // Both branches end with the flag equal to isTrue. The inner checks only skip an
        // assignment that would change nothing.
        if(isTrue)
        {
            if(game.brokenBottles == false)
            {
                game.brokenBottles = true;
            }
        }
        else
        {
            if (game.brokenBottles == true)
            {
                game.brokenBottles = false;
            }
        }
    }

}
/// <summary>
/// Sets brokenRocks, and the CreateAssetMenu entry makes such assets creatable from the editor's
/// Create menu.
/// </summary>
[CreateAssetMenu(menuName = "Toggle brokenRocks")]
public class brokenRocksToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.brokenRocks == false)
            {
                game.brokenRocks = true;
            }
        }
        else
        {
            if (game.brokenRocks == true)
            {
                game.brokenRocks = false;
            }
        }
    }
}
/// <summary>
/// Sets gotBottles from isTrue in the same way.
/// </summary>
[CreateAssetMenu(menuName = "Toggle gotBottles")]
public class gotBottlesToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.gotBottles == false)
            {
                game.gotBottles = true;
            }
        }
        else
        {
            if (game.gotBottles == true)
            {
                game.gotBottles = false;
            }
        }
    }
}
/// <summary>
/// Sets gotClay from isTrue in the same way.
/// </summary>
[CreateAssetMenu(menuName = "Toggle gotClay")]
public class gotClayToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.gotClay == false)
            {
                game.gotClay = true;
            }
        }
        else
        {
            if (game.gotClay == true)
            {
                game.gotClay = false;
            }
        }
    }
}
/// <summary>
/// Sets gotHammer from isTrue in the same way.
/// </summary>
[CreateAssetMenu(menuName = "Toggle gotHammer")]
public class gotHammerToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.gotHammer == false)
            {
                game.gotHammer = true;
            }
        }
        else
        {
            if (game.gotHammer == true)
            {
                game.gotHammer = false;
            }
        }
    }
}
/// <summary>
/// Sets gotRocks from isTrue in the same way.
/// </summary>
[CreateAssetMenu(menuName = "Toggle gotRocks")]
public class gotRocksToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.gotRocks == false)
            {
                game.gotRocks = true;
            }
        }
        else
        {
            if (game.gotRocks == true)
            {
                game.gotRocks = false;
            }
        }
    }
}
/// <summary>
/// Sets hasSling from isTrue in the same way.
/// </summary>
[CreateAssetMenu(menuName = "Toggle hasSling")]
public class hasSlingToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if(isTrue)
        {
            if (game.hasSling == false)
            {
                game.hasSling = true;
            }
        }
        else
        {
            if (game.hasSling == true)
            {
                game.hasSling = false;
            }
        }
    }
}

/// <summary>
/// Sets rockyClay, the last of the eight flags that LogicList tests and testSpecial recognises.
/// </summary>
[CreateAssetMenu(menuName = "Toggle rockyClay")]
public class rockyClayToggle : State
{
    [SerializeField] bool isTrue;

    public void Toggle()
    {
        var game = GameObject.Find("Game").GetComponent<AdventureGame>();
        if (isTrue)
        {
            if (game.rockyClay == false)
            {
                game.rockyClay = true;
            }
        }
        else
        {
            if (game.rockyClay == true)
            {
                game.rockyClay = false;
            }
        }
    }
}
