/// <summary>
/// The prompt a ranking row shows in place of a player (MainHomeRankingInfoItem.SetLinkFriendInfo).
/// </summary>
public enum FriendLinkKind
{
    PhoneConfirm,
    Addressbook,
    Facebook,
    Ongame,
    Invite,
    InfoMessage,
}
