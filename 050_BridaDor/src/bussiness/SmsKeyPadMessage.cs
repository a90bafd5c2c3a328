/*
 * Holds one keypad SMS message and moves it between memory and the database through stored
 * procedures. New messages are built with the parameter constructor, whose values pass through the
 * property setters, and are written by Insert, which stores the returned key in Id.
 * SetReferencesId and SetDeliveryId then update the row with that Id, so they need Insert or a
 * loaded row first. The static readers run a procedure, build one object per row through the
 * reader constructor and LoadData, and return whatever list they have built, empty or partial, if
 * anything fails. The database methods log through WebErrorLog and answer with false or a list
 * instead of throwing.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    [Serializable]
    public class SmsKeyPadMessage
    {
        private int _id;
        private string _deviceSerial;
        private string _userName;
        private string _pass;
        private string _domain;
        private string _line;
        private string _dateSh;
        /// <summary>
        /// The stored timestamp. _dateSh beside it is text derived from this value by
        /// Calendar.MiladiToShamsi, not a separate source.
        /// </summary>
        private DateTime _dateM;
        private string _message;
        private long _referencesId;
        private short _deliveryId;
        private string _phone;


        public int Id { get => _id; set => _id = value; }

        /// <summary>
        /// Values set through these properties pass through FixString. LoadData writes the backing
        /// fields directly, so rows read from the database keep their stored text unchanged.
        /// </summary>
        public string DeviceSerial
        {
            get => _deviceSerial;
            set => _deviceSerial = value.FixString();
        }
        public string UserName
        {
            get => _userName;
            set => _userName = value.FixString();
        }
        public string Pass
        {
            get => _pass;
            set => _pass = value.FixString();
        }
        public string Domain
        {
            get => _domain;
            set => _domain = value.FixString();
        }
        public string Line
        {
            get => _line;
            set => _line = value.FixString();
        }
        public DateTime DateM
        {
            get => _dateM;
            set => _dateM = value;
        }
        public string DateSh
        {
            get => _dateSh;
            set => _dateSh = value.FixString();
        }
        public string Message
        {
            get => _message;
            set => _message = value.FixString();
        }
        public long ReferencesId
        {
            get => _referencesId;
            set { }
        }
        public short DeliveryId
        {
            get => _deliveryId;
            set { }
        }
        public string Phone
        {
            get => _phone;
            set => _phone = value.FixString();
        }
        /// <summary>
        /// LoadData catches and logs its own errors. A bad row therefore still yields an object
        /// with the columns read before the failure set and the rest at their defaults, and the
        /// list readers add it like any other.
        /// </summary>
        public SmsKeyPadMessage(SqlDataReader reader)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    LoadData(reader);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
        public SmsKeyPadMessage()
        {
        }
        /// <summary>
        /// Builds an unsent message in memory; mobileNumber is stored as Phone. Id, DateM, DateSh
        /// and the reference and delivery ids stay at their defaults until Insert or LoadData sets
        /// them.
        /// </summary>
        public SmsKeyPadMessage(string deviceSerial, string userName, string pass, string domain, string line, string message, string mobileNumber)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    DeviceSerial = deviceSerial;
                    UserName = userName;
                    Pass = pass;
                    Domain = domain;
                    Line = line;
                    Message = message;
                    Phone = mobileNumber;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// This method is public, so it can also refresh an existing instance from the current
        /// reader row. The reader must already be positioned by Read.
        /// </summary>
        public void LoadData(SqlDataReader reader)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // Convert accepts any numeric column type, unlike a direct unboxing cast, but
                    // it throws on DBNull. The catch then leaves this and every later field at its
                    // previous value.
                    _id = Convert.ToInt32(reader["Id"]);
                    _deviceSerial = reader["DeviceSerial"].ToString();
                    _userName = reader["UserName"].ToString();
                    _pass = reader["Pass"].ToString();
                    _domain = reader["Domain"].ToString();
                    _line = reader["Line"].ToString();
                    _dateM = Convert.ToDateTime(reader["DateM"]);
                    // DateSh is computed from the DateM just assigned rather than read from a
                    // column, so this line must stay after the _dateM assignment.
                    _dateSh = Calendar.MiladiToShamsi(DateM);
                    _message = reader["Message"].ToString();
                    // A DBNull reference or delivery id (not yet sent) is read as 0 so the rest of the
                    // row still loads.
                    _referencesId = reader["ReferencesId"] == DBNull.Value ? 0 : Convert.ToInt64(reader["ReferencesId"]);
                    _deliveryId = reader["DeliveryId"] == DBNull.Value ? (short)0 : Convert.ToInt16(reader["DeliveryId"]);
                    // ToString turns a DBNull phone into an empty string, so Phone is never null
                    // after a successful load.
                    _phone = reader["Phone"].ToString();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Inserts this message and, on success, stores the new key in Id. Returns true only when
        /// the procedure hands back a key greater than zero.
        /// </summary>
        public bool Insert()
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    object newIdObj = 0;
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_KeyPad_Message_Insert", connection);
                        command.CommandType = CommandType.StoredProcedure;

                        command.Parameters.AddWithValue("@DeviceSerial", DeviceSerial);
                        command.Parameters.AddWithValue("@UserName", UserName);
                        command.Parameters.AddWithValue("@pass", Pass);
                        command.Parameters.AddWithValue("@Domain", Domain);
                        command.Parameters.AddWithValue("@Line", Line);
                        command.Parameters.AddWithValue("@Message", Message);
                        // Both dates come from the clock at insert time, not from this object's
                        // DateM or DateSh, and those properties are not updated afterwards.
                        command.Parameters.AddWithValue("@DateM", DateTime.Now);
                        command.Parameters.AddWithValue("@DateSh", miladiToShamsi(DateTime.Now));
                        command.Parameters.AddWithValue("@Phone", Phone);

                        connection.Open();
                        // ExecuteScalar returns the first column of the first row, or null when
                        // the procedure returns no rows.
                        newIdObj = command.ExecuteScalar();
                    }

                    // For example, a result of 42 sets Id to 42 and returns true. A result of 0
                    // sets Id to 0 and returns false. Null skips the block and leaves Id
                    // unchanged. DBNull makes Convert throw, and the catch turns that into false.
                    if (newIdObj != null)
                    {
                        Id = Convert.ToInt32(newIdObj);
                        if (Id > 0)
                            return true;
                    }

                    return false;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in Insert SmsKeyPadMessage");
                    return false;
                }
            }
        }

        /// <summary>
        /// On success the list is returned from inside the reader block. After an exception, the
        /// outer return hands back the rows gathered before the failure, possibly none.
        /// </summary>
        public static List<SmsKeyPadMessage> GetAllNotSend()
        {
            List<SmsKeyPadMessage> all = new List<SmsKeyPadMessage>();
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        using (SqlCommand Sqlcommand = new SqlCommand("sp_Sms_KeyPad_Message_GetAllNotSend", connection) { CommandType = CommandType.StoredProcedure })
                        {
                            connection.Open();
                            using (SqlDataReader dr = Sqlcommand.ExecuteReader())
                            {
                                while (dr.Read())
                                    all.Add(new SmsKeyPadMessage(dr));
                                dr.Close();
                                return all;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return all;
            }
        }

        /// <summary>
        /// Uses the same read loop as GetAllNotSend over every row the procedure returns. A failure
        /// yields the rows read so far instead of an exception.
        /// </summary>
        public static List<SmsKeyPadMessage> GetAll()
        {
            List<SmsKeyPadMessage> all = new List<SmsKeyPadMessage>();
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        using (SqlCommand Sqlcommand = new SqlCommand("sp_Sms_KeyPad_Message_GetAll", connection) { CommandType = CommandType.StoredProcedure })
                        {
                            connection.Open();
                            using (SqlDataReader dr = Sqlcommand.ExecuteReader())
                            {
                                while (dr.Read())
                                    all.Add(new SmsKeyPadMessage(dr));
                                dr.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.GetAll");
                }
                return all;
            }
        }

        public static List<SmsKeyPadMessage> GetAllByDepID(short depId)
        {
            List<SmsKeyPadMessage> all = new List<SmsKeyPadMessage>();
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        using (SqlCommand Sqlcommand = new SqlCommand("sp_Sms_KeyPad_Message_GetAllByDepID", connection) { CommandType = CommandType.StoredProcedure })
                        {
                            Sqlcommand.Parameters.AddWithValue("@DepId", depId);
                            connection.Open();
                            using (SqlDataReader dr = Sqlcommand.ExecuteReader())
                            {
                                while (dr.Read())
                                    all.Add(new SmsKeyPadMessage(dr));
                                dr.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.GetAll");
                }
                return all;
            }
        }

        /// <summary>
        /// Reads the rows the procedure reports as not yet delivered. A failure gives the same
        /// empty-or-partial list as the other readers.
        /// </summary>
        public static List<SmsKeyPadMessage> GetAllNotDelivery()
        {
            List<SmsKeyPadMessage> all = new List<SmsKeyPadMessage>();
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand Sqlcommand = new SqlCommand("sp_Sms_KeyPad_Message_GetAllNotDlivery", connection) { CommandType = CommandType.StoredProcedure };
                        connection.Open();
                        using (SqlDataReader dr = Sqlcommand.ExecuteReader())
                        {
                            while (dr.Read())
                                all.Add(new SmsKeyPadMessage(dr));
                            dr.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.GetAllNotDelivery");
                }
                return all;
            }
        }
        /// <summary>
        /// Writes the reference id to the row keyed by this object's Id, so Id must come from
        /// Insert or LoadData first. The in-memory ReferencesId is not changed here.
        /// </summary>
        public bool SetReferencesId(long referencesId)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                int count = 0;
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_KeyPad_Message_SetReferencesId", connection);
                        command.CommandType = CommandType.StoredProcedure;

                        command.Parameters.AddWithValue("@Id", Id);
                        command.Parameters.AddWithValue("@ReferencesId", referencesId);
                        connection.Open();
                        // ExecuteNonQuery returns the number of affected rows. If the procedure
                        // suppresses row counts it returns -1, which this method reports as false.
                        count = command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.SetRefrencesId");
                }
                // True only when at least one row changed. An exception leaves count at 0, so it
                // also ends here as false.
                if (count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Writes the delivery id to the row keyed by this object's Id and returns true only when a
        /// row was affected. The in-memory DeliveryId is not changed.
        /// </summary>
        public bool SetDeliveryId(short deliveryId)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                int count = 0;
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_KeyPad_Message_SetDeliveryId", connection);
                        command.CommandType = CommandType.StoredProcedure;

                        command.Parameters.AddWithValue("@Id", Id);
                        command.Parameters.AddWithValue("@DeliveryId", deliveryId);
                        connection.Open();
                        count = command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.SetDeliveryId");
                    return false;
                }
                if (count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Wraps Calendar.MiladiToShamsi so a failed conversion is logged and replaced by a fixed
        /// fallback string, letting Insert still send a date text.
        /// </summary>
        private string miladiToShamsi(DateTime dt)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {

                try
                {
                    string sh = Calendar.MiladiToShamsi(dt);
                    return sh;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return "1300\\01\\01";
                }
            }
        }
        /// <summary>
        /// Reads the rows for one department, with Date1 and Date2 passed to the procedure as its
        /// range, and returns the same empty-or-partial list on failure.
        /// </summary>
        public static List<SmsKeyPadMessage> GetAllByDate(short depId,DateTime Date1, DateTime Date2)
        {
            List<SmsKeyPadMessage> all = new List<SmsKeyPadMessage>();
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    string ConnectionString = ClsConnection.ConnectionString;
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        using (SqlCommand Sqlcommand = new SqlCommand("sp_Sms_KeyPad_Message_GetAllByDepID", connection) { CommandType = CommandType.StoredProcedure })
                        {
                            Sqlcommand.Parameters.AddWithValue("@DepId", depId);
                            Sqlcommand.Parameters.AddWithValue("@Date1", Date1);
                            Sqlcommand.Parameters.AddWithValue("@Date2", Date2);
                            connection.Open();
                            using (SqlDataReader dr = Sqlcommand.ExecuteReader())
                            {
                                while (dr.Read())
                                    all.Add(new SmsKeyPadMessage(dr));
                                dr.Close();
                                connection.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return all;
            }
        }
    
        /// <summary>
        /// The delivery check's last step (SmsKeyPad.DeliveryCheck, every five minutes): marks the messages still not
        /// delivered, as GetAllNotDelivery reads them, so that the next check does not take them again.
        /// </summary>
        public static bool UpdateNotDeliver()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand command = new SqlCommand("sp_Sms_KeyPad_Message_UpdateNotDeliver", connection) { CommandType = CommandType.StoredProcedure };
                        connection.Open();
                        // The affected-row count is ignored, so true means only that the call
                        // completed without an exception, even if no row was marked.
                        command.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Exception in SmsKeyPadMessage.UpdateNotDeliver");
                    return false;
                }
            }
        }
    }
}
