/*
 * Serializable data for logical states. A LogicStory pairs alternative flag tests with the text
 * and exits used when any test matches, and a LogicList is one exact eight-flag combination.
 */
using UnityEngine;

[System.Serializable]
struct LogicStory
{
    [SerializeField] public LogicList[] logicTests;
    [TextArea(10, 14)] [SerializeField] public string storyText;
    [SerializeField] public State[] nextStates;
}

[System.Serializable]
struct LogicList
{
    [SerializeField] public bool gotHammer;
    [SerializeField] public bool gotRocks;
    [SerializeField] public bool gotBottles;
    [SerializeField] public bool gotClay;
    [SerializeField] public bool hasSling;
    [SerializeField] public bool brokenBottles;
    [SerializeField] public bool brokenRocks;
    [SerializeField] public bool rockyClay;
}
