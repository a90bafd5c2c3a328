/*
 * Reads and writes detail rows of accounting documents for one database context, turning view rows
 * into GardeshTafsilBusiness objects and turning document lines into stored-procedure inserts.
 * Read methods open their own SqlConnection from GetSqlConnectionString(ContextGuid) and hand each
 * row to LoadDataFromDataReader or LoadDetails. Write and delete methods instead get a context
 * from dbContext.GetContextAsync(tranName). Most of them dispose that context themselves only when
 * tranName is empty, so calls made under one transaction name can share it. GardeshBallanceAsync
 * builds its SQL text from the fragments returned by Where. The nested mapper copies fields
 * between the business type and the entity type in both directions.
 */
namespace JallaLio.Persistence.Repositories.Version5Repositories;

#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Mapping;
using Serilog;
using static PacketParser.Extensions;

#endregion

/// <summary>
/// Repository behind IGardeshTafsilRepository. Apart from the overrides it takes from
/// PersistenceRepository, its members send SQL or stored-procedure calls directly rather than going
/// through the base class.
/// </summary>
internal class GardeshTafsil_ViewPersistenceRepository : PersistenceRepository<GardeshTafsilBusiness, Entities.GardeshTafsil>, IGardeshTafsilRepository
{
    #region Constructor

    public GardeshTafsil_ViewPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    #endregion

    #region Override

    public override bool HasStatus => true;

    public override bool HasModified => true;

    #endregion

    /// <summary>
    /// Mapper instance held by the repository; Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    /// <summary>
    /// Sends only the filter fields that are set to sp_GardeshTafsil_GetAllFromWebVeiw and loads
    /// each row with the Sood column included. Rows are numbered from 1 in read order. If the token
    /// is found cancelled after a row has been read, the method returns null instead of the rows
    /// collected so far.
    /// </summary>
    public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system,
        string tranName, CancellationToken token)
    {
        // Progress marker written into the error log as #Line_N, so a failure shows which stage
        // was reached. For example, 11 means the connection opened but the reader was never
        // obtained, and 13 means a row was being read.
        var line = 0;
        var list = new List<GardeshTafsilBusiness>();
        using var monitor = new JaegerMonitor();
        var sw = Stopwatch.StartNew();
        try
        {
            // Removes Guid.Empty entries in place on the caller's filter. For example, [Empty, g1,
            // g2] becomes [g1, g2], and only g1 is sent below. A list holding nothing but empty
            // GUIDs becomes empty, so @MoeinGuid is not added.
            filter.MoeinGuids = filter.MoeinGuids?.Where(q => q != Guid.Empty).ToList();
            using var cn = new SqlConnection(GetSqlConnectionString(ContextGuid));
            line = 1;
            var cmd = new SqlCommand("sp_GardeshTafsil_GetAllFromWebVeiw", cn)
            {
                CommandType = CommandType.StoredProcedure
            };
            // A null filter value adds no parameter at all, so the procedure gets no argument
            // under that name.
            if (filter.TafsilGuid != null)
                cmd.Parameters.AddWithValue("@TafsilGuid", filter.TafsilGuid);
            if (filter.MoeinGuids != null && filter.MoeinGuids.Any())
                cmd.Parameters.AddWithValue("@MoeinGuid", filter.MoeinGuids.FirstOrDefault());
            if (filter.KolGuid != null)
                cmd.Parameters.AddWithValue("@KolGuid", filter.KolGuid);
            line = 5;

            if (filter.Date1 != null)
                cmd.Parameters.AddWithValue("@Date1", filter.Date1);

            if (filter.Date2 != null)
                cmd.Parameters.AddWithValue("@Date2", filter.Date2);

            // A missing MaxCount is sent as 999999.
            cmd.Parameters.AddWithValue("@MaxCount", filter.MaxCount ?? 999999);
            cmd.Parameters.AddWithValue("@UpdateSood", filter.IsLoadSood);
            line = 10;
            // 3 * 60 * 1000 evaluates to 180000, and SqlCommand.CommandTimeout is counted in
            // seconds.
            cmd.CommandTimeout = 3 * 60 * 1000;
            // Opening uses its own 60-second CancellationTokenSource, separate from the caller's
            // token, so a caller's cancellation does not stop the connection attempt.
            await cn.OpenAsync(new CancellationTokenSource(60000).Token);
            line = 11;
            using var dr = await cmd.ExecuteReaderAsync();
            line = 12;
            var rowIndex = 0;
            // ReadAsync takes the caller's token. The check inside the loop adds a second exit
            // that returns null instead of throwing.
            while (await dr.ReadAsync(token))
            {
                line = 13;
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                var p = LoadDataFromDataReader(dr, true);
                // Pre-increment numbers the rows 1, 2, 3 and so on.
                p.RowIndex = ++rowIndex;

                list.Add(p);
                line = 14;
            }

            line = 15;
            dr.Close();
            line = 16;
            cn.Close();
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The log entry holds the progress marker and the filter serialized as JSON, and then
            // the exception goes on to the caller.
            Log.Error(ex, $"#Line_{line} filter:{filter.ToStringJson()}");
            throw;
        }
        finally
        {
            // Runs on success and on failure alike, recording elapsed milliseconds and the row
            // count collected so far. The ?. means nothing is written when no "UiLogger" is
            // registered.
            LogCache.Instance.Value.Get("UiLogger")
                ?.Debug($"GardeshTafsilViewPersistenceRepository.GetAllAsync finiehsed on {sw.ElapsedMilliseconds}(ms) records({list?.Count()})rows");
        }
        return list;
    }

    /// <summary>
    /// Joins the GUID lists into comma-separated strings for sp_GetGardeshTafsil_FromWebView. The
    /// procedure gets the tafsil list, the moein list, both dates and top. An empty or null tafsil
    /// list returns an empty list without touching the database. Rows are loaded without Sood and
    /// numbered from 1.
    /// </summary>
    public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid,
        EnSystem system, int top, DateTime? date1,
        DateTime? date2, List<Guid> listMoeinGuid, Guid? kolGuid, bool? status, string tranName, CancellationToken token)
    {
        var list = new List<GardeshTafsilBusiness>();
        using var monitor = new JaegerMonitor();
        try
        {
            if (listTafsilGuid == null || listTafsilGuid.Count <= 0)
            {
                return new List<GardeshTafsilBusiness>();
            }

            // A null moein list is replaced by an empty one, so the join below always has a list
            // to work on.
            if (listMoeinGuid == null || listMoeinGuid.Count <= 0)
            {
                listMoeinGuid = new List<Guid>();
            }

            // For example, two GUIDs become "g1,g2", each written in the default hyphenated Guid
            // format.
            var tafsilGuids = string.Join(",", listTafsilGuid);
            // An empty moein list is sent as the empty string.
            var moeinGuids = listMoeinGuid.Count > 0 ? string.Join(",", listMoeinGuid) : "";
            using var cn = new SqlConnection(GetSqlConnectionString(ContextGuid));
            var cmd = new SqlCommand("sp_GetGardeshTafsil_FromWebView", cn)
            {
                CommandType = CommandType.StoredProcedure
            };
            cmd.Parameters.AddWithValue("@ListTafsilGuid", tafsilGuids);
            cmd.Parameters.AddWithValue("@ListMoeinGuid", moeinGuids);
            cmd.Parameters.AddWithValue("@Date1", date1);
            cmd.Parameters.AddWithValue("@Date2", date2);
            cmd.Parameters.AddWithValue("@Top", top);

            await cn.OpenAsync(new CancellationTokenSource(60000).Token);
            var dr = await cmd.ExecuteReaderAsync();
            var rowIndex = 0;
            while (await dr.ReadAsync(token))
            {
                if (token.IsCancellationRequested)
                {
                    // As in GetAllAsync, cancellation found after a row has been read gives null
                    // rather than a partial list.
                    return null;
                }

                var p = LoadDataFromDataReader(dr, false);
                p.RowIndex = ++rowIndex;
                list.Add(p);
            }

            cn.Close();
            // Only for EnSystem.PrdAcc, and only after the connection has been closed, SetPrdAsync
            // runs for every row at once and all of them are awaited together.
            if (system == EnSystem.PrdAcc)
            {
                await Task.WhenAll(list.Select(p => p.SetPrdAsync(system)));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return list;
    }


    /// <summary>
    /// Runs sp_Acc_GardeshTafsil_DeleteByTafsilGuid once for each non-null GUID in tafsilGuid,
    /// using the context of the named transaction. Failures are stored in the returned
    /// ReturnedSaveFuncInfo instead of being thrown, except for the tranName check and the context
    /// cast, which both sit outside the try.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid,
        IEnumerable<Guid?> tafsilGuid, short tryCount,
        string tranName, CancellationToken token)
    {
        // A transaction name is required here, and the check runs before any context is requested.
        // The context obtained below is never disposed in this method.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }

        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        // The cast to Acc_ModelContext is outside the try, so a context of another type throws
        // InvalidCastException straight to the caller.
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            // Null or empty input returns an empty result without running anything.
            if (tafsilGuid == null || !tafsilGuid.Any())
            {
                return ret;
            }

            foreach (var item in tafsilGuid)
            {
                // Checked before each deletion. GUIDs already processed stay deleted, and the
                // result carries the cancellation error.
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled(
                        "");
                }

                if (item != null)
                {
                    // ExecuteSqlRawAsync turns the {0} placeholder into a database parameter
                    // holding the GUID, rather than pasting the value into the SQL text.
                    await dbcontext.Database.ExecuteSqlRawAsync("EXECUTE sp_Acc_GardeshTafsil_DeleteByTafsilGuid {0}",
                        new List<object>() { item });
                }
            }
        }
        catch (OperationCanceledException ex)
        {
            // Cancellation is recorded in the result without being logged.
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Inserts each line of sanadMaster.ListSanad_Det through sp_VSanadDetail_Insert, collecting
    /// each call's outcome into one ReturnedSaveFuncInfo. A null master or an empty line list
    /// returns an empty result. Exceptions are logged through WebErrorLog and recorded rather than
    /// thrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(SanadBusiness sanadMaster,
        short tryCount, string tranName,
        CancellationToken token)
    {
        var res = new ReturnedSaveFuncInfo();
        var context = await dbContext.GetContextAsync(tranName);
        try
        {
            if (sanadMaster == null)
            {
                return res;
            }

            if (sanadMaster.ListSanad_Det == null || !sanadMaster.ListSanad_Det.Any())
            {
                return res;
            }

            foreach (var item in sanadMaster.ListSanad_Det)
            {
                // A Sell line on a master without a positive SanadNo fetches a number. Because the
                // number is written back to the master, later lines reuse it instead of fetching
                // again.
                if (item.AsType == Document.Sell && sanadMaster.SanadNo <= 0)
                {
                    sanadMaster.SanadNo = await sanadMaster.GetSanadNoAsync(token, tranName);
                }

                var parameters = new List<SqlParameter>()
                {
                    new("@date", sanadMaster.DateM),
                    new("@desc", item.RowDesc),
                    new("@asType", (short)item.AsType),
                    new("@debit", item.Debit),
                    new("@credit", item.Credit),
                    new("@sanadNo", sanadMaster.SanadNo),
                    new("@sanadSt", (short)sanadMaster.SanadSt),
                    new("@guid", item.Guid),
                    new("@qt", item.Qt),
                    new("@rowDesc", item.RowDesc),
                    new("@moeinGuid", item.MoeinGuid),
                    new("@cashierGuid", sanadMaster.UserGuid)
                };
                // The decimal and tafsil GUIDs are sent only when they are neither null nor
                // Guid.Empty; otherwise the parameter is left out.
                if (item.DecimalGuid != null && item.DecimalGuid != Guid.Empty)
                    parameters.Add(new("@decimalGuid", item.DecimalGuid));
                if (item.TafsilGuid != null && item.TafsilGuid != Guid.Empty)
                    parameters.Add(new("@tafsilGuid", item.TafsilGuid));
                // An empty AsGuid throws, and the catch below records it. Lines inserted earlier
                // in the loop are not removed.
                if (item.AsGuid == Guid.Empty)
                {
                    throw new ArgumentException($"asGuid is not valid!");
                }

                parameters.Add(new("@asGuid", item.AsGuid));
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_VSanadDetail_Insert", parameters, tranName,
                    token, ""));
                // Checked after each insert, so the current line is written before cancellation
                // stops the loop. The exception is caught below and recorded.
                token.ThrowIfCancellationRequested();
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "sp_VSanadDetail_Insert ");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // Only a context obtained without a transaction name is disposed here; one tied to a
            // named transaction is left open.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Returns the sum of debit minus credit over VSanadDet_Web rows that match the given filters.
    /// For example, rows (debit 100, credit 0) and (debit 0, credit 30) give 70. Missing debit or
    /// credit values count as 0 through ISNULL.
    /// </summary>
    public async Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1,
        DateTime? date2, string tranName,
        CancellationToken token)
    {
        decimal res = 0;
        using var monitor = new JaegerMonitor();
        try
        {
            using var cn = new SqlConnection(GetSqlConnectionString(ContextGuid));
            // Where contributes only fixed text with @ placeholders. The values themselves are
            // bound as parameters below under the same names.
            var cmd = new SqlCommand(
                "SELECT SUM(ISNULL(DEBIT, 0) - ISNULL(CREDIT, 0)) From VSanadDet_Web Where " +
                Where(tafsilGuid, moeinGuid,
                    date1, date2), cn);
            if (tafsilGuid != null)
                cmd.Parameters.AddWithValue("@TafsilGuid", tafsilGuid);
            if (moeinGuid != null)
                cmd.Parameters.AddWithValue("@MoeinGuid", moeinGuid);
            if (date1 != null)
                cmd.Parameters.AddWithValue("@Date1", date1);
            if (date2 != null)
                cmd.Parameters.AddWithValue("@Date2", date2);
            await cn.OpenAsync(token);
            var r = await cmd.ExecuteScalarAsync(token);
            // SUM over no matching rows yields NULL, which comes back as DBNull. Its ToString is
            // the empty string, so res stays 0.
            if (!string.IsNullOrEmpty(r.ToString()))
            {
                res = r.ToString().ParseToDecimal();
            }

            cn.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return res;
    }

    /// <summary>
    /// Calls sp_VSanadDetail_RemoveRange for one document, identified by asGuid and asType sent as
    /// a short. Errors, including a cancellation found after the call has finished, are logged and
    /// recorded in the result rather than thrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAutoArticlesAsync(Document asType, Guid asGuid, string tranName,
        CancellationToken token)
    {
        var ret = new ReturnedSaveFuncInfo();
        var context = await dbContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>()
            {
                new("@AsGuid", asGuid),
                new("@AsType", (short)asType)
            };
            ret.AddReturnedValue(
                await context.ExecuteNoneQueryAsync("sp_VSanadDetail_RemoveRange", parameters,
                    tranName, token, ""));
            token.ThrowIfCancellationRequested();
        }
        catch (Exception ex)
        {
            ret.AddReturnedValue(ex);
            Log.Error(ex, "");
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return ret;
    }

    /// <summary>
    /// Reads at most the first row of sp_GardeshTafsil_GetLastTransactionFromWebVeiw for one
    /// tafsil, without Sood. When the procedure returns no row, the result is the empty
    /// GardeshTafsilBusiness created first, carrying only ContextGuid.
    /// </summary>
    public async Task<GardeshTafsilBusiness> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName,
        CancellationToken token)
    {
        var data = new GardeshTafsilBusiness(ContextGuid);

        using var monitor = new JaegerMonitor();
        try
        {
            using var cn = new SqlConnection(GetSqlConnectionString(ContextGuid));
            var cmd = new SqlCommand("sp_GardeshTafsil_GetLastTransactionFromWebVeiw", cn)
            {
                CommandType = CommandType.StoredProcedure
            };
            cmd.Parameters.AddWithValue("@TafsilGuid", tafsilGuid);

            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            if (await dr.ReadAsync(token))
            {
                // Cancellation is checked only once a row has been read, and it throws rather than
                // returning the empty object.
                token.ThrowIfCancellationRequested();

                data = LoadDataFromDataReader(dr, false);
            }

            dr.Close();
            cn.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return data;
    }

    #region PrivateMethod

    private string Where(Guid? tafsilGuid, Guid? moeinGuid, DateTime? d1, DateTime? d2)
    {
        var where = "";
        using var monitor = new JaegerMonitor();
        try
        {
            // A row matches on its debit-side tafsil when DEBIT > 0 and on its credit-side tafsil
            // when CREDIT > 0. This is the same side rule LoadDataFromDataReader uses.
            if (tafsilGuid != null)
            {
                where += "((DEBIT>0 and DebitTafsilGuid=@TafsilGuid) or (CREDIT > 0 and CreditTafsilGuid = @TafsilGuid))";
            }

            if (moeinGuid != null)
            {
                if (where != "")
                {
                    where += " And ";
                }

                where += "((DEBIT>0 and DebitMoeinGuid=@MoeinGuid) or (CREDIT > 0 and CreditMoeinGuid = @MoeinGuid))";
            }

            if (d1 != null)
            {
                if (where != "")
                {
                    where += " And ";
                }

                where += "DATE>=@Date1";
            }

            if (d2 != null)
            {
                if (where != "")
                {
                    where += " And ";
                }

                where += "DATE<=@Date2";
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return where;
    }

    /// <summary>
    /// Creates a GardeshTafsilBusiness for ContextGuid and copies each column only when it is not
    /// DBNull, so null columns leave the property at its default. Every named column must exist in
    /// the reader, because the indexer throws IndexOutOfRangeException for a missing name. Sood is
    /// read only when isLoadSood is true, so readers without that column must pass false.
    /// </summary>
    private GardeshTafsilBusiness LoadDataFromDataReader(SqlDataReader dr, bool isLoadSood)
    {
        var p = new GardeshTafsilBusiness(ContextGuid);
        try
        {
            if (dr["DATE"] != DBNull.Value)
            {
                p.Date = (DateTime)dr["DATE"];
            }

            if (dr["ASGuid"] != DBNull.Value)
            {
                p.AsGuid = (Guid)dr["ASGuid"];
            }

            if (dr["ASTYPE"] != DBNull.Value)
            {
                // The boxed value is unboxed as int before narrowing to short, so the column must
                // arrive as int or the cast throws.
                p.AsType = (short)(int)dr["ASTYPE"];
            }

            if (dr["DEBIT"] != DBNull.Value)
            {
                // Debit and Credit pass through their string form and ParseToDecimal rather than
                // being unboxed directly.
                p.Debit = dr["DEBIT"].ToString().ParseToDecimal();
            }

            if (dr["CREDIT"] != DBNull.Value)
            {
                p.Credit = dr["CREDIT"].ToString().ParseToDecimal();
            }

            // Picks the debit-side tafsil and moein when Debit > 0. Every other row, including one
            // with Debit 0 and Credit 50, takes the credit-side columns.
            if (p.Debit > 0)
            {
                if (dr["DebitTafsilGuid"] != DBNull.Value)
                {
                    p.TafsilGuid = (Guid)dr["DebitTafsilGuid"];
                }

                if (dr["DebitMoeinGuid"] != DBNull.Value)
                {
                    p.MoeinGuid = (Guid)dr["DebitMoeinGuid"];
                }
            }
            else
            {
                if (dr["CreditTafsilGuid"] != DBNull.Value)
                {
                    p.TafsilGuid = (Guid)dr["CreditTafsilGuid"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    p.MoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }
            }

            if (dr["CashierGuid"] != DBNull.Value)
            {
                p.UGuid = (Guid)dr["CashierGuid"];
            }

            if (dr["SANADNO"] != DBNull.Value)
            {
                p.SanadNO = (int)dr["SANADNO"];
            }

            if (dr["SANADST"] != DBNull.Value)
            {
                p.SanadSt = dr["SANADST"].ToString().ParseToInt();
            }

            if (dr["ID2"] != DBNull.Value)
            {
                p.Id2 = (int)dr["ID2"];
            }

            if (dr["QT"] != DBNull.Value)
            {
                p.QT = dr["QT"].ToString().ParseToDecimal(0, 3);
            }

            if (dr["Price"] != DBNull.Value)
            {
                p.Price = (decimal)dr["Price"];
            }

            if (dr["QT2"] != DBNull.Value)
            {
                p.QT2 = dr["QT2"].ToString().ParseToDecimal(0, 3);
            }

            if (dr["RDiscount"] != DBNull.Value)
            {
                p.Discount = (decimal)dr["RDiscount"];
            }

            if (dr["RBazaryab"] != DBNull.Value)
            {
                p.Bazaryab = (decimal)dr["RBazaryab"];
            }

            if (dr["Serial"] != DBNull.Value)
            {
                p.Serial = dr["Serial"].ToString();
            }

            if (dr["SanadDesc"] != DBNull.Value)
            {
                p.SanadDesc = dr["SanadDesc"].ToString();
            }

            if (dr["RDesc"] != DBNull.Value)
            {
                p.RowDesc = dr["RDesc"].ToString();
            }

            if (dr["ProductGuid"] != DBNull.Value)
            {
                // The product GUID goes through SetPrdGuid instead of a plain property assignment.
                p.SetPrdGuid((Guid?)dr["ProductGuid"]);
            }

            if (dr["DepotGuid"] != DBNull.Value)
            {
                p.DepotGuid = (Guid?)dr["DepotGuid"];
            }

            if (dr["VahedGuid"] != DBNull.Value)
            {
                p.VGuid = (Guid?)dr["VahedGuid"];
            }

            if (dr["DateMoaser"] != DBNull.Value)
            {
                p.DateMoaser = (DateTime)dr["DateMoaser"];
            }

            if (dr["DecimalGuid"] != DBNull.Value)
            {
                p.DecimalGuid = (Guid?)dr["DecimalGuid"];
            }

            if (dr["DecimalPrice"] != DBNull.Value)
            {
                p.DecimalPrice = dr["DecimalPrice"].ToString().ParseToDecimal();
            }

            if (dr["DecimalQT"] != DBNull.Value)
            {
                p.DecimalQt = dr["DecimalQT"].ToString().ParseToDecimal();
            }

            if (dr["DetailGuid"] != DBNull.Value)
            {
                p.DetailGuid = (Guid)dr["DetailGuid"];
            }

            if (isLoadSood)
            {
                if (dr["Sood"] != DBNull.Value)
                {
                    p.Sood = (decimal)dr["Sood"];
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return p;
    }

    #endregion

    /// <summary>
    /// Loads every detail row of one document number through sp_VSanadDetail_SelectRow_SanadNO,
    /// converting each row with LoadDetails. With the default empty tranName the context is
    /// disposed when the method ends.
    /// </summary>
    public async Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, string tranName = "")
    {
        var list = new List<WebSanad_Det>();
        var context = await dbContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>()
            {
                new("@SanadNo", sanadNo)
            };
            using var dr = await context.ExecuteReaderAsync("sp_VSanadDetail_SelectRow_SanadNO", parameters,
                tranName);
            while (await dr.ReadAsync())
            {
                list.Add(LoadDetails(dr));
            }

            dr.Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync();
            }
        }

        return list;
    }

    /// <summary>
    /// Converts one row into a WebSanad_Det, skipping DBNull columns. Debit and Credit are unboxed
    /// straight as decimal, so those columns must arrive as decimal.
    /// </summary>
    private WebSanad_Det LoadDetails(DbDataReader dr)
    {
        var sanadDet = new WebSanad_Det();
        try
        {
            if (dr["Date"] != DBNull.Value)
            {
                sanadDet.DateM = (DateTime)dr["Date"];
            }

            if (dr["Description"] != DBNull.Value)
            {
                sanadDet.Description = dr["Description"].ToString();
            }

            if (dr["Debit"] != DBNull.Value)
            {
                sanadDet.Debit = (decimal)dr["Debit"];
            }

            if (dr["Credit"] != DBNull.Value)
            {
                sanadDet.Credit = (decimal)dr["Credit"];
            }

            if (dr["SanadNO"] != DBNull.Value)
            {
                sanadDet.SanadNo = (int)dr["SanadNO"];
            }

            if (dr["SanadST"] != DBNull.Value)
            {
                // SanadST and ASType below are unboxed as int, then narrowed to short, then cast
                // to their enums.
                sanadDet.SanadST = (SanadSt)(short)(int)dr["SanadST"];
            }

            if (dr["GUID"] != DBNull.Value)
            {
                sanadDet.Guid = (Guid)dr["GUID"];
            }

            if (dr["QT"] != DBNull.Value)
            {
                // QT must arrive as double, since it is unboxed as double before conversion to
                // decimal.
                sanadDet.Qt = (decimal)(double)dr["QT"];
            }

            if (dr["RowDesc"] != DBNull.Value)
            {
                sanadDet.RowDesc = dr["RowDesc"].ToString();
            }

            if (dr["MoeinGuid"] != DBNull.Value)
            {
                sanadDet.MoeinGuid = (Guid)dr["MoeinGuid"];
            }

            if (dr["TafsilGuid"] != DBNull.Value)
            {
                sanadDet.TafsilGuid = (Guid?)dr["TafsilGuid"];
            }

            if (dr["CashierGuid"] != DBNull.Value)
            {
                sanadDet.CashierGuid = (Guid)dr["CashierGuid"];
            }

            if (dr["AsGuid"] != DBNull.Value)
            {
                sanadDet.AsGuid = (Guid)dr["AsGuid"];
            }

            // SanadGuid takes the row's own Guid, so this line must come after GUID has been read.
            sanadDet.SanadGuid = sanadDet.Guid;
            if (dr["ASType"] != DBNull.Value)
            {
                sanadDet.AsType = (Document)(short)(int)dr["ASType"];
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return sanadDet;
    }

    #region IDisposable Support

    /// <summary>
    /// Set by Dispose so that later calls return immediately.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// The flag is set before base.Dispose runs, so a second call returns early even if the first
    /// one failed part way. Exceptions are logged rather than thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    #endregion

    #region Mapper

    /// <summary>
    /// Copies fields between GardeshTafsilBusiness and Entities.GardeshTafsil in both directions. A
    /// null source gives null. A supplied destination is overwritten in place, and otherwise a new
    /// one is created.
    /// </summary>
    private class mapper : IItemAsyncMapper<GardeshTafsilBusiness, Entities.GardeshTafsil>,
        IItemAsyncMapper<Entities.GardeshTafsil, GardeshTafsilBusiness>
    {
        /// <summary>
        /// Maps business to entity. DiscountPercent is copied in this direction, and the product
        /// GUID is read through GetPrdGuid.
        /// </summary>
        public Task<Entities.GardeshTafsil> MapAsync(string contextGuid, GardeshTafsilBusiness source,
            Entities.GardeshTafsil destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new Entities.GardeshTafsil();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.GetPrdGuid();

                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;

                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Maps entity to business, stamping contextGuid on the result and copying RowIndex. The
        /// product is set through the awaited SetPrdGuidAsync.
        /// </summary>
        public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, Entities.GardeshTafsil source,
            GardeshTafsilBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new GardeshTafsilBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date = source.Date;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                await destination.SetPrdGuidAsync(source.PrdGuid);

                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;

                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DecimalQt = source.DecimalQt;
                destination.RowIndex = source.RowIndex;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }


        /// <summary>
        /// Both list overloads hand the work to the MapListAsync extension, passing this mapper as
        /// the item mapper along with the value 20.
        /// </summary>
        public Task<List<Entities.GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
            List<Entities.GardeshTafsil> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.GardeshTafsil> source,
            List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }

    public override IItemAsyncMapper<Entities.GardeshTafsil, GardeshTafsilBusiness> MapFromDatabase { get; }

    public override IItemAsyncMapper<GardeshTafsilBusiness, Entities.GardeshTafsil> MapToDatabase { get; }

    public override IItemMapper<Entities.GardeshTafsil, GardeshTafsilBusiness> MapFromDatabaseNoneAsync { get; }
    #endregion
}
