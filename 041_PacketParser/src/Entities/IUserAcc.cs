using PacketParser.Access;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities;

/// <summary>
/// Per-user accounting access. Each nullable Guid picks one default item, and the matching
/// All*Access flag grants the whole set instead.
/// </summary>
public interface IUserAcc : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{
    Guid? BankGuid1 { get; set; }

    Guid? BankGuid2 { get; set; }

    Guid? BankGuid3 { get; set; }

    Guid? BankGuid4 { get; set; }

    Guid? CusGuid { get; set; }

    Guid? DepotGuid { get; set; }

    string Description { get; set; }

    string Name { get; set; }

    Guid? SandoghGuid { get; set; }

    bool AllVisitorAccess { get; set; }

    bool AllSandoghsAccess { get; set; }

    bool AllDepotsAccess { get; set; }

    bool AllBanksAccess { get; set; }

    Guid? VisitorGuid { get; set; }

    AccessLevel UserAccess { get; set; }

    /// <summary>
    /// Allowed time windows, as pairs of start and end moments.
    /// </summary>
    List<Tuple<DateTime, DateTime>> UserTime { get; set; }

    short LoginAccess { get; set; }
}
