/*
 * Maps a Global_CheckedSave row that marks an entity and one of its detail records as checked,
 * with a debit flag, a report type and a date. Status is not stored and starts as true on every
 * new instance, so it is lost after a reload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Global_CheckedSave")]
    public class CheckedSave : ICheckedSave
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; set; } = true;
        public Guid EntityGuid { get; set; }
        public Guid DetailGuid { get; set; }
        public bool IsDebit { get; set; }
        public checkedTablReportType ReportType { get; set; }
        public DateTime DateM { get; set; }
    }
}
