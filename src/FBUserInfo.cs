/// <summary>
//  FBUserInfo.cs: one Facebook user as the graph gives it (my profile or a friend). The texts start empty:
//  FacebookMain keeps the first value it sees of each key.
/// </summary>

public class FBUserInfo
{
    public string   id              = string.Empty;
    public string   name            = string.Empty;
    public string   last_name       = string.Empty;
    public string   username        = string.Empty;
    public string   verified        = string.Empty;
    public string   timezone        = string.Empty;
    public string   birthday        = string.Empty;
    public string   locale          = string.Empty;
    public string   update_time     = string.Empty;
    public string   link            = string.Empty;
    public string   email           = string.Empty;
    public string   gender          = string.Empty;
    public string   hometown_id     = string.Empty;
    public string   hometown_name   = string.Empty;
    public string   picture_url     = string.Empty;
    public int      actionMode;
}
