/*
 * Declares the report-generator detail repository over the master-repository base and the
 * ReportGeneratorDet table; beyond its constructor it only overrides the two mapper properties.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    class ReportGeneratorDetPersistanceRepository : PersistenceMasterRepository<ReportGeneratorDetBusiness, ReportGeneratorDet>, IReportGeneratorDetRepository
    {
        /// <summary>
        /// Passes the SQLite connection and web context straight to the base constructor.
        /// </summary>
        public ReportGeneratorDetPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public override IItemAsyncMapper<ReportGeneratorDet, ReportGeneratorDetBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDet> MapToDatabase => throw new NotImplementedException();
    }
}
