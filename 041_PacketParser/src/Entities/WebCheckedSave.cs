/*
 * Plain data holder for ICheckedSave. Every property is a settable auto-property with no
 * validation.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebCheckedSave : ICheckedSave
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Set to local time when the object is constructed, unless it is overwritten afterwards.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;

        public Guid EntityGuid { get; set; }

        public Guid DetailGuid { get; set; }

        public bool IsDebit { get; set; }

        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public checkedTablReportType ReportType { get; set; }
    }
}
