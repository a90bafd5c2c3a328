/*
 * Declares the ICashier contract, which links a UserGuid to a Name, a UserName, a byte-array
 * HashedPassword and a list of CashierTime entries.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface ICashier : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid UserGuid { get; set; }
        string Name { get; set; }
        string UserName { get; set; }
        byte[] HashedPassword { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
        List<CashierTime> CashierTime { get; set; }
    }

}
