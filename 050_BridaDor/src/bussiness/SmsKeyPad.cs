/*
 * Represents an SMS keypad record keyed by serial number, holding account credentials, a line,
 * message text and a department id, and maps it to SQL Server stored procedures. A record can be
 * loaded by serial number: a connection is opened and the first result row goes to the
 * reader-based loader. Lists load in bulk, with each row becoming a new instance through the
 * reader constructor. Save, UpdateState and DeleteRow send the current properties as procedure
 * parameters and report success from the affected-row count. Send stores an outgoing message
 * before sending, and NotSendcheck starts two repeating background loops guarded by static flags.
 * Exceptions are logged rather than rethrown, so callers see default values, partial lists or
 * false.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
using WebSmsStandard;
using ClsConnection = WebHesabDAL.ClsConnection;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Marked serializable so instances, with all their public auto-properties, can be serialized
    /// by the runtime's serialization mechanisms.
    /// </summary>
    [Serializable]
    public class SmsKeyPad
    {
        #region Properties
        /// <summary>
        /// Identifies the record in every stored procedure call that loads, updates or deletes a
        /// single row.
        /// </summary>
        public string SerialNumber { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Pass { get; set; }
        public string Line { get; set; }
        public string Message { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool St { get; set; }
        /// <summary>
        /// Set only by the reader-based loader, as a copy of St, so it is false both when no row
        /// was found and when a found row has St false.
        /// </summary>
        public bool ExistSerial { get; set; }
        /// <summary>
        /// Read from the DepID column with a direct short cast, so that column must arrive as a
        /// 16-bit integer.
        /// </summary>
        public short DepId { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Copies the arguments into the properties without touching the database. ExistSerial is
        /// not among them and stays false until a loader sets it.
        /// </summary>
        public SmsKeyPad(string serialNumber, string domain, string username, string pass, string line, string message , string name , string description , short depId , bool st)
        {
            // Every method body sits inside a JaegerMonitor using-scope, so the monitor is
            // disposed on every exit path, including early returns and logged exceptions.
            using (new JaegerMonitor())
            {
                try
                {
                    SerialNumber = serialNumber;
                    Domain = domain;
                    UserName = username;
                    Pass = pass;
                    Line = line;
                    Message = message;
                    Name = name;
                    Description = description;
                    DepId = depId;
                    St = st;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }
        /// <summary>
        /// Leaves every property at its default, for callers that fill the object themselves before
        /// calling Save.
        /// </summary>
        public SmsKeyPad()
        {
        }
        /// <summary>
        /// SerialNumber is assigned before the lookup so it keeps the requested value even when no
        /// row matches or the query fails.
        /// </summary>
        public SmsKeyPad(string serialNumber)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    SerialNumber = serialNumber;
                    LoadData(serialNumber);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }
        /// <summary>
        /// Used by GetAll and GetAllByDepID for each row. The reader must already be positioned on
        /// a row by Read.
        /// </summary>
        public SmsKeyPad(SqlDataReader reader)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    LoadData(reader);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Copies one positioned row into the properties. A failure partway leaves the earlier
        /// fields set and the later ones at their previous values.
        /// </summary>
        private void LoadData(SqlDataReader reader)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    SerialNumber = reader["SerialNumber"].ToString();
                    Domain = reader["Domain"].ToString();
                    UserName = reader["UserName"].ToString();
                    Pass = reader["Pass"].ToString();
                    Line = reader["Line"].ToString();
                    Message = reader["Message"].ToString();
                    Name = reader["Name"].ToString();
                    Description = reader["Description"].ToString();
                    // St is cast before DepId and ExistSerial are set. A null St column makes this
                    // cast throw, so DepId and ExistSerial keep their previous values, which are
                    // defaults when called from the reader constructor.
                    St = (bool)reader["St"];
                    DepId = (short)reader["DepID"];
                    ExistSerial = St;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in LoadData(SqlDataReader) SmsKeyPad");
                }
            }
        }
        /// <summary>
        /// Looks up one record by serial through sp_Sms_KeyPad_SelectRow and loads only the first
        /// returned row. Any further rows are ignored.
        /// </summary>
        private void LoadData(string serial)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_KeyPad_SelectRow", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlCommand cmd = command)
                        {
                            cmd.Parameters.AddWithValue("@SerialNumber", serial);
                            connection.Open();
                            using (var result = cmd.ExecuteReader())
                            {
                                // With no matching row nothing is copied, so everything except
                                // SerialNumber stays at its default and ExistSerial remains false.
                                if (result.Read())
                                    LoadData(result);
                                result.Close();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in LoadData SmsKeyPad");
                }
            }
        }
        /// <summary>
        /// Returns every keypad row as a new instance. On an exception the rows already added are
        /// kept and returned, so a failure yields a partial list, not an exception.
        /// </summary>
        public static List<SmsKeyPad> GetAll()
        {
            List<SmsKeyPad> list = new List<SmsKeyPad>();
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_Keypad_GetAll", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlCommand cmd = command)
                        {
                            connection.Open();
                            using (var result = cmd.ExecuteReader())
                            {
                                // Each row goes through the reader constructor, which logs its own
                                // cast errors, so a malformed row is still added with partly
                                // filled properties.
                                while (result.Read())
                                    list.Add(new SmsKeyPad(result));
                                result.Close();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return list;
            }
        }

        /// <summary>
        /// Works like GetAll but passes the department id to sp_Sms_Keypad_GetAllByDepID. A
        /// department with no rows gives an empty list.
        /// </summary>
        public static List<SmsKeyPad> GetAllByDepID(short depId)
        {
            List<SmsKeyPad> list = new List<SmsKeyPad>();
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_Keypad_GetAllByDepID", connection);
                        command.CommandType = CommandType.StoredProcedure;
                        using (SqlCommand cmd = command)
                        {
                            cmd.Parameters.AddWithValue("@DepId", depId);
                            connection.Open();
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                    list.Add(new SmsKeyPad(result));
                                result.Close();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return list;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Builds an outgoing message from this record's account fields, line and message text plus
        /// the target number, and stores it through Insert before anything else happens.
        /// </summary>
        public async Task<bool> Send(string mobileNumber)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    SmsKeyPadMessage smsMessage = new SmsKeyPadMessage(SerialNumber, UserName, Pass, Domain, Line, Message, mobileNumber);
                    // If the message record cannot be stored, Send returns false at once, without
                    // creating the sender or waiting.
                    if (!smsMessage.Insert())
                        return false;
                    SMSSender service = new SMSSender();
                    long[] refrences = null;
                    // Four iterations of a 10000 ms Thread.Sleep block the calling thread for
                    // about 40 seconds. The method contains no await, so this wait is not
                    // asynchronous for the caller.
                    for (int i = 0; i < 4; i++)
                    {
                        Thread.Sleep(10000);
                    }
                    smsMessage.SetReferencesId(refrences[0]);
                    return true;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in  SmsKeyPad.Send");
                }
                return false;
            }
        }

        /// <summary>
        /// Sends every property except ExistSerial to sp_Sms_Keypad_Save. Success depends on the
        /// row count that the procedure reports.
        /// </summary>
        public bool Save()
        {
            using (new JaegerMonitor())
            {
                int result = 0;
                try
                {
                    using (SqlConnection myConnection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand myCommand = new SqlCommand("sp_Sms_Keypad_Save", myConnection);
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Parameters.AddWithValue("@SerialNumber", SerialNumber);
                        myCommand.Parameters.AddWithValue("@Domain", Domain);
                        myCommand.Parameters.AddWithValue("@UserName", UserName);
                        myCommand.Parameters.AddWithValue("@Pass", Pass);
                        myCommand.Parameters.AddWithValue("@Line", Line);
                        myCommand.Parameters.AddWithValue("@Name", Name);
                        myCommand.Parameters.AddWithValue("@Message", Message);
                        myCommand.Parameters.AddWithValue("@Description", Description);
                        myCommand.Parameters.AddWithValue("@DepId", DepId);
                        myCommand.Parameters.AddWithValue("@St", St);
                        myConnection.Open();
                        result = myCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in Save SmsKeyPad");
                }
                // result stays 0 when an exception was logged. ExecuteNonQuery returns -1 when the
                // procedure suppresses row counts. Both cases give false, and only a positive
                // affected-row count gives true.
                if (result <= 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Writes the given state for the current SerialNumber but does not copy it into St, so
        /// this instance keeps its old St value after a successful update.
        /// </summary>
        public bool UpdateState(bool state)
        {
            using (new JaegerMonitor())
            {
                int result = 0;
                try
                {
                    using (SqlConnection myConnection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand myCommand = new SqlCommand("sp_Sms_Keypad_UpdateState", myConnection);
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Parameters.AddWithValue("@SerialNumber", SerialNumber);
                        myCommand.Parameters.AddWithValue("@St", state);
                        myConnection.Open();
                        result = myCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in UpdateState SmsKeyPad");
                }
                if (result <= 0)
                    return false;
                else
                    return true;
            }

        }

        /// <summary>
        /// Deletes by SerialNumber only. The instance itself keeps all its property values after
        /// the row is removed.
        /// </summary>
        public bool DeleteRow()
        {
            using (new JaegerMonitor())
            {
                int result = 0;
                try
                {
                    using (SqlConnection myConnection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand myCommand = new SqlCommand("sp_Sms_Keypad_DeleteById", myConnection);
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Parameters.AddWithValue("@SerialNumber", SerialNumber);
                        myConnection.Open();
                        result = myCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "Exception in DeleteRow SmsKeyPad");
                }
                if (result <= 0)
                    return false;
                else
                    return true;
            }
        }
        #endregion
        /// <summary>
        /// The static flags are set before their loop task is started and are reset only if
        /// starting it throws. Later calls in the same process therefore skip a loop that is
        /// already running.
        /// </summary>
        private static bool _thread1Flag = false;
        private static bool _thread2Flag = false;

        /// <summary>
        /// Starts the delivery loop and the send loop as separate tasks without awaiting them. Each
        /// start has its own try block, so a failure starting the first still lets the second
        /// start.
        /// </summary>
        public static void NotSendcheck()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (!_thread1Flag)
                    {
                        _thread1Flag = true;
                        Task.Run(() => DeliveryCheck());
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    _thread1Flag = false;
                }
                try
                {
                    if (!_thread2Flag)
                    {
                        _thread2Flag = true;
                        Task.Run(() => SendCheck());
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    _thread2Flag = false;
                }
            }
        }


        /// <summary>
        /// Repeats without end: it walks the messages returned by GetAllNotDelivery, calls
        /// UpdateNotDeliver, and then waits 300000 ms, that is five minutes, before the next pass.
        /// </summary>
        public static async Task DeliveryCheck()
        {
            SMSSender service = new SMSSender();
            while (true)
            {
                foreach (var item in SmsKeyPadMessage.GetAllNotDelivery())
                {
                    using (new JaegerMonitor())
                    {
                    }
                }
                // Calls GetAllNotDelivery a second time and clears the list that call returns.
                SmsKeyPadMessage.GetAllNotDelivery().Clear();
                SmsKeyPadMessage.UpdateNotDeliver();
                // The await lets the loop pause without holding a thread, unlike the Thread.Sleep
                // calls in Send and SendCheck.
                await Task.Delay(300000);
            }
        }

        /// <summary>
        /// Repeats without end, and each pass blocks its thread with a 600000 ms Thread.Sleep,
        /// which is ten minutes, inside a new JaegerMonitor scope.
        /// </summary>
        public static async Task SendCheck()
        {
            SMSSender service = new SMSSender();
            while (true)
            {
                using (new JaegerMonitor())
                {
                    Thread.Sleep(600000);
                }
            }
        }
    }
}
