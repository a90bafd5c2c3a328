/*
 * Describes one sanad: its Guid and Document type, current and target status ids, sanad and
 * activity dates, and InactivityDays as an integer count.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Sanad
{
    public class SanadStatusReportForceUpdateModel
    {
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public int CurrentStatusId { get; set; }
        public int TargetStatusId { get; set; }
        public DateTime SanadDate { get; set; }
        public DateTime ActivityDate { get; set; }
        public int InactivityDays { get; set; }
    }
}
