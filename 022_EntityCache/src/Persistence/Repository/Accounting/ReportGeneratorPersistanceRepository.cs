using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Repository for ReportGenerator records; every override throws on access.
    /// </summary>
    public class ReportGeneratorPersistanceRepository : PersistenceRepository<ReportGeneratorBusiness, ReportGenerator>, IReportGeneratorRepository
    {
        public ReportGeneratorPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Both flags throw when read, so base logic that checks them fails before touching the
        /// database.
        /// </summary>
        public override bool HasStatus { get => throw new NotImplementedException(); }
        public override bool HasModified { get => throw new NotImplementedException(); }

        /// <summary>
        /// Both mapping directions throw NotImplementedException.
        /// </summary>
        public override IItemAsyncMapper<ReportGenerator, ReportGeneratorBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<ReportGeneratorBusiness, ReportGenerator> MapToDatabase => throw new NotImplementedException();
    }
}
