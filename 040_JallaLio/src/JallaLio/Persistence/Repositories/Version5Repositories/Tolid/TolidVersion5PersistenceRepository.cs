/*
 * Stores and loads production vouchers, with their material, cost and product rows and item
 * serials, through SQL Server stored procedures. One ContextHolder is shared with four child
 * repositories, and each method gets its database context from it by transaction name. When the
 * transaction name is empty, the method disposes the context itself; otherwise the caller's
 * transaction owns it. SaveAsync first writes the header row, then deletes all child rows and
 * inserts them again from the business object. GetAsync rebuilds a voucher with its detail lists,
 * while GetAllAsync and GetAllReportAsync read header rows only.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;

// ReSharper disable once ArrangeTypeModifiers
// ReSharper disable once ArrangeTypeModifiers
// ReSharper disable once ArrangeTypeModifiers
internal class TolidVersion5PersistenceRepository : ITolidRepository
{
    // ReSharper disable once InconsistentNaming
    private ContextHolder dbContext;

    /// <summary>
    /// Child repository for the cost rows. It is built on the same ContextHolder, so it can take
    /// part in the same named transaction.
    /// </summary>
    private TolidHazineVersion5PersistenceRepository _hazine;

    /// <summary>
    /// Child repository for the material rows. It gets the shared serial repository when it is
    /// constructed.
    /// </summary>
    private TolidMavadVersion5PersistenceRepository _mavad;

    /// <summary>
    /// Child repository for the product rows. It also shares the serial repository.
    /// </summary>
    private TolidExportVersion5PersistenceRepository _export;

    /// <summary>
    /// One serial repository is shared by this class and two of its children, so serials written by
    /// any of them go through the same ContextHolder.
    /// </summary>
    private PrdSerialPersistanceRepository _serialRepo;

    #region Context-----------------------------------------------------------------
    /// <summary>
    /// Exposes the context of the holder that was passed to the constructor.
    /// </summary>
    public WebContextHolder Context
    {
        get { return dbContext.Context; }
    }
    // ReSharper disable once ArrangeTypeMemberModifiers
    public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token,
        string tranName)
    {
        // GetAsync loads the full voucher with its details, so the save below can write back the
        // same child rows. If no row matches the guid, b is null and setting SanadNo throws a
        // NullReferenceException.
        TolidBusiness b = await GetAsync(guid, token, tranName);
        b.SanadNo = sanadNo;
        // Saving with tryCount 1 rewrites the header and deletes and re-inserts every child row,
        // not just the voucher number.
        return await SaveAsync(b, 1, token, tranName);
    }

    /// <summary>
    /// This guid is passed to every mapper call and every new business object created in this
    /// class.
    /// </summary>
    public string ContextGuid => dbContext.Context.Guid;
    #endregion---------------------------------------------------------------------

    #region ctor--------------------------------------------------------------------

    // ReSharper disable once RedundantNameQualifier
    internal TolidVersion5PersistenceRepository(ContextHolder context)
    {
        using JaegerMonitor j = new();
        // An exception during setup is logged and swallowed, so the fields set before the failure
        // stay set and the rest stay null. A ThreadAbortException is rethrown above, not logged.
        try
        {
            dbContext = context;
            // The serial repository must be created first, because the material and product
            // repositories take it as an argument.
            _serialRepo = new PrdSerialPersistanceRepository(context);
            _hazine = new TolidHazineVersion5PersistenceRepository(context);
            _mavad = new TolidMavadVersion5PersistenceRepository(context, _serialRepo);
            _export = new TolidExportVersion5PersistenceRepository(context, _serialRepo);
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion---------------------------------------------------------------------

    #region Dispose-----------------------------------------------------------------
    // ReSharper disable once ArrangeTypeMemberModifiers
    public void Dispose()
    {
    }
    #endregion---------------------------------------------------------------------

    #region Save--------------------------------------------------------------------

    // ReSharper disable once ArrangeTypeMemberModifiers
    /// <summary>
    ///     ذخیره
    /// </summary>
    /// <param name="item"> رکورد </param>
    /// <param name="tryCount"></param>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(TolidBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        // Takes the context for the given transaction name.
        BaseModelContext c = await dbContext.GetContextAsync(tranName); // 13970308
        // r collects the outcome of every database step. Later steps test r.HasError to decide
        // whether to go on.
        ReturnedSaveFuncInfo r = new();
        try
        {
            // Both sums are computed asynchronously from the item's detail lists before the header
            // procedure runs.
            List<SqlParameter> paramList = new()
            {
                new SqlParameter("@Guid", item.Guid),
                new SqlParameter("@ID2", await item.GetId2Async(token)),
                new SqlParameter("@Description", item.Description),
                new SqlParameter("@DateM", item.DateM),
                new SqlParameter("@SanadNO", item.SanadNo),
                new SqlParameter("@SanadST", (short)item.SanadSt),
                new SqlParameter("@CashierGuid", item.CashierGuid),
                new SqlParameter("@SUMMavad", await item.GetMavadSumAsync(default, token, tranName)),
                new SqlParameter("@SUMMahsol", await item.GetExportSumAsync(default, token, tranName)),
                new SqlParameter("@SUMHazine", item.HazineSum),
                new SqlParameter("@MavadMoeinGuid", item.MavadMoeinGuid),
                new SqlParameter("@MahsolMoeinGuid", item.MahsolMoeinGuid)
            };
            // The two tafsil guids are added only when set. When one is null, its parameter is
            // left out of the call entirely.
            if (item.MahsolTafsilGuid != null)
                paramList.Add(new SqlParameter("@MahsolTafsilGuid", item.MahsolTafsilGuid));
            if (item.MavadTafsilGuid != null)
                paramList.Add(new SqlParameter("@MavadTafsilGuid", item.MavadTafsilGuid));
            // The header is written before any child rows. If it fails, the method returns before
            // the existing child rows are touched.
            r.AddReturnedValue(await c.ExecuteNoneQueryAsync(spName: "[sp_Tolid_Save]",
                paramList: paramList, tranName: tranName, token: token));
            if (r.HasError)
                return r;

            //save mavad detail
            r.AddReturnedValue(await _mavad.RemoveAsync(item.Guid, tryCount, token, tranName));
            // Child rows are replaced rather than updated. All three deletes run even if an
            // earlier one fails, and the combined result is checked only after all of them.
            r.AddReturnedValue(await _hazine.RemoveAsync(item.Guid, tryCount, token, tranName)); //16980407
            r.AddReturnedValue(await _export.RemoveAsync(item.Guid, tryCount, token, tranName));
            if (r.HasError)
                return r;

            // If mavadList is null, the comparison below is null and so false, and the material
            // block is skipped.
            OrderBusiness? mavadList = await item.GetMavadListAsync(EnSystem.Accounting, tranName, token);
            if (mavadList?.ListKala.Count > 0)
            {
                // Serials from every material line are flattened into one sequence. It is
                // evaluated lazily when Any and SaveRangeAsync enumerate it.
                IEnumerable<PrdSerialBusiness>? x = mavadList.ListKala.SelectMany(q => q.SerialStr);
                List<TolidMavadBusiness> matList =
                    await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList.ListKala, new(), tranName, token);
                // The mapped material rows are saved under the header guid in a single call.
                r.AddReturnedValue(await _mavad.SaveAsync(matList, item.Guid, tryCount, token, tranName));
                // Serials are written only when the material save reported no error and at least
                // one serial exists.
                if (!r.HasError && x != null && x.Any())
                    r.AddReturnedValue(await _serialRepo.SaveRangeAsync(x, tryCount, token, tranName));
            }


            //save expor detail --      ذخیره حصولات
            OrderBusiness? exportListTmp = await item.GetExportListAsync(EnSystem.Accounting, tranName, token);
            // Product rows are saved one at a time instead of as a list, because each row's guid
            // is needed to link its serials.
            if (exportListTmp?.ListKala.Count > 0)
            {
                foreach (OrderDetailBusiness q in exportListTmp.ListKala)
                {
                    // Mapping into a fresh TolidExportBusiness gives each row a guid, and the
                    // serial details below point to that guid.
                    TolidExportBusiness act = await TolidExportMapper.Instance.MapAsync(ContextGuid, q,
                        new TolidExportBusiness(ContextGuid), tranName, token);
                    // If a product row fails, the loop stops at once. Earlier rows and their
                    // serials are already written.
                    r.AddReturnedValue(await _export.SaveAsync(act, item.Guid, tranName));
                    if (r.HasError)
                        return r;

                    // The result of a serial save is not checked right away. It surfaces at the
                    // next row's HasError test or in the returned r.
                    if (q.SerialStr is { Count: > 0 })
                    {
                        // Each serial detail is repointed to the product row just saved, before
                        // the serials are written.
                        foreach (PrdSerialDetailBusiness d in q.SerialStr.SelectMany(x => x.DetList))
                            d.DetailGuid = act.Guid;
                        r.AddReturnedValue(await _serialRepo.SaveRangeAsync(q.SerialStr, tryCount, token, tranName));
                    }
                }
            }


            //save hazineTolid
            if (item.HazineList is { Count: > 0 })
            {
                // The as cast yields null when HazineList is not a List<TolidHazineBusiness>, and
                // that null is what is passed on.
                r.AddReturnedValue(
                    await _hazine.SaveAsync(item.HazineList as List<TolidHazineBusiness>, item.Guid, tryCount, token,
                        tranName));
            }
        }
        catch (Exception ex)
        {
            // SaveAsync does not throw here. Unlike the Get methods, it reports the exception
            // inside r.
            Log.Error(ex, "");
            r.AddReturnedValue(ex);
        }
        finally
        {
            // A context opened without a transaction name is disposed here. A named one is left
            // open for the caller to commit or roll back.
            if (string.IsNullOrEmpty(tranName))
                await c.DisposeAsync();
        }

        return r;
    }
    #endregion---------------------------------------------------------------------

    #region UpdateVSanadDetail------------------------------------------------------

    /// <summary>
    /// Passes the mode to the procedure as a short, together with the voucher guid and number.
    /// Failures are returned in the result instead of being thrown.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> UpdateVSanadDetailAsync(OrderMode mode, Guid guid, int sanadNo,
        CancellationToken token, string tranName)
    {
        BaseModelContext c = await dbContext.GetContextAsync(tranName); // 13970308
        ReturnedSaveFuncInfo r = new();
        try
        {
            List<SqlParameter> paramList = new()
        {
            new("@ModifiedMode", (short) mode),
            new("@Guid", guid),
            new("@SanadNO", sanadNo)
        };

            ReturnedSaveFuncInfoWithValue<object>? x = await c.ExecuteNoneQueryAsync(spName: "SP_Sanad_Update_20_Tolid",
                paramList: paramList, tranName: tranName,
                token: token);

            // The procedure's result is merged into r, so HasError reflects a failure reported by
            // the database.
            r.AddReturnedValue(x);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            r.AddReturnedValue(ex);
        }

        return r;
    }
    #endregion---------------------------------------------------------------------

    #region GetAll------------------------------------------------------------------
    // ReSharper disable once ArrangeTypeMemberModifiers
    public Task<IEnumerable<TolidBusiness>> GetAllAsync(CancellationToken token, string tranName)
    {
        // This overload passes null for status to the overload that takes a status.
        return GetAllAsync(null, token, tranName);
    }
    #endregion---------------------------------------------------------------------

    #region Remove-----------------------------------------------------------------

    /// <summary>
    /// Deletes only the header row through sp_Tolid_DeleteRow. Exceptions are logged and returned
    /// in the result.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> RemoveAsync_(Guid guid, CancellationToken token, string tranName)
    {
        BaseModelContext c = await dbContext.GetContextAsync(tranName); // 13970308
        ReturnedSaveFuncInfo r = new();
        try
        {
            List<SqlParameter> paramList = new() { new("Guid", guid) };
            ReturnedSaveFuncInfoWithValue<object>? x = await c.ExecuteNoneQueryAsync(spName: "sp_Tolid_DeleteRow",
                paramList: paramList, tranName: tranName,
                token: token);
            r.AddReturnedValue(x);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            r.AddReturnedValue(ex);
        }

        return r;
    }
    #endregion---------------------------------------------------------------------

    #region Get---------------------------------------------------------------------
    /// <summary>
    /// Returns null when no row matches. Any exception is logged and rethrown after the finally
    /// block disposes an unnamed context.
    /// </summary>
    public async Task<TolidBusiness?> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        // The context is cast to Acc_ModelContext because LoadDataAsync requires that type. A
        // context of another type throws InvalidCastException here.
        Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName); // 13970308
        TolidBusiness? item = null;
        try
        {
            List<SqlParameter> paramList = new() { new("@Guid", guid) };
            using (DbDataReader dr = await c.ExecuteReaderAsync(spName: "sp_Tolid_SelectRow", paramList: paramList, tranName: tranName,
                             token: token))
            {
                // Only the first row is read, even if the procedure returns more than one.
                if (await dr.ReadAsync())
                {
                    // With isLoadDets true, the child repositories are queried while this reader
                    // is still open, using the same transaction name.
                    item = await LoadDataAsync(c, dr, true, token, tranName);
                }

                dr.Close();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await c.DisposeAsync();
        }

        return item;
    }

    // ReSharper disable once ArrangeTypeMemberModifiers
    public Task<TolidBusiness?> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
    {
        // Kept as a separate entry point, but it returns exactly what GetAsync returns.
        return GetAsync(guid, token, tranName);
    }
    #endregion---------------------------------------------------------------------

    #region GetAll------------------------------------------------------------------
    /// <summary>
    /// Returns header data only. Material, product and cost lists are not loaded for the rows.
    /// </summary>
    public async Task<IEnumerable<TolidBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
        Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName); // 13970308
        List<TolidBusiness> lst = new();
        try
        {
            using (DbDataReader dr = await c.ExecuteReaderAsync(spName: "sp_Tolid_SelectAll", paramList: null,
                             tranName: tranName, token: token))
            {
                // LoadDataAsync is called with isLoadDets false and the default empty transaction
                // name.
                while (await dr.ReadAsync())
                    lst.Add(await LoadDataAsync(c, dr, false, token));

                dr.Close();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await c.DisposeAsync();
        }

        // OrderBy is stable, so two vouchers with the same DateM keep the order the procedure
        // returned them in.
        return lst.OrderBy(q => q.DateM).ToList();
    }
    #endregion---------------------------------------------------------------------

    #region LoadData----------------------------------------------------------------

    /// <summary>
    /// Builds a TolidBusiness from the current reader row. A column holding DBNull is skipped, so
    /// that property keeps the default set by the constructor.
    /// </summary>
    private async Task<TolidBusiness> LoadDataAsync(Acc_ModelContext c, DbDataReader dr, bool isLoadDets,
        CancellationToken token, string tranName = "")
    {
        TolidBusiness item = new(ContextGuid);
        try
        {
            // These direct casts unbox the column value, so they need the column's CLR type to
            // match exactly. An int cast, for example, throws on a bigint column.
            if (dr["GUID"] != DBNull.Value)
                item.Guid = (Guid)dr["GUID"];
            if (dr["ID2"] != DBNull.Value)
                item.SetId2((int)dr["ID2"]);
            if (dr["DateM"] != DBNull.Value)
                item.DateM = (DateTime)dr["DateM"];
            if (dr["SanadNO"] != DBNull.Value)
                item.SanadNo = (int)dr["SanadNO"];
            if (dr["SanadST"] != DBNull.Value)
                item.SanadSt = (SanadSt)dr["SanadST"];
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            if (dr["CashierGuid"] != DBNull.Value)
                item.CashierGuid = (Guid)dr["CashierGuid"];
            if (dr["MavadTafsilGuid"] != DBNull.Value)
                item.MavadTafsilGuid = (Guid)dr["MavadTafsilGuid"];
            if (dr["MavadMoeinGuid"] != DBNull.Value)
                item.MavadMoeinGuid = (Guid)dr["MavadMoeinGuid"];
            if (dr["MahsolTafsilGuid"] != DBNull.Value)
                item.MahsolTafsilGuid = (Guid)dr["MahsolTafsilGuid"];
            if (dr["MahsolMoeinGuid"] != DBNull.Value)
                item.MahsolMoeinGuid = (Guid)dr["MahsolMoeinGuid"];
            // Details are read through the three child repositories and then mapped back onto the
            // voucher's own list types.
            if (isLoadDets)
            {
                List<TolidExportBusiness> exportList = await _export.GetAllAsync(item.Guid, token, tranName);
                List<TolidHazineBusiness> hazineList = await _hazine.GetAllAsync(item.Guid, token, tranName);
                List<TolidMavadBusiness> mavadList = await _mavad.GetAllAsync(item.Guid, token, tranName);
                // The ?. together with == true treats a null list the same as an empty one, so no
                // add call is made for it.
                if (exportList?.Any() == true)
                    await item.AddExportListAsync(EnSystem.Accounting,
                        await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList, new(), "", token));
                if (mavadList?.Any() == true)
                    await item.AddMavadListAsync(EnSystem.Accounting,
                        await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList, new(), "", token));

                // Cost rows are added as they are, without going through a mapper.
                if (hazineList != null && hazineList.Count > 0)
                    await item.AddHazineListAsync(hazineList, EnSystem.Accounting);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return item;
    }
    #endregion---------------------------------------------------------------------

    #region LoadReport--------------------------------------------------------------

    /// <summary>
    /// Runs synchronously despite its name. It reads the same header columns as LoadDataAsync, plus
    /// the three stored sums.
    /// </summary>
    private TolidReportBusiness LoadReportAsync(IDataRecord dr, CancellationToken token)
    {
        TolidReportBusiness expItem = new();
        try
        {
            if (dr["GUID"] != DBNull.Value)
                expItem.Guid = (Guid)dr["GUID"];
            if (dr["ID2"] != DBNull.Value)
                expItem.Id2 = (int)dr["ID2"];
            if (dr["DateM"] != DBNull.Value)
                expItem.DateM = (DateTime)dr["DateM"];
            if (dr["SanadNO"] != DBNull.Value)
                expItem.SanadNo = (int)dr["SanadNO"];
            if (dr["SanadST"] != DBNull.Value)
                expItem.SanadSt = (SanadSt)dr["SanadST"];
            if (dr["Description"] != DBNull.Value)
                expItem.Description = dr["Description"].ToString();
            if (dr["CashierGuid"] != DBNull.Value)
                expItem.CashierGuid = (Guid)dr["CashierGuid"];
            if (dr["MavadTafsilGuid"] != DBNull.Value)
                expItem.MavadTafsilGuid = (Guid)dr["MavadTafsilGuid"];
            if (dr["MavadMoeinGuid"] != DBNull.Value)
                expItem.MavadMoeinGuid = (Guid)dr["MavadMoeinGuid"];
            if (dr["MahsolTafsilGuid"] != DBNull.Value)
                expItem.MahsolTafsilGuid = (Guid)dr["MahsolTafsilGuid"];
            if (dr["MahsolMoeinGuid"] != DBNull.Value)
                expItem.MahsolMoeinGuid = (Guid)dr["MahsolMoeinGuid"];

            // The sums are unboxed as decimal, so the procedure must return them as SQL decimal or
            // money.
            if (dr["SUMMavad"] != DBNull.Value)
                expItem.SumMavad = (decimal)dr["SUMMavad"];
            if (dr["SUMMahsol"] != DBNull.Value)
                expItem.SumMahsol = (decimal)dr["SUMMahsol"];
            if (dr["SUMHazine"] != DBNull.Value)
                expItem.SumHazine = (decimal)dr["SUMHazine"];
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }

        return expItem;
    }
    #endregion---------------------------------------------------------------------

    #region NextId2-----------------------------------------------------------------
    // ReSharper disable once ArrangeTypeMemberModifiers
    public async Task<int> NextId2Async(CancellationToken token, string tranName)
    {
        // Reads the next ID2 from a scalar procedure. Errors are logged and rethrown, and an
        // unnamed context is disposed either way.
        BaseModelContext c = await dbContext.GetContextAsync(tranName); // 13970308
        int res = 0;
        try
        {
            res = await c.ExecuteScalarAsync<int>(spName: "sp_Tolid_NextID2", paramList: null,
                tranName: tranName, token: token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await c.DisposeAsync();
        }

        return res;
    }
    #endregion---------------------------------------------------------------------

    #region GetAllReport------------------------------------------------------------
    // ReSharper disable once ArrangeTypeMemberModifiers
    /// <summary>
    ///     آماده سازی گزارش
    /// </summary>
    /// <param name="d1"></param>
    /// <param name="d2"></param>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    public async Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? d1, DateTime? d2, CancellationToken token, string tranName)
    {
        // Uses the same procedure as GetAllAsync but builds report rows that include the stored
        // sums, and it loads no details.
        List<TolidReportBusiness> lst = new();
        BaseModelContext c = await dbContext.GetContextAsync(tranName); // 13970308
        try
        {
            // d1 and d2 are not sent to the procedure, so every voucher is returned.
            using (DbDataReader dr = await c.ExecuteReaderAsync(spName: "sp_Tolid_SelectAll", paramList: null, tranName: tranName, token: token))
            {
                while (await dr.ReadAsync())
                    lst.Add(LoadReportAsync(dr, token));
                dr.Close();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await c.DisposeAsync();
        }
        // Unlike GetAllAsync, the rows are returned in reader order without sorting by date.
        return lst;
    }
    #endregion---------------------------------------------------------------------

    #region IEntityRepository-------------------------------------------------------

    // ReSharper disable once ArrangeTypeMemberModifiers
    public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
    {
        // Another alias for GetAsync. Its declared type is non-nullable, but when no row matches
        // it still passes on GetAsync's null.
        return GetAsync(guid, token, tranName);
    }

    #endregion----------------------------------------------------------------------
}
