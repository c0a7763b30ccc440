/// <summary>
/// The player's own options and connection, kept in gPTBuffer.stMyInfo.
/// </summary>
public struct stMYINFO
{
    public bool     bFullScreen;
    public bool     bDisInvite;
    public bool     bDisAllMsg;
    public bool     bDisGameMsg;
    public bool     bSound;
    public bool     bVoice;
    public bool     bAutoShow;
    public int      nCharacterNum;
    public string   szIp;
    public int      nChannel;
}
