/*
 * Stores and reads rows that tie a Guid to an integer id for one department and one entity type,
 * through SQL Server stored procedures. Each public method opens its own connection from the
 * shared connection string, sets the parameters and calls one procedure. Most failures are caught
 * and logged, then turned into a plain result: 0, false, null, or an exception recorded in a
 * ReturnedSaveFuncInfo. Both lookups build their result through LoadData, which turns the current
 * reader row into a WebWooMapping. One shared instance is reached through WooMappingInstance, and
 * the interface's async members wrap the synchronous methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using Server.Core;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no instance state, so the shared instance can serve concurrent callers; each call
    /// makes and disposes its own connection and command.
    /// </summary>
    public class CLSWooMapping : IDalWooMapping
    {
        /// <summary>
        /// Returns the first column of the first row the procedure yields for the department and
        /// entity type. It gives 0 when there is no row, when that value is NULL, or when anything
        /// throws, so a caller cannot tell an empty table from a failure.
        /// </summary>
        public int GetLastId(short depId, WooEntityType entityType)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Woo_Guid_Id_Mapping_GetLastId", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("depId", depId);
                        // The enum is cast to short so AddWithValue infers a smallint parameter
                        // rather than the enum's own underlying type.
                        cmd.Parameters.AddWithValue("entityType", (short)entityType);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The value is unboxed straight to int, so a column of any other SQL
                            // type throws InvalidCastException; the catch below then returns 0.
                            int? id = 0;
                            if (dr.Read())
                                if (dr[0] != DBNull.Value)
                                    id = (int)dr[0];

                            dr.Close();
                            cn.Close();
                            return (int)id;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Every error ends here: logged, then reported as 0.
                    return 0;

                }
            }
        }
        /// <summary>
        /// Writes Crc, CrcProcessFields and MetaData to the row found by department, entity type
        /// and Guid. It returns true only when ExecuteNonQuery reports at least one affected row; a
        /// count of 0 gives false, and so does the -1 that ADO.NET returns when the procedure
        /// suppresses row counts.
        /// </summary>
        public bool UpdateCrc(WebWooMapping wooMapping)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_UpdateCrc]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@depId", wooMapping.DepId);
                        cmd.Parameters.AddWithValue("@entityType", (short)wooMapping.WooEntityType);
                        cmd.Parameters.AddWithValue("@guid", wooMapping.Guid);
                        cmd.Parameters.AddWithValue("@Crc", wooMapping.Crc);
                        cmd.Parameters.AddWithValue("@CrcProcessFields", wooMapping.CrcProcessFields);
                        cmd.Parameters.AddWithValue("@MetaData", wooMapping.MetaData);
                        cn.Open();
                        var recordEffected = cmd.ExecuteNonQuery();
                        cn.Close();
                        // For example, one matching row gives 1 > 0, so true; no matching row
                        // gives 0, so false.
                        return recordEffected > 0;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;

                }
            }
        }
        /// <summary>
        /// Inserts a full mapping row, including the integer Id, through the insert procedure and
        /// discards the scalar it returns. On success the caller gets the ReturnedSaveFuncInfo
        /// exactly as it was constructed; on failure the caught exception is passed to
        /// AddReturnedValue, so callers must inspect the returned object rather than catch.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebWooMapping wooMapping)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    string keyData = $"#SaveInMapTable\r\n" +
                            $"#DepId{wooMapping.DepId}\r\n" +
                            $"Entity Type:{wooMapping.WooEntityType}\r\n" +
                            $"Guid:{wooMapping.Guid}\r\n" +
                            $"id:{wooMapping.Id}";
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_Insert]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        })
                        {
                            cmd.Parameters.AddWithValue("@depId", wooMapping.DepId);
                            cmd.Parameters.AddWithValue("@entityType", (short)wooMapping.WooEntityType);
                            cmd.Parameters.AddWithValue("@guid", wooMapping.Guid);
                            cmd.Parameters.AddWithValue("@id", wooMapping.Id);
                            cmd.Parameters.AddWithValue("@Crc", wooMapping.Crc);
                            cmd.Parameters.AddWithValue("@CrcProcessFields", wooMapping.CrcProcessFields);
                            cmd.Parameters.AddWithValue("@metaData", wooMapping.MetaData);
                            await cn.OpenAsync();
                            // ExecuteScalarAsync is used only to run the procedure; whatever first
                            // value it returns is ignored.
                            await cmd.ExecuteScalarAsync();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Looks up the mapping by Guid within a department and entity type. Every row returned is
        /// loaded, but each overwrites the last, so with several matches the final row wins. It
        /// returns null when no row comes back, when LoadData fails on the last row, or when any
        /// error is caught.
        /// </summary>
        public WebWooMapping Get(WooEntityType entityType, Guid itemGuid,int depId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    WebWooMapping wooMapping = null;
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_GetByGuid]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@depId", depId);
                        cmd.Parameters.AddWithValue("@entityType", (short)entityType);
                        cmd.Parameters.AddWithValue("@guid", itemGuid);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // LoadData is called once per row; a failed row yields null and
                            // replaces any earlier good result.
                            while (dr.Read())
                            {
                                wooMapping = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();

                            return wooMapping;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }
        /// <summary>
        /// Same lookup as the Guid overload but keyed by the integer id and using the by-id
        /// procedure; the last row wins and null means none, a failed load or an error.
        /// </summary>
        public WebWooMapping Get(WooEntityType entityType, int id,int depId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    WebWooMapping wooMapping = null;
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_GetById]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@depId", depId);
                        cmd.Parameters.AddWithValue("@entityType", (short)entityType);
                        cmd.Parameters.AddWithValue("@id", id);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                wooMapping = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();

                            return wooMapping;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }
        /// <summary>
        /// Builds a WebWooMapping from the reader's current row by taking each column's string form
        /// and parsing it. A missing column, or NULL in any column other than MetaData, makes a
        /// parse throw, because DBNull's string form is empty; the error is logged and null
        /// returned. For example, an EntityType value of 3 becomes "3", then short 3, then that
        /// enum value.
        /// </summary>
        private WebWooMapping LoadData(SqlDataReader dr)
        {
            WebWooMapping objInfo = new WebWooMapping();
            try
            {
                objInfo.Guid = Guid.Parse(dr["Guid"].ToString());
                objInfo.DepId = int.Parse(dr["DepId"].ToString());
                objInfo.Id = int.Parse(dr["Id"].ToString());
                objInfo.Crc = long.Parse(dr["Crc"].ToString());
                objInfo.CrcProcessFields = long.Parse(dr["CrcProcessFields"].ToString());
                objInfo.WooEntityType = (WooEntityType)(short.Parse(dr["EntityType"].ToString()));
                // MetaData is the only nullable column handled; when it is NULL the property keeps
                // its default.
                if (dr["MetaData"] != DBNull.Value)
                    objInfo.MetaData = dr["MetaData"].ToString();
                return objInfo;
            }
            catch (Exception EX)
            {
                WebErrorLog.ErrorLogInstance.StartLog(EX);
                return null;
            }
        }
        /// <summary>
        /// Removes the mapping for a department, entity type and Guid. Its result follows the same
        /// pattern as SaveAsync: the object as constructed on success, the caught exception added
        /// to it on failure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(WooEntityType wooEntityType, short depId, Guid guid)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_Delete]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        })
                        {
                            cmd.Parameters.AddWithValue("@depId", depId);
                            cmd.Parameters.AddWithValue("@guid", guid);
                            cmd.Parameters.AddWithValue("@entityType", (short)wooEntityType);
                            await cn.OpenAsync();
                            await cmd.ExecuteScalarAsync();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Removes the mapping by integer id. Its body uses only synchronous calls, so the work
        /// finishes on the caller's thread before the completed task is returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(WooEntityType wooEntityType, short depId, int id)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_DeleteById]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        })
                        {
                            cmd.Parameters.AddWithValue("@depId", depId);
                            cmd.Parameters.AddWithValue("@id", id);
                            cmd.Parameters.AddWithValue("@entityType", (short)wooEntityType);
                            cn.Open();
                            cmd.ExecuteScalar();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Runs the reset procedure for one entity type in one department. Errors are only logged,
        /// and the returned task completes normally either way, so a caller gets no sign of
        /// failure.
        /// </summary>
        public async Task ResetByPartAsync(short depId, WooEntityType wooEntityType, short TryCount = 10)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_ResetByPart]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@depId", depId);
                            cmd.Parameters.AddWithValue("@entityType", (short)wooEntityType);
                            await cn.OpenAsync();
                            await cmd.ExecuteScalarAsync();

                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Runs the reset procedure for a whole department, across all entity types, with the same
        /// log-only error handling as ResetByPartAsync.
        /// </summary>
        public async Task ResetAllPartAsync(short depId, short TryCount = 10)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_Woo_Guid_Id_Mapping_Reset]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@depId", depId);
                            await cn.OpenAsync();
                            await cmd.ExecuteScalarAsync();

                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        #region Contractor


        public async Task<ReturnedSaveFuncInfo> DeleteDuplicateAssined(WooEntityType wooEntityType, Guid prdGuid, uint? Wooid, short depId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                   
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #endregion
        // The interface's save names its caller; this class's save takes none.
        Task<ReturnedSaveFuncInfo> IDalWooMapping.SaveAsync(WebWooMapping wooMapping, string callerName) => SaveAsync(wooMapping);

        /// <summary>
        /// Returns the single instance held by the nested class. Creating it in that class's static
        /// constructor delays construction until the first read of this property. The runtime's
        /// type initialization then runs the constructor once, even with several threads.
        /// </summary>
        public static CLSWooMapping WooMappingInstance
        {
            get
            {
                return NestedWooMapping.WooMappingInstance;
            }
        }
        /// <summary>
        /// Its explicit static constructor keeps the runtime from initializing the field early, so
        /// nothing is built until WooMappingInstance is first read.
        /// </summary>
        private class NestedWooMapping
        {
            static NestedWooMapping()
            {
                // This is the only place the shared instance is created.
                WooMappingInstance = new CLSWooMapping();
            }
            internal static readonly CLSWooMapping WooMappingInstance;
        }

        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebWooMapping> global::Server.Core.IDalWooMapping.GetAsync(WooEntityType entityType, Guid entityGuid, int depId) => Task.FromResult<WebWooMapping>(Get(entityType, entityGuid, depId));
        /// <summary>
        /// Both GetAsync forms run the synchronous Get on the caller's thread and return an already
        /// completed task, so awaiting them adds no concurrency. Errors still show up as a null
        /// result, not as a faulted task.
        /// </summary>
        Task<WebWooMapping> global::Server.Core.IDalWooMapping.GetAsync(WooEntityType entityType, int entityId, int depId) => Task.FromResult<WebWooMapping>(Get(entityType, entityId, depId));
        /// <summary>
        /// A result of 0 covers no row, a NULL value and a logged error alike, just as in
        /// GetLastId.
        /// </summary>
        Task<int> global::Server.Core.IDalWooMapping.GetLastIdAsync(short depId, WooEntityType entityType) => Task.FromResult<int>(GetLastId(depId, entityType));
        /// <summary>
        /// True only when the update reported affected rows; any error gives false, not a faulted
        /// task.
        /// </summary>
        Task<bool> global::Server.Core.IDalWooMapping.UpdateCrcAsync(WebWooMapping webWooMapping) => Task.FromResult<bool>(UpdateCrc(webWooMapping));
    }
}
