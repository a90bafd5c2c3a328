namespace PacketParser.Entities;

/// <summary>
/// Licence packages. None is 0 for an unset value.
/// </summary>
public enum Package
{
    None = 0,
    Tolid = 1,
    HoghoghVaDastmozd = 2,
    BarCode = 3,
    Scale = 4,
    CallerId = 5,
    TamdideAccounting = 6,
    Accounting = 7,
    Special = 8,
    TamdideScale = 9,
    TamdideHozor = 10,
    baje = 11,
    // The two answers Client (028) reads from the lock server: the lock itself and the base program.
    Lk = 12,
    Base = 13
}
