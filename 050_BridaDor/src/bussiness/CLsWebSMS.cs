/*
 * Maps rows of an SMS record table to objects and back through stored procedures. GetAll opens one
 * connection, runs sp_Web_SMS_SelectRows for a department, line and date range, and builds one
 * object per row through the reader constructor, which hands the row to LoadData(SqlDataReader).
 * Save sends the in-memory fields to sp_Web_SMS_Insert and stores the key the procedure returns in
 * ID. GetAll and Save log failures through WebErrorLog and report them as null or false instead of
 * throwing, so callers must check the result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PacketParser.Entities;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLsWebSMS
    {
        /// <summary>
        /// Stays 0 until Save stores the key returned by the insert procedure or LoadData copies it
        /// from a row.
        /// </summary>
        public int ID { get; set; } = 0;
        public short DepID { get; set; } = 0;
        public string Number { get; set; } = "";
        public string SMSLine { get; set; } = "";
        /// <summary>
        /// DateTime.Now.Date drops the time of day, so an object created at 14:30 starts with 00:00
        /// of that same local day.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now.Date;
        public string InputMessage { get; set; } = "";
        public string OutputMessage { get; set; } = "";
        public short Type { get; set; } = 0;
        public string Serial { get; set; } = "";
        public int GiftID { get; set; } = 0;

        public CLsWebSMS()
        {
        }
        /// <summary>
        /// LoadData logs and rethrows, and this constructor catches it and logs again. A row with a
        /// bad column therefore still yields an object: the columns read before the failure are
        /// set, the rest keep their defaults, and GetAll adds it to the list.
        /// </summary>
        public CLsWebSMS(SqlDataReader dr)
        {
            try
            {
                LoadData(dr);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Builds a record in memory only; ID stays 0 until Save runs.
        /// </summary>
        public CLsWebSMS(short DepID, string Number, string SMSLine, DateTime DateM, string InputMessage, string OutputMessage, short Type, string Serial, int GiftID)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    this.DepID = DepID;
                    this.Number = Number;
                    this.SMSLine = SMSLine;
                    this.DateM = DateM;
                    this.InputMessage = InputMessage;
                    this.OutputMessage = OutputMessage;
                    this.Type = Type;
                    this.Serial = Serial;
                    this.GiftID = GiftID;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no row matches and null when any step throws, so callers must
        /// tell the two apart before iterating.
        /// </summary>
        public static List<CLsWebSMS> GetAll(short DepID, string SMSLine, DateTime Date1, DateTime Date2)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    List<CLsWebSMS> List = new List<CLsWebSMS>();

                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Web_SMS_SelectRows", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@DepID", DepID);
                        command.Parameters.AddWithValue("@SMSLine", SMSLine);
                        command.Parameters.AddWithValue("@Date1", Date1);
                        command.Parameters.AddWithValue("@Date2", Date2);
                        connection.Open();

                        using (SqlDataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                                List.Add(new CLsWebSMS(dr));
                            dr.Close();
                            connection.Close();
                        }
                    }
                    return List;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads one record by key into this instance. If no row matches, the fields keep their
        /// current values, and any error is only logged, so the caller cannot tell a miss from a
        /// failure.
        /// </summary>
        private void LoadData(int ID)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Web_SMS_SelectRow", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@ID", ID);
                        connection.Open();

                        using (SqlDataReader dr = command.ExecuteReader())
                        {
                            if (dr.Read())
                                LoadData(dr);
                            dr.Close();
                            connection.Close();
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
        /// The direct casts unbox, so each column type must match exactly: short, int or DateTime.
        /// A DBNull or a differently typed value throws InvalidCastException, while ToString turns
        /// DBNull into an empty string. Fields assigned before the failing column keep their new
        /// values.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                DepID = (short)dr["DepID"];
                DateM = (DateTime)dr["DateM"];
                GiftID = (int)dr["GiftID"];
                ID = (int)dr["ID"];
                InputMessage = dr["InputMessage"].ToString();
                Number = dr["Number"].ToString();
                OutputMessage = dr["OutputMessage"].ToString();
                Serial = dr["Serial"].ToString();
                SMSLine = dr["SMSLine"].ToString();
                Type = (short)dr["Type"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Rethrowing lets a caller see the failure; the reader constructor is the caller
                // that catches it.
                throw;
            }
        }

        public bool Save()
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Web_SMS_Insert", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("@DepID", DepID);
                        command.Parameters.AddWithValue("@Number", Number);
                        command.Parameters.AddWithValue("@SMSLine", SMSLine);
                        command.Parameters.AddWithValue("@DateM", DateM);
                        command.Parameters.AddWithValue("@InputMessage", InputMessage);
                        command.Parameters.AddWithValue("@OutputMessage", OutputMessage);
                        command.Parameters.AddWithValue("@Type", Type);
                        command.Parameters.AddWithValue("@Serial", Serial);
                        command.Parameters.AddWithValue("@GiftID", GiftID);
                        connection.Open();
                        // The procedure must return the new key as an int in its first column. A
                        // null or non-int result makes the cast throw, and the catch below then
                        // returns false, leaving ID at its old value.
                        ID = (int)command.ExecuteScalar();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }
    }
}
