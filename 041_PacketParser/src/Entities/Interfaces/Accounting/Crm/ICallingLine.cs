using System;

namespace PacketParser.Entities.Interfaces.Accounting.Crm
{
    /// <summary>
    /// One phone line: a device line on a computer, its external number and the cashier it
    /// belongs to.
    /// </summary>
    public interface ICallingLine
    {
        Guid Guid { get; set; }
        DateTime Modified { get; set; }
        string ComputerName { get; set; }
        short DeviceNumber { get; set; }
        short LineNumber { get; set; }
        string Number { get; set; }
        bool IsCo { get; set; }
        Guid CashierGuid { get; set; }
        bool Status { get; set; }
    }
}
