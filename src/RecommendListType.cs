/// <summary>
/// Where a contact of the invite list comes from.
/// </summary>
public enum RecommendListType
{
    SMS,
    FACEBOOK,
    EMAIL,
}
