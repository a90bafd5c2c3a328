namespace PacketParser.Entities;

/// <summary>
/// Usual is implicitly 1 and Deleted is 2.
/// </summary>
public enum PardakhtSt
{
    None = 0,
    Usual,
    Deleted,
}
