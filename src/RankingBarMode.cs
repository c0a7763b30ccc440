/// <summary>
/// What a MainHomeRankingInfoItem row shows: a ranked player, a gift message or a link prompt. End:
/// not set yet.
/// </summary>
public enum RankingBarMode
{
    RankingInfo,
    GoldBox,
    ReqLinkMessage,
    End,
}
