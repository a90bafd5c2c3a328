/*
 * Holds one row of a document summary report: date, number, id, state, type, mode, total, user and
 * server status, bound to a cache context given to the constructor. The display names of state and
 * type are worked out again through GetDisplay on each read, so they follow any later change to
 * SanadSt or SanadType.
 */
using System;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    public class SanadReportBusiness :IHasContext
    {
        public DateTime DateM { get; set; }

        public string DateSh { get; set; }

        public string Description { get; set; }

        public int SanadNo { get; set; }

        public int SanadId { get; set; }

        public SanadSt SanadSt { get; set; }

        public SanadType SanadType { get; set; }

        public SanadMode Mode { get; set; }

        public Guid UserGuid { get; set; }

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public decimal Sum { get; set; }

        public bool IsChecked { get; set; }

            

        /// <summary>
        /// Unlike DateSh, which is stored, these names are computed from the enum values every time
        /// they are read.
        /// </summary>
        public string SanadStName { get {return PacketParser.Utilities.GetDisplay<SanadSt>(SanadSt) ; } }

        public string SanadTypeName { get { return PacketParser.Utilities.GetDisplay<SanadType>(SanadType); } }

        public string UserName { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public string DeliveryShortMessage { get; set; }

        public string ContextGuid { get; set; }
        public short StatusId { get; set; }

        public SanadReportBusiness(string contextGuid)
        {
          
            ContextGuid=contextGuid;
        }
    }

}
