/*
 * Represents one link between two documents, each identified by an id and a short Document type,
 * with amounts attached, and writes such links through stored procedures. Every database method
 * runs on the caller's transaction and its connection, so the transaction must be open, and the
 * caller commits or rolls back. SaveTableRelationshipAsync replaces all links of one document: it
 * deletes them, then inserts one row per list item. The document goes on side 1 or side 2
 * depending on its type. Errors are logged and collected into the returned info, not thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using Exception = System.Exception;

namespace AccountingDal.Settings.TableRelationship
{
    public class clsTableRelationship
    {
        #region Property
        public int Id { get; set; } = new int();
        public int SId1 { get; set; } = new int();
        public short SType1 { get; set; } = new short();
        public string TypeName
        {
            get
            {
                // Display text for the side-1 document type, obtained by casting SType1 to
                // Document.
                return Utilities.GetDisplay((Document)SType1);
            }
        }

        public decimal SPrice1 { get; set; } = new decimal();
        public int SId2 { get; set; } = new int();
        public short SType2 { get; set; } = new short();
        public decimal SSum2 { get; set; } = new decimal();
        public string SanadDate { get; set; }
        public decimal SanadSum { get; set; } = new decimal();
        public long CustomerCode { get; set; } = new long();
        public string CustomerName { get; set; }
        #endregion
        private clsTableRelationship LoadData(SqlDataReader dr)
        {
            var cls = new clsTableRelationship();
            try
            {
                // A NULL column leaves its property at 0. A column of a different SQL type fails
                // its cast; the failure is logged and the object is returned filled up to that
                // point.
                if (dr["ID"] != DBNull.Value)
                    cls.Id = (int)dr["ID"];
                if (dr["SID1"] != DBNull.Value)
                    cls.SId1 = (int)dr["SID1"];
                if (dr["SType1"] != DBNull.Value)
                    cls.SType1 = (short)dr["SType1"];
                if (dr["SID2"] != DBNull.Value)
                    cls.SId2 = (int)dr["SID2"];
                if (dr["SType2"] != DBNull.Value)
                    cls.SType2 = (short)dr["SType2"];
                if (dr["SPrice1"] != DBNull.Value)
                    cls.SPrice1 = (decimal)dr["SPrice1"];
                if (dr["SSum2"] != DBNull.Value)
                    cls.SSum2 = (decimal)dr["SSum2"];
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
            return cls;
        }

        public async Task<ReturnedSaveFuncInfo> InsertAsync(SqlTransaction tr)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Id is not sent; both sides and the amounts come from this instance. The command
                // joins tr, so it runs inside the caller's transaction.
                var cmd = new SqlCommand("sp_TableRelationship_Insert", tr.Connection, tr)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@SID1", SId1);
                cmd.Parameters.AddWithValue("@SType1", SType1);
                cmd.Parameters.AddWithValue("@SID2", SId2);
                cmd.Parameters.AddWithValue("@SType2", SType2);
                cmd.Parameters.AddWithValue("@SPrice1", SPrice1);
                cmd.Parameters.AddWithValue("@SSum2", SSum2);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, short sType, SqlTransaction tr)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Removes the links of one document, given its id and type.
                // SaveTableRelationshipAsync runs this before reinserting.
                var cmd = new SqlCommand("sp_TableRelationship_Delete", tr.Connection, tr)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@SID", id);
                cmd.Parameters.AddWithValue("@SType", sType);
                await cmd.ExecuteNonQueryAsync();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }

            return res;
        }

        public static ReturnedSaveFuncInfo DeleteLinks(int sId, short sType, SqlTransaction tr)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cmd = new SqlCommand("sp_TableRelationship_DeleteLinks", tr.Connection, tr)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@SID", sId);
                cmd.Parameters.AddWithValue("@SType", sType);
                // Unlike DeleteAsync, this runs synchronously and calls a different procedure.
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveTableRelationshipAsync(List<clsTableRelationship> lst, int sId, short sType, decimal sSum1, decimal sSum2, SqlTransaction tr)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                // A null or empty list still clears the document's existing links, so saving an
                // empty list removes all of them.
                if (lst?.Any() != true)
                {
                    res.AddReturnedValue(await DeleteAsync(sId, sType, tr));
                    return res;
                }
                if (sId <= 0)
                {
                    // Thrown only to reach the catch below, which logs it and records it in res.
                    throw new Exception($"SID({sId}) is Not Valid !!!!");
                }

                // Example: with sType Varede_Kala, sId 10 and list items whose SId2 values are 5
                // and 7, the links of (10, Varede_Kala) are deleted. Then (10, Varede_Kala)->(5,
                // Peyman_Forosh) and (10, Varede_Kala)->(7, Peyman_Forosh) are inserted, each with
                // SPrice1 = sSum1 and SSum2 = sSum2.
                if (sType == (short)Document.Sefaresh_Forosh || sType == (short)Document.Varede_Kala)
                {
                    res.AddReturnedValue(await DeleteAsync(sId, sType, tr));
                    if (lst.Count <= 0)
                    {
                        return res;
                    }

                    foreach (var x in lst)
                    {
                        var cls = new clsTableRelationship
                        {
                            SId1 = sId,
                            SType1 = sType,
                            SId2 = x.SId2,
                            SType2 = (short)Document.Peyman_Forosh,
                            SPrice1 = sSum1,
                            SSum2 = sSum2
                        };
                        // InsertAsync catches its own errors, so a failed row is recorded and the
                        // loop continues with the rest.
                        res.AddReturnedValue(await cls.InsertAsync(tr));
                    }

                    return res;
                }

                // A Peyman_Forosh document is side 2 of each link. Side 1 and its price come from
                // each list item, and only SSum2 is shared.
                if (sType == (short)Document.Peyman_Forosh)
                {
                    res.AddReturnedValue(await DeleteAsync(sId, sType, tr));
                    if (lst.Count <= 0)
                    {
                        return res;
                    }

                    foreach (var x in lst)
                    {
                        var cls = new clsTableRelationship
                        {
                            SId1 = x.SId1,
                            SType1 = x.SType1,
                            SId2 = sId,
                            SType2 = (short)Document.Peyman_Forosh,
                            SPrice1 = x.SPrice1,
                            SSum2 = sSum2
                        };
                        res.AddReturnedValue(await cls.InsertAsync(tr));
                    }

                    return res;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            // Any other sType with a valid sId reaches this point without deleting or inserting
            // anything.
            return res;
        }
    }
}
