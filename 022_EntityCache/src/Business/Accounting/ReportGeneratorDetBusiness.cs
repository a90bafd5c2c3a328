/*
 * Holds one parameter row of a report definition: its name, filter type, order index and status,
 * bound to a context guid. It only carries data and has no save or load logic.
 */
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting;
using System.Linq.Expressions;

namespace EntityCache.Business.Accounting
{
    public class ReportGeneratorDetBusiness : Serializable<ReportGeneratorDetBusiness>, IReportGeneratorDet, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string ParameterName { get; set; }
        public EnReportGeneratorFilterType ParameterType { get; set; }
        public short OrderIndex { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Set once by the constructor and used to pick the context's cache.
        /// </summary>
        public string ContextGuid { get; set; }

        public ReportGeneratorDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region static SemaphoreSlim
        /// <summary>
        /// database sempahore, so it can be accessed once at a time
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion
    }
}
