using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Accounting.TafsiliCharts;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Db.Business.DbCache;
using EntityCache.Mapping.BusinessMappers.Sanad;
using EntityCache.Mapping.DbMappers.Sanad;
using EntityCache.Model;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.ConstValues;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Events;
using PacketParser.Extentions;
using PacketParser.Filters;
using PacketParser.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Sanad;

/// <summary>
/// Members that take a bare guid or number work on the header row, while the overloads that take a
/// guid together with a Document type work on the detail rows sharing that source guid and type.
/// </summary>
public class SanadV5PersistenceRepository
    : ISanadRepository, ISyncRepository<SanadBusiness>, IEditableDelivery, IRepository<SanadBusiness>, INoGuidRepository<SanadBusiness>, IDisposable
{
    private bool _isDisposed;
    private SanadDetailV5PersistenceRepository _manualArticles;
    private GardeshTafsil_ViewPersistenceRepository _autoArticles;
    private SanadDetailV5PersistenceRepository sanadDetRepo;
    #region Context

    /// <summary>
    /// Shared by all instances and keyed by context guid. TryAdd keeps the first registration, so a
    /// second repository built for the same context guid is not reachable through GetInstance.
    /// Dispose leaves the entry in place.
    /// </summary>
    private static ConcurrentDictionary<string, SanadV5PersistenceRepository> _instance = new ConcurrentDictionary<string, SanadV5PersistenceRepository>();
    /// <summary>
    /// Null when Context is null. It is passed to every business lookup and mapper in this class as
    /// the context key.
    /// </summary>
    public string ContextGuid
    {
        get
        {
            return Context?.Guid;
        }
    }

    public WebContextHolder Context
    {
        get
        {
            return DatabaseContext.Context;
        }
    }
    public ContextHolder DatabaseContext { get; private set; }

    /// <summary>
    /// Registers under db.Context.Guid before storing db, so db and its Context must be non-null.
    /// Both detail repositories are built on the same ContextHolder, and LoadDataAsync reads
    /// details through _manualArticles.
    /// </summary>
    public SanadV5PersistenceRepository(ContextHolder db)
    {
        _instance.TryAdd(db.Context.Guid, this);
        DatabaseContext = db;

        _manualArticles = new SanadDetailV5PersistenceRepository(db);
        _autoArticles = new GardeshTafsil_ViewPersistenceRepository(db);
    }

    #endregion Context

    #region Methods

    /// <summary>
    /// Returns null when no repository has been registered for contextGuid. A null key makes
    /// ConcurrentDictionary throw, and that exception is logged and rethrown.
    /// </summary>
    public static SanadV5PersistenceRepository GetInstance(string contextGuid)
    {
        SanadV5PersistenceRepository instance = null;
        try
        {

            _instance.TryGetValue(contextGuid, out var ins);
            instance = ins;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return instance;
    }

    public Task<EntityCache.Business.SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<List<EntityCache.Business.Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public IItemAsyncMapper<Sanads, EntityCache.Business.SanadBusiness> MapFromDatabase
    {
        get;
    }

    public IItemAsyncMapper<EntityCache.Business.SanadBusiness, Sanads> MapToDatabase
    {
        get;
    }

    public bool HasStatus { get; }
    public bool HasModified { get; }

    /// <summary>
    /// Turns the current row of a sp_Sanad_SelectRow* reader into a SanadBusiness. A SanadNo of
    /// zero or less is replaced by SanadBusiness.NextIdAsync, so a row stored with SanadNo 0 comes
    /// back carrying the number that call returns rather than 0. With isLoadDets false only the
    /// header is filled; otherwise the detail rows for the item's number are fetched, mapped and
    /// attached.
    /// </summary>
    private async Task<EntityCache.Business.SanadBusiness> LoadDataAsync(DbDataReader dr, bool isLoadDets, CancellationToken token, string tranName = "")
    {
        SanadBusiness retObj = null;
        try
        {
            // Unboxed straight to int, so the SanadNo column must hold an int value.
            int sanadNo = (int)dr["SanadNo"];
            if (sanadNo <= 0)
            {
                sanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
            }
            // The number worked out above is given to the constructor and is also set again below
            // when the column is present.
            var item = new SanadBusiness(ContextGuid, sanadNo);

            if (dr["SanadNo"] != DBNull.Value)
            {
                item.SanadNo = sanadNo;
            }

            if (dr["SanadST"] != DBNull.Value)
            {
                item.SanadSt = (SanadSt)dr["SanadST"];
            }

            if (dr["Date"] != DBNull.Value)
            {
                item.DateM = (DateTime)dr["Date"];
            }

            if (dr["Description"] != DBNull.Value)
            {
                item.Description = dr["Description"].ToString();
            }

            if (dr["GUID"] != DBNull.Value)
            {
                item.Guid = (Guid)dr["GUID"];
            }

            if (dr["CashierGuid"] != DBNull.Value)
            {
                item.UserGuid = (Guid)dr["CashierGuid"];
            }

            if (dr["Type"] != DBNull.Value)
            {
                // Type arrives as a boxed short. Unboxing needs the exact boxed type, so the value
                // goes through short before the enum cast.
                item.SanadType = (SanadType)(short)dr["Type"];
            }

            // Set after every assignment above so that a freshly loaded entity ends up marked
            // unchanged, whatever those setters did to its status.
            item.ChangeStatus = EntityChangeSt.None;

            if (!isLoadDets)
            {
                return item;
            }

            {
                var sanadDetRepo = _manualArticles;
                // The detail query uses the number reported by item.GetSanadNoAsync rather than
                // the local sanadNo, and reads from _manualArticles, the detail repository created
                // together with this one.
                var sanadNoReal = await item.GetSanadNoAsync(token, tranName);
                var details = await sanadDetRepo.GetAllSanadDetailsAsync(sanadNoReal, tranName);
                var x = SanadDetMapper.Instance.MapListAsync(ContextGuid, details, new List<Sanad_DetBusiness>(), tranName);
                // Details are attached only after they are fully mapped, so a mapping failure
                // leaves the header unreturned and the exception goes to the catch below.
                await item.AddRangeToListSanadAsync(await x);
            }

            retObj = item;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return retObj;
    }

    /// <summary>
    /// Maps one row of sp_VSanadDetail_GetByGuidType to a detail. asGuid, asType and ordinal come
    /// from the caller, so every row of one read shares the same source guid and type and gets
    /// ordinals 0, 1, 2 in read order. Moein and tafsil are set through async setters that take the
    /// token and transaction name.
    /// </summary>
    private async Task<Sanad_DetBusiness> LoadDataVSanadDetail(DbDataReader dr, Guid asGuid, Document asType, int ordinal, CancellationToken token, string tranName)
    {
        var item = new Sanad_DetBusiness(ContextGuid, EnSystem.None, asGuid, asType, ordinal);
        try
        {
            if (dr["Description"] != DBNull.Value)
            {
                item.RowDesc = dr["Description"].ToString();
            }

            if (dr["Debit"] != DBNull.Value)
            {
                item.Debit = (decimal)dr["Debit"];
            }

            if (dr["Credit"] != DBNull.Value)
            {
                item.Credit = (decimal)dr["Credit"];
            }

            if (dr["GUID"] != DBNull.Value)
            {
                item.Guid = (Guid)dr["GUID"];
            }

            if (dr["QT"] != DBNull.Value)
            {
                // QT is read as a double and then converted, because unboxing a boxed double
                // straight to decimal throws InvalidCastException.
                item.Qt = (decimal)(double)dr["QT"];
            }

            if (dr["DecimalGuid"] != DBNull.Value)
            {
                item.DecimalGuid = (Guid)dr["DecimalGuid"];
            }

            if (dr["MoeinGuid"] != DBNull.Value)
            {
                // Set through an awaited setter rather than a property, so this row's mapping
                // waits for that call before the tafsil is set.
                await item.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);
            }

            if (dr["TafsilGuid"] != DBNull.Value)
            {
                await item.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return item;
    }


    /// <summary>
    /// Runs SP_Sanad_Update_50_Manual with the mode, new and old numbers, old date text and
    /// cashier, and returns the procedure's scalar as an int, or 0 when it returns no value. A
    /// scalar that is not a boxed int throws on the cast, and that is logged and rethrown.
    /// </summary>
    public async Task<int> UpdateVSanadDetailAsync(short mode, Guid guid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, CancellationToken token, string tranName)
    {
        int retVal = 0;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@ModifiedMode", mode),
                        new ("@Guid", guid),
                        new ("@SanadNO", sanadNo),
                        new ("@OLDSanadNO", oldSanadNo),
                        new ("@cashierGuid", cashierGuid),
                        new ("@OLDDateSH", oldDateSh)
                    };
            var val = await c.ExecuteScalarAsync<object>("SP_Sanad_Update_50_Manual", p, tranName, token);
            if (val != null)
            {
                retVal = (int)val;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // Only a context opened for this call is released. With a transaction name, the
            // connection belongs to the caller's transaction and has to stay open for its later
            // commands.
            if (string.IsNullOrEmpty(tranName))
            {
                c?.DisposeAsync();
            }
        }
        return retVal;
    }

    /// <summary>
    /// Runs SP_Sanad_Update_24_AnbarGardani with the OrderMode sent as a short. Failures are stored
    /// in the returned info instead of thrown, so callers must inspect it to learn whether the
    /// update ran.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> UpdateVSanadDetailAsync_AnbarGardani(OrderMode mode, Guid guid, int sanadNo, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@ModifiedMode", (short)mode),
                        new ("@Guid", guid),
                        new ("@SanadNO", sanadNo)
                    };
            res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Sanad_Update_24_AnbarGardani", p, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                c?.DisposeAsync();
            }
        }
        return res;
    }

    public Task<int> GetSanadNoByGuidAsync(Guid Guid, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Runs SP_Sanad_Sort with no parameters. An error comes back inside the result rather than as
    /// an exception.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName)
    {
        var c = await DatabaseContext.GetContextAsync(tranName);
        var res = new ReturnedSaveFuncInfo();
        try
        {
            res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Sanad_Sort", null, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync();
            }
        }

        return res;
    }

    /// <summary>
    /// Asks sp_Sanad_NextSanadNO for the next number as an int. LoadDataAsync, by contrast, gets
    /// its replacement number from SanadBusiness.NextIdAsync.
    /// </summary>
    public async Task<int> NextIdAsync(CancellationToken token, string tranName)
    {
        int res = 0;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            res = await c.ExecuteScalarAsync<int>("sp_Sanad_NextSanadNO", null, tranName, token);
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
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// True when at least one detail row exists for sanadNo. It reaches the detail repository
    /// registered for ContextGuid through that repository's static GetInstance, not through the
    /// _manualArticles field.
    /// </summary>
    public async Task<bool> IsVSanadDetailAsync(int sanadNo, CancellationToken token, string tranName)
    {
        try
        {
            var res = await SanadDetailV5PersistenceRepository.GetInstance(ContextGuid).GetAllSanadDetailsAsync(sanadNo, tranName);
            return res.Count > 0;
        }

        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Loads a header by number together with all its details. When the header row is missing but
    /// detail rows carry that number, an unsaved SanadBusiness is built from the first detail row;
    /// when neither exists the result is null.
    /// </summary>
    public async Task<EntityCache.Business.SanadBusiness> GetAsync(int sanadNo, CancellationToken token, string tranName)
    {
        SanadBusiness res = null;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@SanadNO", sanadNo)
                    };

            using (DbDataReader dr = await c.ExecuteReaderAsync("sp_Sanad_SelectRow_SanadNO", p, tranName, token))
            {
                if (await dr.ReadAsync())
                {
                    res = await LoadDataAsync(dr, true, token, tranName);
                }

                // Closed before the fallback detail query runs on the same context.
                dr.Close();

                //----------اگر سند وجود در داخل جدول سند نداد اما در داخل جدول جزء سند داشت
                if (res == null)
                {
                    // Only reached when the header query returned no row.
                    List<WebSanad_Det> x = await SanadDetailV5PersistenceRepository
                        .GetInstance(ContextGuid).GetAllSanadDetailsAsync(sanadNo, tranName);
                    if (x != null && x.Any())
                    {
                        WebSanad_Det y = x.FirstOrDefault();
                        // ایجاد سند بدون ذخیره در دیتابیس
                        res = new SanadBusiness(ContextGuid, y.SanadNo)
                        {
                            Description = y?.Description,
                            Status = true,
                            DateM = y.DateM,
                            SanadSt = y.SanadST,
                            Modified = DateTime.Now,
                            UserGuid = y.CashierGuid
                        };

                        // The first detail's AsGuid becomes the header guid when it has one;
                        // otherwise a new random guid is used, which differs on every call for the
                        // same number.
                        if ((y?.AsGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            res.Guid = y.AsGuid;
                        }
                        else
                        {
                            res.Guid = Guid.NewGuid();
                        }

                        // The rebuilt header is marked New only when the first detail has a
                        // nonzero number and no detail row is of type BargashtCheque; otherwise
                        // ChangeStatus stays as the constructor left it.
                        if (y.SanadNo != 0)
                        {
                            if (x == null || !x.Any(q => q.AsType == Document.BargashtCheque))
                            {
                                res.ChangeStatus = EntityChangeSt.New;
                            }
                        }

                        // Replaces the number taken from the first detail with the requested one.
                        res.SanadNo = sanadNo;
                        // اضافه کردن جزء سند ها به سند

                        await res.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, x, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.None, false, token);
                    }
                }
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Returns SanadSt.AllSanads when the procedure gives no value or an empty one. Otherwise the
    /// value's text is parsed with ParseToShort, given 0 as its default, and cast to SanadSt; a
    /// returned 3 thus becomes (SanadSt)3.
    /// </summary>
    public async Task<SanadSt> GetSanadStBySanadNoAsync(int SanadNO, CancellationToken token, string tranName)
    {
        SanadSt res = SanadSt.AllSanads;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@SanadNo", SanadNO)
                    };

            var val = await c.ExecuteScalarAsync<object>("sp_Sanad_GetSanadStBySanadNo", p, tranName, token);
            if (val != null && !string.IsNullOrEmpty(val.ToString()))
            {
                res = (SanadSt)Utilities.ParseToShort(val.ToString(), 0);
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }
    /// <summary>
    /// Same lookup keyed by source guid and Document type through sp_Sanad_GetSanadStById, with the
    /// same AllSanads result when nothing is found.
    /// </summary>
    public async Task<SanadSt> GetSanadStByGuidTypeAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
        SanadSt res = SanadSt.AllSanads;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@SanadGuid", sanadGuid),
                        new ("@SanadType", sanadType)
                    };

            var val = await c.ExecuteScalarAsync<object>("sp_Sanad_GetSanadStById", p, tranName, token);
            if (val != null && !string.IsNullOrEmpty(val.ToString()))
            {
                res = (SanadSt)Utilities.ParseToShort(val.ToString(), 0);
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Rebuilds a header from its detail rows: it reads every row for the source guid and type,
    /// then loads the header by the number found on them. Returns null when there is no detail row.
    /// The details already read are attached in every case, so the header itself is loaded with
    /// isLoadDets false and they are not fetched twice.
    /// </summary>
    public async Task<EntityCache.Business.SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName)
    {
        SanadBusiness item = null;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@AsGuid", SanadGuid),
                        new ("@AsType", (short)SanadType)
                    };

            using (DbDataReader dr = await c.ExecuteReaderAsync("sp_VSanadDetail_GetByGuidType", p, tranName, token))
            {
                var DetList = new List<Sanad_DetBusiness>();

                // Cashier and date come from the first row where each column is non-null; later
                // rows do not replace them.
                Guid cashierGuid = Guid.Empty;
                DateTime? date = null;
                int sanadNo = 0;
                var ordinal = 0;
                while (await dr.ReadAsync())
                {
                    if (dr["CashierGuid"] != DBNull.Value && cashierGuid == Guid.Empty)
                        cashierGuid = (Guid)dr["CashierGuid"];

                    if (dr["Date"] != DBNull.Value && date == null)
                        date = (DateTime)dr["Date"];

                    // The ordinal is post-incremented, so the first row gets 0.
                    DetList.Add(await LoadDataVSanadDetail(dr, SanadGuid, SanadType, ordinal++, token, tranName));

                    // Unlike cashier and date, SanadNO is overwritten on every non-null row, so
                    // the last such row wins. With rows numbered 7, 7 and 9 the header is looked
                    // up as 9.
                    if (dr["SanadNO"] != DBNull.Value)
                    {
                        sanadNo = (int)dr["SanadNO"];
                    }
                }

                dr.Close();

                // No detail rows means nothing to rebuild, so null is returned before any header
                // query.
                if (DetList.Count <= 0)
                {
                    return item;
                }

                Sanad_DetBusiness det = DetList.FirstOrDefault();


                // The header query reuses the context after the detail reader has been closed.
                p = new List<SqlParameter>() {
                            new ("@SanadNO", sanadNo)
                        };

                using (var SanadDr = await c.ExecuteReaderAsync("sp_Sanad_SelectRow_SanadNO", p, tranName, token))
                {
                    if (await SanadDr.ReadAsync())
                    {
                        item = await LoadDataAsync(SanadDr, false, token, tranName);
                    }

                    SanadDr.Close();
                    if (item == null)
                    {
                        // The header is built from the collected values: description from the
                        // first detail, date and cashier as gathered above.
                        item = new SanadBusiness(ContextGuid, sanadNo)
                        {
                            Guid = Guid.NewGuid(),
                            Description = det?.RowDesc,
                            Status = true,
                            Modified = DateTime.Now,
                            DateM = (DateTime)date,
                            UserGuid = cashierGuid,
                        };
                        // A missing header with number 0 is marked Deleted and any other number
                        // New; SanadNo is then set explicitly after the initializer.
                        if (sanadNo != 0)
                        {
                            item.ChangeStatus = EntityChangeSt.New;
                        }
                        else
                        {
                            item.ChangeStatus = EntityChangeSt.Deleted;
                        }

                        item.SanadNo = sanadNo;
                    }
                    // Runs whether the header was read from the database or built above, so the
                    // returned header always carries the details from the first query.
                    await item.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, DetList, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.None, false, token);
                }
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
            {
                await c.DisposeAsync();
            }
        }
        return item;
    }

    /// <summary>
    /// Loads by header guid through GetAsync, with details.
    /// </summary>
    public Task<EntityCache.Business.SanadBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
    {
        return GetAsync(guid, token, tranName);
    }

    private EntityCache.Business.Accounting.SanadReportBusiness LoadSanadReportBusiness(DbDataReader dr)
    {
        var item = new EntityCache.Business.Accounting.SanadReportBusiness(ContextGuid);
        try
        {
            if (dr["SANADNO"] != DBNull.Value)
            {
                item.SanadNo = (int)dr["SANADNO"];
            }

            if (dr["SANADST"] != DBNull.Value)
            {
                item.SanadSt = (SanadSt)dr["SANADST"];
            }

            if (dr["SANADID"] != DBNull.Value)
            {
                item.SanadId = (int)dr["SANADID"];
            }

            throw new NotImplementedException();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// The number, sum, debit, credit, description and code ranges from the filter are sent every
    /// time. The cashier, moein, tafsil, date and status filters are added only when set, so an
    /// unset optional filter is absent from the procedure call rather than sent as null or an empty
    /// guid.
    /// </summary>
    public async Task<IEnumerable<EntityCache.Business.Accounting.SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName)
    {
        var res = new List<EntityCache.Business.Accounting.SanadReportBusiness>();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {


            var p = new List<SqlParameter>()
            {
                new ("@Number_1", filter.NumberFrom),
                new ("@Number_2", filter.NumberTo),
                new ("@Sum1", filter.SumFrom),
                new ("@Sum2", filter.SumTo),
                new ("@Description", filter.Description),
                new ("@Debit_Min", filter.DebitFrom),
                new ("@Debit_Max", filter.DebitTo),
                new ("@Credit_Min", filter.CreditFrom),
                new ("@Credit_Max", filter.CreditTo),
                new ("@RowDescription", filter.RowDescription),
                new ("@HesabCode1", filter.MoeinCodeFrom),
                new ("@HesabCode2", filter.MoeinCodeTo),
                new ("@HesabFullCode1", filter.TafsilCodeFrom),
                new ("@HesabFullCode2", filter.TafsilCodeTo)
            };

            // A null guid or Guid.Empty counts as unset.
            if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
            {
                p.Add(new("@cashierGuid", filter.CashierGuid));
            }

            if (filter.MoeinGuid != null && filter.MoeinGuid != Guid.Empty)
            {
                p.Add(new("@MoeinGuid", filter.MoeinGuid));
            }

            if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
            {
                p.Add(new("@tafsilGuid", filter.TafsilGuid));
            }

            if (filter.DateFrom is not null)
            {
                p.Add(new("@Date1", filter.DateFrom));
            }

            if (filter.DateTo is not null)
            {
                p.Add(new("@Date2", filter.DateTo));
            }

            if (filter.SanadStatus is not null)
            {
                p.Add(new("@SanadST", filter.SanadStatus));
            }
            using (var dr = await c.ExecuteReaderAsync("sp_Sanad_Auto_Filter", p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    res.Add(LoadSanadReportBusiness(dr));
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Reads the rows between the two dates and maps each one with LoadDataReport. The
    /// pre-increment numbers RowIndex from 1, and since no fallback guids are given, moein and
    /// tafsil come only from the row's debit or credit columns.
    /// </summary>
    public async Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
    {
        var ret = new List<SanadDetReportBusiness>();
        // Disposed at the end of the method by the using declaration, so it spans the whole call
        // including the reads.
        using var monitor = new JaegerMonitor();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
            {
                new ("@D1", date1),
                new ("@D2", date2),
            };
            using (var dr = await c.ExecuteReaderAsync("sp_VRozname_SelectByDate", p, tranName, token))
            {
                int index = 0;
                while (await dr.ReadAsync())
                {
                    ret.Add(LoadDataReport(ContextGuid, dr, ++index, null, null, null, false, token));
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
            {
                await c.DisposeAsync();
            }
        }
        return ret;
    }

    /// <summary>
    /// Chooses the procedure from the report type: sp_RoznameKOL_Tajmiee_Days for Tajmiee_RoozMah
    /// and sp_RoznameKOL_Tajmiee_Month for Tajmiee_MahSal. Any other type returns null, not an
    /// empty list, so callers must check for null.
    /// </summary>
    public async Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(EnDaftarRoznameReportType type, DateTime date1, DateTime date2, string tranName, CancellationToken token)
    {
        var ret = new List<SanadDetRoznameKolBusiness>();
        using var monitor = new JaegerMonitor();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            string procedureName = "";
            switch (type)
            {
                case EnDaftarRoznameReportType.Tajmiee_RoozMah:
                    procedureName = "sp_RoznameKOL_Tajmiee_Days";
                    break;
                case EnDaftarRoznameReportType.Tajmiee_MahSal:
                    procedureName = "sp_RoznameKOL_Tajmiee_Month";
                    break;
            }

            if (string.IsNullOrEmpty(procedureName))
            {
                // Returns from inside try, so the finally block still releases the context opened
                // above.
                return null;
            }

            var p = new List<SqlParameter>()
        {
                new ("@Date1", date1),
                new ("@Date2", date2),
        };
            using (var dr = await c.ExecuteReaderAsync(procedureName, p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    // Checked on every row so that a cancelled report stops between rows. The
                    // OperationCanceledException catch below rethrows it without logging it as an
                    // error.
                    token.ThrowIfCancellationRequested();
                    ret.Add(LoadDataRoznameKol(ContextGuid, dr));
                }
                dr.Close();
            }
        }
        catch (OperationCanceledException)
        {
            throw;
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
                await c.DisposeAsync();
            }
        }
        return ret;
    }
    /// <summary>
    /// Returns one MoeinTafsilReportModel per row of SP_RPT_Moein2Tafsils for a moein guid and date
    /// range, with the token checked on each row.
    /// </summary>
    public async Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid, string tranName, CancellationToken token)
    {
        var ret = new List<MoeinTafsilReportModel>();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
            {
                new ("@Date1", date1),
                new ("@Date2", date2),
                new ("@MoeinGuid", moeinGuid),
            };
            using (var dr = await c.ExecuteReaderAsync("SP_RPT_Moein2Tafsils", p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    token.ThrowIfCancellationRequested();
                    ret.Add(LoadDataMoeinTafsilReport(dr));
                }
                dr.Close();
            }
        }
        catch (OperationCanceledException)
        {
            throw;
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
                await c.DisposeAsync();
            }
        }
        return ret;
    }
    /// <summary>
    /// Works like GetMoein2TafsilsRptAsync but is keyed by a tafsil guid through
    /// SP_RPT_Tafsil2Moeins. Both share LoadDataMoeinTafsilReport, so both procedures must return
    /// the same column set.
    /// </summary>
    public async Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token)
    {
        var ret = new List<MoeinTafsilReportModel>();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
            {
                new ("@Date1", date1),
                new ("@Date2", date2),
                new ("@TafsilGuid", tafsilGuid),
            };
            using (var dr = await c.ExecuteReaderAsync("SP_RPT_Tafsil2Moeins", p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    token.ThrowIfCancellationRequested();
                    ret.Add(LoadDataMoeinTafsilReport(dr));
                }
                dr.Close();
            }
        }
        catch (OperationCanceledException)
        {
            throw;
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
                await c.DisposeAsync();
            }
        }
        return ret;
    }

    /// <summary>
    /// Takes a single date and maps the rows of sp_Hesab_Select_AzTaraz with LoadDataRoznameKol.
    /// That procedure must return KolName, CodeKol, Debit, Credit and SanadNO, because the mapper
    /// reads each column by name.
    /// </summary>
    public async Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token)
    {
        var ret = new List<SanadDetRoznameKolBusiness>();
        using var monitor = new JaegerMonitor();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
            {
                new ("@Date", date),
            };

            using (var dr = await c.ExecuteReaderAsync("sp_Hesab_Select_AzTaraz", p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    token.ThrowIfCancellationRequested();
                    ret.Add(LoadDataRoznameKol(ContextGuid, dr));
                }
                dr.Close();
            }
        }
        catch (OperationCanceledException)
        {
            throw;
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
                await c.DisposeAsync();
            }
        }

        return ret;
    }
    /// <summary>
    /// CodeKol is converted through its text with ParseToLong, so any numeric column type works for
    /// it. Debit and Credit must be decimal and SanadNO must be int, because those are unboxed
    /// directly.
    /// </summary>
    private SanadDetRoznameKolBusiness LoadDataRoznameKol(string contextGuid, DbDataReader dr)
    {
        var item = new SanadDetRoznameKolBusiness(contextGuid);
        try
        {
            if (dr["KolName"] != DBNull.Value)
            {
                item.KolName = dr["KolName"].ToString();
            }

            if (dr["CodeKol"] != DBNull.Value)
            {
                item.CodeKol = Utilities.ParseToLong(dr["CodeKol"].ToString());
            }

            if (dr["Debit"] != DBNull.Value)
            {
                item.Debit = (decimal)dr["Debit"];
            }

            if (dr["Credit"] != DBNull.Value)
            {
                item.Credit = (decimal)dr["Credit"];
            }

            if (dr["SanadNO"] != DBNull.Value)
            {
                item.SanadNo = (int)dr["SanadNO"];
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return item;
    }

    /// <summary>
    /// Maps one report row. Each item gets a new random Guid, so item guids differ between two runs
    /// of the same report. SanadNo is kept as text and only when it is above zero, so a row with 0
    /// leaves it unset. Moein and tafsil are first chosen by side, then optionally replaced by
    /// plain columns, then filled from the fallback arguments.
    /// </summary>
    private SanadDetReportBusiness LoadDataReport(string contextGuid, DbDataReader dr, int index, Guid? kolGuid, Guid? moeinGuid, Guid? tafsilGuid, bool isFromGardesh, CancellationToken token)
    {
        var item = new SanadDetReportBusiness(contextGuid);
        try
        {
            // Checked before the row is read, so a cancelled token stops mapping even while rows
            // remain.
            token.ThrowIfCancellationRequested();
            item.RowIndex = index;
            item.Guid = Guid.NewGuid();

            if (dr["AsGuid"] != DBNull.Value)
            {
                item.AsGuid = (Guid)dr["AsGuid"];
            }

            if (dr["AsType"] != DBNull.Value)
            {
                item.AsType = Utilities.ParseToShort(dr["AsType"].ToString(), 0);
            }

            if (dr["Credit"] != DBNull.Value)
            {
                item.Credit = (decimal)dr["Credit"];
            }

            if (dr["Debit"] != DBNull.Value)
            {
                item.Debit = (decimal)dr["Debit"];
            }

            if (dr["Date"] != DBNull.Value)
            {
                // The stored date is converted to Shamsi calendar text; only that form is set on
                // the item here.
                item.DateSh = PacketParser.Calendar.MiladiToShamsi((DateTime)dr["Date"]);
            }

            if (dr["DecimalGuid"] != DBNull.Value)
            {
                item.DecimalGuid = (Guid)dr["DecimalGuid"];
            }

            if (dr["SanadDesc"] != DBNull.Value)
            {
                item.Description = dr["SanadDesc"].ToString();
            }

            if (dr["Qt"] != DBNull.Value)
            {
                item.Qt = Utilities.ParseTofloat(dr["Qt"].ToString(), 0f, 3);
            }

            if (dr["SanadNo"] != DBNull.Value && (int)dr["SanadNo"] > 0)
            {
                item.SanadNo = dr["SanadNo"].ToString();
            }

            if (dr["CashierGuid"] != DBNull.Value)
            {
                item.UserGuid = (Guid)dr["CashierGuid"];
            }

            // A row with a positive credit takes the credit side's tafsil and moein, and a credit
            // of 0 or less uses the debit side. For example, Credit 250 reads CreditMoeinGuid,
            // while Credit 0 with Debit 250 reads DebitMoeinGuid.
            if (item.Credit > 0)
            {
                if (dr["CreditTafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["CreditTafsilGuid"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }
            }
            else
            {
                if (dr["DebitTafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["DebitTafsilGuid"];
                }

                if (dr["DebitMoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["DebitMoeinGuid"];
                }
            }

            // Rows from the gardesh procedures carry plain MoeinGuid, TafsilGuid and AsGuid
            // columns; when those are present they replace the side-based values above. The reader
            // must include these columns whenever isFromGardesh is true.
            if (isFromGardesh)
            {
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["AsGuid"] != DBNull.Value)
                {
                    item.AsGuid = (Guid)dr["AsGuid"];
                }
            }

            // Fallbacks fill only the guids still empty after the row was read. KolGuid is never
            // read from the row, so it can come only from kolGuid. For example, GetReportAsync for
            // one moein passes its guid, so a row whose side columns were null still gets that
            // moein.
            if (item.KolGuid == Guid.Empty && kolGuid.HasValue)
            {
                item.KolGuid = kolGuid.Value;
            }

            if (item.MoeinGuid == Guid.Empty && moeinGuid.HasValue)
            {
                item.MoeinGuid = moeinGuid.Value;
            }

            if (item.TafsilGuid == Guid.Empty && tafsilGuid.HasValue)
            {
                item.TafsilGuid = tafsilGuid.Value;
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return item;
    }


    public async Task<SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
        return await GetAsync(sanadGuid, sanadType, true, token, tranName);
    }


    /// <summary>
    /// Dispatches by level. code1 and code2 bound kol codes for kol, moein codes for Moein
    /// (narrowed to kolGuid when given), and tafsil codes for Tafsil (narrowed to the moein whose
    /// code is codeMoein). Any other level returns an empty list. maxParalelThreads caps the
    /// concurrent per-account queries.
    /// </summary>
    public async Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token)
    {
        var res = new List<SanadDetReportBusiness>();
        using var monitor = new JaegerMonitor();
        try
        {
            switch (level)
            {
                case ENHesabLevel.kol:
                    res = await GetKolGardeshAsync(code1, code2, date1, date2, maxCount, maxParalelThreads, tranName, token);
                    break;
                case ENHesabLevel.Moein:
                    res = await GetMoeinGardeshAsync(code1, code2, date1, date2, kolGuid, maxCount, maxParalelThreads, tranName, token);
                    break;
                case ENHesabLevel.Tafsil:
                    res = await GetTafsilGardeshAsync(code1, code2, codeMoein, date1, date2, maxCount, maxParalelThreads, tranName, token);
                    break;
                default:
                    break;
            }

            return res;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Deletes the rows belonging to one source guid and type through
    /// sp_Sanad_DeleteRowsByAsGuid_AsType. Failures are returned in the result rather than thrown.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@AsGuid", asGuid),
                        new ("@AsType", asType)
                    };
            res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Sanad_DeleteRowsByAsGuid_AsType", p, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    #endregion Methods

    public bool IsDisposed
    {
        get
        {
            return _isDisposed;
        }
    }
    /// <summary>
    /// Calling this twice is harmless: the flag makes every later call return at once. Disposal
    /// releases the ContextHolder and clears DatabaseContext, so Context and every database method
    /// depend on it and cannot be used afterwards. Errors during disposal are logged, not thrown.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            // Set before the context is disposed, so a throwing Dispose still leaves the
            // repository marked as disposed.
            _isDisposed = true;
            DatabaseContext?.Dispose();
            DatabaseContext = null;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.SanadBusiness item,
                               short tryCount,
                               CancellationToken token,
                               string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.SanadBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<IEnumerable<EntityCache.Business.SanadBusiness>> GetAllAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }


    public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException("Please Use Another Methode With AsType , AsGuid");
    }

    /// <summary>
    /// Looks up the header by its own guid through sp_Sanad_SelectRow and loads its details. Unlike
    /// the number overload it does no rebuild from detail rows, so a missing header returns null.
    /// </summary>
    public async Task<SanadBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        SanadBusiness res = null;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@Guid", guid)
                    };

            using (DbDataReader dr = await c.ExecuteReaderAsync("sp_Sanad_SelectRow", p, tranName, token))
            {
                if (await dr.ReadAsync())
                {
                    res = await LoadDataAsync(dr, true, token, tranName);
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }
    /// <summary>
    /// Same result as GetFromDbAsync(guid): both go straight to GetAsync by header guid.
    /// </summary>
    public Task<SanadBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
    {
        return GetAsync(guid, token, tranName);
    }



    public Task<IEnumerable<SanadBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
    {
        throw new NotImplementedException();
    }

    public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Counts through sp_Sanad_CountOFAutoSanadWithDiffrentDate using the number, the date and two
    /// source guid/type pairs. Returns 0 without querying for a date before 1 January 1900, such as
    /// default(DateTime), and 0 when the procedure returns no value.
    /// </summary>
    public async Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName)
    {
        int res = 0;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            // The early return sits inside try, so finally still releases the context already
            // opened above.
            if (dateM < new DateTime(1900, 1, 1))
            {
                return res;
            }

            var p = new List<SqlParameter>() {
                        new ("@SanadNO", sanadNo),
                        new ("@DateM", dateM),
                        new ("@AsGuid1", asGuid1),
                        new ("@ASType1", asType1),
                        new ("@AsGuid2", asGuid2),
                        new ("@ASType2", asType2)
                    };
            var val = await c.ExecuteScalarAsync<object>("sp_Sanad_CountOFAutoSanadWithDiffrentDate", p, tranName, token);
            if (val == null)
            {
                return res;
            }

            // The scalar is parsed through its text with 0 as ParseToInt's default, so it does not
            // need to be a boxed int.
            res = Utilities.ParseToInt(val.ToString(), 0);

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
                await c.DisposeAsync();
            }
        }
        return res;
    }
    public EntityCache.Business.SanadBusiness Get(Guid guid, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public Task<List<Sanad_DetBusiness>> GetSanadBardashtAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
    {
        throw new NotImplementedException();
    }

    public Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// False when the procedure returns nothing. Otherwise the scalar's text is parsed with
    /// ParseToBoolean, given false as its default.
    /// </summary>
    public async Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
    {
        var c = await DatabaseContext.GetContextAsync(tranName);
        bool res = false;
        try
        {
            var p = new List<SqlParameter>() {
                    new ("@SanadGuid", sanadGuid)
                };
            var val = await c.ExecuteScalarAsync<object>("sp_Sanad_CheckGhest", p, tranName, token);
            if (val == null)
            {
                return false;
            }
            res = Utilities.ParseToBoolean(val.ToString(), false);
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
                await c.DisposeAsync();
            }
        }

        return res;
    }


    /// <summary>
    /// Sends the tafsil guid and the source guid and type, with the type as a short, to
    /// sp_GetBeforeAccount. The scalar's text is parsed as decimal through the statically imported
    /// ParseToDecimal with 0 as default, and a missing value also gives 0.
    /// </summary>
    public async Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName)
    {
        decimal res = 0;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                    new ("@TafsilGuid", tafsilGuid),
                    new ("@AsGuid", asGuid),
                    new ("@AsType", (short)asType)
                };
            var val = await c.ExecuteScalarAsync<object>("sp_GetBeforeAccount", p, tranName, token);
            if (val != null)
            {
                res = ParseToDecimal(val.ToString(), 0);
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Guid.Empty when the procedure returns nothing, an empty value, or text that is not a guid;
    /// otherwise the parsed guid.
    /// </summary>
    public async Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
    {

        Guid res = Guid.Empty;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                    new ("@SanadNo", sanadNo)
                };
            var val = await c.ExecuteScalarAsync<object>("sp_Sanad_GetGuidBySanadNo", p, tranName, token);
            if (val != null && !string.IsNullOrEmpty(val.ToString()))
            {
                if (Guid.TryParse(val.ToString(), out var g))
                {
                    res = Guid.Parse(val.ToString());
                }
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public async Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName)
    {
        var c = await DatabaseContext.GetContextAsync(tranName);
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var p = new List<SqlParameter>()
                    {
                        new("@SanadNOs", sansdNos),
                        new("@ST", st),
                    };

            res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Change_SanadST", p, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }


    /// <summary>
    /// Lists one tafsil's rows across a moein code range and a date range. Rows are mapped with
    /// isFromGardesh true, so the plain MoeinGuid and TafsilGuid columns override the side-based
    /// ones, and tafsilGuid fills any row still lacking a tafsil. RowIndex starts at 1.
    /// </summary>
    public async Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1,
                                                                          DateTime d2,
                                                                          Guid tafsilGuid,
                                                                          string moeinCode1,
                                                                          string moeinCode2,
                                                                          string tranName,
                                                                          CancellationToken token)
    {
        var ret = new List<SanadDetReportBusiness>();
        using var monitor = new JaegerMonitor();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                    new ("@Date1", d1),
                    new ("@Date2", d2),
                    new ("@TafsilGuid", tafsilGuid),
                    new ("@CodeMoein1", moeinCode1),
                    new ("@CodeMoein2", moeinCode2),
            };
            using (var dr = await c.ExecuteReaderAsync("sp_HesabTafsilMoeins_FillAll_New", p, tranName, token))
            {
                int index = 0;
                while (await dr.ReadAsync())
                {
                    ret.Add(LoadDataReport(ContextGuid, dr, ++index, null, null, tafsilGuid, true, token));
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
            {
                await c.DisposeAsync();
            }
        }
        return ret;
    }


    /// <summary>
    /// Copies three debit, credit and count groups, suffixed FD, TD and ED, plus moein and tafsil
    /// code, name and account. Counts go through text with ParseToInt; codes are unboxed as long,
    /// so Moein_Code and Tafsil_Code must be bigint columns, and the money columns must be decimal.
    /// </summary>
    private MoeinTafsilReportModel LoadDataMoeinTafsilReport(DbDataReader dr)
    {
        var item = new MoeinTafsilReportModel();
        try
        {
            if (dr["MoeinGuid"] != DBNull.Value)
            {
                item.MoeinGuid = (Guid)dr["MoeinGuid"];
            }
            if (dr["TafsilGuid"] != DBNull.Value)
            {
                item.TafsilGuid = (Guid)dr["TafsilGuid"];
            }
            if (dr["Debit_FD"] != DBNull.Value)
            {
                item.Debit_FD = (decimal)dr["Debit_FD"];
            }
            if (dr["Credit_FD"] != DBNull.Value)
            {
                item.Credit_FD = (decimal)dr["Credit_FD"];
            }
            if (dr["Count_FD"] != DBNull.Value)
            {
                item.Count_FD = ParseToInt(dr["Count_FD"].ToString(), 0);
            }
            if (dr["Debit_TD"] != DBNull.Value)
            {
                item.Debit_TD = (decimal)dr["Debit_TD"];
            }
            if (dr["Credit_TD"] != DBNull.Value)
            {
                item.Credit_TD = (decimal)dr["Credit_TD"];
            }
            if (dr["Count_TD"] != DBNull.Value)
            {
                item.Count_TD = ParseToInt(dr["Count_TD"].ToString(), 0);
            }
            if (dr["Debit_ED"] != DBNull.Value)
            {
                item.Debit_ED = (decimal)dr["Debit_ED"];
            }
            if (dr["Credit_ED"] != DBNull.Value)
            {
                item.Credit_ED = (decimal)dr["Credit_ED"];
            }
            if (dr["Count_ED"] != DBNull.Value)
            {
                item.Count_ED = ParseToInt(dr["Count_ED"].ToString(), 0);
            }
            if (dr["Moein_Code"] != DBNull.Value)
            {
                item.MoeinCode = (long)dr["Moein_Code"];
            }
            if (dr["Moein_Name"] != DBNull.Value)
            {
                item.MoeinName = dr["Moein_Name"].ToString();
            }
            if (dr["Moein_Account"] != DBNull.Value)
            {
                item.MoeinAccount = (decimal)dr["Moein_Account"];
            }
            if (dr["Tafsil_Code"] != DBNull.Value)
            {
                item.TafsilCode = (long)dr["Tafsil_Code"];
            }
            if (dr["Tafsil_Name"] != DBNull.Value)
            {
                item.TafsilName = dr["Tafsil_Name"].ToString();
            }
            if (dr["Tafsil_Account"] != DBNull.Value)
            {
                item.TafsilAccount = (decimal)dr["Tafsil_Account"];
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return item;
    }

    /// <summary>
    /// Sends the date range and the tafsil and moein code ranges as strings to SP_RPT_TajmieTafsili
    /// and maps rows with the same mapper as the moein/tafsil reports. Unlike those, it does not
    /// check the token on each row.
    /// </summary>
    public async Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2,
        string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2,
        CancellationToken token, string tranName)
    {
        var res = new List<MoeinTafsilReportModel>();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
            {
                new("@date1", date1),
                new("@Date2", date2),
                new("@CodeTafsil1", tafsilCode1),
                new("@CodeTafsil2", tafsilCode2),
                new("@CodeMoein1", moeinCode1),
                new("@CodeMoein2", moeinCode2)
            };
            using (var dr = await c.ExecuteReaderAsync("SP_RPT_TajmieTafsili", p, tranName, token))
            {
                while (await dr.ReadAsync())
                {
                    res.Add(LoadDataMoeinTafsilReport(dr));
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
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Collects every moein whose code lies in the range, keeps only those under kolGuid when one
    /// is given, and runs GetReportAsync for each moein on its own task.
    /// </summary>
    private async Task<List<SanadDetReportBusiness>> GetMoeinGardeshAsync(long? moeinCode1, long? moeinCode2, DateTime? date1, DateTime? date2, Guid? kolGuid,
        int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
    {
        var res = new List<SanadDetReportBusiness>();
        try
        {
            var guidList = new List<Guid>();
            var moeinlist = (await MoeinBusiness.GetAllBetweenCodesAsync(ContextGuid, moeinCode1, moeinCode2))?.ToList();
            if (moeinlist.Count > 0)
            {
                if (kolGuid is not null && kolGuid != Guid.Empty)
                {
                    moeinlist = moeinlist?.Where(q => q.KolGuid == kolGuid)?.ToList();
                }

                guidList.AddRange(moeinlist?.Select(q => q.Guid));
            }

            var tasks = new List<Task<List<SanadDetReportBusiness>>>();

            // One task is started per moein; once more than maxParalelThreads exist, a finished
            // one is awaited and merged before the next starts. With maxParalelThreads 2 and five
            // moeins, the third start makes three tasks, so one is awaited first, and at most
            // three run at once. With 0, the queries run one at a time.
            foreach (var moeinGuid in guidList)
            {
                tasks.Add(Task.Run(() => GetReportAsync(null, moeinGuid, null, date1, date2, maxCount, tranName, token)));
                if (tasks.Count > maxParalelThreads)
                {
                    Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                    tasks.Remove(finish);
                    // Awaiting the finished task rethrows any exception or cancellation it ended
                    // with, which leaves the loop through the catch blocks below.
                    var x = await finish;
                    lock (res)
                    {
                        res.AddRange(x);
                    }
                }
            }

            // Drains the remaining tasks. Results are appended in completion order, so the list is
            // not ordered by moein code.
            while (tasks.Any())
            {
                Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                tasks.Remove(finish);
                var x = await finish;

                lock (res)
                {
                    res.AddRange(x);
                }
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return res;
    }

    /// <summary>
    /// Same fan-out as GetMoeinGardeshAsync, with one GetReportAsync per kol guid in the code
    /// range. The guid is passed as the kol argument, so report rows receive it as their KolGuid.
    /// </summary>
    private async Task<List<SanadDetReportBusiness>> GetKolGardeshAsync(long? kolCode1, long? kolCode2, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
    {
        var res = new List<SanadDetReportBusiness>();
        try
        {
            var guidList = new List<Guid>();
            var kolList = (await KolBusiness.GetAllBetweenCodesAsync(ContextGuid, kolCode1, kolCode2))?.ToList();
            if (kolList.Count > 0)
            {
                guidList.AddRange(kolList.Select(q => q.Guid));
            }

            var tasks = new List<Task<List<SanadDetReportBusiness>>>();

            foreach (var kolGuid in guidList)
            {
                tasks.Add(Task.Run(() => GetReportAsync(null, null, kolGuid, date1, date2, maxCount, tranName, token)));
                if (tasks.Count > maxParalelThreads)
                {
                    Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                    tasks.Remove(finish);
                    var x = await finish;
                    lock (res)
                    {
                        res.AddRange(x);
                    }
                }
            }

            while (tasks.Any())
            {
                Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                tasks.Remove(finish);
                var x = await finish;

                lock (res)
                {
                    res.AddRange(x);
                }
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return res;
    }

    /// <summary>
    /// Fetches tafsils between the codes with a default token and an empty transaction name, so
    /// that lookup runs outside the caller's token and transaction. A moeinCode of null or 0
    /// applies no moein restriction, and a code with no matching moein also leaves moeinGuid null.
    /// Each tafsil then goes through GetReportAsync with the same throttling as the other levels.
    /// </summary>
    private async Task<List<SanadDetReportBusiness>> GetTafsilGardeshAsync(long? tafsilCode1, long? tafsilCode2, long? moeinCode, DateTime? date1,
        DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
    {
        var res = new List<SanadDetReportBusiness>();
        try
        {
            var tafsilGuidList = new List<Guid>();
            Guid? moeinGuid = null;

            var tafsilList = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.None, new TafsilFilter()
            {
                StartCode = tafsilCode1,
                EndCode = tafsilCode2,
            },
            default,
            "");

            if (tafsilList != null && tafsilList.Any())
            {
                tafsilGuidList.AddRange(tafsilList.Select(q => q.Guid));
            }

            if (moeinCode != null && moeinCode != 0)
            {
                // The moein is looked up once and the same moeinGuid is shared by every tafsil
                // query below.
                var moein = await MoeinBusiness.GetAsync(ContextGuid, (long)moeinCode);
                moeinGuid = moein?.Guid;
            }

            var tasks = new List<Task<List<SanadDetReportBusiness>>>();

            foreach (var tafsilGuid in tafsilGuidList)
            {
                tasks.Add(Task.Run(() => GetReportAsync(tafsilGuid, moeinGuid, null, date1, date2, maxCount, tranName, token)));
                if (tasks.Count > maxParalelThreads)
                {
                    Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                    tasks.Remove(finish);
                    res.AddRange(await finish);
                }
            }

            while (tasks.Any())
            {
                Task<List<SanadDetReportBusiness>> finish = await Task.WhenAny(tasks);
                tasks.Remove(finish);
                res.AddRange(await finish);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        return res;
    }

    /// <summary>
    /// Queries sp_GardeshTafsil_GetAllFromWebVeiw for one account. Null arguments are left out of
    /// the parameter list entirely. The same guids are handed to LoadDataReport as fallbacks, so
    /// each row gets the account it was queried for when the row itself lacks one. Each call gets
    /// its own context from GetContextAsync and releases it when tranName is empty.
    /// </summary>
    private async Task<List<SanadDetReportBusiness>> GetReportAsync(Guid? tafsilGuid, Guid? moeinGuid, Guid? kolGuid, DateTime? date1, DateTime? date2, int? maxCount, string tranName, CancellationToken token)
    {
        var ret = new List<SanadDetReportBusiness>();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>();
            if (tafsilGuid is not null)
            {
                p.Add(new("@TafsilGuid", tafsilGuid));
            }

            if (moeinGuid is not null)
            {
                p.Add(new("@MoeinGuid", moeinGuid));
            }

            if (kolGuid is not null)
            {
                p.Add(new("@KolGuid", kolGuid));
            }

            if (date1 is not null)
            {
                p.Add(new("@Date1", date1));
            }

            if (date2 is not null)
            {
                p.Add(new("@Date2", date2));
            }

            if (maxCount is not null)
            {
                p.Add(new("@MaxCount", maxCount));
            }

            // No token is given when the reader is started; cancellation takes effect while rows
            // are read, through ReadAsync(token) and the check on each row.
            using (var dr = await c.ExecuteReaderAsync("sp_GardeshTafsil_GetAllFromWebVeiw", p, tranName, default))
            {
                int index = 0;
                while (await dr.ReadAsync(token))
                {
                    token.ThrowIfCancellationRequested();
                    // RowIndex restarts at 1 for every call, so in a merged gardesh list the
                    // indexes repeat across accounts.
                    ret.Add(LoadDataReport(ContextGuid, dr, ++index, kolGuid, moeinGuid, tafsilGuid, false, token));
                }

                dr.Close();
            }
        }
        catch (OperationCanceledException)
        {
            throw;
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
                await c.DisposeAsync();
            }
        }
        return ret;
    }

    /// <summary>
    /// Deletes by numeric ID through SP_Sanad_DeleteWithID, and returns any failure in the result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(int id, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>() {
                        new ("@ID", id)
                    };
            res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Sanad_DeleteWithID", p, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }

    /// <summary>
    /// Maps a numeric source id and type to its guid. The scalar is unboxed directly, so the
    /// procedure must return a uniqueidentifier; no value or an empty one yields Guid.Empty.
    /// </summary>
    public async Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, CancellationToken token, string tranName)
    {
        Guid asGuid = Guid.Empty;
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var p = new List<SqlParameter>()
                {
                    new ("@AsId", asId),
                    new ("@AsType", asType),
                };

            var val = await c.ExecuteScalarAsync<object>("sp_Id_To_Guid", p, tranName, token);
            if (val != null && !string.IsNullOrEmpty(val.ToString()))
            {
                asGuid = (Guid)val;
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
            {
                await c.DisposeAsync();
            }
        }
        return asGuid;
    }

    public async Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        var c = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var id = await StimulQueryBusiness.SaveAsync(ContextGuid, oldSanadNo, token, tranName);
            var p = new List<SqlParameter>()
            {
                        new ("@refId", id?.value ?? 0),
                        new ("@SanadNO", newSanadNo),
                        new ("@Description", description),
                        new ("@DateM", date),
            };
            p.Add(new("@CashierGuid", (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).Guid));
            res.AddReturnedValue(await c.ExecuteNoneQueryAsync($"sp_Sanad_ChangeSanadNO", p, tranName, token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync();
            }
        }
        return res;
    }
}
