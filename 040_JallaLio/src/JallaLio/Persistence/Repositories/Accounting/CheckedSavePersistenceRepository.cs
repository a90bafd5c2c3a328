/*
 * Writes and removes checked-save accounting rows by calling stored procedures inside a named
 * transaction. Each method gets the context registered under tranName from the holder passed to
 * the base class, binds its arguments as SqlParameters, runs the procedure through
 * ExecuteNoneQueryAsync and adds that call's result to a new ReturnedSaveFuncInfo. Failures are
 * logged with Serilog and rethrown, so callers see the original exception.
 */
using JallaLio.Model;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting;

class CheckedSavePersistenceRepository : CheckedSavePersistenceRepositoryBase
{
    public CheckedSavePersistenceRepository(ContextHolder db) : base(db)
    {
    }
    public override async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName)
    {
        // The using declaration disposes the monitor when the method returns or throws.
        using var monitor = new JaegerMonitor();
        ReturnedSaveFuncInfo ret = default;
        // Rejects both null and empty names before any database work is started.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        ret = new ReturnedSaveFuncInfo();
        try
        {
            // The cast throws InvalidCastException if the context under this name is not a
            // Global_ModelContext; the catch below logs and rethrows it.
            var _db = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName);
            // The report type is sent as its short numeric value, and hesabGuid is bound to
            // @entityGuid, the same parameter SaveAsync fills from EntityGuid.
            var parameters = new List<SqlParameter>
            {
                new("@ReportType",(short)reportType),
                new("@entityGuid",hesabGuid),
                new("@DetailGuid",detailGuid),
            };
            ret.AddReturnedValue(await _db.ExecuteNoneQueryAsync("sp_Acc_CheckedSave_Delete",
                parameters, tranName, token));

        }
        catch (Exception ex)
        {
            // The message template is empty, and throw; keeps the original stack trace.
            Serilog.Log.Error(ex, "");
            throw;
        }
        return ret;
    }
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(CheckedSaveBusiness item, short tryCount, CancellationToken token,
        string tranName)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            var _db = (Global_ModelContext)await this.dbContext.GetContextAsync(tranName);
            // Sends the same three identifying values DeleteAsync binds, plus the item's own Guid,
            // debit flag and date.
            var parameters = new List<SqlParameter>
            {
                new("@ReportType",(short)item.ReportType),
                new("@entityGuid",item.EntityGuid),
                new("@DetailGuid",item.DetailGuid),
                new("@ISDebit",item.IsDebit),
                new("@Guid",item.Guid),
                new("@dateM",item.DateM),
            };
            res.AddReturnedValue(await _db.ExecuteNoneQueryAsync("sp_Acc_CheckedSave_Save",
                parameters, tranName, token));

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        // Reached only when the procedure call completed without throwing.
        return res;
    }
}
