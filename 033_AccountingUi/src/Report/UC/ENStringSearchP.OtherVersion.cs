/*
 * Two short enums with identical members: Start, Finish, Contain and Match, numbered 0 to 3.
 */
namespace AccountingUi.Report.UC
{
    public enum ENStringSearchP : short
    {
        Start = 0,
        Finish = 1,
        Contain = 2,
        Match = 3
    }

    public enum ENStringSearchPositionSerrial : short
    {
        Start = 0,
        Finish = 1,
        Contain = 2,
        Match = 3
    }
}
