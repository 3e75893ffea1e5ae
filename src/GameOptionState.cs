/*
 * Global option flags; MediaManager checks isAudio before playing effects.
 */
using UnityEngine;

public class GameOptionState  {

    public static GameState game_state;
    public static bool isAudio = true;
    public static bool isMusic = true;
    public static bool isShake = true;
}
