using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Crm.Calling
{
    /// <summary>
    /// One event of a call-centre queue: a caller joined, left or was answered, with the position and
    /// the count of the queue at that moment.
    /// </summary>
    public class CallCenterQueueLogBusiness : Serializable<CallCenterQueueLogBusiness>, ICallCenterQueueLog, IHasGuid, IHasContext
    {
        public CallCenterQueueLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid QueueGuid { get; set; }
        public short? Position { get; set; }
        public short? Count { get; set; }
        public DateTime DateM { get; set; }
        public EnCallCenterQueueActions Action { get; set; }
        public short? StatusId { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// The document the queue event led to; kept on the cache record only, the web form does
        /// not carry it.
        /// </summary>
        public Document? Document { get; set; }
        #endregion
    }
}
