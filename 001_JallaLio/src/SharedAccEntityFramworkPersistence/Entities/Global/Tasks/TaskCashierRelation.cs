using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Global.Tasks;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    /// <summary>
    /// A cashier a task is assigned to (Type says how); the key is (TaskGuid, CashierGuid) (Global_ModelContext).
    /// </summary>
    [Table("Global_TaskCashierRelation")]
    public class TaskCashierRelation : ITaskCashierRelation
    {
        public Guid TaskGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public short Type { get; set; }

        public TaskClass Tasks { get; set; }
    }
}
