/*
 * Holds one SMS gift row and moves it to and from SQL Server through stored procedures. A row can
 * be loaded by ID, built from an open data reader, listed by department and used flag, or
 * inserted; after an insert, ID holds the value the insert returns. The constructors log errors
 * instead of throwing, so a failed load leaves an object with default or partly filled values.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    public class CLSSMSGift
    {
        /// <summary>
        /// All fields stay at their defaults, ready to be set and then saved.
        /// </summary>
        public CLSSMSGift()
        { }

        /// <summary>
        /// If no row matches or the query fails, the object keeps its defaults, and the constructor
        /// gives the caller no sign of either case.
        /// </summary>
        public CLSSMSGift(int ID)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    LoadData(ID);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);

                }
            }
        }

        /// <summary>
        /// Reads the current row of a reader that the caller has already advanced. A failed cast is
        /// logged here, and the object keeps whatever fields were assigned before the failing one.
        /// </summary>
        public CLSSMSGift(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    LoadData(dr);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);

                }
            }
        }

        /// <summary>
        /// Sets every field directly, including ID, which Save does not send when inserting.
        /// </summary>
        public CLSSMSGift(short DepID, int ID, bool Used, int UsedSMSID, string UserSMSMessage, string Gift, string UsedMob, string UserSerialNO)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    _DepID = DepID;
                    _ID = ID;
                    _Used = Used;
                    _UsedSMSID = UsedSMSID;
                    _UserSMSMessage = UserSMSMessage;
                    _Gift = Gift;
                    _UsedMob = UsedMob;
                    _UserSerialNO = UserSerialNO;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);

                }
            }
        }

        /// <summary>
        /// The defaults are 0, false and empty strings, which is also what an object keeps after a
        /// load that found no row.
        /// </summary>
        private short _DepID = 0;
        public short DepID
        {
            get { return _DepID; }
            set { _DepID = value; }
        }

        private int _ID = 0;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private bool _Used = false;
        public bool Used
        {
            get { return _Used; }
            set { _Used = value; }
        }

        private int _UsedSMSID = 0;
        public int UsedSMSID
        {
            get { return _UsedSMSID; }
            set { _UsedSMSID = value; }
        }

        private string _UserSMSMessage = "";
        public string UserSMSMessage
        {
            get { return _UserSMSMessage; }
            set { _UserSMSMessage = value; }
        }

        private string _Gift = "";
        public string Gift
        {
            get { return _Gift; }
            set { _Gift = value; }
        }

        private string _UsedMob = "";
        public string UsedMob
        {
            get { return _UsedMob; }
            set { _UsedMob = value; }
        }

        private string _UserSerialNO = "";
        public string UserSerialNO
        {
            get { return _UserSerialNO; }
            set { _UserSerialNO = value; }
        }

        private void LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The direct casts require smallint, int and bit columns. A DBNull in any of
                    // these throws InvalidCastException, while a DBNull in a string column becomes
                    // an empty string through ToString.
                    _DepID = (short)dr["DepID"];
                    _ID = (int)dr["ID"];
                    _Gift = dr["Gift"].ToString();
                    _Used = (bool)dr["Used"];
                    _UsedMob = dr["UsedMob"].ToString();
                    _UsedSMSID = (int)dr["UsedSMSID"];
                    _UserSerialNO = dr["UserSerialNO"].ToString();
                    _UserSMSMessage = dr["UserSMSMessage"].ToString();

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // Rethrowing lets the calling constructor log the error and stops the
                    // remaining assignments.
                    throw;
                }
            }
        }

        private void LoadData(int ID)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The using block closes the connection on both success and failure.
                    using (SqlConnection con = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmnd = new SqlCommand("sp_SMSGift_SelectRow", con);
                        cmnd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmnd.Parameters.AddWithValue("@ID", ID);

                        con.Open();
                        using (SqlDataReader dr = cmnd.ExecuteReader())
                        {
                            // Only the first row is used. With no row, the fields stay unchanged.
                            if (dr.Read())
                                LoadData(dr);

                            dr.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no rows match and null when the query fails, so callers must
        /// handle both cases.
        /// </summary>
        public static List<CLSSMSGift> GetAll(short DepID, bool Used)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    List<CLSSMSGift> LST = new List<CLSSMSGift>();
                    using (SqlConnection con = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmnd = new SqlCommand("sp_SMSGift_SelectRows", con);
                        cmnd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmnd.Parameters.AddWithValue("@DepID", DepID);
                        cmnd.Parameters.AddWithValue("@Used", Used);

                        con.Open();
                        using (SqlDataReader dr = cmnd.ExecuteReader())
                        {
                            // A row that fails to convert still adds a partly filled object,
                            // because the reader constructor swallows the error.
                            while (dr.Read())
                                LST.Add(new CLSSMSGift(dr));

                            dr.Close();
                        }
                    }

                    return LST;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Inserts a new row from the current properties and, on success, stores the returned ID.
        /// </summary>
        public bool Save()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection con = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmnd = new SqlCommand("sp_SMSGift_Insert", con);
                        cmnd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmnd.Parameters.AddWithValue("@DepID", DepID);
                        cmnd.Parameters.AddWithValue("@Used", Used);
                        cmnd.Parameters.AddWithValue("@UsedSMSID", UsedSMSID);
                        cmnd.Parameters.AddWithValue("@UserSMSMessage", UserSMSMessage);
                        cmnd.Parameters.AddWithValue("@Gift", Gift);
                        cmnd.Parameters.AddWithValue("@UsedMob", UsedMob);
                        cmnd.Parameters.AddWithValue("@UserSerialNO", UserSerialNO);

                        con.Open();
                        // The first column of the procedure's first result row is cast to int. A
                        // null or non-int result throws, which makes Save return false and leaves
                        // _ID unchanged.
                        _ID = (int)cmnd.ExecuteScalar();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // Errors are logged and reported only through the false return value.
                    return false;
                }
            }
        }

    }
}
