/*
 * Reads report layouts from the ReportGenerator table of the SQLite connection and turns each row
 * into a ReportGeneratorBusiness. GetAllAsync does the copying itself, field by field, instead of
 * going through MapFromDatabase. It reads the table whole, and neither the filter nor the token
 * reaches the query.
 */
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
    public class ReportGeneratorPersistanceRepository : PersistenceRepository<ReportGeneratorBusiness, ReportGenerator>, IReportGeneratorRepository
    {
        public ReportGeneratorPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public override bool HasStatus { get => throw new NotImplementedException(); }
        public override bool HasModified { get => throw new NotImplementedException(); }

        public override IItemAsyncMapper<ReportGenerator, ReportGeneratorBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<ReportGeneratorBusiness, ReportGenerator> MapToDatabase => throw new NotImplementedException();


        /// <summary>
        /// Every stored report layout, copied by hand since this repository has no mapper. The
        /// table keeps neither type nor status, so the filter does not narrow the rows. Failures
        /// are logged and give null.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<ReportGeneratorBusiness>> GetAllAsync(PacketParser.Filters.ReportGeneratorFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            try
            {
                // One query loads every row of the table, in the order SQLite returns them.
                var rows = await AsyncConnection.Table<ReportGenerator>().ToListAsync();
                var ret = new System.Collections.Generic.List<ReportGeneratorBusiness>();
                foreach (var q in rows)
                {
                    // Each business object is built with the repository's context Guid, then seven
                    // fields are copied from the row.
                    ret.Add(new ReportGeneratorBusiness(Context.Guid)
                    {
                        Guid = q.Guid, Title = q.Title, Description = q.Description, Rpt = q.Rpt,
                        Version = q.Version, Modified = q.Modified, LastUpdate = q.LastUpdate
                    });
                }
                // An empty table gives an empty list, so null from this method means only that a
                // failure was logged.
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }
}
