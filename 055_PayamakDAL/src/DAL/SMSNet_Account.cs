/*
 * Maps rows of an SMS account table to and from stored procedures, using either the shared
 * DbObject helper (DataSet selects, insert, update, delete) or a direct async SqlDataReader path
 * that builds Business.SMSNet_Account objects. Every public method catches its own exceptions,
 * logs them through WebErrorLog, and returns an empty or zero result instead of throwing, so
 * callers must inspect the returned value to detect failure. The DataObject attributes expose
 * these methods to designer-bound data sources, and GetAll relies on LoadData to turn each reader
 * row into an entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using PayamakDAL.Business;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PayamakDAL.DAL {
    [DataObject(true)]
    public class SMSNet_Account {

        /// <summary>
        /// Instance method, unlike the others; runs the select-all procedure with no parameters and
        /// names the filled table SMSNet_Account, returning an empty DataSet after a logged error.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectAll()
        {
            try
            {
                DbObject entDBParameter = new DbObject();
                SqlParameter[] param = new SqlParameter[] { };
                return entDBParameter.RunProcedure("dbo.sp_SMSNet_Account_SelectAll", param, "SMSNet_Account");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new DataSet();
            }
        }

        /// <summary>
        /// Looks up one account by ID; the DbObject result is cast to the typed DSSMS set, and on
        /// any exception, including a failed cast, an empty DSSMS is returned.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(System.Int32 ID)
        {
            try
            {
                DbObject entDBParameter = new DbObject();

				SqlParameter[] param = new SqlParameter[]
                {new SqlParameter("ID", ID)};
                return (DSSMS)entDBParameter.RunProcedure("dbo.sp_SMSNet_Account_SelectRow", param, "SMSNet_Account");
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new DSSMS();
            }
        }

        /// <summary>
        /// Reads all accounts asynchronously; ret.value starts as an empty list so a failure still
        /// returns a usable list, with the exception recorded in ret through AddReturnedValue.
        /// Token can cancel the open, the execute and each read.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<Business.SMSNet_Account>>> GetAll(CancellationToken Token)
        {
            // Disposed when the method returns, so the monitor spans the query and its error
            // handling.
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<List<Business.SMSNet_Account>> ret = new ReturnedSaveFuncInfoWithValue<List<Business.SMSNet_Account>>()
            {
                value = new List<Business.SMSNet_Account>()
            };
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("[sp_SMSNet_Account_SelectAll]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(Token);
                var dr = await cmd.ExecuteReaderAsync(Token);
                while (await dr.ReadAsync(Token))
                {
                    var obj = LoadData(dr);
                    // LoadData returns null for a row it cannot map, so such rows are dropped:
                    // with 10 rows and one bad row, the list holds 9.
                    if (obj != null)
                    {
                        ret.value.Add(obj);
                    }
                }

                // The using declaration also disposes cn at scope end, including when an exception
                // skips these lines.
                cn.Close();
                dr.Close();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Text columns go through ToString, so a DBNull there becomes an empty string; ID and St
        /// are cast directly, so DBNull or another type in them throws, which is logged and turns
        /// into a null return.
        /// </summary>
        static Business.SMSNet_Account LoadData(SqlDataReader reader)
        {
            Business.SMSNet_Account ent = new Business.SMSNet_Account();
            try
            {
                ent.Id = (System.Int32)reader["ID"];
                ent.Username = reader["Username"].ToString();
                ent.Domain = reader["Domain"].ToString();
                ent.Password = reader["Password"].ToString();
                ent.Description = reader["Description"].ToString();
                ent.SenderNumber = reader["SenderNumber"].ToString();
                ent.St = (System.Int16)reader["St"];
                ent.Title = reader["Title"].ToString();
                return ent;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Returns RunProcedure's result cast to Int32, not the Identity out value; a failure
        /// returns 0, so callers treat 0 as not inserted. Reserve5 and Reserve6 are nullable dates
        /// passed as given.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static System.Int32 InsertRow(System.String Username, System.String Password, System.String Domain, System.String SenderNumber, System.Int16 ST, System.String Description, System.String Title, System.String Reserve1, System.String Reserve2, System.String Reserve3, System.String Reserve4, System.Nullable<System.DateTime> Reserve5, System.Nullable<System.DateTime> Reserve6)
        {
            try
            {
                Int32 Identity = 0;
                DbObject entDBParameter = new DbObject();

				SqlParameter[] param = new SqlParameter[]
                {new SqlParameter("Username", Username),
                 new SqlParameter("Password", Password),
                 new SqlParameter("Domain", Domain),
                 new SqlParameter("SenderNumber", SenderNumber),
                 new SqlParameter("ST", ST),
                 new SqlParameter("Description", Description),
                 new SqlParameter("Title", Title),
                 new SqlParameter("Reserve1", Reserve1),
                 new SqlParameter("Reserve2", Reserve2),
                 new SqlParameter("Reserve3", Reserve3),
                 new SqlParameter("Reserve4", Reserve4),
                 new SqlParameter("Reserve5", Reserve5),
                 new SqlParameter("Reserve6", Reserve6)};
                return (Int32)entDBParameter.RunProcedure("dbo.sp_SMSNet_Account_Insert", param, out Identity);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }

        /// <summary>
        /// Same parameters as InsertRow plus the leading ID that selects the row to change; returns
        /// RunProcedure's result, or 0 after a logged failure.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static System.Int32 UpdateRow(System.Int32 ID, System.String Username, System.String Password, System.String Domain, System.String SenderNumber, System.Int16 ST, System.String Description, System.String Title, System.String Reserve1, System.String Reserve2, System.String Reserve3, System.String Reserve4, System.Nullable<System.DateTime> Reserve5, System.Nullable<System.DateTime> Reserve6)
        {
            try
            {
                Int32 Identity = 0;
                DbObject entDBParameter = new DbObject();

				SqlParameter[] param = new SqlParameter[]
                {new SqlParameter("ID", ID),
                 new SqlParameter("Username", Username),
                 new SqlParameter("Password", Password),
                 new SqlParameter("Domain", Domain),
                 new SqlParameter("SenderNumber", SenderNumber),
                 new SqlParameter("ST", ST),
                 new SqlParameter("Description", Description),
                 new SqlParameter("Title", Title),
                 new SqlParameter("Reserve1", Reserve1),
                 new SqlParameter("Reserve2", Reserve2),
                 new SqlParameter("Reserve3", Reserve3),
                 new SqlParameter("Reserve4", Reserve4),
                 new SqlParameter("Reserve5", Reserve5),
                 new SqlParameter("Reserve6", Reserve6)};
                return (Int32)entDBParameter.RunProcedure("dbo.sp_SMSNet_Account_Update", param, out Identity);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }

        /// <summary>
        /// Removes the account with the given ID; a logged failure yields 0, which here looks the
        /// same as a procedure result of 0.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static System.Int32 DeleteRow(System.Int32 ID)
        {
            try
            {
                Int32 Identity = 0;
                DbObject entDBParameter = new DbObject();

				SqlParameter[] param = new SqlParameter[]
                {new SqlParameter("ID", ID)};
                return (Int32)entDBParameter.RunProcedure("dbo.sp_SMSNet_Account_DeleteRow", param, out Identity);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }
    }
}
