/*
 * Reads file-info report rows matching a filter. If the full-text search state cached for this
 * context is not set, the work goes to the base repository. Otherwise it runs the stored procedure
 * sp_Acc_FileInfo_SelectAll with optional keyword and status parameters, and LoadData maps each
 * returned row. The database context comes from ContextHolder under the given transaction name,
 * and this method disposes it only when no transaction name was given.
 */
using JallaLio.Model;
using PacketParser;
using PacketParser.Filters;
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class FileInfoPersistenceRepository : BaseFileInfoPersistenceRepository
    {
        public FileInfoPersistenceRepository(ContextHolder db) : base(db) { }
        public override async Task<List<FileInfoReportBusiness>> GetAllAsync(FileInfoFilter filter, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // GetValueOrDefault treats a null state as false, so an unset state also falls
                // back to the base query.
                if (!EntityCache.ClsCache.GetCache(ContextGuid).FullTextSearchState.GetValueOrDefault())
                    return await base.GetAllAsync(filter, token, tranName).ConfigureAwait(false);

                var lst = new List<FileInfoReportBusiness>();

                List<SqlParameter> paramLst = new List<SqlParameter>();
                // A null filter skips both parameters, and so does an empty search string or a
                // missing Status.
                if (!string.IsNullOrEmpty(filter?.SearchString))
                {
                    paramLst.Add(new SqlParameter("@Keywords", filter.SearchString));
                }
                if (filter != null && filter.Status.HasValue)
                {
                    paramLst.Add(new SqlParameter("@Status", filter.Status.Value));
                }

                // When no parameter was added, for example with an empty search string and no
                // Status, null is passed instead of an empty list.
                if (paramLst == null || !paramLst.Any())
                    paramLst = null;



                // Cancellation is checked before the command runs, after it returns a reader, and
                // before each row is mapped.
                token.ThrowIfCancellationRequested();
                using DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_FileInfo_SelectAll", paramLst, tranName, token).ConfigureAwait(false);

                token.ThrowIfCancellationRequested();
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    lst.Add(LoadData(dr));
                }

                return lst;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown here so the general handler below does not log it as an
                // error.
                throw;
            }
            catch (Microsoft.Data.SqlClient.SqlException SqlException)
            {
                // Both SqlClient libraries' SqlException types get the same handling: they go to
                // HandleSqlUserCancelledException, then are logged and rethrown.
                Utilities.HandleSqlUserCancelledException(SqlException);
                WebErrorLog.Instance.StartLog(SqlException);
                throw;
            }
            catch (System.Data.SqlClient.SqlException SqlException)
            {
                Utilities.HandleSqlUserCancelledException(SqlException);
                WebErrorLog.Instance.StartLog(SqlException);
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context is left undisposed by this call.
                if (String.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Maps the reader's current row. A DBNull column leaves its property at the default.
        /// Direct casts require exact column types: Crc and FileLen must arrive as 64-bit values,
        /// because unboxing a 32-bit int as long throws InvalidCastException.
        /// </summary>
        private FileInfoReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                FileInfoReportBusiness Temp = new FileInfoReportBusiness();

                if (dr["Guid"] != DBNull.Value)
                    Temp.Guid = (Guid)dr["Guid"];
                if (dr["Title"] != DBNull.Value)
                    Temp.Title = dr["Title"].ToString();
                if (dr["Description"] != DBNull.Value)
                    Temp.Description = dr["Description"].ToString();
                if (dr["Modified"] != DBNull.Value)
                    Temp.Modified = (DateTime)dr["Modified"];
                if (dr["Part"] != DBNull.Value)
                    Temp.Part = (FileManagement_Parts)dr["Part"];
                if (dr["SubDirectory"] != DBNull.Value)
                    Temp.SubDirectory = dr["SubDirectory"].ToString();
                if (dr["CompressMode"] != DBNull.Value)
                    Temp.CompressMode = (ENCompressedMode)dr["CompressMode"];
                if (dr["ServerStatus"] != DBNull.Value)
                    Temp.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];

                // Status is unboxed as bool, so the column must be a bit value.
                if (dr["Status"] != DBNull.Value)
                    Temp.Status = (bool)dr["Status"];
                if (dr["EntityGuid"] != DBNull.Value)
                    Temp.EntityGuid = (Guid)dr["EntityGuid"];
                if (dr["Url"] != DBNull.Value)
                    Temp.Url = dr["Url"].ToString();
                if (dr["FileName"] != DBNull.Value)
                    Temp.FileName = dr["FileName"].ToString();
                if (dr["Crc"] != DBNull.Value)
                    Temp.Crc = (long)dr["Crc"];
                if (dr["FileLen"] != DBNull.Value)
                    Temp.FileLen = (long)dr["FileLen"];

                return Temp;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors with these messages are rethrown as OperationCanceledException without
                // logging, so a cancelled command or closed connection during mapping reads as a
                // cancellation.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
