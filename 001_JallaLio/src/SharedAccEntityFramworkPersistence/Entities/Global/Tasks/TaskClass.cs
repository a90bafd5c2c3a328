using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Global.Tasks;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    /// <summary>
    /// A task of a cashier, numbered by Id2 (unique), with its status, dates and JSON MetaData.
    /// Tasks form a hierarchy through MasterGuid (Tasks is the parent, TaskClasses the children);
    /// the cashiers it is assigned to are in TaskCashierRelation (Global_ModelContext).
    /// </summary>
    [Table("Global_Task")]
    public class TaskClass : ITask
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Id2 { get; set; }
        public string Title { get; set; }
        public Guid CashierGuid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? StartDate { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? EndDate { get; set; }
        public int StatusId { get; set; }
        public string Description { get; set; }
        public Guid? MasterGuid { get; set; }
        public string MetaData { get; set; }

        public TaskClass Tasks { get; set; }
        public ICollection<TaskClass> TaskClasses { get; set; }
        public ICollection<TaskCashierRelation> TaskCashierRelation { get; set; }
    }
}
