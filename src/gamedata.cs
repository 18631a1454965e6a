using UnityEngine;

/// <summary>
/// Money and people of the running game.
/// </summary>
public class gamedata
{
    public int money, moneylimit, people, peoplelimit;
}
