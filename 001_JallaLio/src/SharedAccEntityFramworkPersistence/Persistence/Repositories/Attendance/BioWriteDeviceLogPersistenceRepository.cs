/*
 * Reads device write-log entries for the attendance module through a stored procedure and turns
 * each result row into a BioWriteDeviceLogModel. GetAllAsync turns only the filter fields that are
 * set into SQL parameters and runs the procedure on a context taken by transaction name. It then
 * hands each row to LoadData. Errors are logged and rethrown, and the context is disposed at the
 * end only when no transaction name was given.
 */
using JallaLio;
using JallaLio.Model;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Filters.Attendance;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal class BioWriteDeviceLogPersistenceRepository : BioWriteDeviceLogBasePersistenceRepository
    {
        public BioWriteDeviceLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override async Task<IEnumerable<BioWriteDeviceLogModel>> GetAllAsync(BioWriteDeviceLogFilter filter, CancellationToken token, string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var _db = (Att_ModelContext)dbContext;
            try
            {
                List<BioWriteDeviceLogModel> list = new List<BioWriteDeviceLogModel>();
                List<SqlParameter> prms = new List<SqlParameter>();

                // Each filter field becomes a parameter only when it carries a value. Guid.Empty
                // and a HardwareCode of 0 count as unset, and a null filter sends no parameters.
                // For example, a filter with DeviceGuid and DateFrom set gives two parameters,
                // @DeviceGuid and @DateFrom.
                if (filter?.DeviceGuid != null && filter.DeviceGuid != Guid.Empty)
                    prms.Add(new SqlParameter("@DeviceGuid", filter.DeviceGuid.Value));
                if (filter?.PersonGuid != null && filter.PersonGuid != Guid.Empty)
                    prms.Add(new SqlParameter("@PersonGuid", filter.PersonGuid.Value));
                if (filter?.UserGuid != null && filter.UserGuid != Guid.Empty)
                    prms.Add(new SqlParameter("@UserGuid", filter.UserGuid.Value));
                if (filter?.DateFrom != null)
                    prms.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                if (filter?.DateTo != null)
                    prms.Add(new SqlParameter("@DateTo", filter.DateTo.Value));

                if (filter?.HardwareCode != null && filter.HardwareCode != 0)
                    prms.Add(new SqlParameter("@HardwareCode", filter.HardwareCode.Value));

                // The procedure name and the parameter list go to the context's reader helper
                // together with the transaction name and token.
                using (DbDataReader dr = await _db.ExecuteReaderAsync("sp_Att_BioWriteDeviceLog_SelectAll", prms, tranName, token).ConfigureAwait(false))
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Disposal or cancellation during reading returns null rather than the
                        // rows read so far, so callers must handle a null result.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
                        list.Add(LoadData(dr));
                    }

                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Rethrown after logging. Cancellation is passed on by the clause above without
                // logging.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Copies only non-null columns and leaves model defaults for DBNull. Each cast needs the
        /// column's exact CLR type, so a mismatch throws InvalidCastException. That exception is
        /// logged here and then logged again by the handler in GetAllAsync.
        /// </summary>
        BioWriteDeviceLogModel LoadData(DbDataReader dr)
        {
            try
            {
                var model = new BioWriteDeviceLogModel();
                if (dr["Guid"] != DBNull.Value) { model.Guid = (Guid)dr["Guid"]; }
                if (dr["Modified"] != DBNull.Value) { model.Modified = (DateTime)dr["Modified"]; }
                if (dr["DateM"] != DBNull.Value) { model.DateM = (DateTime)dr["DateM"]; }
                if (dr["Description"] != DBNull.Value) { model.Description = dr["Description"].ToString(); }
                if (dr["DeviceGuid"] != DBNull.Value) { model.DeviceGuid = (Guid)dr["DeviceGuid"]; }
                if (dr["DeviceName"] != DBNull.Value) { model.DeviceName = dr["DeviceName"].ToString(); }
                if (dr["BioGuid"] != DBNull.Value) { model.BioGuid = (Guid)dr["BioGuid"]; }
                if (dr["PersonName"] != DBNull.Value) { model.PersonName = dr["PersonName"].ToString(); }
                if (dr["HardwareCode"] != DBNull.Value) { model.HardwareCode = (int)dr["HardwareCode"]; }
                if (dr["HardwareName"] != DBNull.Value) { model.HardwareName = dr["HardwareName"].ToString(); }
                // The column must come back as a 16-bit integer. It is unboxed as short and then
                // converted to ReturnedState.
                if (dr["Result"] != DBNull.Value) { model.Result = (ReturnedState)(short)dr["Result"]; }
                if (dr["UserGuid"] != DBNull.Value) { model.UserGuid = (Guid)dr["UserGuid"]; }
                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
