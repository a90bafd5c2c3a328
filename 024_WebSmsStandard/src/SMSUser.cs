/*
 * Maps user records between SQL Server stored procedures and an in-memory user object holding
 * contact details, credit values, an API key and validity dates. Each static method opens its own
 * connection, allowing 60 seconds to open it. The insert and update methods run their procedure
 * inside a transaction, and the select methods turn each row into an object through ReadCls.
 * GetAsync only wraps LoadDataAsync, which finds a user by user name and password. Every method
 * starts a monitor scope, logs any failure and then rethrows it.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
namespace WebSmsStandard
{
    /// <summary>
    /// Instances have no link to the database: they are filled by ReadCls or by the setters, and
    /// they are stored by passing their values one at a time to SaveAsync or UPDateAsync.
    /// </summary>
    public class SMSUser
    {
        /// <summary>
        /// String fields start as empty strings, so a new object reads "" rather than null until a
        /// setter stores something else.
        /// </summary>
        private string _UserName = "";
        private string _Pass = "";
        private string _Name = "";
        private string _family = "";
        private string _Tel_Work = "";
        private string _Tel_Home = "";
        private string _Fax = "";
        private string _Mob1 = "";
        private string _Mob2 = "";
        private string _ADD_Home = "";
        private string _ADD_Work = "";
        private string _DESCRIPTION = "";
        private string _ZIP = "";
        private Int16 _ST = 0;
        private string _PostalCode = "";
        /// <summary>
        /// Set from the local clock when the object is built, so an object that never reads a row
        /// reports its own creation time as its registration date; the expiry starts at
        /// DateTime.MaxValue in the same way.
        /// </summary>
        private DateTime _DateRegister = DateTime.Now;
        private DateTime _DateExpire = DateTime.MaxValue;

        public SMSUser()
        {

        }

        /// <summary>
        /// The placeholder object is always replaced by LoadDataAsync's result, so the caller gets
        /// either the matched user or, when nothing matched, a default object with ID 0.
        /// </summary>
        public static async Task<SMSUser> GetAsync(string Username, string PassWord)
        {
            using var monitor = new JaegerMonitor();
            SMSUser ClASS = new SMSUser();
            try
            {
                ClASS = await LoadDataAsync(Username, PassWord);
            }
            catch (Exception ex)
            {

                // The message template is empty, so the exception carries all the detail;
                // LoadDataAsync has already logged the same exception to the web error log before
                // it arrives here.
                Log.Error(ex, "");
                throw;
            }
            return ClASS;
        }


        public int ID { get; set; }



        /// <summary>
        /// Null-coalescing getter: a null stored through the setter reads back as "", but the field
        /// itself keeps the null.
        /// </summary>
        public string UserName { get => this._UserName ?? ""; set => this._UserName = value; }



        public string Pass { get => this._Pass ?? ""; set => this._Pass = value; }

        public Guid APIKey { get; set; }

        public decimal Credit { get; set; }

        public decimal Tariff_Telegram { get; set; }

        /// <summary>
        /// Unlike UserName, this getter writes "" back into the field the first time it finds a
        /// null, so later reads skip the check; Name behaves the same way.
        /// </summary>
        public string Family
        {
            get { if (_family == null) _family = ""; return _family; }
            set { _family = value; }
        }

        public string Name
        {
            get { if (_Name == null) _Name = ""; return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// The contact, address and code properties below have no null guard, so a null that is set
        /// here is returned as null.
        /// </summary>
        public string Tel_Home
        {
            get { return _Tel_Home; }
            set { _Tel_Home = value; }
        }

        public string Tel_Work
        {
            get { return _Tel_Work; }
            set { _Tel_Work = value; }
        }

        public string FAX
        {
            get { return _Fax; }
            set { _Fax = value; }
        }

        public string MOB1
        {
            get { return _Mob1; }
            set { _Mob1 = value; }
        }
        public string Mob2
        {
            get { return _Mob2; }
            set { _Mob2 = value; }
        }
        public string ADD_Home
        {
            get { return _ADD_Home; }
            set { _ADD_Home = value; }
        }
        public string ADD_Work
        {
            get { return _ADD_Work; }
            set { _ADD_Work = value; }
        }

        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }

        public string ZIP
        {
            get { return _ZIP; }
            set { _ZIP = value; }
        }
        public string PostalCode
        {
            get { return _PostalCode; }
            set { _PostalCode = value; }
        }

        /// <summary>
        /// Read back with GetInt16, which does not convert types, so the column has to come back as
        /// smallint.
        /// </summary>
        public Int16 ST
        {
            get { return _ST; }
            set { _ST = value; }
        }

        public DateTime DateRegister
        {
            get { return _DateRegister; }
            set { _DateRegister = value; }
        }

        public DateTime DateExpire
        {
            get { return _DateExpire; }
            set { _DateExpire = value; }
        }

        /// <summary>
        /// Inserts one user through sp_SMSUser_Insert inside a transaction. Parameters are bound by
        /// name, so their order here is free, but each name must match the procedure's. The method
        /// either returns true or throws; it never returns false.
        /// </summary>
        public static async Task<bool> SaveAsync(string UserName, string Pass, System.Guid APIKey, decimal Credit, decimal Tariff_Telegram, string Name, string family, string Tel_Work, string Tel_Home, string Fax, string Mob1, string Mob2, string ADD_Home, string ADD_Work, string DESCRIPTION, string ZIP, Int16 ST, string PostalCode, DateTime DateRegister, DateTime DateExpire)

        {
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    // The token cancels after 60000 ms and limits only the opening of the
                    // connection; the command afterwards runs under the command's own timeout.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    // The transaction has to be passed to the SqlCommand constructor, because
                    // SqlClient refuses to run a command that is not enlisted in a pending local
                    // transaction on its connection.
                    using (SqlTransaction tr = cn.BeginTransaction())
                    {

                        using (SqlCommand cmd = new SqlCommand("sp_SMSUser_Insert", cn, tr))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            try
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@UserName", UserName);
                                cmd.Parameters.AddWithValue("@Pass", Pass);
                                cmd.Parameters.AddWithValue("@APIKey", APIKey);
                                cmd.Parameters.AddWithValue("@Credit", Credit);
                                cmd.Parameters.AddWithValue("@Tariff_Telegram", Tariff_Telegram);
                                cmd.Parameters.AddWithValue("@Name", Name);
                                cmd.Parameters.AddWithValue("@family", family);
                                cmd.Parameters.AddWithValue("@Tel_Work", Tel_Work);
                                cmd.Parameters.AddWithValue("@Tel_Home", Tel_Home);
                                cmd.Parameters.AddWithValue("@Fax", Fax);
                                cmd.Parameters.AddWithValue("@Mob1", Mob1);
                                cmd.Parameters.AddWithValue("@Mob2", Mob2);
                                cmd.Parameters.AddWithValue("@DESCRIPTION", DESCRIPTION);
                                // The C# names ADD_Home and ADD_Work map to procedure parameters
                                // named @AddressHome and @AddressWork.
                                cmd.Parameters.AddWithValue("@AddressHome", ADD_Home);
                                cmd.Parameters.AddWithValue("@AddressWork", ADD_Work);
                                cmd.Parameters.AddWithValue("@ZIP", ZIP);
                                cmd.Parameters.AddWithValue("@PostalCode", PostalCode);
                                cmd.Parameters.AddWithValue("@DateRegister", DateRegister);
                                cmd.Parameters.AddWithValue("@DateExpire", DateExpire);
                                cmd.Parameters.AddWithValue("@ST", ST);
                                // The scalar result is discarded; success is judged only by the
                                // absence of an exception.
                                cmd.ExecuteScalar();
                                // The commit comes before the close so the insert is permanent
                                // before the connection is released; returning then disposes the
                                // transaction and the connection.
                                tr.Commit();
                                cn.Close();
                                return true;
                            }
                            catch
                            {
                                // Rolls back any partial work, then rethrows to the outer handler,
                                // which records the exception in the web error log and rethrows it
                                // again.
                                tr.Rollback();
                                throw;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Reads every row that sp_SMSUser_SelectAll returns, in the procedure's order. An empty
        /// result gives an empty list, not null, and a failure in ReadCls for any row makes the
        /// whole call throw.
        /// </summary>
        public static async Task<List<SMSUser>> GetListAsync()
        {
            List<SMSUser> Ret = new List<SMSUser>();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    using (SqlCommand cmd = new SqlCommand("[sp_SMSUser_SelectAll]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                                Ret.Add(ReadCls(dr));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return Ret;
        }


        public static async Task<bool> UPDateAsync(int ID, string UserName, string Pass, System.Guid APIKey, decimal Credit, decimal Tariff_Telegram, string Name, string family, string Tel_Work
           , string Tel_Home, string Fax, string Mob1, string Mob2, string ADD_Home, string ADD_Work, string DESCRIPTION, string ZIP, Int16 ST, string PostalCode, DateTime DateRegister, DateTime DateExpire)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    using (SqlTransaction tr = cn.BeginTransaction())
                    {

                        using (SqlCommand cmd = new SqlCommand("sp_SMSUser_Update", cn, tr))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            try
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@ID", ID);
                                cmd.Parameters.AddWithValue("@UserName", UserName);
                                cmd.Parameters.AddWithValue("@Pass", Pass);
                                cmd.Parameters.AddWithValue("@APIKey", APIKey);
                                cmd.Parameters.AddWithValue("@Credit", Credit);
                                cmd.Parameters.AddWithValue("@Tariff_Telegram", Tariff_Telegram);
                                cmd.Parameters.AddWithValue("@Name", Name);
                                cmd.Parameters.AddWithValue("@family", family);
                                cmd.Parameters.AddWithValue("@Tel_Work", Tel_Work);
                                cmd.Parameters.AddWithValue("@Tel_Home", Tel_Home);
                                cmd.Parameters.AddWithValue("@Fax", Fax);
                                cmd.Parameters.AddWithValue("@Mob1", Mob1);
                                cmd.Parameters.AddWithValue("@Mob2", Mob2);
                                cmd.Parameters.AddWithValue("@DESCRIPTION", DESCRIPTION);
                                cmd.Parameters.AddWithValue("@AddressHome", ADD_Home);
                                cmd.Parameters.AddWithValue("@AddressWork", ADD_Work);
                                cmd.Parameters.AddWithValue("@ZIP", ZIP);
                                cmd.Parameters.AddWithValue("@PostalCode", PostalCode);
                                cmd.Parameters.AddWithValue("@DateRegister", DateRegister);
                                cmd.Parameters.AddWithValue("@DateExpire", DateExpire);
                                cmd.Parameters.AddWithValue("@ST", ST);
                                cmd.ExecuteScalar();
                                tr.Commit();
                                cn.Close();
                                return true;
                            }
                            catch
                            {
                                tr.Rollback();
                                throw;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The loop keeps the last row it reads. If the procedure returns no rows, the default
        /// object comes back instead of null: ID 0, empty strings and a registration time taken at
        /// the call.
        /// </summary>
        public static async Task<SMSUser> GetRowAsync(int ID)
        {
            SMSUser Ret = new SMSUser();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    using (SqlCommand cmd = new SqlCommand("[sp_SMSUser_SelectRow]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@ID", ID);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                                Ret = ReadCls(dr);

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return Ret;
        }

        /// <summary>
        /// Matches user name and password together; a failed match returns the default object with
        /// ID 0 rather than null or an exception.
        /// </summary>
        public static async Task<SMSUser> LoadDataAsync(string UserName, string Pass)
        {
            SMSUser Ret = new SMSUser();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    using (SqlCommand cmd = new SqlCommand("[sp_SMSUser_SelectRowByUserName]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@UserName", UserName);
                        cmd.Parameters.AddWithValue("@Pass", Pass);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                                Ret = ReadCls(dr);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return Ret;
        }

        /// <summary>
        /// Maps the current row by ordinal, so the select procedures must return 21 columns in
        /// exactly this order, with the mobiles before fax and phones, unlike the insert parameter
        /// order. The typed getters do not convert, so a column of another SQL type or a NULL
        /// throws; the error is logged and rethrown, which ends the caller's read.
        /// </summary>
        public static SMSUser ReadCls(SqlDataReader reader)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SMSUser Ret = new SMSUser();
                Ret.ID = reader.GetInt32(0);
                Ret.UserName = reader.GetString(1);
                Ret.Pass = reader.GetString(2);
                Ret.APIKey = reader.GetGuid(3);
                Ret.Credit = reader.GetDecimal(4);
                Ret.Tariff_Telegram = reader.GetDecimal(5);
                Ret.Name = reader.GetString(6);
                Ret.Family = reader.GetString(7);
                Ret.MOB1 = reader.GetString(8);
                Ret.Mob2 = reader.GetString(9);
                Ret.FAX = reader.GetString(10);
                Ret.Tel_Work = reader.GetString(11);
                Ret.Tel_Home = reader.GetString(12);
                Ret.DESCRIPTION = reader.GetString(13);
                Ret.ADD_Home = reader.GetString(14);
                Ret.ADD_Work = reader.GetString(15);
                Ret.ZIP = reader.GetString(16);
                Ret.PostalCode = reader.GetString(17);
                Ret.DateRegister = reader.GetDateTime(18);
                Ret.DateExpire = reader.GetDateTime(19);
                Ret.ST = reader.GetInt16(20);

                return Ret;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

        }



    }
}
