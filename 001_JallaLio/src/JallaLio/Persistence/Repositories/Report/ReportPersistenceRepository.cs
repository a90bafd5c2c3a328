/*
 * Runs accounting report queries and maps each result row to a report model. Every public method
 * follows the same steps: it gets a context for the transaction name, executes a stored procedure
 * (or one text query) with parameters built from its arguments, reads the rows while honouring the
 * token, and maps each row through a private Load method. Exceptions are handled in one shared
 * way. Cancellations are rethrown. Failures whose message matches the cancel or closed-connection
 * text become OperationCanceledException, and everything else is logged through WebErrorLog and
 * rethrown. The context is disposed on exit only when no transaction name is given.
 * GetServerStatusAsync must first save the status list and use the reference returned from that
 * save before it can run its procedure.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Business.Report;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.Entities.DepartmentEntitySummery.Entities;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Kardex;
using PacketParser.Records.OccasionCalendar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report;

/// <summary>
/// A null or empty tranName means each method owns its context and disposes it in finally. A
/// non-empty tranName leaves the context undisposed, so whoever holds that transaction keeps using
/// it after the report returns.
/// </summary>
internal class ReportPersistenceRepository : ReportPersistenceRepositoryBase
{
    /// <summary>
    /// Hands both context holders to the base class and keeps no state of its own.
    /// AccountingContext and ContextGuid used below come from that base.
    /// </summary>
    public ReportPersistenceRepository(ContextHolder accContext, ContextHolder globalContext) : base(accContext, globalContext)
    {
    }

    public override async Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName)
    {
        // The context is obtained before the try block so that finally can see it. If
        // GetContextAsync itself throws, neither the catch blocks nor the dispose in finally run.
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);

        try
        {
            var items = new List<AccountTreeModel>();
            // This procedure takes no parameters, so null is passed as the parameter list.
            const string storedProcedureName = "sp_AccountTree";

            using var dr = await context.ExecuteReaderAsync(storedProcedureName, null, token: token, tranName: tranName).ConfigureAwait(false);
            // Rows are mapped in the order the procedure returns them. Passing the token to
            // ReadAsync lets a cancellation stop the loop between rows.
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                items.Add(LoadDataAccountTree(dr));
            }
            // Closes the reader before returning; the using declaration would also dispose it when
            // the scope ends.
            dr.Close();
            return items;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // A case-sensitive substring match on these two messages turns them into a plain
            // OperationCanceledException, so callers see them as cancellation and they are not
            // logged. The new exception carries neither the original exception nor the token.
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            // Any other failure is logged and then rethrown with throw; so the original stack
            // trace is kept.
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // Disposes only a context this method created for itself; a context bound to a named
            // transaction stays open.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Builds the balance report. Every filter field becomes a procedure parameter, and filter.Type
    /// is also handed to each mapped row. A null filter fails on the first member access inside the
    /// try, so it is logged and rethrown like any other error.
    /// </summary>
    public override async Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token,
        TarazHesabFilter filter, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var items = new List<TarazHesabBusiness>();
            const string storedProcedureName = "SP_RPT_Hesab_Taraz";
            // Each range comes as a pair of bounds. Kol, Moein and Tafsil codes each get a 1 and a
            // 2 parameter, alongside the date pair Date1/Date2.
            var prm = new List<SqlParameter>
            {
                new("@TarazType", filter.Type),
                new("@Date1", filter.Date1),
                new("@Date2", filter.Date2),
                new("@CodeKol1", filter.KolCode1),
                new("@CodeKol2", filter.KolCode2),
                new("@CodeMoein1", filter.MoeinCode1),
                new("@CodeMoein2", filter.MoeinCode2),
                new("@CodeTafsil1", filter.TafsilCode1),
                new("@CodeTafsil2", filter.TafsilCode2),
                new("@SanadNumberRefrencedId", filter.SanadNumberRefrencedId),
                new("@SanadTypesRefrencedId", filter.SanadTypesRefrencedId),
            };
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, prm, token: token, tranName: tranName).ConfigureAwait(false);
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                // Checks cancellation once more before mapping each row, in addition to the token
                // already given to ReadAsync.
                token.ThrowIfCancellationRequested();
                // The balance type is passed to every row so that each TarazHesabBusiness is built
                // for the level the report was requested at.
                items.Add(LoadData(dr, filter.Type));
            }
            dr.Close();
            return items;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Unlike the other reports, the filter here is optional. With a null filter, prm stays null
    /// and the procedure is called with no parameters at all.
    /// </summary>
    public override async Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter,
        CancellationToken token, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var items = new List<SumKolBusiness>();
            const string storedProcedureName = "sp_SumDaftarKol";

            List<SqlParameter>? prm = null;
            if (filter != null)
            {
                // The code range is always sent once a filter exists. CodeFrom and CodeTo may
                // themselves be null values.
                prm = new List<SqlParameter>
                {
                    new("@CodeKol1", filter.CodeFrom),
                    new("@CodeKol2", filter.CodeTo),
                };
                // A date bound is added only when it has a value, so a missing DateFrom or DateTo
                // leaves @dateM1 or @dateM2 out of the call entirely rather than sending it empty.
                if (filter.DateFrom.HasValue)
                {
                    prm.Add(new SqlParameter("@dateM1", filter.DateFrom));
                }
                if (filter.DateTo.HasValue)
                {
                    prm.Add(new SqlParameter("@dateM2", filter.DateTo));
                }
            }
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, prm, token: token, tranName: tranName).ConfigureAwait(false);
            // Checks cancellation after the procedure has run but before the first row is read, so
            // a cancel during execution stops the method before any mapping.
            token.ThrowIfCancellationRequested();
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                token.ThrowIfCancellationRequested();
                items.Add(LoadDataSumKol(dr));
            }
            // The reader is not closed explicitly here; the using declaration disposes it as the
            // method leaves this scope.
            return items;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Returns one summary object built only from the first row. Any further rows are ignored.
    /// </summary>
    public override async Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(CancellationToken token, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            // A fresh default instance is returned as is when the procedure yields no row, so
            // callers get default counts rather than null.
            var item = new WebDepartmentEntitySummery();
            const string storedProcedureName = "sp_DepartmentEntitySummery";
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, null, token: token, tranName: tranName).ConfigureAwait(false);
            if (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                item = LoadDataDepartmentEntitySummery(dr);
            }
            dr.Close();
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Collects calendar occasions stored as JSON in metadata rows. One row can expand to many
    /// records, each tagged with the row's EntityGuid.
    /// </summary>
    public override async Task<List<OccasionCalendarRecord>> GetOccasionCalendarListAsync(CancellationToken token,
        string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var items = new List<OccasionCalendarRecord>();
            // Plain SQL rather than a procedure. It only selects rows whose Value is neither NULL
            // nor an empty string.
            const string commandText = @"select Value,EntityGuid from Global_MetaData where EntityType=4 and [Key]=18 and ISNULL(Value,'')<>''";
            // CommandType.Text makes the string run as SQL instead of as a procedure name. Here
            // tranName and token are passed by position, in that order.
            using var dr = await context.ExecuteReaderAsync(commandText, null, tranName, token, CommandType.Text).ConfigureAwait(false);
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                // A null or empty list from the mapper is skipped, so rows that decode to nothing
                // add no entries.
                var lst = LoadOccasionCalendar(dr);
                if (lst != null && lst.Any())
                {
                    items.AddRange(lst);
                }
            }
            return items;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// The order of calls matters. The requested statuses are first saved through
    /// StimulQueryBusiness under ContextGuid, then pending context changes are saved, and only then
    /// is the procedure run with the reference returned by the first save.
    /// </summary>
    public override async Task<List<ServerStatusReportModel>> GetServerStatusAsync(ENSource source, List<ServerStatusForClient> serverStatuses,
        CancellationToken token, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var itemlst = new List<ServerStatusReportModel>();
            const string storedProcedureName = "sp_GetAllEntityNotSendToServer";
            // Despite its name, guids holds each status cast to int. The Select is deferred, so it
            // is enumerated inside SaveAsync.
            var guids = serverStatuses.Select(q => (int)q);
            var res = await StimulQueryBusiness.SaveAsync(ContextGuid, guids, token, tranName).ConfigureAwait(false);
            if (res.HasError)
            {
                // Returns null rather than an empty list when the save reports an error, so
                // callers must test for null. The finally block still disposes an owned context.
                return null;
            }
            // Writes this context's pending changes before the procedure runs, so anything tracked
            // on it is stored by the time @RefrenceId is used.
            await context.SaveChangesAsync(token).ConfigureAwait(false);
            // res.value is the reference produced by the save. The source enum is narrowed to
            // short for @Source.
            var prm = new List<SqlParameter>
            {
                new("@RefrenceId",res.value),
                new("@Source",(short)source),
            };
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, prm, token: token, tranName: tranName).ConfigureAwait(false);
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                token.ThrowIfCancellationRequested();
                itemlst.Add(LoadServerStatus(dr));
            }
            return itemlst;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Lists the differences between stock card (kardex) totals and account balances for one Moein
    /// account, identified by moeinGuid.
    /// </summary>
    public override async Task<IEnumerable<KardexAndAccountConflictRecord>> GetAllKardexAndAccountConflictAsync(Guid moeinGuid,
        CancellationToken token, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var itemlst = new List<KardexAndAccountConflictRecord>();
            const string storedProcedureName = "sp_Moghayerat_Kardex_and_Account";
            var prm = new List<SqlParameter>
            {
                new("@MoeinGuid",moeinGuid),
            };
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, prm, token: token, tranName: tranName).ConfigureAwait(false);
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                token.ThrowIfCancellationRequested();
                itemlst.Add(LoadKardexAndAccountConflictRecord(dr));
            }
            return itemlst;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
    
    /// <summary>
    /// Reports documents whose amounts disagree once rounded. The number of decimal places is taken
    /// from the cached language configuration for this ContextGuid.
    /// </summary>
    public override async Task<IEnumerable<DocumentRoundMismatchRecord>> GetAllDocumentRoundMismatchAsync(CancellationToken token, string tranName)
    {
        var context = await AccountingContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var itemlst = new List<DocumentRoundMismatchRecord>();
            const string storedProcedureName = "sp_DocumentRoundMismatch";
            // If the cache, its MultiLanguageConfig or the setting is missing, the precision falls
            // back to 0, so the procedure is asked to compare at whole units.
            var digitAfterPoint=EntityCache.ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitAfterPoint ?? 0;
            var prm = new List<SqlParameter>
            {
                new("@DigitAfterPoint", digitAfterPoint),
            };
            using var dr = await context.ExecuteReaderAsync(storedProcedureName, prm, token: token, tranName: tranName).ConfigureAwait(false);
            while (await dr.ReadAsync(token).ConfigureAwait(false))
            {
                token.ThrowIfCancellationRequested();
                itemlst.Add(LoadDocumentRoundMismatchRecord(dr));
            }

            // Sorts by DateM after all rows are read. OrderBy is deferred and stable, so the sort
            // runs when the caller enumerates the result, and rows with equal dates keep the
            // procedure's order.
            return itemlst?.OrderBy(q => q.DateM);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Maps one balance row. Each column is read by name, so a column missing from the result set
    /// throws. Every cast is an exact unbox: KolCode must arrive as int, MoeinCode and TafsilCode
    /// as long, and amounts as decimal. Any other SQL type raises InvalidCastException.
    /// </summary>
    private TarazHesabBusiness LoadData(DbDataReader dr, TarazType type)
    {
        try
        {
            // The object is built with the context guid and the requested balance type before its
            // fields are filled.
            var item = new TarazHesabBusiness(ContextGuid, type);
            // Null Guid and code columns are skipped, leaving the object's own defaults in place.
            if (dr["KolGuid"] != DBNull.Value)
            {
                item.KolGuid = (Guid)dr["KolGuid"];
            }
            if (dr["MoeinGuid"] != DBNull.Value)
            {
                item.MoeinGuid = (Guid)dr["MoeinGuid"];
            }
            if (dr["TafsilGuid"] != DBNull.Value)
            {
                item.TafsilGuid = (Guid)dr["TafsilGuid"];
            }
            if (dr["KolCode"] != DBNull.Value)
            {
                item.KolCode = (int)dr["KolCode"];
            }
            if (dr["MoeinCode"] != DBNull.Value)
            {
                item.MoeinCode = (long)dr["MoeinCode"];
            }
            if (dr["TafsilCode"] != DBNull.Value)
            {
                item.TafsilCode = (long)dr["TafsilCode"];
            }

            // Names are never left unset by this mapper: a NULL name becomes an empty string,
            // unlike the codes and amounts above and below, which keep their defaults.
            if (dr["KolName"] != DBNull.Value)
            {
                item.KolName = dr["KolName"].ToString();
            }
            else
            {
                item.KolName = "";
            }
            if (dr["MoeinName"] != DBNull.Value)
            {
                item.MoeinName = dr["MoeinName"].ToString();
            }
            else
            {
                item.MoeinName = "";
            }
            if (dr["TafsilName"] != DBNull.Value)
            {
                item.TafsilName = dr["TafsilName"].ToString();
            }
            else
            {
                item.TafsilName = "";
            }
            // The six amount columns come in pairs: SD, DD and ED, each with a Debit and a Credit.
            // A NULL in any of them leaves that property untouched.
            if (dr["SD_Debit"] != DBNull.Value)
            {
                item.SD_Debit = (decimal)dr["SD_Debit"];
            }
            if (dr["SD_Credit"] != DBNull.Value)
            {
                item.SD_Credit = (decimal)dr["SD_Credit"];
            }
            if (dr["DD_Debit"] != DBNull.Value)
            {
                item.DD_Debit = (decimal)dr["DD_Debit"];
            }
            // The DD_Credit column is stored in the property DD_Credtit, spelled as the model
            // defines it.
            if (dr["DD_Credit"] != DBNull.Value)
            {
                item.DD_Credtit = (decimal)dr["DD_Credit"];
            }
            if (dr["ED_Debit"] != DBNull.Value)
            {
                item.ED_Debit = (decimal)dr["ED_Debit"];
            }
            if (dr["ED_Credit"] != DBNull.Value)
            {
                item.ED_Credit = (decimal)dr["ED_Credit"];
            }
            if (dr["IsHead"] != DBNull.Value)
            {
                item.IsHead = (bool)dr["IsHead"];
            } return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Maps one account tree row. Guid and MasterGuid carry the parent link, and Code is read as
    /// long here.
    /// </summary>
    private AccountTreeModel LoadDataAccountTree(DbDataReader dr)
    {
        try
        {
            var item = new AccountTreeModel();
            if (dr["Guid"] != DBNull.Value)
            {
                item.Guid = (Guid)dr["Guid"];
            }
            if (dr["MasterGuid"] != DBNull.Value)
            {
                item.MasterGuid = (Guid)dr["MasterGuid"];
            }
            if (dr["Name"] != DBNull.Value)
            {
                item.Name = dr["Name"].ToString();
            }
            if (dr["Code"] != DBNull.Value)
            {
                item.Code = (long)dr["Code"];
            }
            if (dr["Level"] != DBNull.Value)
            {
                // Level must arrive as int. It is unboxed, narrowed to short, then cast to the
                // enum, so a stored 2 becomes the ENHesabLevel with value 2.
                item.Level = (ENHesabLevel)(short)(int)dr["Level"];
            }
            if (dr["Account"] != DBNull.Value)
            {
                // Account must be a decimal column; a NULL leaves the model's default balance.
                item.Account = (decimal)dr["Account"];
            }
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Maps one row of the per-Kol sums. Here the Kol code arrives in the Code column as int, not
    /// as long as in the account tree.
    /// </summary>
    private SumKolBusiness LoadDataSumKol(DbDataReader dr)
    {
        try
        {
            // Built with the context guid, as the balance rows are.
            var item = new SumKolBusiness(ContextGuid);
            if (dr["KolGuid"] != DBNull.Value)
            {
                item.KolGuid = (Guid)dr["KolGuid"];
            }
            if (dr["Debit"] != DBNull.Value)
            {
                item.Debit = (decimal)dr["Debit"];
            }
            if (dr["Credit"] != DBNull.Value)
            {
                item.Credit = (decimal)dr["Credit"];
            }
            if (dr["DateM"] != DBNull.Value)
            {
                item.DateM = (DateTime)dr["DateM"];
            }
            if (dr["Name"] != DBNull.Value)
            {
                // The Name column fills KolName; a NULL leaves it unset rather than empty.
                item.KolName = dr["Name"].ToString();
            }
            if (dr["Code"] != DBNull.Value)
            {
                item.KolCode = (int)dr["Code"];
            }
            if (dr["SanadType"] != DBNull.Value)
            {
                // SanadType follows the same int-to-short-to-enum chain as Level in the account
                // tree.
                item.SanadType = (SanadType)(short)(int)dr["SanadType"];
            }
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Builds one summary from paired columns: a Count and a MinModified for each entity kind. A
    /// NULL column leaves that member's default.
    /// </summary>
    private WebDepartmentEntitySummery LoadDataDepartmentEntitySummery(DbDataReader dr)
    {
        try
        {
            // Only IntroductionMethod is created here. The code writes to AghsatM, ChequeM and the
            // rest without creating them, so it relies on those being non-null after construction.
            var item = new WebDepartmentEntitySummery
            {
                IntroductionMethod = new WebIntroductionMethodSummery()
            };
            // All count columns must arrive as int; a bigint column would fail the unbox.
            if (dr["AghsatMCount"] != DBNull.Value)
            {
                item.AghsatM.Count = (int)dr["AghsatMCount"];
            }
            if (dr["AghsatShCount"] != DBNull.Value)
            {
                item.AghsatSh.Count = (int)dr["AghsatShCount"];
            }
            if (dr["ChequeMCount"] != DBNull.Value)
            {
                item.ChequeM.Count = (int)dr["ChequeMCount"];
            }
            if (dr["ChequeShCount"] != DBNull.Value)
            {
                item.ChequeSh.Count = (int)dr["ChequeShCount"];
            }
            if (dr["CustomerCount"] != DBNull.Value)
            {
                item.Customer.Count = (int)dr["CustomerCount"];
            }
            if (dr["CustomerGroupCount"] != DBNull.Value)
            {
                item.CustomerGroup.Count = (int)dr["CustomerGroupCount"];
            }
            if (dr["CustomerTitleCount"] != DBNull.Value)
            {
                item.CustomerTitle.Count = (int)dr["CustomerTitleCount"];
            }
            if (dr["KolCount"] != DBNull.Value)
            {
                item.Kol.Count = (int)dr["KolCount"];
            }
            if (dr["MoeinCount"] != DBNull.Value)
            {
                item.Moein.Count = (int)dr["MoeinCount"];
            }
            if (dr["TafsilCount"] != DBNull.Value)
            {
                item.Tafsil.Count = (int)dr["TafsilCount"];
            }
            if (dr["TafsilGroupCount"] != DBNull.Value)
            {
                item.TafsilGroup.Count = (int)dr["TafsilGroupCount"];
            }
            if (dr["LastPriceCount"] != DBNull.Value)
            {
                item.LastPrice.Count = (int)dr["LastPriceCount"];
            }
            if (dr["UserCount"] != DBNull.Value)
            {
                item.User.Count = (int)dr["UserCount"];
            }
            if (dr["ProductCount"] != DBNull.Value)
            {
                item.Product.Count = (int)dr["ProductCount"];
            }
            if (dr["ProductGroupCount"] != DBNull.Value)
            {
                item.ProductGroup.Count = (int)dr["ProductGroupCount"];
            }
            if (dr["ProductVahedCount"] != DBNull.Value)
            {
                item.ProductVahed.Count = (int)dr["ProductVahedCount"];
            }
            if (dr["FileInfoCount"] != DBNull.Value)
            {
                item.FileInfo.Count = (int)dr["FileInfoCount"];
            }
            if (dr["IntroductionMethodCount"] != DBNull.Value)
            {
                item.IntroductionMethod.Count = (int)dr["IntroductionMethodCount"];
            }

            // The MinModified columns must arrive as DateTime and follow the same entity order as
            // the counts.
            if (dr["AghsatMMinModified"] != DBNull.Value)
            {
                item.AghsatM.MinModified = (DateTime)dr["AghsatMMinModified"];
            }
            if (dr["AghsatShMinModified"] != DBNull.Value)
            {
                item.AghsatSh.MinModified = (DateTime)dr["AghsatShMinModified"];
            }
            if (dr["ChequeMMinModified"] != DBNull.Value)
            {
                item.ChequeM.MinModified = (DateTime)dr["ChequeMMinModified"];
            }
            if (dr["ChequeShMinModified"] != DBNull.Value)
            {
                item.ChequeSh.MinModified = (DateTime)dr["ChequeShMinModified"];
            }
            if (dr["CustomerMinModified"] != DBNull.Value)
            {
                item.Customer.MinModified = (DateTime)dr["CustomerMinModified"];
            }
            if (dr["CustomerGroupMinModified"] != DBNull.Value)
            {
                item.CustomerGroup.MinModified = (DateTime)dr["CustomerGroupMinModified"];
            }
            if (dr["CustomerTitleMinModified"] != DBNull.Value)
            {
                item.CustomerTitle.MinModified = (DateTime)dr["CustomerTitleMinModified"];
            }
            if (dr["KolMinModified"] != DBNull.Value)
            {
                item.Kol.MinModified = (DateTime)dr["KolMinModified"];
            }
            if (dr["MoeinMinModified"] != DBNull.Value)
            {
                item.Moein.MinModified = (DateTime)dr["MoeinMinModified"];
            }
            if (dr["TafsilMinModified"] != DBNull.Value)
            {
                item.Tafsil.MinModified = (DateTime)dr["TafsilMinModified"];
            }
            if (dr["TafsilGroupMinModified"] != DBNull.Value)
            {
                item.TafsilGroup.MinModified = (DateTime)dr["TafsilGroupMinModified"];
            }
            if (dr["LastPriceMinModified"] != DBNull.Value)
            {
                item.LastPrice.MinModified = (DateTime)dr["LastPriceMinModified"];
            }
            if (dr["UserMinModified"] != DBNull.Value)
            {
                item.User.MinModified = (DateTime)dr["UserMinModified"];
            }
            if (dr["ProductMinModified"] != DBNull.Value)
            {
                item.Product.MinModified = (DateTime)dr["ProductMinModified"];
            }
            if (dr["ProductGroupMinModified"] != DBNull.Value)
            {
                item.ProductGroup.MinModified = (DateTime)dr["ProductGroupMinModified"];
            }
            if (dr["ProductVahedMinModified"] != DBNull.Value)
            {
                item.ProductVahed.MinModified = (DateTime)dr["ProductVahedMinModified"];
            }
            if (dr["FileInfoMinModified"] != DBNull.Value)
            {
                item.FileInfo.MinModified = (DateTime)dr["FileInfoMinModified"];
            }
            if (dr["IntroductionMethodMinModified"] != DBNull.Value)
            {
                item.IntroductionMethod.MinModified = (DateTime)dr["IntroductionMethodMinModified"];
            }
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Decodes one metadata row into calendar records. It returns null when either column is NULL
    /// or the text is empty, and an empty list when the JSON yields null or no items. Otherwise it
    /// returns one record per decoded model.
    /// </summary>
    private List<OccasionCalendarRecord> LoadOccasionCalendar(DbDataReader dr)
    {
        try
        {
            if (dr["Value"] == DBNull.Value || dr["EntityGuid"] == DBNull.Value)
            {
                return null;
            }
            // ToString is safe here because DBNull was ruled out just above.
            var jstr = dr["Value"].ToString();
            if (string.IsNullOrEmpty(jstr))
            {
                return null;
            }
            var itemlst = new List<OccasionCalendarRecord>();
            // The text is read as a JSON array of OccasionCalendarModel. For example, a three-item
            // array with EntityGuid G gives three records whose ParentGuid is G.
            var fromJsonItemlst = jstr.FromJson<List<OccasionCalendarModel>>();
            if (fromJsonItemlst != null && fromJsonItemlst.Any())
            {
                // The lambda reads dr["EntityGuid"], and ToList runs it at once while the reader
                // is still on this row, so every record gets this row's guid.
                itemlst = fromJsonItemlst?.Select(q => new OccasionCalendarRecord
                {
                    Model = q,
                    ParentGuid = (Guid)dr["EntityGuid"],
                })?.ToList();
            }
            return itemlst;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Maps one row of entities reported by sp_GetAllEntityNotSendToServer. Strings are taken with
    /// a direct (string) cast, and Id2 must arrive as long.
    /// </summary>
    private ServerStatusReportModel LoadServerStatus(DbDataReader dr)
    {
        try
        {
            var item = new ServerStatusReportModel();
            if (dr["AsGuid"] != DBNull.Value)
            {
                item.Guid = (Guid)dr["AsGuid"];
            }
            if (dr["Date"] != DBNull.Value)
            {
                item.Date = (DateTime)dr["Date"];
            }
            if (dr["AsType"] != DBNull.Value)
            {
                // AsType goes through int and short before becoming an EntityPart.
                item.Type = (EntityPart)(short)(int)dr["AsType"];
            }
            if (dr["Id2"] != DBNull.Value)
            {
                item.Id2 = (long)dr["Id2"];
            }

            if (dr["TotalSum"] != DBNull.Value)
            {
                item.TotalSum = (decimal)dr["TotalSum"];
            }

            if (dr["ServerStatus"] != DBNull.Value)
            {
                // Unboxed straight to the enum, so the column's type must match the underlying
                // type of ServerStatusForClient or the cast throws.
                item.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];
            }

            if (dr["DeliveryMessage"] != DBNull.Value)
            {
                item.DeliveryMessage = (string)dr["DeliveryMessage"];
            }

            if (dr["DeliveryShortMessage"] != DBNull.Value)
            {
                item.DeliveryShortMessage = (string)dr["DeliveryShortMessage"];
            }

            if (dr["TafsilName"] != DBNull.Value)
            {
                item.TafsilName = (string)dr["TafsilName"];
            }
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Maps one conflict row. The Date column fills DateM, and the Moghayerat column fills
    /// Conflict.
    /// </summary>
    private KardexAndAccountConflictRecord LoadKardexAndAccountConflictRecord(DbDataReader dr)
    {
        try
        {
            var item = new KardexAndAccountConflictRecord();
            if (dr["Date"] != DBNull.Value)
            {
                item.DateM = (DateTime)dr["Date"];
            }
            if (dr["Account"] != DBNull.Value)
            {
                item.Account = (decimal)dr["Account"];
            }
            // Account and KardexAccount are the two compared amounts, both read as decimal.
            if (dr["KardexAccount"] != DBNull.Value)
            {
                item.KardexAccount = (decimal)dr["KardexAccount"];
            }
            if (dr["Moghayerat"] != DBNull.Value)
            {
                item.Conflict = (decimal)dr["Moghayerat"];
            }
            if (dr["TafsilName"] != DBNull.Value)
            {
                item.TafsilName = (string)dr["TafsilName"];
            }
            
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Maps one rounding mismatch row. The SanadGuid and SanadType columns fill AsGuid and AsType.
    /// </summary>
    private DocumentRoundMismatchRecord LoadDocumentRoundMismatchRecord(DbDataReader dr)
    {
        try
        {
            var item = new DocumentRoundMismatchRecord();
            if (dr["DateM"] != DBNull.Value)
            {
                item.DateM = (DateTime)dr["DateM"];
            }
            if (dr["SanadGuid"] != DBNull.Value)
            {
                item.AsGuid = (Guid)dr["SanadGuid"];
            }
            if (dr["SanadType"] != DBNull.Value)
            {
                // Unboxed directly to the Document enum, so the column type must equal that enum's
                // underlying type.
                item.AsType = (Document)dr["SanadType"];
            }
            if (dr["Id2"] != DBNull.Value)
            {
                // Id2 is read as int here, although the server status mapper reads its Id2 as
                // long.
                item.Id2 = (int)dr["Id2"];
            }
            
            return item;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }
}
