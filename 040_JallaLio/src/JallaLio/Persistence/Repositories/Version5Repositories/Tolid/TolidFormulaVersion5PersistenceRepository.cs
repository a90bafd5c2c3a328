/*
 * Persists production formulas through stored procedures: a header row plus three detail sets,
 * which are materials, costs and exports. SaveAsync writes the header, deletes every detail set
 * for that Guid, then re-inserts whatever lists the item currently carries. It stops early once an
 * error is recorded. Reads share one row loader that fills the header fields and, on request,
 * fetches the detail sets from the sibling repositories. SaveAsync, GetAllAsync, GetAsync and
 * GetAllByProductAsync dispose their context only when tranName is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.Enums.EntityEnums;
using PacketParser;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    internal class TolidFormulaVersion5PersistenceRepository : ITolidFormulaRepository
    {
        #region properties

        public WebContextHolder Context => dbContext.Context;
        public string ContextGuid => dbContext.Context.Guid;

        #endregion

        #region members

        /// <summary>
        /// Context source shared with the three detail repositories, so a given tranName resolves
        /// to the same context in all of them.
        /// </summary>
        private ContextHolder dbContext;
        private TolidFormulaHazineVersion5PersistenceRepository _hazine;
        private TolidFormulaMavadVersion5PersistenceRepository _mavad;
        private TolidFormulaExportVersion5PersistenceRepository _export;

        #endregion


        #region ctor

        /// <summary>
        /// Builds the detail repositories from the same ContextHolder so header and detail writes
        /// can take part in one named transaction.
        /// </summary>
        internal TolidFormulaVersion5PersistenceRepository(ContextHolder context)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    dbContext = context;
                    _hazine = new TolidFormulaHazineVersion5PersistenceRepository(context);
                    _mavad = new TolidFormulaMavadVersion5PersistenceRepository(context);
                    _export = new TolidFormulaExportVersion5PersistenceRepository(context);
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts are rethrown without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures are logged with an empty message and rethrown, so the
                    // repository is never half-built.
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Holds nothing to release, because contexts are acquired and disposed inside each call.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Reports failures through the returned ReturnedSaveFuncInfo instead of throwing; tryCount
        /// is only forwarded to the detail repositories.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TolidFormulaBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo _return = new ReturnedSaveFuncInfo();
            // Acquired outside the try, so a failure here escapes to the caller rather than
            // landing in _return.
            BaseModelContext context = await dbContext.GetContextAsync(tranName);

            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>
                {
                    new SqlParameter("@Guid",item.Guid),
                    new SqlParameter("@Title",item.Title),
                    new SqlParameter("@Description",item.Description),
                    new SqlParameter("@DateM",item.DateM),
                };
                // Header upsert; the state is passed explicitly as Success for a normal result.
                _return.AddReturnedValue(await context.ExecuteNoneQueryAsync("[sp_Tolid_formula_Save]", sqlParams, tranName), ReturnedState.Success);

                // If the header write failed, the detail rows are left untouched.
                if (_return.HasError)
                    return _return;

                // Replace strategy: all existing detail rows are deleted before re-inserting. An
                // item with empty lists therefore ends up with no details at all.
                _return.AddReturnedValue(await _mavad.RemoveAsync(item.Guid, tryCount, token, tranName));
                _return.AddReturnedValue(await _hazine.RemoveAsync(item.Guid, tryCount, token, tranName));
                _return.AddReturnedValue(await _export.RemoveAsync(item.Guid, tryCount, token, tranName));

                // Any failed delete aborts before inserts, so new rows are not mixed with rows
                // that should have been removed.
                if (_return.HasError)
                    return _return;

                // The pattern requires a non-null list whose ListKala has at least one entry. A
                // null or empty list skips the insert, and that detail set stays empty after the
                // delete above.
                if ((await item.GetMavadListAsync(default, tranName, token)) is {ListKala.Count: > 0} mavads)
                {
                     _return.AddReturnedValue(await _mavad.SaveAsync(await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavads.ListKala,new List<TolidFormulaMavadBusiness>(),"", token: token), item.Guid, tryCount, token: token,
                        tranName: tranName));
                }
                if ((await item.GetExportListAsync(default, tranName, token)) is { ListKala.Count: > 0 } exports)
                {
                    _return.AddReturnedValue(await _export.SaveAsync(await TolidExportMapper.Instance.MapListAsync(ContextGuid, exports.ListKala, new List<TolidFormulaExportBusiness>(), tranName, token),
                        item.Guid, tryCount, token: token, tranName: tranName));
                }
                // Cost rows are already business objects and are saved without a mapping step.
                if (item.HazineList != null && item.HazineList.Count > 0)
                {
                    _return.AddReturnedValue(await _hazine.SaveAsync(item.HazineList as List<TolidFormulaHazineBusiness>, item.Guid, tryCount, token: token,
                        tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                _return.AddReturnedValue(e);
            }
            finally
            {
                // Contexts tied to a named transaction stay open for the transaction's owner to
                // commit and dispose.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

            return _return;
        }

        /// <summary>
        /// Loads headers only, with isLoadDets false, so no per-row detail queries are issued.
        /// </summary>
        public async Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            List<TolidFormulaBusiness> list = new List<TolidFormulaBusiness>();
            BaseModelContext context = await dbContext.GetContextAsync(tranName);
            try
            {
                await using (DbDataReader dr =
                       await context.ExecuteReaderAsync("sp_Tolid_formula_SelectAll", null, tranName, token))
                {
                    while (await dr.ReadAsync(token))
                    {
                        list.Add(await LoadDataAsync(dr, false));
                    }
                    // Closes the reader before the await using disposes it.
                    dr.Close();
                }
                
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Unlike SaveAsync, read failures are rethrown after logging.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return list;
        }

        /// <summary>
        /// Maps the reader's current row. Each column is checked against DBNull, so a null column
        /// leaves the property at its default, such as Guid.Empty for a missing Guid.
        /// </summary>
        private async Task<TolidFormulaBusiness> LoadDataAsync(DbDataReader dr, bool isLoadDets,string tranName = "")
        {
            TolidFormulaBusiness item = new TolidFormulaBusiness(ContextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DateM"];
                }
                if (dr["Title"] != DBNull.Value)
                {
                    item.Title = dr["Title"].ToString();
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }

                // Three extra queries per row, issued with the default token. In GetAsync and
                // GetAllByProductAsync they run while the outer reader is still open.
                if (isLoadDets)
                {
                    var exportList = await _export.GetAllAsync(item.Guid, default, tranName);
                    var mavadList = await _mavad.GetAllAsync(item.Guid, default, tranName);
                    var hazineList = await _hazine.GetAllAsync(item.Guid, default, tranName);

                    // Null or empty detail lists are skipped, so the item's own lists keep their
                    // initial state.
                    if (exportList is { Count: > 0 })
                    {
                        // Export rows are mapped to business objects before being attached; the
                        // mapper gets a fresh OrderDetailBusiness list to fill.
                        await item.AddExportListAsync(token: default,
                            items: await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList, new List<OrderDetailBusiness>(), tranName));
                    }

                    if (mavadList is { Count: > 0 })
                    {
                        await item.AddMavadListAsync(token: default,
                            items: await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList, new List<OrderDetailBusiness>(), tranName));
                    }

                    if (hazineList is { Count: > 0 })
                    {
                        // Cost rows are attached as returned, with no mapping.
                        await item.AddHazineListAsync(hazineList);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return item;
        }

        /// <summary>
        /// Deletes only the header row through the stored procedure. Errors are logged and folded
        /// into the result rather than thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveAsync_(Guid guid, string tranName)
        {
            ReturnedSaveFuncInfo _return = new ReturnedSaveFuncInfo();

            BaseModelContext context = await dbContext.GetContextAsync(tranName);
            try
            {
                var sqlParams = new List<SqlParameter>() {
                    new SqlParameter("Guid", guid)
                };

                _return.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Tolid_formula_DeleteRow", sqlParams, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                _return.AddReturnedValue(e);
            }
            return _return;
        }

        /// <summary>
        /// Returns null when no row matches. Only the first row is read, and it is loaded together
        /// with its three detail sets.
        /// </summary>
        public async Task<TolidFormulaBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            TolidFormulaBusiness res = null;
            BaseModelContext context = await dbContext.GetContextAsync(tranName);

            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>()
                {
                    new SqlParameter("@Guid", guid)
                };
                await using (DbDataReader dr =
                    await context.ExecuteReaderAsync("sp_Tolid_formula_SelectRow", sqlParams, tranName, token))
                {
                    if (await dr.ReadAsync())
                    {
                        res = await LoadDataAsync(dr, true, tranName);
                    }
                    dr.Close();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if(string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();

            }
            return res;
        }

        /// <summary>
        /// No cache layer here, so this is the same database read as GetAsync.
        /// </summary>
        public Task<TolidFormulaBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// The status filter is ignored, and every formula is returned.
        /// </summary>
        public Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Finds formulas linked to a product through its export rows. The procedure's result set
        /// must carry the Guid, DateM, Title and Description columns that LoadDataAsync reads.
        /// </summary>
        public async Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            List<TolidFormulaBusiness> res = new List<TolidFormulaBusiness>();
            BaseModelContext context = await dbContext.GetContextAsync(tranName);

            try
            {
                var sqlParams = new List<SqlParameter>()
                {
                    new SqlParameter("@prdGuid", prdGuid)
                };
                await using (DbDataReader dr =
                    await context.ExecuteReaderAsync("TolidFormulaExport_GetFormulaGuid_ByPrdGuid", sqlParams, tranName))
                {
                    while (await dr.ReadAsync())
                    {
                        // Each matching formula is loaded with its details, so N rows cost 3·N
                        // extra queries, e.g. 4 formulas trigger 12 detail reads.
                        res.Add(await LoadDataAsync(dr,true, tranName));
                    }
                    dr.Close();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return res;
        }

        #endregion
    }
}
