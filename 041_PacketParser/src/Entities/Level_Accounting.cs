namespace PacketParser.Entities;

/// <summary>
/// Accounting licence levels. Values 0 to 2 and the tiers from 1000 up occupy separate ranges.
/// </summary>
public enum Level_Accounting
{
    none = 0,
    NotSet = none,
    LkIsDissconnected = 1,
    Activating = 2,
    ForoshgahiSade = 1000,
    ForoshgahiMotavaset = 2000,
    ForoshgahiPishrafteh = 3000,
    Jame = 10000
}
