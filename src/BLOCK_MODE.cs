/// <summary>
/// Kind of a board piece. The order matters: below BUBBLE are the swappable pieces (normal,
/// power, mega), BUBBLE and above go off when tapped, and MEGA and above are what the last bonus
/// fires.
/// </summary>
public enum BLOCK_MODE
{
    NONE = 0,
    NORMAL = 1,
    POWER = 2,
    MEGA = 3,
    BUBBLE = 4,
    BOMB = 5,
}
