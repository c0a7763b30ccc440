/// <summary>
/// State of a round, shared by SceneMain and BlockScrollManager. The order matters: both skip
/// their Update below PLAYING, so READY and PAUSE freeze the board and the clock, while RESULT
/// keeps the board running until the time-over sequence has finished.
/// </summary>
public enum GAME_STATUS
{
    READY = 0,
    PAUSE = 1,
    PLAYING = 2,
    RESULT = 3,
}
