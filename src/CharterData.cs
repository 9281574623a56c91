/*
 * Static properties that carry each player's chosen character number and sprite from the select
 * menu into the match.
 */
using UnityEngine;

public static class CharterData
{
    public static int player1ID
    {
        get;
        set;
    }
    public static Sprite player1sprite
    {
        get;
        set;
    }
    public static int player2ID
    {
        get;
        set;
    }
    public static Sprite player2sprite
    {
        get;
        set;
    }
    
}
