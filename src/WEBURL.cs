/// <summary>
//  WEBURL.cs: the addresses and numbers that the web server's state answer gives (webServerSet.Get_Url).
/// </summary>

public enum WEBURL
{
    REQ_SUPPORT_URL,
    REQ_SUPPORT_PHONENUMBER,
    MAX_COUNT,
}
