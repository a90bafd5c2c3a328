/*
 * Declares a TozieList header: number, date, driver name, two driver mobile strings, car number,
 * description and a cashier Guid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.TozieList
{
    public interface ITozieList : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int Number { get; set; }
        DateTime DateM { get; set; }
        string DriverName { get; set; }
        string DriverMobile1 { get; set; }
        string DriverMobile2 { get; set; }
        string CarNumber { get; set; }
        string Description { get; set; }
        Guid CashierGuid { get; set; }

    }
}
