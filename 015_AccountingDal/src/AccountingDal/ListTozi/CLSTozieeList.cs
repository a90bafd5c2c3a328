/*
 * Represents one TozieeList record with its driver, car and sell, reception and back-sell counts
 * and sums, stored in the database that ContextGuid selects. The guid constructor loads one row
 * through sp_TozieeList_SelectRow. Save inserts or updates the row inside a transaction and then
 * rewrites the relationship rows that link the record to sell, reception and back-sell documents
 * under Document.تخلیه. Static helpers compute the next number and find reception or back-sell
 * documents related to given sells. Errors are logged, not thrown, and are reported through return
 * values such as Guid.Empty, null, false or 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Calendar = PacketParser.Calendar;

namespace AccountingDal.ListTozi
{
    public class ClsTozieeList : IHasContext
    {
        #region Properties

        /// <summary>
        /// Guid.Empty means the record has not been stored. Save uses this to choose between insert
        /// and update, and only LoadData sets the property.
        /// </summary>
        public Guid Guid { get; private set; }
        public short Type { get; set; }
        public int Number { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string DriverName { get; set; } = "";
        public string DriverMob1 { get; set; } = "";
        public string DriverMob2 { get; set; } = "";
        public string CarNo { get; set; } = "";
        public short St { get; set; }
        public Guid UserGuid { get; set; }
        public string Description { get; set; } = "";
        public int SellCount { get; set; }
        public decimal SellSum { get; set; }
        public int ReceptionCount { get; set; }
        public decimal ReceptionSum { get; set; }
        public int BackSellCount { get; set; }
        public decimal BackSellSum { get; set; }
        public decimal Mandeh { get; set; }

   

        #endregion

      
      
        #region Constructor

        /// <summary>
        /// Creates an empty record. ContextGuid selects the database for every later instance call.
        /// </summary>
        public ClsTozieeList(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// ContextGuid is set before LoadData because LoadData builds its connection string from
        /// it. If no row matches the guid, every property keeps its default and Guid stays Empty.
        /// </summary>
        public ClsTozieeList(string contextGuid,Guid guid)
        {
            ContextGuid = contextGuid;

            LoadData(guid);

        }

        #endregion

        #region Methods

        private void LoadData(Guid guid)
        {
            try
            {
                using var cnn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_TozieeList_SelectRow]", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@guid", guid);

                cnn.Open();
                using var dr = cmd.ExecuteReader();
                if (dr.Read())
                    LoadData(dr);
                cnn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// No DBNull checks here. A null in any cast column, such as Number or SellSum, throws
        /// InvalidCastException, which is logged, and the properties after it stay unassigned. The
        /// string columns go through ToString, so DBNull becomes an empty string.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                Guid = (Guid)dr["guid"];
                Type = (short)dr["Type"];
                Number = (int)dr["Number"];
                DateM = (DateTime)dr["DateM"];
                DriverName = dr["DriverName"].ToString();
                DriverMob1 = dr["DriverMob1"].ToString();
                DriverMob2 = dr["DriverMob2"].ToString();
                CarNo = dr["CarNO"].ToString();
                St = (short)dr["ST"];
                UserGuid = (Guid)dr["UserGuid"];
                Description = dr["Description"].ToString();
                SellCount = (int)dr["SellCount"];
                SellSum = (decimal)dr["SellSum"];
                ReceptionCount = (int)dr["ReceptionCount"];
                ReceptionSum = (decimal)dr["ReceptionSum"];
                BackSellCount = (int)dr["BackSellCount"];
                BackSellSum = (decimal)dr["BackSellSum"];
                Mandeh = (decimal)dr["Mandeh"];

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns the largest Number over all rows plus one: an empty table gives NULL and so 1,
        /// and a maximum of 41 gives 42. A value that fails to parse counts as 0, giving 1, and any
        /// exception also returns 1.
        /// </summary>
        public static int NextNumber(string contextGuid)
        {
            try
            {
                using var cnn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("Select Max(Number) from TozieeList", cnn);
                cmd.CommandType = CommandType.Text;
                cnn.Open();
                var obj = cmd.ExecuteScalar();
                cnn.Close();

                if (obj == null || obj == DBNull.Value)
                    return 1;
                else
                    return Utilities.ParseToInt(obj.ToString(), 0) + 1;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 1;
            }
        }

        /// <summary>
        /// Opens a transaction and runs sp_TozieeList_Insert, switched to sp_TozieeList_Update when
        /// Guid is already set. It then removes this record's existing relationships and saves new
        /// ones from the three lists before committing. On an exception it rolls back, logs the
        /// error and returns Guid.Empty; otherwise it returns the Guid property as it stands.
        /// </summary>
        public Guid Save(List<Guid> sellGuids,List<Guid> receptionGuids,List<Guid> backSellGuids)
        {
            using var cnn = new SqlConnection(ContextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_TozieeList_Insert]", cnn);
            SqlTransaction trn = null;
            cmd.CommandType = CommandType.StoredProcedure;
            // The timeout is 100 times the connection timeout, for example 1500 seconds when the
            // connection timeout is 15 seconds.
            cmd.CommandTimeout = cmd.Connection.ConnectionTimeout * 100;

            try
            {
                cnn.Open();
                trn = cnn.BeginTransaction();
                cmd.Transaction = trn;

                // Only the update procedure receives @guid; the insert call gets every other
                // parameter but no guid.
                if (Guid != Guid.Empty)
                {
                    cmd.CommandText = "[sp_TozieeList_Update]";
                    cmd.Parameters.AddWithValue("@guid", Guid);
                }
                cmd.Parameters.AddWithValue("@Type", Type);
                cmd.Parameters.AddWithValue("@Number", Number);
                cmd.Parameters.AddWithValue("@DateM", DateM);
                cmd.Parameters.AddWithValue("@DateSH", DateSh);
                cmd.Parameters.AddWithValue("@DriverName", DriverName);
                cmd.Parameters.AddWithValue("@DriverMob1", DriverMob1);
                cmd.Parameters.AddWithValue("@DriverMob2", DriverMob2);
                cmd.Parameters.AddWithValue("@CarNO", CarNo);
                cmd.Parameters.AddWithValue("@ST", St);
                cmd.Parameters.AddWithValue("@UserGuid", UserGuid);
                cmd.Parameters.AddWithValue("@Description", Description);
                cmd.Parameters.AddWithValue("@SellCount", SellCount);
                cmd.Parameters.AddWithValue("@SellSum", SellSum);
                cmd.Parameters.AddWithValue("@ReceptionCount", ReceptionCount);
                cmd.Parameters.AddWithValue("@ReceptionSum", ReceptionSum);
                cmd.Parameters.AddWithValue("@BackSellCount", BackSellCount);
                cmd.Parameters.AddWithValue("@BackSellSum", BackSellSum);
                cmd.Parameters.AddWithValue("@Mandeh", Mandeh);

                cmd.ExecuteScalar();
                Guid sanadGuid = Guid;
                // Removing the links before the three saves makes Save replace the relationships
                // instead of adding to them, so repeated saves do not pile up duplicate links.
                TableRelationShipBusiness.Remove(ContextGuid, sanadGuid, Document.تخلیه);
                SaveSell(sanadGuid, sellGuids);
                SaveReception(sanadGuid, receptionGuids);
                SaveBackSell(sanadGuid, backSellGuids);

                trn.Commit();
                cnn.Close();

                return Guid;
            }
            catch (Exception ex)
            {
                trn?.Rollback();
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Builds one relationship per sell guid, typed Document.فروش, and saves them all under the
        /// record's guid as Document.تخلیه. A null or empty list does nothing. Errors are logged
        /// and not rethrown, so Save goes on to the next list.
        /// </summary>
        private void SaveSell(Guid guid, List<Guid> sellGuids)
        {
            try
            {   
                if (sellGuids == null || sellGuids.Count <= 0)
                    return;

                List<TableRelationShipBusiness> relations = new List<TableRelationShipBusiness>();

                foreach (var sellGuid in sellGuids)
                {
                    TableRelationShipBusiness relation = new TableRelationShipBusiness(ContextGuid);
                    relation.SanadGuid = sellGuid;
                    relation.SanadType = Document.فروش;
                    relations.Add(relation);
                }

                TableRelationShipBusiness.Save(ContextGuid, relations, guid, Document.تخلیه);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Same steps as SaveSell, with each item typed Document.واگذاری.
        /// </summary>
        private void SaveReception(Guid guid, List<Guid> receptionGuids)
        {
            try
            {
                if (receptionGuids == null || receptionGuids.Count <= 0)
                    return;

                List<TableRelationShipBusiness> relations = new List<TableRelationShipBusiness>();

                foreach (var receptionGuid in receptionGuids)
                {
                    TableRelationShipBusiness relation = new TableRelationShipBusiness(ContextGuid);
                    relation.SanadGuid = receptionGuid;
                    relation.SanadType = Document.واگذاری;
                    relations.Add(relation);
                }

                TableRelationShipBusiness.Save(ContextGuid, relations, guid, Document.تخلیه);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Same steps as SaveSell, with each item typed Document.برگشت_فروش.
        /// </summary>
        private void SaveBackSell(Guid guid, List<Guid> backSellGuids)
        {
            try
            {
                if (backSellGuids == null || backSellGuids.Count <= 0)
                    return;

                List<TableRelationShipBusiness> relations = new List<TableRelationShipBusiness>();

                foreach (var backSellGuid in backSellGuids)
                {
                    TableRelationShipBusiness relation = new TableRelationShipBusiness(ContextGuid);
                    relation.SanadGuid = backSellGuid;
                    relation.SanadType = Document.برگشت_فروش;
                    relations.Add(relation);
                }

                TableRelationShipBusiness.Save(ContextGuid, relations, guid, Document.تخلیه);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public static List<Guid> ReceptionIDs_BY_SellIDs(string contextGuid, List<Guid> sellGuids)
        {
            try
            {
           
                List<Guid> guids = new List<Guid>();
                string sguids = "";
                foreach (Guid guid in sellGuids)
                {
                    // The first guid starts the string and each later one is prefixed with a
                    // comma, so two guids give "g1,g2" with no trailing comma.
                    if (string.IsNullOrEmpty(sguids))
                        sguids = guid.ToString();
                    else
                        sguids += "," + guid.ToString();
                }

                using var cnn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[SP_SID1s_By_SID2s]", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@SGuid1s", SqlDbType.NVarChar).Value = sguids;
                cmd.Parameters.Add("@SType1", SqlDbType.SmallInt).Value = Document.واگذاری;
                cmd.Parameters.Add("@SType2", SqlDbType.SmallInt).Value = Document.فروش;
                cnn.Open();

                using var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    guids.Add((Guid) dr[0]);
                }

                cnn.Close();
                return guids;

            }

            catch (Exception ex)
            {
                // This method logs through WebErrorLog.Instance, whereas the other methods use
                // ErrorLogInstance.
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        public static List<Guid> BackSellIDs_BY_SellIDs(string contextGuid, List<Guid> sellGuids)
        {
            try
            {

                List<Guid> guids = new List<Guid>();
                string sguids = "";
                foreach (Guid guid in sellGuids)
                {
                    if (string.IsNullOrEmpty(sguids))
                        sguids = guid.ToString();
                    else
                        sguids += "," + guid.ToString();
                }

                using var cnn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[SP_SID1s_By_SID2s]", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@SGuid1s", SqlDbType.NVarChar).Value = sguids;
                cmd.Parameters.Add("@SType1", SqlDbType.SmallInt).Value = Document.برگشت_فروش;
                cmd.Parameters.Add("@SType2", SqlDbType.SmallInt).Value = Document.فروش;
                cnn.Open();

                using var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    guids.Add((Guid)dr[0]);
                }

                cnn.Close();
                return guids;

            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }


        /// <summary>
        /// Deletes the row with the given guid, which need not match this object's Guid property.
        /// It returns true whenever the procedure runs without an exception, whatever the number of
        /// rows affected, and false after logging a failure. It uses the same 100-times timeout as
        /// Save.
        /// </summary>
        public bool Delete(Guid guid)
        {
            try
            {
                using var cnn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_TozieeList_DeleteRow]", cnn);
                cmd.CommandTimeout = cmd.Connection.ConnectionTimeout * 100;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@guid", guid);

                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
           
        }

        /// <summary>
        /// Every instance method builds its connection string from this value, so it must be set,
        /// through a constructor or directly, before LoadData, Save or Delete runs.
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion

    }


}
