/*
 * Reads and writes phone-book groups. GetAll opens its own SqlConnection from
 * ClsConnection.ConnectionString and runs sp_PhoneBook_Group_SelectAll asynchronously. It turns
 * each reader row into a PhonBookGroup through LoadData and gathers them in a
 * ReturnedSaveFuncInfoWithValue together with any error. The other methods are static wrappers
 * that build named SqlParameters and call DbObject.RunProcedure, returning either a DSSMS filled
 * under the table name PhoneBook_Group or RunProcedure's int. On error they log through
 * WebErrorLog and return an empty DSSMS or 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System.Data.Common;
using PayamakDAL.Business;

namespace PayamakDAL.DAL
{
    [System.ComponentModel.DataObject(true)]
    public class _PhoneBook_Group
    {
        /// <summary>
        /// Runs inside a JaegerMonitor named GetAll that is disposed in the finally block, so the
        /// monitor closes whether the read succeeds, fails or is cancelled.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public static async Task<ReturnedSaveFuncInfoWithValue<List<PhonBookGroup>>> GetAll(CancellationToken Token)
        {
            JaegerMonitor monitor = new JaegerMonitor("GetAll");
            // The list is created up front, so callers get a non-null value even when the query
            // throws, and rows read before a failure stay in it.
            var ret = new ReturnedSaveFuncInfoWithValue<List<PhonBookGroup>>()
            { value = new List<PhonBookGroup>() };
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_PhoneBook_Group_SelectAll", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The token is passed to OpenAsync, ExecuteReaderAsync and ReadAsync, so
                    // cancelling stops the open, the query or the row loop; the resulting
                    // exception is caught below and recorded like any other error.
                    await cn.OpenAsync(Token);
                    DbDataReader dr = await cmd.ExecuteReaderAsync(Token);
                    while (await dr.ReadAsync(Token))
                    {
                        PhonBookGroup o = LoadData(dr);
                        // LoadData returns null for a row it could not map; that row is skipped,
                        // so one bad row does not end the read.
                        if (o != null)
                        {
                            ret.value.Add(o);
                        }
                    }
                    cn.Close();
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                // The exception is stored in the result as well as logged, so callers learn of the
                // failure from ret rather than from a thrown exception.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                monitor.Dispose();
            }
            return ret;
        }
        /// <summary>
        /// Maps one reader row to a PhonBookGroup. The direct casts need the exact column types: ID
        /// smallint, ST bit, ParentID int, Level smallint, SubGroups smallint, SubPhooneBooks int.
        /// </summary>
        private static PhonBookGroup LoadData(DbDataReader dr)
        {
            PhonBookGroup o = new PhonBookGroup();
            // Any failed cast or missing column lands in the catch below, which logs it and
            // returns null so that GetAll drops this row.
            try
            {
                o.ID = (short)dr["ID"];
                o.Name = dr["PhoneBook_Group"].ToString();
                o.ST = (bool)dr["ST"];


                // ParentID is read only when the IsParentIDNull column is false; otherwise it
                // keeps whatever value a new PhonBookGroup starts with.
                if ((bool)dr["IsParentIDNull"] == false)
                    o.ParentID = (int)dr["ParentID"];
                o.Level = (short)dr["Level"];
                o.Subgroup = (short)dr["SubGroups"];
                o.Subphonbook = (int)dr["SubPhooneBooks"];
                o.Code = dr["Code"].ToString();
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return null;
            }
            return o;
        }
        /// <summary>
        /// Unlike the phone-book methods, the group lookups and writes are static, and group IDs
        /// are passed as short.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(short ID)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("ID",ID),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_Group_SelectRow", prm, "PhoneBook_Group");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public static DSSMS SelectRowByName(string Name)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("Name",Name),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_Group_SelectRowByName", prm, "PhoneBook_Group");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// ParentID is an int while the group ID itself is a short; each value reaches the
        /// procedure with the type of its C# value.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public static int InsertRow(string Name, bool ST, int ParentID, short Level, short SubGroups, int SubPhooneBooks, string Code)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[] 
                {
                   new SqlParameter("Name",Name),
                   new SqlParameter("ST",ST),
                   new SqlParameter("ParentID",ParentID),
                   new SqlParameter("Level",Level),
                   new SqlParameter("SubGroups",SubGroups),
                   new SqlParameter("SubPhooneBooks",SubPhooneBooks),
                   new SqlParameter("Code",Code),

                };
                int ret = db.RunProcedure("sp_PhoneBook_Group_Insert", prm, out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public static int UpdateRow(short ID, string Name, bool ST, int ParentID, short Level, short SubGroups, int SubPhooneBooks, string Code)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[] 
                {
                    new SqlParameter("ID",ID),
                    new SqlParameter("Name",Name),
                    new SqlParameter("ST",ST),
                    new SqlParameter("ParentID",ParentID),
                    new SqlParameter("Level",Level),
                    new SqlParameter("SubGroups",SubGroups),
                    new SqlParameter("SubPhooneBooks",SubPhooneBooks),
                    new SqlParameter("Code",Code),
                };
                int ret = db.RunProcedure("sp_PhoneBook_Group_Update", prm, out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }
        /// <summary>
        /// Deletes one group by its short ID and returns RunProcedure's int, or 0 after a logged
        /// failure.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static int DeleteRow(short ID)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("ID",ID),
                };
                int ret = db.RunProcedure("sp_PhoneBook_Group_DeleteRow", prm, out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }

    }
}
