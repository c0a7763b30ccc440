/// <summary>
/// What PANExit's OK does: quit the game or log out.
/// </summary>
public enum OUT_TYPE
{
    QUIT,
    LOGOUT,
}
