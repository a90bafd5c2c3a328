/*
 * Stores and loads Tolid records through SQL Server stored procedures. A header row goes through
 * sp_Tolid_Save and sp_Tolid_Select*. Its child rows are handled by three child repositories
 * (mavad, hazine, export), and serial rows go through a serial repository that the mavad and
 * export repositories share. Saving writes the header first, then deletes every child row under
 * the header Guid and writes the item's current lists back, so children are replaced, never
 * merged. Loading builds a TolidBusiness from a reader row and can also read the children and map
 * them back into order-detail lists. Each call gets its context from the shared ContextHolder by
 * transaction name and, where it has a finally block, disposes it only when that name is empty.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    /// <summary>
    /// Implements ITolidRepository on top of a ContextHolder. Every member below either calls a
    /// stored procedure or forwards to an overload in this class.
    /// </summary>
    internal class TolidVersion5PersistenceRepository : ITolidRepository
    {

        /// <summary>
        /// Source of every database context this class and its child repositories use. It is keyed
        /// by the transaction name passed to each call.
        /// </summary>
        private ContextHolder dbContext;
        private TolidHazineVersion5PersistenceRepository _hazine;
        private TolidMavadVersion5PersistenceRepository _mavad;
        private TolidExportVersion5PersistenceRepository _export;
        /// <summary>
        /// One instance is created in the constructor and handed to both the mavad and the export
        /// repositories, so all three write serials through the same object.
        /// </summary>
        private PrdSerialPersistanceRepository _serialRepo;



        public Task ClearCachedAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Exposes the underlying context. ContextGuid below reads its Guid, which is passed to
        /// every mapper and to TolidBusiness.GenerateNewAsync.
        /// </summary>
        public WebContextHolder Context => dbContext.Context;

        /// <summary>
        /// Loads the full item, children included, because GetAsync asks LoadDataAsync for details.
        /// It then runs the whole SaveAsync, so changing only the sanad number still deletes and
        /// rewrites every mavad, hazine, export and serial row of the item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            var b = await GetAsync(guid, token, tranName).ConfigureAwait(false);
            b.SanadNo = sanadNo;
            return await SaveAsync(b, token, tranName).ConfigureAwait(false);

        }

        public string ContextGuid => dbContext.Context.Guid;

        /// <summary>
        /// The serial repository must be built first because the mavad and export repositories take
        /// it as a constructor argument. Any exception other than ThreadAbortException is logged
        /// and swallowed, so a failure partway leaves the later fields null.
        /// </summary>
        internal TolidVersion5PersistenceRepository(ContextHolder context)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    dbContext = context;
                    _serialRepo = new PrdSerialPersistanceRepository(context);
                    _hazine = new TolidHazineVersion5PersistenceRepository(context);
                    _mavad = new TolidMavadVersion5PersistenceRepository(context, _serialRepo);
                    _export = new TolidExportVersion5PersistenceRepository(context, _serialRepo);
                }
                catch (ThreadAbortException)
                { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        public void Dispose()
        {
        }

        #region افزودن-کلی üüü
        #region افزودن-بازگشت üüü

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<TolidReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The tryCount argument is ignored; this forwards straight to the three-argument
        /// SaveAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TolidBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        /// <summary>
        /// Writes the header, then replaces all child rows in this order: delete the old mavad,
        /// hazine and export rows; write the mavad rows and their serials; write each export line
        /// and its serials; write the hazine rows. Every sub-result is folded into one
        /// ReturnedSaveFuncInfo, and the method returns early only at the two HasError checks.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TolidBusiness item, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                List<SqlParameter> param = new List<SqlParameter>();
                {
                    param.Add(new SqlParameter("@Guid", item.Guid));
                    // Id2 comes from the item itself. The item may fetch it asynchronously, for
                    // example through NextId2Async.
                    var id2 = await item.GetId2Async(token).ConfigureAwait(false);
                    param.Add(new SqlParameter("@ID2", id2));
                    param.Add(new SqlParameter("@Description", item.Description));
                    param.Add(new SqlParameter("@DateM", item.DateM));
                    param.Add(new SqlParameter("@SanadNO", item.SanadNo));
                    // SanadSt is sent as a short. LoadDataAsync converts the SanadST column back
                    // to the enum.
                    param.Add(new SqlParameter("@SanadST", (short)item.SanadSt));
                    param.Add(new SqlParameter("@CashierGuid", item.CashierGuid));

                    // Both sums are computed by the item with EnSystem.Non and stored on the
                    // header. GetAllReportAsync later reads them back as SUMMavad and SUMMahsol
                    // without touching child rows.
                    var mavadSum = await item.GetMavadSumAsync(EnSystem.Non, token, tranName).ConfigureAwait(false);
                    param.Add(new SqlParameter("@SUMMavad", mavadSum));

                    var exportSum = await item.GetExportSumAsync(EnSystem.Non, token, tranName).ConfigureAwait(false);
                    param.Add(new SqlParameter("@SUMMahsol", exportSum));

                    param.Add(new SqlParameter("@SUMHazine", item.HazineSum));
                    param.Add(new SqlParameter("@MavadMoeinGuid", item.MavadMoeinGuid));
                    param.Add(new SqlParameter("@MahsolMoeinGuid", item.MahsolMoeinGuid));

                    // The two tafsil Guids are left out of the parameter list when null, rather
                    // than sent as DBNull. The moein Guids are always sent.
                    if (item.MahsolTafsilGuid != null)
                        param.Add(new SqlParameter("@MahsolTafsilGuid", item.MahsolTafsilGuid));
                    if (item.MavadTafsilGuid != null)
                        param.Add(new SqlParameter("@MavadTafsilGuid", item.MavadTafsilGuid));
                }

                // The header is written before any child row. If this call reports an error, the
                // method returns before deleting or writing children.
                res.AddReturnedValue(await dbconnection.ExecuteNoneQueryAsync("[sp_Tolid_Save]", param, tranName, token).ConfigureAwait(false));


                if (res.HasError)
                    return res;
                // All three deletes run even if one fails, because HasError is checked only after
                // the third. A failure in any of them stops the method before new child rows are
                // written.
                res.AddReturnedValue(await _mavad.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                res.AddReturnedValue(await _hazine.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                res.AddReturnedValue(await _export.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));

                if (res.HasError)
                    return res;
                //-- مواد
                {
                    // The list is read with EnSystem.Cls, the same system that LoadDataAsync uses
                    // when it adds mavad rows, so a load-then-save round trip writes back what was
                    // read. A null list or an empty ListKala both skip this block through the
                    // null-conditional comparison.
                    var orderMavad = await item.GetMavadListAsync(EnSystem.Cls, tranName, token).ConfigureAwait(false);
                    if (orderMavad?.ListKala.Count > 0)
                    {
                        // Flattens the serials of every kala line into one sequence. The sequence
                        // is lazy, so it is evaluated once by Any() and again inside
                        // SaveRangeAsync.
                        var serList = orderMavad.ListKala.SelectMany(q => q.SerialStr);
                        var ll = await TolidMavadMapper.Instance.MapListAsync(ContextGuid, orderMavad.ListKala, new List<TolidMavadBusiness>(), tranName, token).ConfigureAwait(false);
                        res.AddReturnedValue(await _mavad.SaveAsync(ll, item.Guid, token, tranName).ConfigureAwait(false));
                        // HasError is cumulative over everything added to res so far. The serials
                        // are saved only when the header, the deletes and the mavad rows all
                        // succeeded.
                        if (!res.HasError && serList != null && serList.Any())
                        {
                            res.AddReturnedValue(await _serialRepo.SaveRangeAsync(serList, token, tranName).ConfigureAwait(false));
                        }
                    }
                }


                //-- محصول
                {
                    // Export lines are mapped and saved one at a time, unlike the mavad rows,
                    // because each serial must be tied to the Guid of the export row created for
                    // its own line.
                    var orderMavad = await item.GetExportListAsync(EnSystem.Cls, tranName, token).ConfigureAwait(false);
                    if (orderMavad?.ListKala?.Any() == true)
                    {
                        foreach (var q in orderMavad.ListKala)
                        {
                            var a = await TolidExportMapper.Instance.MapAsync(ContextGuid, q, new TolidExportBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                            var z = await _export.SaveAsync(a, item.Guid, tranName).ConfigureAwait(false);
                            res.AddReturnedValue(z);
                            // res keeps its error once any call fails, so after the first failed
                            // line every later line is still mapped and saved, but its serials are
                            // skipped. With three lines where the second fails, all three export
                            // rows are attempted and serials are written only for the first.
                            if (res.HasError)
                                continue;
                            if (q.SerialStr?.Any() != true)
                                continue;
                            // Points every serial detail of this line at the export row just
                            // saved. This changes the serial objects held by the item before they
                            // are passed to SaveRangeAsync.
                            foreach (var sd in q.SerialStr.SelectMany(s => s.DetList))
                                sd.DetailGuid = a.Guid;
                            res.AddReturnedValue(await _serialRepo.SaveRangeAsync(q.SerialStr, token, tranName).ConfigureAwait(false));
                        }
                    }
                }

                // Hazine rows come directly from item.HazineList rather than through a mapper, and
                // are written last. A null or empty list writes nothing, so after the delete above
                // the item is left with no hazine rows.
                if (item.HazineList?.Count > 0)
                {
                    res.AddReturnedValue(await _hazine.SaveAsync(item.HazineList as List<TolidHazineBusiness>, item.Guid, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); res.AddReturnedValue(ex); }
            finally
            {
                // With a transaction name, the caller owns the context and its transaction, so it
                // is left open for later calls. Without one, the context was created for this call
                // and is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbconnection.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// The tryCount argument is ignored, as in the other tryCount overloads.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<TolidBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task Add2CacheAsync(TolidBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        private async Task<ReturnedSaveFuncInfo> UpdateVSanadDetailAsync(OrderMode mode, Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new SqlParameter("@ModifiedMode",(short)mode),
                    new SqlParameter("@Guid",guid),
                    new SqlParameter("@SanadNO",sanadNo)
                };
                res.AddReturnedValue(await dbconnection.ExecuteNoneQueryAsync("SP_Sanad_Update_20_Tolid", param, tranName, token).ConfigureAwait(false));
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); res.AddReturnedValue(ex); }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TolidBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards with status set to null.
        /// </summary>
        public Task<IEnumerable<TolidBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(null, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        #endregion
        #endregion

        #region حذف
        /// <summary>
        /// The tryCount argument is ignored.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        private async Task<ReturnedSaveFuncInfo> RemoveAsync_(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new SqlParameter("Guid",guid)
                };
                res.AddReturnedValue(await dbconnection.ExecuteNoneQueryAsync("sp_Tolid_DeleteRow", param, tranName, token).ConfigureAwait(false));

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); res.AddReturnedValue(ex); }
            return res;
        }



        #endregion

        #region واکشی

        /// <summary>
        /// The cast requires the context from GetContextAsync to be an Acc_ModelContext and throws
        /// InvalidCastException otherwise. The method returns null when sp_Tolid_SelectRow yields
        /// no row; otherwise it returns the first row with all child lists loaded.
        /// </summary>
        public async Task<TolidBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext db = (Acc_ModelContext)dbconnection;

            TolidBusiness item = null;
            try
            {
                {
                    var param = new List<SqlParameter>()
                    {
                        new SqlParameter("@Guid",guid)
                    };
                    using (var dr = await db.ExecuteReaderAsync("sp_Tolid_SelectRow", param, tranName, token).ConfigureAwait(false))
                    {
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // Passes tranName on, so the child repositories read within the same
                            // named transaction as the header.
                            item = await LoadDataAsync(db, dr, true, token, tranName).ConfigureAwait(false);
                        }
                        dr.Close();
                    }
                }

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return item;
        }

        public Task<TolidBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Reads headers only: LoadDataAsync is called with isLoadDets false and its default empty
        /// transaction name, so no child rows are fetched. The result is sorted by DateM in
        /// ascending order after all rows are read.
        /// </summary>
        public async Task<IEnumerable<TolidBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {

            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext db = (Acc_ModelContext)dbconnection;

            var ll = new List<TolidBusiness>();

            try
            {
                {
                    using (var dr = await db.ExecuteReaderAsync("sp_Tolid_SelectAll", null, tranName, token).ConfigureAwait(false))
                    {

                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            ll.Add(await LoadDataAsync(db, dr, false, token).ConfigureAwait(false));
                        }
                        dr.Close();

                    }
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }

            return ll?.OrderBy(q => q.DateM).ToList();
        }

        /// <summary>
        /// Starts from a new TolidBusiness made by GenerateNewAsync and copies in each column that
        /// is not NULL. A NULL column keeps whatever value GenerateNewAsync gave that property.
        /// </summary>
        async Task<TolidBusiness> LoadDataAsync(Acc_ModelContext c, DbDataReader dr, bool isLoadDets, CancellationToken token, string tranName = "")
        {
            try
            {
                var item = (await TolidBusiness.GenerateNewAsync(ContextGuid, EnSystem.Non, token).ConfigureAwait(false));
                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                if (dr["ID2"] != DBNull.Value) item.SetId2((int)dr["ID2"]);
                if (dr["DateM"] != DBNull.Value) item.DateM = (DateTime)dr["DateM"];
                if (dr["SanadNO"] != DBNull.Value) item.SanadNo = (int)dr["SanadNO"];
                if (dr["SanadST"] != DBNull.Value) item.SanadSt = (SanadSt)dr["SanadST"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["CashierGuid"] != DBNull.Value) item.CashierGuid = (Guid)dr["CashierGuid"];

                // The tafsil columns are nullable Guids, matching SaveAsync, which sends them only
                // when set. The moein columns are read as plain Guids.
                if (dr["MavadTafsilGuid"] != DBNull.Value) item.MavadTafsilGuid = (Guid?)dr["MavadTafsilGuid"];
                if (dr["MavadMoeinGuid"] != DBNull.Value) item.MavadMoeinGuid = (Guid)dr["MavadMoeinGuid"];
                if (dr["MahsolTafsilGuid"] != DBNull.Value) item.MahsolTafsilGuid = (Guid?)dr["MahsolTafsilGuid"];
                if (dr["MahsolMoeinGuid"] != DBNull.Value) item.MahsolMoeinGuid = (Guid)dr["MahsolMoeinGuid"];

                // Child rows are loaded only on request. GetAsync asks for them; GetAllAsync does
                // not, which keeps one reader row to one header.
                if (isLoadDets)
                {
                    // The three lists are read one after another while the header reader from the
                    // caller is still open on the same context.
                    var exportList = await _export.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                    var hazineList = await _hazine.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                    var mavadList = await _mavad.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);

                    //محصول
                    if (exportList?.Any() == true)
                    {
                        // Export and mavad rows are mapped back into OrderDetailBusiness lists and
                        // added with EnSystem.Cls, the same form SaveAsync reads through
                        // GetExportListAsync and GetMavadListAsync. An item loaded here can
                        // therefore be saved again without conversion.
                        var orders = await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList, new List<OrderDetailBusiness>(), "", token).ConfigureAwait(false);
                        await item.AddExportListAsync("TolidVersion5PersistenceRepository=>LoadData_1", EnSystem.Cls, orders).ConfigureAwait(false);

                    }
                    //مواد
                    if (mavadList?.Any() == true)
                    {
                        var orders = await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList, new List<OrderDetailBusiness>(), "", token).ConfigureAwait(false);
                        await item.AddMavadListAsync("TolidVersion5PersistenceRepository=>LoadData_1", EnSystem.Cls, orders).ConfigureAwait(false);
                    }

                    //هزینه
                    if (hazineList != null && hazineList.Count > 0)
                        await item.AddHazineListAsync(hazineList, EnSystem.Cls).ConfigureAwait(false);
                }
                return item;

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        /// <summary>
        /// Runs synchronously despite its name. It reads the same header columns as LoadDataAsync
        /// plus the three stored sums, and never loads child rows.
        /// </summary>
        TolidReportBusiness LoadReportAsync(DbDataReader dr, CancellationToken token)
        {
            TolidReportBusiness item = new TolidReportBusiness();
            try
            {
                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                if (dr["ID2"] != DBNull.Value) item.Id2 = (int)dr["ID2"];
                if (dr["DateM"] != DBNull.Value) item.DateM = (DateTime)dr["DateM"];
                if (dr["SanadNO"] != DBNull.Value) item.SanadNo = (int)dr["SanadNO"];
                if (dr["SanadST"] != DBNull.Value) item.SanadSt = (SanadSt)dr["SanadST"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["CashierGuid"] != DBNull.Value) item.CashierGuid = (Guid)dr["CashierGuid"];

                if (dr["MavadTafsilGuid"] != DBNull.Value) item.MavadTafsilGuid = (Guid?)dr["MavadTafsilGuid"];
                if (dr["MavadMoeinGuid"] != DBNull.Value) item.MavadMoeinGuid = (Guid)dr["MavadMoeinGuid"];
                if (dr["MahsolTafsilGuid"] != DBNull.Value) item.MahsolTafsilGuid = (Guid?)dr["MahsolTafsilGuid"];
                if (dr["MahsolMoeinGuid"] != DBNull.Value) item.MahsolMoeinGuid = (Guid)dr["MahsolMoeinGuid"];
                if (dr["SUMMavad"] != DBNull.Value) item.SumMavad = (decimal)dr["SUMMavad"];
                if (dr["SUMMahsol"] != DBNull.Value) item.SumMahsol = (decimal)dr["SUMMahsol"];
                if (dr["SUMHazine"] != DBNull.Value) item.SumHazine = (decimal)dr["SUMHazine"];
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
            return item;
        }

        /// <summary>
        /// Returns the scalar produced by sp_Tolid_NextID2. Errors are logged and rethrown, so the
        /// initial 0 is never returned after a failure.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            int res = 0;
            try
            {
                res = await dbconnection.ExecuteScalarAsync<int>("sp_Tolid_NextID2", null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbconnection.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Rows dated outside date1..date2 (either may be null) are left out. With no transaction
        /// name, the context is disposed after the rows are read.
        /// </summary>
        public async Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            // Uses the same procedure as GetAllAsync without the Acc_ModelContext cast. Filtering
            // happens in memory after every row is read, and both bounds are inclusive and include
            // the time of day, so a date2 at midnight excludes rows later on that same day.
            List<TolidReportBusiness> ll = new List<TolidReportBusiness>();
            var dbconnection = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                using (var dr = await dbconnection.ExecuteReaderAsync("sp_Tolid_SelectAll", null, tranName, token).ConfigureAwait(false))
                {

                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        ll.Add(LoadReportAsync(dr, token));
                    }
                    dr.Close();

                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbconnection.DisposeAsync().ConfigureAwait(false);
            }
            return ll.Where(q => (date1 == null || q.DateM >= date1) && (date2 == null || q.DateM <= date2)).ToList();
        }

        /// <summary>
        /// Same as GetFromDatabaseAsync: both go straight to GetAsync and read the row and its
        /// children from the database.
        /// </summary>
        public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        public TolidBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The tryCount argument is ignored.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(del, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName = "")
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
