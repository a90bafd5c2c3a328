/*
 * Reads BioWriteDevice rows through two stored procedures and maps them into either a business
 * object or a display model. FetchNextForSendAsync takes one row for a device from
 * sp_Att_BioWriteDevice_FetchNextForSend and builds a BioWriteDeviceBusiness through
 * LoadDataAsync. GetAllAync reads every row of sp_Att_BioWriteDevice_SelectAll into
 * BioWriteDeviceModel objects through LoadData. Both public methods log non-cancellation failures
 * through WebErrorLog before rethrowing, and dispose the context only when tranName is null or
 * empty.
 */
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;
using JallaLio.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Attendance
{
    internal class BioWriteDevicePersistenceRepository : BioWriteDeviceMasterPersistenceRepository
    {
        public BioWriteDevicePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Reads only the first row the procedure returns and ignores any others. Returns null when
        /// there is no row, which is not an error.
        /// </summary>
        public override async Task<BioWriteDeviceBusiness> FetchNextForSendAsync(Guid deviceGuid, CancellationToken token, string tranName)
        {
            Att_ModelContext db = (Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            try
            {
                BioWriteDeviceBusiness data = null;
                List<SqlParameter> Parameters = new List<SqlParameter>()
{
new SqlParameter("@DeviceGuid", deviceGuid)
};
                using (DbDataReader dr = await db.ExecuteReaderAsync("sp_Att_BioWriteDevice_FetchNextForSend", Parameters, tranName, token).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Awaited while the reader still sits on the current row, because
                        // LoadDataAsync reads its columns from dr.
                        data = await LoadDataAsync(dr).ConfigureAwait(false);
                    }
                    return data;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Reached after the using block has closed the reader; inside a named transaction
                // the context is not disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }





        /// <summary>
        /// Follows the same pattern as FetchNextForSendAsync but reads every row. It returns null
        /// instead of a partial list if the repository is disposed or cancellation is seen between
        /// rows.
        /// </summary>
        public override async Task<IEnumerable<BioWriteDeviceModel>> GetAllAync(string contextGuid, CancellationToken token, string tranName)
        {
            Att_ModelContext db = (Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            try
            {
                List<BioWriteDeviceModel> data = new List<BioWriteDeviceModel>();
                // The procedure is called with no parameters, so null is passed as the parameter
                // list.
                using (DbDataReader dr = await db.ExecuteReaderAsync("sp_Att_BioWriteDevice_SelectAll", null, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // A cancellation thrown by ReadAsync itself goes to the
                        // OperationCanceledException catch instead, unlogged.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
                        data.Add(LoadData(dr));
                    }
                    return data;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Starts from BioWriteDeviceBusiness.GenerateNewAsync and then overwrites properties from
        /// the row. A DBNull column leaves whatever value GenerateNewAsync set; for example, a null
        /// MessageType keeps the value it was created with.
        /// </summary>
        private async Task<BioWriteDeviceBusiness> LoadDataAsync(DbDataReader dr)
        {
            try
            {
                // DateTime.Now is local time taken when the row is loaded, not a value read from
                // the database.
                BioWriteDeviceBusiness model = await BioWriteDeviceBusiness.GenerateNewAsync(ContextGuid, DateTime.Now, EnDeviceMessageType.Cmd, null).ConfigureAwait(false);
                if (dr["BioGuid"] != DBNull.Value)
                {
                    model.BioGuid = (Guid)dr["BioGuid"];
                }
                if (dr["DeviceGuid"] != DBNull.Value)
                {
                    model.DeviceGuid = (Guid)dr["DeviceGuid"];
                }
                if (dr["HardwareCode"] != DBNull.Value)
                {
                    model.HardwareCode = (int)dr["HardwareCode"];
                }
                if (dr["HarwareName"] != DBNull.Value)
                {
                    model.HarwareName = dr["HarwareName"].ToString();
                }
                if (dr["InsertedDateM"] != DBNull.Value)
                {
                    model.InsertedDateM = (DateTime)dr["InsertedDateM"];
                }
                if (dr["TryCount"] != DBNull.Value)
                {
                    // TryCount is unboxed as short, so the column must be a smallint; an int
                    // column would throw InvalidCastException.
                    model.TryCount = (short)dr["TryCount"];
                }
                if (dr["NextTry"] != DBNull.Value)
                {
                    model.NextTry = (DateTime)dr["NextTry"];
                }
                if (dr["UserGuid"] != DBNull.Value)
                {
                    model.UserGuid = (Guid)dr["UserGuid"];
                }
                if (dr["Message"] != DBNull.Value)
                {
                    model.Message = dr["Message"].ToString();
                }
                if (dr["MessageType"] != DBNull.Value)
                {
                    // Unboxed straight to the enum, which succeeds only when the column's CLR type
                    // equals the enum's underlying type.
                    model.MessageType = (EnDeviceMessageType)dr["MessageType"];
                }
                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the same columns as LoadDataAsync except MessageType, plus DeviceName, PersonName,
        /// DeviceGroup, FingerPrintCount and the Has* flags. sp_Att_BioWriteDevice_SelectAll must
        /// return every one of these columns, or the indexer throws.
        /// </summary>
        private BioWriteDeviceModel LoadData(DbDataReader dr)
        {
            try
            {
                BioWriteDeviceModel model = new BioWriteDeviceModel();
                if (dr["BioGuid"] != DBNull.Value)
                {
                    model.BioGuid = (Guid)dr["BioGuid"];
                }
                if (dr["DeviceGuid"] != DBNull.Value)
                {
                    model.DeviceGuid = (Guid)dr["DeviceGuid"];
                }
                if (dr["HardwareCode"] != DBNull.Value)
                {
                    model.HardwareCode = (int)dr["HardwareCode"];
                }
                if (dr["HarwareName"] != DBNull.Value)
                {
                    model.HarwareName = dr["HarwareName"].ToString();
                }
                if (dr["InsertedDateM"] != DBNull.Value)
                {
                    model.InsertedDateM = (DateTime)dr["InsertedDateM"];
                }
                if (dr["TryCount"] != DBNull.Value)
                {
                    model.TryCount = (short)dr["TryCount"];
                }
                if (dr["NextTry"] != DBNull.Value)
                {
                    model.NextTry = (DateTime)dr["NextTry"];
                }
                if (dr["UserGuid"] != DBNull.Value)
                {
                    model.UserGuid = (Guid)dr["UserGuid"];
                }
                if (dr["Message"] != DBNull.Value)
                {
                    model.Message = dr["Message"].ToString();
                }
                if (dr["DeviceName"] != DBNull.Value)
                {
                    model.DeviceName = dr["DeviceName"].ToString();
                }
                if (dr["PersonName"] != DBNull.Value)
                {
                    model.PersonName = dr["PersonName"].ToString();
                }

                if (dr["DeviceGroup"] != DBNull.Value)
                {
                    // Passes through short before the enum, so a smallint column converts whatever
                    // the enum's underlying type is.
                    model.DeviceGroup = (EnDeviceGroup)(short)dr["DeviceGroup"];
                }
                if (dr["FingerPrintCount"] != DBNull.Value)
                {
                    model.FingerPrintCount = (short)dr["FingerPrintCount"];
                }
                if (dr["HasPalm"] != DBNull.Value)
                {
                    model.HasPalm = (bool)dr["HasPalm"];
                }
                if (dr["HasPassword"] != DBNull.Value)
                {
                    model.HasPassword = (bool)dr["HasPassword"];
                }
                if (dr["HasFace"] != DBNull.Value)
                {
                    model.HasFace = (bool)dr["HasFace"];
                }
                if (dr["HasCard"] != DBNull.Value)
                {
                    model.HasCard = (bool)dr["HasCard"];
                }

                return model;
            }
            catch (Exception ex)
            {
                // The rethrow passes through GetAllAync's catch, so the same exception is logged
                // twice.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
