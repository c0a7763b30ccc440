/// <summary>
//  ServerSetProcess.cs
/// </summary>

public static class ServerSetProcess
{
    /// <summary>
    /// Set by webServerSet once the web server's state (game server address and port) has come.
    /// </summary>
    public static bool bChecked;
}
