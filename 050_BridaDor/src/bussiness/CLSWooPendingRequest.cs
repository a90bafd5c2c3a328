/*
 * Stores and reads pending requests in SQL Server through three stored procedures, one per
 * operation. Each call opens its own connection from ClsConnection.ConnectionString and closes it
 * before returning. GetAll turns each reader row into an entity through LoadData, while Save and
 * Delete send the entity's fields as procedure parameters. Failures are logged through WebErrorLog
 * and come back as a null list or as a ReturnedSaveFuncInfo carrying the exception. The async
 * interface members wrap these synchronous calls, and one shared instance is exposed through a
 * nested holder.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSWooPendingRequest : IDalWooPendingRequest
    {
        /// <summary>
        /// Reading this property first touches NestedWooPendingRequests, whose static constructor
        /// creates the single instance; later reads return that same object.
        /// </summary>
        public static CLSWooPendingRequest WooPendingRequestInstance => NestedWooPendingRequests.instance;

        /// <summary>
        /// Returns an empty list when the procedure yields no rows and null when anything throws,
        /// so callers must tell those two cases apart; the exception is logged before null is
        /// returned.
        /// </summary>
        public List<WebWooPendingRequest> GetAll(short depId)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                List<WebWooPendingRequest> info = new List<WebWooPendingRequest>();
                using (var con = new SqlConnection(ClsConnection.ConnectionString))
                {
                    using var cmd = new SqlCommand("sp_WooPendingRequest_GetAll", con) { CommandType = CommandType.StoredProcedure };

                    cmd.Parameters.AddWithValue("depId", depId);
                    con.Open();
                    using var dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        var dataTmp = LoadData(dr);
                        if (dataTmp != null)
                            info.Add(LoadData(dr));
                    }
                    dr.Close();
                    con.Close();
                    return info;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// These are unboxing casts, so each column must have the exact type: Id as int, DepId as
        /// smallint (short) and WooRequestType as tinyint (byte) before the enum cast. A type
        /// mismatch or a DB null in a cast column throws. The exception is logged, and the object
        /// comes back with the fields set so far and defaults for the rest. Description goes
        /// through ToString, so a DB null there becomes an empty string.
        /// </summary>
        private WebWooPendingRequest LoadData(SqlDataReader dr)
        {
            WebWooPendingRequest webWooPendingRequest = new WebWooPendingRequest();
            try
            {
                webWooPendingRequest.Id = (int)dr["Id"];
                webWooPendingRequest.Password = (string)dr["Password"];
                webWooPendingRequest.UserName = (string)dr["Username"];
                webWooPendingRequest.DepId = (short)dr["DepId"];
                webWooPendingRequest.EntityGuid = (Guid)dr["Guid"];
                webWooPendingRequest.Description = dr["Description"].ToString();
                webWooPendingRequest.RequestType = (WooRequestType)(byte)dr["WooRequestType"];
                webWooPendingRequest.Data = (string)dr["data"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return webWooPendingRequest;
        }
        public ReturnedSaveFuncInfo Save(WebWooPendingRequest request)
        {
            using var jaegerMonitor = new JaegerMonitor();
            // This check sits outside the try, so the ArgumentException reaches the caller
            // unlogged instead of becoming a failed ReturnedSaveFuncInfo.
            if (request.UserName == "0000")
                throw new ArgumentException("invalid value for user");
            try
            {
                using (var con = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_WooPendingRequest_Insert", con) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("Id", request.Id);
                    // The request type is sent twice: as its numeric value here and as its display
                    // text in WooRequestTypeString below.
                    cmd.Parameters.AddWithValue("WooRequestType", (short)request.RequestType);
                    cmd.Parameters.AddWithValue("Username", request.UserName);
                    cmd.Parameters.AddWithValue("Password", request.Password);
                    cmd.Parameters.AddWithValue("WooRequestTypeString", request.RequestType.GetDisplay());
                    cmd.Parameters.AddWithValue("depId", request.DepId);
                    cmd.Parameters.AddWithValue("Guid", request.EntityGuid);
                    cmd.Parameters.AddWithValue("Description", request.Description);
                    cmd.Parameters.AddWithValue("Data", request.Data);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
                // A ReturnedSaveFuncInfo built without an exception stands for success; the catch
                // below builds one with the exception instead.
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }
        }

        /// <summary>
        /// Identifies the row by Id, request type, user name and password, and only these four
        /// fields are sent. Errors are logged and added to the returned info instead of being
        /// thrown.
        /// </summary>
        public ReturnedSaveFuncInfo Delete(WebWooPendingRequest request)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                using (var con = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_WooPendingRequest_Delete", con) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("Id", request.Id);
                    cmd.Parameters.AddWithValue("WooRequestType", (short)request.RequestType);
                    cmd.Parameters.AddWithValue("Username", request.UserName);
                    cmd.Parameters.AddWithValue("Password", request.Password);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// The runtime runs this holder's static constructor once, on the first access to instance,
        /// so the shared object is created only when first needed.
        /// </summary>
        private class NestedWooPendingRequests
        {
            internal static readonly CLSWooPendingRequest instance;

            static NestedWooPendingRequests()
            {
                instance = new CLSWooPendingRequest();
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<ReturnedSaveFuncInfo> global::Server.Core.IDalWooPendingRequest.DeleteAsync(WebWooPendingRequest request) => Task.FromResult<ReturnedSaveFuncInfo>(Delete(request));
        /// <summary>
        /// Task.FromResult runs the synchronous call to completion on the caller's thread before
        /// the task is returned, so a null list from a failure arrives as the task's result.
        /// </summary>
        Task<List<WebWooPendingRequest>> global::Server.Core.IDalWooPendingRequest.GetAllAsync(short depId) => Task.FromResult<List<WebWooPendingRequest>>(GetAll(depId));
        Task<ReturnedSaveFuncInfo> global::Server.Core.IDalWooPendingRequest.SaveAsync(WebWooPendingRequest request) => Task.FromResult<ReturnedSaveFuncInfo>(Save(request));
    }
}
