/*
 * Holds one visit detail row and moves it between SQL Server stored procedures and memory. Reads
 * go either through the private key lookup, which loads a single row, or through GettAll, which
 * loads every row of a visit; both hand each reader row to LoadData(SqlDataReader) to fill the
 * properties. Save and DeleteAllByVisitId run on a transaction the caller supplies, so the caller
 * owns opening, committing and rolling back. ContextGuid picks the connection string and the
 * customer cache context. Database methods log exceptions and report failure through a false
 * result or a shorter list rather than throwing.
 */
using EntityCache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Serilog;
namespace AccountingUi.Bazaryab.Business
{
    /// <summary>
    /// جدول VisitDet
    /// </summary>
    public class VisitDet : IHasContext
    {
        public int VisitId { get; set; }
        private Guid _hid = Guid.Empty;
        public Guid Hid
        {
            get
            {
                return _hid;
            }
            set
            {
                // Clearing the cached name makes GetCustomerNameAsync look the customer up again
                // for the new Hid instead of returning the old one's name.
                _customerName = "";
                _hid = value;
            }
        }
        private string _customerName = "";
        public async Task<string> GetCustomerNameAsync()
        {
            // An empty string means "not loaded". If the cache returns null or an empty FullName,
            // the field stays empty, so the lookup repeats on every call.
            if (_customerName == "")
            {
                var cus = await EntityCache.Business.CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Naama, Hid);
                _customerName = cus?.FullName ?? "";
            }
            return _customerName;
        }
        public short Priority { get; set; }
        public int OrderId { get; set; }
        public Guid Guid { get; set; } = Guid.Empty;
        public DateTime? EndDate { get; set; }

        public string EndDateSh
        {
            get
            {
                // A null EndDate gives an empty string; otherwise the date is converted by
                // Calendar.MiladiToCalture.
                return EndDate.HasValue ? Calendar.MiladiToCalture(EndDate) : "";
            }
        }
        public VisitDetailStatus VisitSt { get; set; } = VisitDetailStatus.NotVisit;

        public string VisitStName
        {
            get
            {
                // The display text comes from the enum value, so it changes whenever VisitSt does.
                return Utilities.GetDisplay<VisitDetailStatus>(VisitSt);
            }
        }
        private string _adminDesc = "";
        public string AdminDesc
        {
            get
            {
                return _adminDesc;
            }
            set
            {
                // Null input and a null FixString result both become "", so this property never
                // holds null.
                _adminDesc = value != null ? PacketParser.Text.FixString(value) ?? "" : "";
            }
        }
        private string _visitorDesc = "";
        public string VisitorDesc
        {
            get
            {
                return _visitorDesc;
            }
            set
            {
                _visitorDesc = value != null ? PacketParser.Text.FixString(value) ?? "" : "";
            }
        }
        public int OrderNo { get; }
        public int Id { get; set; }

        public VisitDet(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        public VisitDet(string contextGuid, int visitId, int hid)
        {
            this.ContextGuid = contextGuid;
            // The load result is ignored. If no row matches or the query fails, the object keeps
            // its default values.
            this.LoadData(visitId, hid);

        }
        public VisitDet(string contextGuid, SqlDataReader dr)
        {
            this.ContextGuid = contextGuid;
            this.LoadData(dr);
        }
        private bool LoadData(int visitId, int hid)
        {

            try
            {
                using (SqlConnection MyConnection = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand MyCommand = new SqlCommand("sp_VisitDet_SelectRow", MyConnection))
                    {

                        MyCommand.Parameters.AddWithValue("VisitID", visitId);
                        MyCommand.Parameters.AddWithValue("HID", hid);
                        MyCommand.CommandType = CommandType.StoredProcedure;
                        MyConnection.Open();
                        using (SqlDataReader readerani = MyCommand.ExecuteReader())
                        {
                            // Only the first returned row is used. With no rows, nothing is
                            // assigned.
                            if (readerani.Read())
                            {
                                this.LoadData(readerani);

                            }
                            readerani.Close();
                            MyConnection.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                return false;
            }
            return true;
        }
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                // DBNull.Value.ToString() is the empty string, so this check skips NULL columns.
                // It also skips any value whose text form is empty, such as an empty AdminDesc,
                // which leaves the default "" in place.
                if (dr["VisitID"].ToString() != System.DBNull.Value.ToString())
                    VisitId = (int)dr["VisitID"];


                if (dr["HID"].ToString() != System.DBNull.Value.ToString())
                    Hid = (Guid)dr["HID"];


                if (dr["Priority"].ToString() != System.DBNull.Value.ToString())
                    Priority = (short)dr["Priority"];


                if (dr["OrderID"].ToString() != System.DBNull.Value.ToString())
                    OrderId = (int)dr["OrderID"];


                if (dr["GUID"].ToString() != System.DBNull.Value.ToString())
                    Guid = (Guid)dr["GUID"];


                if (dr["EndDate"].ToString() != System.DBNull.Value.ToString())
                    EndDate = (DateTime)dr["EndDate"];


                if (dr["VisitST"].ToString() != System.DBNull.Value.ToString())
                    VisitSt = (VisitDetailStatus)Enum.ToObject(typeof(VisitDetailStatus), (short)dr["VisitST"]);


                if (dr["AdminDesc"].ToString() != System.DBNull.Value.ToString())
                    AdminDesc = dr["AdminDesc"].ToString();


                if (dr["VisitorDesc"].ToString() != System.DBNull.Value.ToString())
                    VisitorDesc = dr["VisitorDesc"].ToString();


                if (dr["ID"].ToString() != System.DBNull.Value.ToString())
                    Id = (int)dr["ID"];


                // On a failure partway through, the fields assigned before the bad column keep
                // their new values.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                return false;
            }
        }
        public bool Save(SqlTransaction tr)
        {

            try
            {
                // The command reuses the transaction's connection and transaction, so it takes
                // part in whatever commit or rollback the caller performs.
                using (var MyCommand = new SqlCommand(tr.Connection.ConnectionString) { Connection = tr.Connection, Transaction = tr, CommandType = CommandType.StoredProcedure })
                {

                    MyCommand.Parameters.AddWithValue("VisitID", VisitId);

                    MyCommand.Parameters.AddWithValue("HID", Hid);

                    MyCommand.Parameters.AddWithValue("Priority", Priority);

                    MyCommand.Parameters.AddWithValue("OrderID", OrderId);

                    MyCommand.Parameters.AddWithValue("GUID", Guid);

                    // A null EndDate is sent as DBNull, so the parameter is still passed.
                    MyCommand.Parameters.AddWithValue("EndDate", (object)EndDate ?? DBNull.Value);

                    // The enum is written as short, matching the short unboxing in LoadData.
                    MyCommand.Parameters.AddWithValue("VisitST", (short)VisitSt);

                    MyCommand.Parameters.AddWithValue("AdminDesc", AdminDesc);

                    MyCommand.Parameters.AddWithValue("VisitorDesc", VisitorDesc);

                    MyCommand.Parameters.AddWithValue("ID", Id);

                    MyCommand.CommandText = "dbo.sp_VisitDet_Insert";

                    // The result is true as long as no exception occurs, whatever number of rows
                    // the procedure affects.
                    MyCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                return false;
            }


            return true;
        }
        /// <summary>
        /// Removes every detail row of one visit. Because it runs inside the caller's transaction,
        /// the deletion is kept or undone together with that transaction.
        /// </summary>
        public static bool DeleteAllByVisitId(int pVisitId, SqlTransaction tr)
        {
            try
            {
                using (var MyCommand = new SqlCommand(tr.Connection.ConnectionString) { Connection = tr.Connection, Transaction = tr, CommandText = "dbo.sp_VisitDet_DeleteAllByVisitID", CommandType = CommandType.StoredProcedure })
                {

                    MyCommand.Parameters.AddWithValue("VisitID", pVisitId);


                    MyCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                return false;
            }

            return true;
        }
        public static List<VisitDet> GettAll(string contextGuid, int pVisitId)
        {
            // The list is created before the try, so callers always get a non-null list, even when
            // the query fails.
            List<VisitDet> liVisitDet = new List<VisitDet>();
            try
            {
                using (SqlConnection MyConnection = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand MyCommand = new SqlCommand("[sp_VisitDet_SelectAllByVisitID]", MyConnection))
                    {

                        MyCommand.Parameters.AddWithValue("VisitID", pVisitId);
                        MyCommand.CommandType = CommandType.StoredProcedure;
                        MyConnection.Open();
                        using (SqlDataReader readerani = MyCommand.ExecuteReader())
                        {
                            while (readerani.Read())
                            {
                                // Each row is copied into a new VisitDet through the reader
                                // constructor while the reader still points at that row.
                                liVisitDet.Add(new VisitDet(contextGuid, readerani));
                            }
                            readerani.Close();
                            MyConnection.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed. The caller receives the rows read before the
                // failure, possibly none, and cannot tell this from a visit with fewer details.
                Log.Error(ex, "");
            }
            return liVisitDet;
        }

        /// <summary>
        /// GetSqlConnectionString is called on this value to open connections, and it is passed to
        /// the customer cache as its context.
        /// </summary>
        public string ContextGuid { get; set; }
    }
}
