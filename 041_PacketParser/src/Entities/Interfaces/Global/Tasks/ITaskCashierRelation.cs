/*
 * Links a cashier to a task, tagged with a short Type code.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks {
    public interface ITaskCashierRelation {
        Guid CashierGuid { get; set; }
        Guid TaskGuid { get; set; }
        short Type { get; set; }
    }
}
