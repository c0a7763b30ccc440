/// <summary>
//  LOADING_TYPE.cs: what PANLoading shows.
/// </summary>

public enum LOADING_TYPE
{
    CONNECTING,
    ONLY_CIRCLE,
    LOADING,
}
