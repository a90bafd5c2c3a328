/*
 * Reads the BioDeviceRelation rows for one device through sp_Att_BioDeviceRelation_SelectAll and
 * maps each row into a BioDeviceRelationModel. GetAllAsync gets the context, runs the reader and
 * calls LoadData once per row. LoadData copies only the non-null columns. Both methods log any
 * non-cancellation exception through WebErrorLog and rethrow it.
 */
using EntityCache.Business;
using EntityCache.Cache;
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
    internal class BioDeviceRelationationPersistenceRepository : BioDeviceRelationationBasePersistenceRepository
    {
        public BioDeviceRelationationPersistenceRepository(ContextHolder db) : base(db)
        {
        }




        /// <summary>
        /// Returns a list for deviceGuid, which is empty when the procedure yields no rows. If the
        /// repository is disposed, or cancellation is seen between rows, it returns null rather
        /// than a partial list, so callers must handle null as well as empty.
        /// </summary>
        public override async Task<IEnumerable<BioDeviceRelationModel>> GetAllAsync(Guid deviceGuid, CancellationToken token, string tranName)
        {
            // With a non-empty tranName the context is left undisposed here; with null or empty,
            // the finally block disposes it.
            Att_ModelContext db = (Att_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            try
            {
                List<BioDeviceRelationModel> data = new List<BioDeviceRelationModel>();
                List<SqlParameter> Parameters = new List<SqlParameter>()
{
new SqlParameter("@DeviceGuid", deviceGuid)
};
                using (DbDataReader dr = await db.ExecuteReaderAsync("sp_Att_BioDeviceRelation_SelectAll", Parameters, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Checked after each successful ReadAsync. A cancellation raised by
                        // ReadAsync itself surfaces as OperationCanceledException, which the first
                        // catch rethrows without logging.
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
                // Runs after the using block has closed the reader, so the context is not disposed
                // under an open reader.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// A DBNull column leaves the property at its default. A missing column or an unexpected
        /// CLR type throws; it is logged here and again by GetAllAsync's catch.
        /// </summary>
        private BioDeviceRelationModel LoadData(DbDataReader dr)
        {
            try
            {
                BioDeviceRelationModel model = new BioDeviceRelationModel();
                if (dr["DeviceGuid"] != DBNull.Value)
                {
                    model.DeviceGuid = (Guid)dr["DeviceGuid"];
                }
                if (dr["DeviceName"] != DBNull.Value)
                {
                    model.DeviceName = dr["DeviceName"].ToString();
                }
                if (dr["BioGuid"] != DBNull.Value)
                {
                    model.BioGuid = (Guid)dr["BioGuid"];
                }
                if (dr["PersonName"] != DBNull.Value)
                {
                    model.PersonName = dr["PersonName"].ToString();
                }
                if (dr["HardwareCode"] != DBNull.Value)
                {
                    model.HardwareCode = (int)dr["HardwareCode"];
                }
                // Unboxed as short and then converted, so the column must arrive as a SQL
                // smallint; an int would fail the unbox.
                if (dr["Privilage"] != DBNull.Value)
                {
                    model.Privilage = (EnAttendancePrivilage)(short)dr["Privilage"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    model.Modified = (DateTime)dr["Modified"];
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
