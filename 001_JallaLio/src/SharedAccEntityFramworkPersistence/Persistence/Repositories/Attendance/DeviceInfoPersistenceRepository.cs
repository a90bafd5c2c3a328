/*
 * Reads attendance device settings from the database through stored procedures and turns each
 * result row into a DeviceInfoBusiness object for the device-info repository interface. Both read
 * methods get a database context from the shared ContextHolder under an optional transaction name,
 * stream rows through a data reader, and map each row with LoadData, which stamps every object
 * with the current context Guid. A context is released at the end of a read only when no
 * transaction name was given. The Dispose flag is checked while GetAllAsync reads, so disposing
 * the repository mid-read makes that call return null. The remaining interface members throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using PacketParser.Filters.Attendance;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal class DeviceInfoPersistenceRepository : EntityCache.Core.Repository.IDeviceInfoRepository
    {
        /// <summary>
        /// Set once by Dispose and never cleared; GetAllAsync reads it through IsDisposed between
        /// rows.
        /// </summary>
        private bool _isDisposed;
        public ContextHolder DatabaseContext { get; private set; }
        public WebContextHolder Context => DatabaseContext.Context;
        /// <summary>
        /// Null when Context is null; this value is handed to every DeviceInfoBusiness built by
        /// LoadData.
        /// </summary>
        public string? ContextGuid => Context?.Guid;
        public bool IsDisposed => _isDisposed;
        #region " Constructor "
        /// <summary>
        /// The holder is stored as given and shared by every read; each call asks it for a context
        /// by transaction name.
        /// </summary>
        internal DeviceInfoPersistenceRepository(ContextHolder context)
        {
            DatabaseContext = context;
        }
        #endregion

        #region " dispose "
        /// <summary>
        /// Only marks the repository as disposed, and a second call returns at once;
        /// DatabaseContext is not released here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region " GetAll "
        /// <summary>
        /// Returns null, not an empty list, when the repository is disposed or cancellation is
        /// requested during or after the read, or when the procedure yields no rows. The model
        /// filter is applied only after all rows are loaded, so a non-empty set that matches no
        /// model returns an empty list rather than null.
        /// </summary>
        public async Task<List<DeviceInfoBusiness>?> GetAllAsync(DeviceInfoFilter filter, string tranName, CancellationToken token)
        {
            // ConfigureAwait(false) on every await here means the method does not resume on the
            // caller's synchronization context.
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<DeviceInfoBusiness>? result = new List<DeviceInfoBusiness>();
                // The procedure is called with no parameters, so filtering happens in memory below
                // rather than in SQL.
                using var dr = await c.ExecuteReaderAsync("sp_DeviceInfo_SelectAll", null, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Checked before mapping each row so a dispose or cancel stops the loop
                    // without building further objects.
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;
                    result.Add(LoadData(ContextGuid, dr));
                }
                dr.Close();
                if (IsDisposed || token.IsCancellationRequested) return null;
                if (result?.Any() != true) return null;
                // An empty or null ModelList means no filter. Example: rows with models A, B, A
                // and ModelList [A] give a list of the two A rows, in their read order.
                if (filter?.ModelList?.Any()==true)
                result = result?.Where(q => filter.ModelList.Contains(q.Model)).ToList();
                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a call with no transaction name releases the context it obtained; with a
                // name, the context is left open here.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion


        #region " GetByGuid "
        /// <summary>
        /// Looks up one device by Guid and returns the first row, or null when the procedure
        /// returns no row. Unlike GetAllAsync it does not check IsDisposed and does not return null
        /// on cancellation; a cancelled token surfaces as an exception from the reader.
        /// </summary>
        public async Task<DeviceInfoBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var c = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                DeviceInfoBusiness? item = null;
                List<SqlParameter> pList = new List<SqlParameter>
                {
                    new SqlParameter("@Guid", guid)
                };

                using var dr = await c.ExecuteReaderAsync("sp_DeviceInfo_SelectRowByGuid", pList, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                // Only the first row is read; any further rows are ignored.
                if (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    item = LoadData(ContextGuid, dr);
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Same release rule as GetAllAsync: the context is disposed only when no
                // transaction name was passed.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion



        #region  " Load Data Method "

        /// <summary>
        /// Copies each column into the new object only when the column's text form differs from
        /// that of DBNull, so a null column leaves the property at its default. Casts are direct
        /// unboxing, so a column whose database type does not match the cast (for example Id not
        /// stored as a small integer) throws; the exception is logged and rethrown, which aborts
        /// the whole read in the caller.
        /// </summary>
        private static DeviceInfoBusiness LoadData(string? contextGuid, DbDataReader dr)
        {
            try
            {
                DeviceInfoBusiness? item = new DeviceInfoBusiness(contextGuid);
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                {
                    item.Id = (short)dr["Id"];

                }
                if (dr["Guid"].ToString() != DBNull.Value.ToString())
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                if (dr["SerialNumberStr"].ToString() != DBNull.Value.ToString())
                {
                    item.SerialNumberStr = dr["SerialNumberStr"].ToString();
                }
                if (dr["IP"].ToString() != DBNull.Value.ToString())
                {
                    // IP text is trimmed, as is HostIP below, so padded values from fixed-width
                    // columns come back without trailing spaces.
                    item.Ip = dr["IP"].ToString()?.Trim();
                }
                if (dr["TCPPort"].ToString() != DBNull.Value.ToString())
                {
                    item.TcpPort = (int)dr["TCPPort"];
                }
                if (dr["PortRealTime"].ToString() != DBNull.Value.ToString())
                {
                    item.PortRealtime = (int)dr["PortRealTime"];
                }
                if (dr["GetNewTaradodOnly"].ToString() != DBNull.Value.ToString())
                {
                    item.GetNewTaradodOnly = (bool)dr["GetNewTaradodOnly"];
                }
                if (dr["DeviceName"].ToString() != DBNull.Value.ToString())
                {
                    item.DeviceName = dr["DeviceName"].ToString();
                }
                if (dr["DeviceType"].ToString() != DBNull.Value.ToString())
                {
                    item.DeviceType = dr["DeviceType"].ToString();
                }
                if (dr["MACAddress"].ToString() != DBNull.Value.ToString())
                {
                    item.MacAddress = dr["MACAddress"].ToString();
                }
                if (dr["SubnetMask"].ToString() != DBNull.Value.ToString())
                {
                    item.SubnetMask = dr["SubnetMask"].ToString();
                }
                if (dr["UseDHCP"].ToString() != DBNull.Value.ToString())
                {
                    item.UseDhcp = (bool)dr["UseDHCP"];
                }
                if (dr["UseRealTime"].ToString() != DBNull.Value.ToString())
                {
                    item.UseRealTime = (bool)dr["UseRealTime"];
                }
                if (dr["EngineVersion"].ToString() != DBNull.Value.ToString())
                {
                    item.EngineVersion = dr["EngineVersion"].ToString();
                }
                if (dr["FWVersion"].ToString() != DBNull.Value.ToString())
                {
                    item.FwVersion = dr["FWVersion"].ToString();
                }
                if (dr["TransferMode"].ToString() != DBNull.Value.ToString())
                {
                    // The stored value is unboxed straight into TypeConnection, so the column type
                    // must match that enum's underlying type.
                    item.TransferMode = (TypeConnection)dr["TransferMode"];
                }
                if (dr["HostIP"].ToString() != DBNull.Value.ToString())
                {
                    item.HostIp = dr["HostIP"].ToString()?.Trim();
                }
                if (dr["DefultGetWay"].ToString() != DBNull.Value.ToString())
                {
                    item.DefultGetWay = dr["DefultGetWay"].ToString();
                }
                if (dr["CommunicationPass"].ToString() != DBNull.Value.ToString())
                {
                    item.CommunicationPass = dr["CommunicationPass"].ToString();
                }
                if (dr["DeviceNO"].ToString() != DBNull.Value.ToString())
                {
                    item.DeviceNo = (short)dr["DeviceNO"];
                }
                if (dr["Desc"].ToString() != DBNull.Value.ToString())
                {
                    item.Desc = dr["Desc"].ToString();
                }
                if (dr["Autorecieve"].ToString() != DBNull.Value.ToString())
                {
                    item.AutoRecieve = (bool)dr["Autorecieve"];
                }
                if (dr["MinCheck"].ToString() != DBNull.Value.ToString())
                {
                    item.MinCheck = (int)dr["MinCheck"];
                }

                // SyncTime is the one field that is never left at its default: a null column
                // becomes the local current time at the moment of reading.
                item.SyncTime = dr["SyncTime"].ToString() != DBNull.Value.ToString() ? (DateTime)dr["SyncTime"] : DateTime.Now;
                // A negative stored model is skipped and leaves Model at its default; for example
                // 3 becomes DeviceModelEnumType value 3, while -1 is ignored. Values at or above
                // zero are cast without checking they are defined members of the enum.
                if (dr["Model"].ToString() != DBNull.Value.ToString() && (short) dr["Model"]>=0)
                {
                    item.Model = (DeviceModelEnumType)(short)dr["Model"];
                }

                if (dr["RdEnrollDataTime"].ToString() != DBNull.Value.ToString())
                {
                    item.RdEnrollDataTime = (DateTime)dr["RdEnrollDataTime"];
                }
                if (dr["AutoSetDateTime"].ToString() != DBNull.Value.ToString())
                {
                    item.AutoSetDateTime = (bool)dr["AutoSetDateTime"];
                }
                return item;
            }
            catch (Exception ex)
            {
                // Logged through ErrorLogInstance, unlike the read methods, which use Instance.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        #endregion
        #region Not Implement
        /// <summary>
        /// Every member from here on throws NotImplementedException when called, so callers of this
        /// repository can rely only on GetAllAsync with a filter and GetAsync by Guid.
        /// </summary>
        public Task<DeviceInfoBusiness?> GetByNumberAsync(short number, string tranName, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public Task<DeviceInfoBusiness?> GetBySerialAsync(string serial, string tranName, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The tryCount overload drops tryCount and forwards to the overload without it, which
        /// throws; the same pattern repeats for KeepRange, Remove, Save, SaveRange, SetDelivery and
        /// SetSaveResult below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public DeviceInfoBusiness? Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This overload and the one below differ from the working GetAllAsync by taking a status
        /// or nothing instead of a DeviceInfoFilter.
        /// </summary>
        public Task<IEnumerable<DeviceInfoBusiness?>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<DeviceInfoBusiness?>> GetAllAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<DeviceInfoBusiness?> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => KeepRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called synchronously; throws like the async members around it.
        /// </summary>
        public void ResetCache()
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(DeviceInfoBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(DeviceInfoBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DeviceInfoBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DeviceInfoBusiness?> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(del, token, tranName);
        /// <summary>
        /// The transaction name defaults to an empty string here; the tryCount overload above
        /// passes its own value through.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery? del, CancellationToken token, string tranName = "")
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResult(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a ServerStatusForClient value but has no tryCount overload, unlike the save and
        /// delete members.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }


        #endregion
    }
}
