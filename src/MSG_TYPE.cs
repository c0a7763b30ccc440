/// <summary>
//  MSG_TYPE.cs: what PANMsgBox does when it is closed (LOGIN: back to the login scene).
/// </summary>

public enum MSG_TYPE
{
    NORMAL,
    LOGIN,
}
