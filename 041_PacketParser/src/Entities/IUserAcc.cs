/*
 * Groups a name, a description, an AccessLevel and a list of DateTime pairs, read as Item1 and
 * Item2, under the shared guid, modified and status contracts.
 */
using PacketParser.Access;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities;

public interface IUserAcc : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{






    string Description { get; set; }

    string Name { get; set; }







    AccessLevel UserAccess { get; set; }

    List<Tuple<DateTime, DateTime>> UserTime { get; set; }

}
