/// <summary>
/// One column of a list line (Main_Support's ListLine): its text and its image name. A struct:
/// ListLine writes the fields of a fresh array's elements.
/// </summary>
public struct stCol
{
    public string szContent;
    public string szImg;
}
