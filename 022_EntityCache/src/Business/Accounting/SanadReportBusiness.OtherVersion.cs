/*
 * Holds one row of a document-header report: number, date, type, status, mode, user and sum, all
 * set from outside. SanadStName and SanadTypeName are computed on every read from the current enum
 * values, so they follow any change to SanadSt or SanadType.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Accounting
{
    public class SanadReportBusiness : IHasContext
    {
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public int SanadNo { get; set; }
        public int SanadId { get; set; }
        public SanadSt SanadSt { get; set; }
        public string SanadStName { get => PacketParser.Utilities.GetDisplay(SanadSt); }
        public SanadType SanadType { get; set; }
        public string SanadTypeName { get => PacketParser.Utilities.GetDisplay(SanadType); }
        public SanadMode Mode { get; set; }
        public Guid UserGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string UserName { get; set; }
        public decimal Sum { get; set; }
        public bool IsChecked { get; set; }
        public string ContextGuid { get; set; }
        public short StatusId { get; set; }

        public SanadReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
