/// <summary>
/// One contact of the invite list (RecommendFriendItem): name, number, address or ID, where it comes
/// from, and whether it is picked.
/// </summary>
public class LinkRecommendInfo
{
    public string szName;
    public string szData;
    public bool isSelected;
    public RecommendListType itemType;
}
