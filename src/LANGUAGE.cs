/// <summary>
/// The languages of the text tables; the value is what Config LANGUAGE and nLANG keep.
/// </summary>
public enum LANGUAGE
{
    VIETNAM = 0,
    ENGLISH = 1,
}
