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
    baje = 11
}
