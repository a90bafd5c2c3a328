namespace PacketParser.Entities;

/// <summary>
/// Usual is implicitly 1 and Deleted is 2.
/// </summary>
public enum PardakhtSt
{
    None = 0,
    Usual,
    Deleted,
    // Statuses of a version-5 payment (its Statuse column 0, 1, 2).
    Open = 3,
    Confirmed = 4,
    DelayInRelease = 5,
}
