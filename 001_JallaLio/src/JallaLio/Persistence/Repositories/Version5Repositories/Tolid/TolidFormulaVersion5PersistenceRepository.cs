/*
 * Reads production formulas from a version 5 database through stored procedures and turns each row
 * into a TolidFormulaBusiness. The ContextHolder given to the constructor is also handed to three
 * child repositories (_hazine, _mavad, _export), which are queried only when a formula is loaded
 * with details. Each public read gets a context for the transaction name, runs a procedure, maps
 * the rows through LoadDataAsync and disposes the context only when no transaction name was given.
 * Failures inside those steps are logged and rethrown.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    internal partial class TolidFormulaVersion5PersistenceRepository : ITolidFormulaRepository
    {

        /*===========================================================*/

        private ContextHolder dbContext;

        /// <summary>
        /// Both properties read through dbContext on every access. ContextGuid is the value handed
        /// to every business object and mapper created in this class.
        /// </summary>
        public WebContextHolder Context { get { return dbContext.Context; } }
        public string ContextGuid { get { return dbContext.Context.Guid; } }

        /*===========================================================*/

        private TolidFormulaHazineVersion5PersistenceRepository _hazine;
        private TolidFormulaMavadVersion5PersistenceRepository _mavad;
        private TolidFormulaExportVersion5PersistenceRepository _export;

        /*===========================================================*/

        internal TolidFormulaVersion5PersistenceRepository(ContextHolder context)
        {
            using (var wt=new JaegerMonitor())
            {
            try
            {
                dbContext = context;

                // All three child repositories get the same holder, so detail reads made with the
                // same tranName go through the same context source as the formula read.
                _hazine = new TolidFormulaHazineVersion5PersistenceRepository(context);
                _mavad = new TolidFormulaMavadVersion5PersistenceRepository(context);
                _export = new TolidFormulaExportVersion5PersistenceRepository(context);
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown before the general catch so that it is not
                // written to the error log.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            }
        }

        /*===========================================================*/

        public void Dispose()
        {

        }

        /*===========================================================*/

        public async Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(CancellationToken token,string tranName)
        {
            List<TolidFormulaBusiness> list = new List<TolidFormulaBusiness>();

            // The context is obtained outside the try, so a failure here is neither logged by this
            // method nor followed by a dispose.
            var _tt = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                using (var dr = await _tt.ExecuteReaderAsync("sp_Tolid_formula_SelectAll", null, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    // Rows are mapped with isLoadDets false, so this method attaches no export,
                    // mavad or hazine lists. GetAsync and GetAllByProductAsync load those.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(await LoadDataAsync(dr, false).ConfigureAwait(false));

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a null or empty tranName the context was created for this call alone and is
                // disposed here. With a name it is not disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await _tt.DisposeAsync().ConfigureAwait(false);
            }

            return list;
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so a null column leaves the property
        /// as the constructor set it. The casts require Guid and DateTime column types. With
        /// isLoadDets true, three child queries run one after another for every row, while the
        /// caller's reader is still open, and they get the default token, so they cannot be
        /// cancelled.
        /// </summary>
        private async Task<TolidFormulaBusiness> LoadDataAsync(DbDataReader dr,bool isLoadDets, string tranName = "")
        {
            TolidFormulaBusiness item = new TolidFormulaBusiness(ContextGuid);

            try
            {
                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (System.Guid)dr["Guid"];

                if (dr["DateM"] != DBNull.Value)
                    item.DateM = (System.DateTime)dr["DateM"];

                if (dr["Title"] != DBNull.Value)
                    item.Title = dr["Title"].ToString();

                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();

                if (isLoadDets)
                {
                    var exportList = await _export.GetAllAsync(item.Guid, default, tranName).ConfigureAwait(false);
                    var mavadList = await _mavad.GetAllAsync(item.Guid, default, tranName).ConfigureAwait(false);
                    var hazineList = await _hazine.GetAllAsync(item.Guid, default, tranName).ConfigureAwait(false);


                    // Each list is added only when it is non-null and has at least one entry. The
                    // caller tag evaluates to
                    // "TolidFormulaVersion5PersistenceRepository=>GetAllAsync_1", and the mapper
                    // is given an empty OrderDetailBusiness list.
                    if (exportList != null && exportList.Count > 0)
                        await item.AddExportListAsync(nameof(TolidFormulaVersion5PersistenceRepository) + "=>" + nameof(GetAllAsync) + "_1", PacketParser.Entities.EnSystem.Shop,
                           await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList, new List<OrderDetailBusiness>(),
                           tranName: tranName).ConfigureAwait(false)).ConfigureAwait(false);

                    if (mavadList != null && mavadList.Count > 0)
                        await item.AddMavadListAsync(nameof(TolidFormulaVersion5PersistenceRepository) + "=>" + nameof(GetAllAsync) + "_1", PacketParser.Entities.EnSystem.Shop,
                         await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList, new List<OrderDetailBusiness>(),
                         tranName: tranName).ConfigureAwait(false)).ConfigureAwait(false);


                    // Unlike the other two, the hazine list is passed as the child repository
                    // returned it, without a mapper.
                    if (hazineList != null && hazineList.Count > 0)
                        await item.AddHazineListAsync(hazineList, PacketParser.Entities.EnSystem.Shop).ConfigureAwait(false);


                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Returns null when the procedure yields no row. Only the first row is read, and it is
        /// loaded with its details.
        /// </summary>
        public async Task<TolidFormulaBusiness> GetAsync(Guid guid,
            CancellationToken token,string tranName)
        {
            TolidFormulaBusiness res = null;

            var _tt = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@Guid", guid), };
                using (var dr = await _tt.ExecuteReaderAsync("sp_Tolid_formula_SelectRow", parameters, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res = await LoadDataAsync(dr, true, tranName).ConfigureAwait(false);
                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _tt.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }



        /// <summary>
        /// Every matching formula is loaded with details, so n rows cost 3n further queries. The
        /// procedure's rows must carry the Guid, DateM, Title and Description columns, or the
        /// reader's indexer in LoadDataAsync throws.
        /// </summary>
        public async Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            List<TolidFormulaBusiness> res = new List<TolidFormulaBusiness>();

            var _tt = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@prdGuid", prdGuid), };
                // Opening the reader uses the default token, so token only takes effect once rows
                // are being read.
                using (var dr = await _tt.ExecuteReaderAsync("TolidFormulaExport_GetFormulaGuid_ByPrdGuid", parameters, tranName, default(CancellationToken), CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(await LoadDataAsync(dr, true, tranName).ConfigureAwait(false));
                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _tt.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Does no more than call GetAsync, so the result comes from the same procedure and detail
        /// loads.
        /// </summary>
        public Task<TolidFormulaBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        // Version 5 formulas are read only: the members that write, count or read without waiting are not supported here.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(TolidFormulaBusiness item, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TolidFormulaBusiness> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public TolidFormulaBusiness Get(Guid guid, CancellationToken token, string tranName) => throw new NotSupportedException();

        /// <summary>
        /// status is ignored: every formula from sp_Tolid_formula_SelectAll is returned, without
        /// details.
        /// </summary>
        public Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(token, tranName);
        }






    }
}
