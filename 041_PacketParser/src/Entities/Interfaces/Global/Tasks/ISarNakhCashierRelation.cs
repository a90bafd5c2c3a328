using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks
{
    /// <summary>
    /// Gives a cashier access to a contact (SarNakh).
    /// </summary>
    public interface ISarNakhCashierRelation
    {
        Guid SarNakhGuid { get; set; }
        Guid CashierGuid { get; set; }
    }
}
