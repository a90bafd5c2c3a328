/*
 * Reads cheque rows from stored procedures into ViewCheckMBusiness objects and runs cheque status
 * operations, mostly as one stored procedure call per cheque that qualifies. Each repository
 * registers itself in a static map keyed by its context guid, so GetInstance can hand back the
 * instance built for that context. Every database method gets its context from
 * DatabaseContext.GetContextAsync(tranName). The read methods accept an empty tranName and dispose
 * such a context themselves, while most write methods demand a tranName and leave the context to
 * the caller's transaction. Several write methods pass a voucher number, sanadNo, from one
 * cheque's call to the next, so a single number can cover the whole batch.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Check;

/// <summary>
/// Repository for cheque views under one web context; the business lookups it calls are keyed by
/// ContextGuid.
/// </summary>
public class ViewCheckMVersion5PersistenceRepository : IViewCheckMRepository
{
    /// <summary>
    /// Static registry shared by all instances, keyed by context guid. Because entries are added
    /// with TryAdd, the first repository built for a guid stays registered and later ones for the
    /// same guid are not stored.
    /// </summary>
    private static ConcurrentDictionary<string, ViewCheckMVersion5PersistenceRepository> _instance = new();

    #region Constractor

    /// <summary>
    /// Registers this instance before storing the context holder. ConcurrentDictionary rejects a
    /// null key, so a context whose Guid is null makes this constructor throw.
    /// </summary>
    public ViewCheckMVersion5PersistenceRepository(ContextHolder dbContext)
    {
        _instance.TryAdd(dbContext.Context.Guid,this);
        DatabaseContext = dbContext;
    }

    /// <summary>
    /// Looks up the instance registered for contextGuid. TryGetValue leaves rs null when the guid
    /// is unknown, so callers get null rather than an exception in that case.
    /// </summary>
    public static ViewCheckMVersion5PersistenceRepository GetInstance(string contextGuid)
    {
        ViewCheckMVersion5PersistenceRepository res = null;
        try
        {
            _instance.TryGetValue(contextGuid, out var rs);

            res = rs;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }

        return res;
    }

    #endregion

    #region Properties

    private bool _isDisposed = false;

    public bool IsDisposed => _isDisposed;

    public ContextHolder DatabaseContext { get; private set; }

    public WebContextHolder Context => DatabaseContext.Context;

    public string ContextGuid => Context?.Guid;

    #endregion

    #region Dispose

    /// <summary>
    /// Only sets _isDisposed, and a repeated call returns early. Nothing else is released here.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
    }

    #endregion

    #region GetAll

    /// <summary>
    /// Forwards to the bool? overload with null, which in turn asks for every row with no filter.
    /// </summary>
    public Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName)
    {
        return GetAllAsync(null, token, tranName);
    }

    #endregion

    #region Get

    /// <summary>
    /// Runs sp_ViewCheckM_Get for one guid and maps the first row with LoadData. When no row comes
    /// back, the result is null instead of an exception.
    /// </summary>
    public async Task<ViewCheckMBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        ViewCheckMBusiness res = null;

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@Guid", guid)
            };

            // The reader is declared with await using, so it is disposed even when LoadData
            // throws. The explicit Close then only ends it early on the normal path.
            await using var dr = await ctx.ExecuteReaderAsync("sp_ViewCheckM_Get", parameters, tranName, token,
                commandType: CommandType.StoredProcedure);
            if (await dr.ReadAsync())
            {
                res = LoadData(dr);
            }

            dr.Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            // An empty tranName means the context was opened just for this call and is disposed
            // here. A named transaction keeps its context open for the caller's later steps.
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }

        return res;
    }

    /// <summary>
    /// Goes through GetAsync, so the result is always read from the stored procedure.
    /// </summary>
    public Task<ViewCheckMBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
    {
        return GetAsync(guid, token, tranName);
    }

    /// <summary>
    /// Passes null for every filter of the full overload, so all rows are returned, sorted by
    /// DateCheckM.
    /// </summary>
    public Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
        return GetAllAsync(null, null, null, null, token, tranName);
    }

    public async Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid,
        DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName)
    {
        var res = new List<ViewCheckMBusiness>();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>();
            if (status != null)
            {
                // The enum is sent as a short.
                parameters.Add(new SqlParameter("@status", (short)status.Value));
            }

            // Guid.Empty is treated like null here, so an empty payer guid does not filter
            // anything.
            if (pardazandeGuid != null && pardazandeGuid != Guid.Empty)
            {
                parameters.Add(new SqlParameter("@pardazandeGuid", pardazandeGuid));
            }

            if (dateSarresid1 != null)
            {
                parameters.Add(new SqlParameter("@d1", dateSarresid1));
            }

            if (dateSarresid2 != null)
            {
                parameters.Add(new SqlParameter("@d2", dateSarresid2));
            }

            await using var dr = await ctx.ExecuteReaderAsync(
                "sp_ViewCheckM_GetAll", parameters, tranName, token,
                commandType: CommandType.StoredProcedure);
            while (await dr.ReadAsync())
            {
                res.Add(LoadData(dr));
            }

            dr.Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }

        // Sorted in memory by DateCheckM ascending after all rows are read, whatever order the
        // procedure returned.
        return res.OrderBy(q => q.DateCheckM).ToList();
    }

    #endregion

    #region CheckMA2re_ISEnteghaliAsync

    /// <summary>
    /// Reads one scalar from sp_ReceptionCheckA2re_GetIsEnteghali for the cheque guid.
    /// </summary>
    public async Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
    {
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@guid", guid)
            };

            var val = await ctx.ExecuteScalarAsync<object>("sp_ReceptionCheckA2re_GetIsEnteghali", parameters,
                tranName, token);

            // A null result or a database null both give false, because DBNull.ToString() is an
            // empty string. Any other value must be a boxed bool, or the cast throws and the
            // exception is logged and rethrown.
            return val != null && !string.IsNullOrEmpty(val.ToString()) && (bool)val;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }
    }

    #endregion

    #region Vagozar

    /// <summary>
    /// For every cheque in Reception status, calls sp_BankCheck_Insert with the bank detail guid,
    /// the moein guid resolved from it, and a fixed debit moein. The voucher number ends up in
    /// res.value. Cheques in any other status are skipped without a message.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList,
        Guid guid,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        // This check sits before the try, so a missing transaction name reaches the caller as an
        // exception instead of being recorded in res.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            // With a null or empty list, res comes back untouched and res.value is never set from
            // sanadNo.
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Reception))
            {
                var moeinGuid = Guid.Empty;
                // The lookup uses the same guid argument on every pass. If the detail record or
                // its group is missing, moeinGuid stays Guid.Empty and is still sent.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem), guid, tranName, token);
                if (tafsil != null)
                {
                    var tafsilGroup = await tafsil.GetTafsilGroupAsync(token, tranName);
                    if (tafsilGroup != null)
                    {
                        moeinGuid = await tafsilGroup.GetMoeinGuidAsync();
                    }
                }

                // The current cashier is fetched once per cheque. If it comes back null, reading
                // Guid throws, and the catch records that in res.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@BankTafsilGuid", guid),
                    new("@BankMoeinGuid", moeinGuid),
                    new("@Date", dateM),
                    new("@CashierGuid", cashier.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@DebitMoeinGuid", MoeinCoding.CLSMoein29978)
                };
                // A sanadNo of zero or less means no voucher exists yet, so the parameter is sent
                // as an output parameter. For example, with sanadNo 0 and three cheques, the first
                // call may return 1234, which becomes sanadNo. The second and third calls then
                // send 1234 as plain input.
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_BankCheck_Insert",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                // Only a non-null value replaces sanadNo, and it is cast straight to int. A given
                // voucher number is therefore kept unless the procedure reports another one.
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            // Reached only when the loop finishes. If no cheque qualified, this is the caller's
            // original sanadNo.
            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            // Any failure, even one partway through the loop, is logged and stored in res instead
            // of being thrown. Calls already made inside the transaction stay as they are unless
            // the caller rolls back.
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region Bargashty
    /// <summary>
    /// Handles cheques in Reception, vagozarshode or Pardakht status through
    /// sp_CheckMBargasht_Insert. The debit side comes from the cheque's payer, and the credit side
    /// depends on the cheque's current status. The voucher number is threaded the same way as in
    /// VagozarKardanAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;

            foreach (var item in checkList.Where(q =>
                         q.Status == ENUMCheck.Reception || q.Status == ENUMCheck.vagozarshode ||
                         q.Status == ENUMCheck.Pardakht))
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                // The debit moein is resolved from the cheque itself within the same transaction,
                // and the debit detail guid is the cheque's PardazandeTafsilGuid.
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@Date", dateM),
                    new("@CashierGuid", cashier.Guid),
                    new("@DebitMoeinGuid", await item.GetPardazandeMoeinGuid(token, tranName)),
                    new("@DebitTafsilGuid", item.PardazandeTafsilGuid)
                };
                // Picks the credit accounts from the status. Only the Reception and Pardakht cases
                // add @CreditTafsilGuid, and vagozarshode sends a moein alone.
                switch (item.Status)
                {
                    // The credit pair is read from the local code settings for ContextGuid.
                    case ENUMCheck.Reception:
                        parameters.Add(new SqlParameter("@CreditMoeinGuid",
                            LocalSettingBusiness
                                .GetSetting(ContextGuid).CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception));
                        parameters.Add(new SqlParameter("@CreditTafsilGuid",
                            LocalSettingBusiness.GetSetting(ContextGuid).CodeSetting.CheckMCoding
                                .Debit_TafsilGuid_Reception));
                        break;
                    case ENUMCheck.vagozarshode:
                        parameters.Add(new SqlParameter("@CreditMoeinGuid", MoeinCoding.CLSMoein29978));
                        break;
                    // The credit moein and detail guids come from the payment record named by
                    // item.PardakhtGuid. A null record makes the property access throw, and that
                    // lands in res through the catch.
                    case ENUMCheck.Pardakht:
                        var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, item.PardakhtGuid, true, token);
                        parameters.Add(new SqlParameter("@CreditMoeinGuid", pardakht.MoeinGuid));
                        pardakht = await PardakhtBusiness.GetAsync(ContextGuid, item.PardakhtGuid, true, token);
                        parameters.Add(new SqlParameter("@CreditTafsilGuid", pardakht.TafsilGuid));
                        break;
                }

                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckMBargasht_Insert",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            // Holds the last voucher number seen, or the caller's input if no cheque qualified.
            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }
    #endregion

    #region NaghdKardan

    /// <summary>
    /// For every cheque in Reception status, calls sp_SandoghCheck_Insert against the detail record
    /// given by guid. Unlike the bank path, sanadNo is always sent as plain input and is never read
    /// back, so the result has no value.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList,
        Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            // This lookup passes an empty transaction name instead of tranName. A null detail
            // record makes the TafsilGroupGuid access throw, which is recorded in res.
            var tafsilGroupGuid = (await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem), guid, "", token)).TafsilGroupGuid;
            // Takes the moein of the first relation found for the detail group. A missing list, an
            // empty list or a null relation all leave this null.
            var sandoghMoeinGuid =
                (await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tafsilGroupGuid, token))
                ?.FirstOrDefault()?.MoeinGuid;
            // Falls back to the fixed MoeinCoding.CLSMoein7 when no usable moein was found, so the
            // procedure always gets a non-empty guid.
            if (sandoghMoeinGuid == null || sandoghMoeinGuid == Guid.Empty)
            {
                sandoghMoeinGuid = MoeinCoding.CLSMoein7;
            }

            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Reception))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@sandoghTafsilGuid", guid),
                    new("@sandoghMoeinGuid", sandoghMoeinGuid),
                    new("@GuidCheck", item.Guid),
                    new("@Date", dateM),
                    new("@SanadST", (short)SanadSystemOperation.Cheque)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                parameters.Add(new SqlParameter("@SanadNO", sanadNo));

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_SandoghCheck_Insert",
                    parameters, tranName, token);

                res.AddReturnedValue(saveRes);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }
    #endregion

    #region Ebtal

    /// <summary>
    /// Calls sp_CheckM_Ebtal with the cheque guid and current cashier for each cheque in Reception
    /// status. No voucher number is involved.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList,
        CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Reception))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@Guid", item.Guid)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckM_Ebtal",
                    parameters, tranName, token);

                res.AddReturnedValue(saveRes);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region VosolKardan

    /// <summary>
    /// Calls sp_CheckeVosol_Insert for each cheque in vagozarshode status, using the fixed credit
    /// moein MoeinCoding.CLSMoein29978. The voucher number is passed between calls the same way as
    /// in VagozarKardanAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList,
           DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.vagozarshode))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                parameters.Add(new SqlParameter("@Date", dateM));
                parameters.Add(new SqlParameter("@CreditMoeinGuid", MoeinCoding.CLSMoein29978));
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckeVosol_Insert",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region OdatBargashti

    public async Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.BargashtOdati))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@Date", dateM)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                parameters.Add(new SqlParameter("@ISOdat", true));
                // Here sanadNo is always plain input and is not read back, so ReturnedSaveFuncInfo
                // carries no value.
                parameters.Add(new SqlParameter("@SanadNO", sanadNo));

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckMBargasht_DeleteRow",
                    parameters, tranName, token);

                res.AddReturnedValue(saveRes);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region Bargashty2GhablAdd
    public async Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.BargashtOdati))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@Date", dateM)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckMBargasht_DeleteRow",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }
    #endregion

    #region Vagozar2Mojood

    public async Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.vagozarshode))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@DateM", dateM)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_BankCheck_DeleteRow",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region Naghd2Mojood

    /// <summary>
    /// Calls sp_SandoghCheck_DeleteRow for each cheque in Daryafty status, passing the voucher
    /// number between calls and returning the last one.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.Daryafty))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@Date", dateM)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_SandoghCheck_DeleteRow",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region Batel2Mojood

    /// <summary>
    /// Calls sp_CheckM_Ebtal2Mojod with the cheque guid and cashier for each cheque in kharjshode
    /// status. No voucher number is sent.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList,
        CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.kharjshode))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@Guid", item.Guid)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckM_Ebtal2Mojod",
                    parameters, tranName, token);

                res.AddReturnedValue(saveRes);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region Vosol2Vagozar

    /// <summary>
    /// Calls sp_CheckeVosol_DeleteRow for each cheque in vosolshode status, passing the voucher
    /// number between calls and returning the last one.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList,
        DateTime dateM, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfoWithValue<int>();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            SqlParameter spSanadNo = null;
            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.vosolshode))
            {
                var parameters = new List<SqlParameter>
                {
                    new("@GuidCheck", item.Guid),
                    new("@SanadST", (short)SanadSystemOperation.Cheque),
                    new("@Date", dateM)
                };
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                parameters.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                if (sanadNo <= 0)
                {
                    spSanadNo = new SqlParameter("@SanadNO", sanadNo) { Direction = ParameterDirection.Output };
                    parameters.Add(spSanadNo);
                }
                else
                {
                    parameters.Add(new SqlParameter("@SanadNO", sanadNo));
                }

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_CheckeVosol_DeleteRow",
                    parameters, tranName, token, returnValueName: "@SanadNo");
                if (saveRes.value != null)
                {
                    sanadNo = (int)saveRes.value;
                }

                res.AddReturnedValue(saveRes);
            }

            res.value = sanadNo;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region ElamTahvil

    /// <summary>
    /// For each cheque in kharjshode status, converts its guid to the integer id that
    /// sp_ReceptionCheck_ElamTahvil expects, then calls that procedure. No cashier or date is sent.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList,
        CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            if (checkList == null || !checkList.Any())
            {
                return res;
            }

            foreach (var item in checkList.Where(q => q.Status == ENUMCheck.kharjshode))
            {
                // Passes the same tranName, so the lookup shares this transaction's context and
                // does not dispose it.
                var iD = await Guid_To_IdAsync(item.Guid, tranName);
                var parameters = new List<SqlParameter>
                {
                    new("@IDCheck",iD)
                };

                var saveRes = await ctx.ExecuteNoneQueryAsync("sp_ReceptionCheck_ElamTahvil",
                    parameters, tranName, token);

                res.AddReturnedValue(saveRes);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion

    #region SetData

    /// <summary>
    /// Maps the current reader row to a ViewCheckMBusiness. Each column is copied only when it is
    /// not a database null, so a null column leaves the property at the value the constructor gave
    /// it. A column missing from the result set makes the name indexer throw, and that is logged
    /// and rethrown.
    /// </summary>
    private ViewCheckMBusiness LoadData(DbDataReader dr)
    {
        var res = new ViewCheckMBusiness(ContextGuid);

        try
        {
            if (dr["Guid"] != DBNull.Value)
            {
                res.Guid = (Guid)dr["Guid"];
            }

            if (dr["BankName"] != DBNull.Value)
            {
                res.BankName = dr["BankName"].ToString();
            }

            if (dr["Status"] != DBNull.Value)
            {
                // Status is unboxed as int before the enum cast, so the column must come back as
                // an int. A smallint column would make the unboxing throw.
                res.Status = (ENUMCheck)(int)dr["Status"];
            }

            if (dr["Description"] != DBNull.Value)
            {
                res.Description = dr["Description"].ToString();
            }

            if (dr["Number"] != DBNull.Value)
            {
                res.Number = dr["Number"].ToString();
            }

            if (dr["Price"] != DBNull.Value)
            {
                res.Price = (decimal)dr["Price"];
            }

            if (dr["Aval2re"] != DBNull.Value)
            {
                res.Aval2re = (bool)dr["Aval2re"];
            }

            if (dr["DateCheckM"] != DBNull.Value)
            {
                res.DateCheckM = (DateTime)dr["DateCheckM"];
            }

            if (dr["Personal"] != DBNull.Value)
            {
                res.Personal = (bool)dr["Personal"];
            }

            if (dr["HesabNum"] != DBNull.Value)
            {
                res.HesabNum = dr["HesabNum"].ToString();
            }

            if (dr["PoshtNomreh"] != DBNull.Value)
            {
                // PoshtNomreh and DeliveryId further down are read through their string form and
                // parsed with the ParseToLong and ParseToInt extensions, so they do not depend on
                // the column's numeric type.
                res.PoshtNomreh = dr["PoshtNomreh"].ToString().ParseToLong();
            }

            if (dr["Place"] != DBNull.Value)
            {
                res.Place = dr["Place"].ToString();
            }

            if (dr["ReceptionGuid"] != DBNull.Value)
            {
                // The column ReceptionGuid is stored in the GuidSanad property.
                res.GuidSanad = (Guid)dr["ReceptionGuid"];
            }

            if (dr["DateBargashtORVosolM"] != DBNull.Value)
            {
                res.DateBargashtORVosolM = (DateTime)dr["DateBargashtORVosolM"];
            }

            if (dr["DateSanadM"] != DBNull.Value)
            {
                res.DateSanadM = (DateTime)dr["DateSanadM"];
            }

            if (dr["DateToPlace"] != DBNull.Value)
            {
                res.DateToPlace = dr["DateToPlace"].ToString();
            }

            if (dr["PardazandeTafsilGuid"] != DBNull.Value)
            {
                res.PardazandeTafsilGuid = (Guid)dr["PardazandeTafsilGuid"];
            }

            if (dr["DeliveryId"] != DBNull.Value)
            {
                res.DeliveryId = dr["DeliveryId"].ToString().ParseToInt();
            }

            if (dr["ServerStatus"] != DBNull.Value)
            {
                // Unlike Status, ServerStatus is unboxed as a short, which matches a smallint
                // column.
                res.ServerStatus = (ServerStatusForClient)(short)dr["ServerStatus"];
            }

            if (dr["PardakhtGuid"] != DBNull.Value)
            {
                res.PardakhtGuid = (Guid)dr["PardakhtGuid"];
            }

            if (dr["CustomerFullName"] != DBNull.Value)
            {
                res.CustomerFullName = dr["CustomerFullName"].ToString();
            }

            if (dr["IsEnteghali"] != DBNull.Value)
            {
                res.IsEnteghali = (bool)dr["IsEnteghali"];
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }

        return res;
    }

    #endregion

    #region SetDelivery

    /// <summary>
    /// Finds the ReceptionCheck entity with the delivery's guid through the EF context and sets its
    /// server status from DeliveryStatus. This method itself never calls SaveChanges, so the change
    /// reaches the database only when the caller saves the transaction's context. An unknown guid
    /// returns an empty result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token,
        short tryCount = 10, string tranName = "")
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        if (del == null)
        {
            throw new ArgumentNullException("Delivery is null!! del");
        }

        using JaegerMonitor monitor = new();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // The cast assumes the transaction context is an Acc_ModelContext; any other type
            // throws InvalidCastException, which the general catch records.
            var ctx = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
            var curRec =
                ctx.ReceptionCheck.FirstOrDefault(q => q.Guid == del.Guid);
            if (curRec == null)
            {
                return ret;
            }

            // A true DeliveryStatus maps to IsReceived, and false maps to Enteghal.
            curRec.ServerStatus = del.DeliveryStatus
                ? ServerStatusForClient.IsReceived
                : ServerStatusForClient.Enteghal;
            // Marks the whole entity Modified, so every column is written when the context is
            // saved, not just ServerStatus.
            ctx.Entry(curRec).State = EntityState.Modified;
        }
        catch (OperationCanceledException oe)
        {
            // Cancellation is recorded in the result without being logged, unlike other
            // exceptions.
            ret.AddReturnedValue(oe);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }

    #endregion

    #region GetAllNotSent

    /// <summary>
    /// Runs sp_ViewCheckM_GetAllNotSent with no parameters and maps every row through LoadData,
    /// even though only the guids are returned.
    /// </summary>
    public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
    {
        var res = new List<ViewCheckMBusiness>();

        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            await using var dr = await ctx.ExecuteReaderAsync(
                "sp_ViewCheckM_GetAllNotSent", null, tranName, token,
                commandType: CommandType.StoredProcedure);
            while (await dr.ReadAsync())
            {
                res.Add(LoadData(dr));
            }

            dr.Close();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }

        // A row whose Guid column was null gives Guid.Empty here, because LoadData then leaves
        // Guid at its default.
        return res.Select(q => q.Guid).ToList();
    }

    #endregion

    #region SetSaveResult

    /// <summary>
    /// Same pattern as SetDeliveryAsync, but driven by a save response: the matched entity is
    /// marked ServerSaved or ServerSaveFailed, and the write is left to whoever saves the context.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token,
        short tryCount, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException("tranName is null!! tranName");
        }

        using JaegerMonitor monitor = new();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var ctx = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
            var curRec =
                ctx.ReceptionCheck.FirstOrDefault(q => q.Guid == item.Guid);
            if (curRec == null)
            {
                return ret;
            }

            curRec.ServerStatus = item.SaveResultStatus
                ? ServerStatusForClient.ServerSaved
                : ServerStatusForClient.ServerSaveFailed;
            ctx.Entry(curRec).State = EntityState.Modified;
        }
        catch (OperationCanceledException oe)
        {
            ret.AddReturnedValue(oe);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            ret.AddReturnedValue(exception);
        }

        return ret;
    }

    #endregion

    #region Id_To_Guid

    /// <summary>
    /// Turns an integer id into the cheque guid through sp_ViewCheckM_ID_To_Guid. The scalar is
    /// read as Guid, and the default empty tranName gives a short-lived context that is disposed in
    /// finally.
    /// </summary>
    public async Task<Guid> Id_To_GuidAsync(int id, string tranName = "")
    {
        var guid = Guid.Empty;
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@id", id)
            };

            guid = await ctx.ExecuteScalarAsync<Guid>("sp_ViewCheckM_ID_To_Guid", parameters, tranName);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");

            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }

        return guid;
    }

    #endregion
    #region Guid_To_Id

    /// <summary>
    /// Reverse of Id_To_GuidAsync: sp_ViewCheckM_Guid_To_Id returns the integer id, and id keeps 0
    /// if no assignment happens.
    /// </summary>
    public async Task<int> Guid_To_IdAsync(Guid guid, string tranName = "")
    {
        var id = 0;
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@Guid", guid)
            };

            id = await ctx.ExecuteScalarAsync<int>("sp_ViewCheckM_Guid_To_Id", parameters, tranName);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }

        return id;
    }

    #endregion

    #region Get

    /// <summary>
    /// Reads the bank record guid linked to a cheque through sp_GetBankChequeGuid.
    /// </summary>
    public async Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
    {
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var res = Guid.Empty;
            var parameters = new List<SqlParameter>
            {
                new("@ChequeGuid", chequeGuid)
            };

            var val = await ctx.ExecuteScalarAsync<object>("sp_GetBankChequeGuid", parameters, tranName, token);
            // Both a null and a database null give Guid.Empty; any other value must be a boxed
            // Guid, or the cast throws and the exception is rethrown.
            if (val != null && !string.IsNullOrEmpty(val.ToString()))
            {
                res = (Guid)val;
            }

            return res;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Sends the cheque guid and target status to sp_Acc_ReceptionCheck_ForceUpdateChequeStatus.
    /// Errors are stored in the result instead of being thrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config,
        CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameters = new List<SqlParameter>
            {
                new("@ChequeGuid", config.ChequeGuid),
                new("@Status", config.Status)
            };
            // @DebitTafsilGuid is added only when it is set and not empty, so otherwise the
            // procedure uses its own default.
            if ((config?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
            {
                parameters.Add(new("@DebitTafsilGuid", config.DebitTafsilGuid));
            }

            var saveRes = await ctx.ExecuteNoneQueryAsync("sp_Acc_ReceptionCheck_ForceUpdateChequeStatus",
                parameters, tranName, token);

            res.AddReturnedValue(saveRes);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            res.AddReturnedValue(exception);
        }

        return res;
    }

    /// <summary>
    /// Reads status totals from sp_Acc_ReceptionCheck_Summary, sending each date bound only when it
    /// has a value, and maps every row with LoadDataSummary.
    /// </summary>
    public async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2,
        CancellationToken token, string tranName)
    {
        var ctx = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var res = new List<ChequeMSummaryViewModel>();
            var parameters = new List<SqlParameter>();
            if (date1.HasValue)
            {
                parameters.Add(new("@date1", date1));
            }

            if (date2.HasValue)
            {
                parameters.Add(new("@date2", date2));
            }

            var dr = await ctx.ExecuteReaderAsync("sp_Acc_ReceptionCheck_Summary", parameters, tranName, token,
                commandType: CommandType.StoredProcedure);
            while (await dr.ReadAsync())
            {
                res.Add(LoadDataSummary(dr));
            }

            dr.Close();

            return res;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await ctx.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Maps one summary row: Status, ChequeCount into Count, and ChequeSum into Sum. A null column
    /// leaves that property at its default.
    /// </summary>
    private ChequeMSummaryViewModel LoadDataSummary(DbDataReader dr)
    {
        try
        {
            var res = new ChequeMSummaryViewModel();

            if (dr["Status"] != DBNull.Value)
            {
                // The boxed value is unboxed straight to ENUMCheck, which works only when the
                // column's type matches the enum's underlying type.
                res.Status = (ENUMCheck)dr["Status"];
            }

            if (dr["ChequeCount"] != DBNull.Value)
            {
                res.Count = (int)dr["ChequeCount"];
            }

            if (dr["ChequeSum"] != DBNull.Value)
            {
                res.Sum = (decimal)dr["ChequeSum"];
            }

            return res;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            throw;
        }
    }

    #endregion
}
