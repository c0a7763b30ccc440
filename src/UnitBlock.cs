/// <summary>
/// Names of a piece's faces, the number after the colour in its sprite name ("B{colour}_{face}").
/// 0 and 1 are the idle pair, 2 the touched face and 3 the mega face. HIT and Bonus are put on at
/// the end of a round; being above 1, the idle animation leaves them on.
/// </summary>
public class UnitBlock
{
    public enum ITEM_IDEX
    {
        HIT = 4,
        Bonus = 5,
    }
}
