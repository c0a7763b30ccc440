/// <summary>
/// GameMain.cs: the start.
/// </summary>
public static class GameMain
{
    static void Main(string[] args)
    {
    }
}
