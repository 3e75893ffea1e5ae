/// <summary>
/// The level's state; a new game is ready, and the first tap starts it.
/// </summary>
public enum GameState
{
    ready,
    change,
    gaming,
    pause,
    part_finished,
    finished
}
