using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One parameter of a report generator, identified by name, type and position.
    /// </summary>
    public class ReportGeneratorDetBusiness : Serializable<ReportGeneratorDetBusiness>, IReportGeneratorDet
    {
        #region Semaphore
        private static System.Threading.SemaphoreSlim _databaseSemaphore = new System.Threading.SemaphoreSlim(1, 1);
        #endregion
        public Guid Guid { get; set; }
        /// <summary>
        /// No default: unlike PrdTechnicalBusiness, Modified stays DateTime.MinValue and Status
        /// stays false unless they are set.
        /// </summary>
        public DateTime Modified { get; set; }
        public string ParameterName { get; set; }
        public EnReportGeneratorFilterType ParameterType { get; set; }
        public short OrderIndex { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// </summary>
        /// <param name="contextGuid">It is used as a guid of accounting db. It is used in cache repository service to save cache with contextguid.</param>
        public ReportGeneratorDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
