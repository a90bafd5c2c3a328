/*
 * Ticket row shaped for reporting. Stored fields such as source, target, status, priority and
 * dates are serialized with Newtonsoft.Json. The display strings derived from them, and the
 * grid-only selection flag and colors, are marked JsonIgnore so they are never written to the
 * JSON.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;
using System.Drawing;

namespace PacketParser.Entities.CRM.Ticket
{
    internal class WebTicketReport: ITicket, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Computed on each read from SourceType: the enum is first turned into its display text,
        /// and that text is then passed through GetTranslate.
        /// </summary>
        [JsonIgnore]
        public string SourceTypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(SourceType));

        public Guid SourceGuid { get; set; }
        public Guid? MasterGuid { get; set; }
        public EnTargetType SourceType { get; set; }
        public string SourceName { get; set; }
        public string Title { get; set; }
        public DateTime DateM { get; set; }
        [JsonIgnore]
        public string DateSh => Calendar.CallCenterDate(DateM);
        [JsonIgnore]
        public string Time => DateM.ToShortTimeString();
        public string Description { get; set; }
        public EnTargetType TargetType { get; set; }
        public Guid TargetGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        public string PartName { get; set; }
        public short StatusId { get; set; }
        public string StatusColor { get; set; }
        public string StatusName { get; set; }
        public Guid? ReferenceGuid { get; set; }
        public Priority Priority { get; set; }
        [JsonIgnore]
        public string PriorityForDisplay => Utilities.GetDisplay(Priority);

        public DateTime Modified { get; set; }
        [JsonIgnore]
        public string ModifiedSh => Calendar.CallCenterDate(Modified);
        [JsonIgnore]
        public string ModifiedTime => Modified.ToShortTimeString();

        public bool Status { get; set; }
        /// <summary>
        /// IsChecked and the two colors only hold grid state on the client and are never
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        [JsonIgnore]
        public Color BackColor { get; set; }
        [JsonIgnore]
        public Color ForeColor { get; set; }
    }
}
