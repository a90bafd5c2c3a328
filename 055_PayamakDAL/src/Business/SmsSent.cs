/*
 * Represents one sent SMS record and moves it between SQL Server and the application. Read methods
 * run stored procedures or a filter query built by SqlQuery, and turn each returned row into an
 * instance through the private reader constructor and LoadData. Save and SaveNew pick insert or
 * update by whether ID is zero, and send every field to the _SMSSent data object. Delete and
 * DeleteListAsync clear ST instead of removing rows. Most methods catch exceptions, log them with
 * StartLog and return a fallback value such as null, false, 0, -1 or an empty string, so callers
 * must check results rather than catch errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PayamakDAL.DAL;
using PacketParser.Entities;
using PacketParser;
using PayamakDAL;

namespace PayamakDAL.Business
{
    /// <summary>
    /// ID, Message, Number, DateM, DateSH, FixedMessage, CustomerId, CustomerName and ST are used
    /// here without being declared, so they come from SMSBase; Save and SaveNew send them with this
    /// class's own fields.
    /// </summary>
    public class SmsSent : SMSBase
    {
        // ******* Fields *************
        /// <summary>
        /// زمان ارسال پیام
        /// </summary>
        public DateTime SendDateM { get; set; } = DateTime.Now;
        /// <summary>
        /// تاریخ ارسال پیام
        /// </summary>
        public string SendDateSh => Calendar.MiladiToShamsi(SendDateM);
        /// <summary>
        /// زمان ارسال پیام
        /// </summary>
        public string SendTime => SendDateM.ToShortTimeString();
        /// <summary>
        /// وضعیت ارسال
        /// </summary>
        public DeliveryStatus DeliverySt { get; set; } = DeliveryStatus.Unknow;
        /// <summary>
        /// Numeric form of DeliverySt; Save and the filter query cast the enum to short in the same
        /// way.
        /// </summary>
        public short DeliverySTShort => (short)DeliverySt;     

        /// <summary>
        /// درخواست وضعیت تحویل
        /// </summary>
        public bool DeliveryRequested { get; set; }
        /// <summary>
        /// شماره پیام ارسال شده که گیرنده به آن پاسخ داده
        /// </summary>

        public string SenderNumber
        {
            // Never returns null, even if the backing field was set to null.
            get => _senderNumber ?? "";
            // Every assigned value, including those from the constructor and from the RStr2
            // column, is normalized through FixString.
            set => _senderNumber = value.FixString();
        }
        /// <summary>
        /// Backing field for SenderNumber; starts empty so a new object reads as "".
        /// </summary>
        private string _senderNumber = "";
        /// <summary>
        /// شناسه های استعلام
        /// </summary>
        public string RefrencedIds { get; set; } = "";
        /// <summary>
        /// کد های ارجاع 
        /// </summary>
        public string RefrencedID
        {
            // Returns the first comma-separated entry of RefrencedIds, for example "123,456" gives
            // "123", and "789" is returned as is; Save stores this value next to the full list.
            get
            {
                if (!RefrencedIds.Contains(","))
                {
                    return RefrencedIds;
                }
                else
                {
                    string[] strlist = RefrencedIds.Split(',');
                    return strlist[0];
                }
            }
        }
        /// <summary>
        /// شماره حساب ارجاع شده 
        /// </summary>
        public string RefrenseAccountId { get; set; } = "";
        /// <summary>
        /// Set only by LoadData, from the img column.
        /// </summary>
        public Image Img { get; set; }
        /// <summary>
        /// Not read or written by any persistence method in this class, so it lives only in memory.
        /// </summary>
        public bool IsChecked { get; set; }
        // ********* FieldsEnd ***********

        //****** Constructor *************
        private SmsSent(SqlDataReader dr)
        {

            // Used only by the query methods in this class; columns that are DBNull leave the
            // property defaults in place.
            LoadData(dr);
        }
        public SmsSent(string message, string number, string refrencedIds, DateTime dateM, DateTime sendDateM)
        {
            try
            {

                Message = message;
                Number = number;
                RefrencedIds = refrencedIds;
                // DateM always gets the current time at construction, while SendDateM takes the
                // caller's value.
                DateM = DateTime.Now;
                SendDateM = sendDateM;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        public SmsSent(string message, string number, string refrencedIds, DateTime dateM, DateTime sendDateM, string senderNumber)
        {
            try
            {

                Message = message;
                Number = number;
                RefrencedIds = refrencedIds;
                DateM = DateTime.Now;
                SendDateM = sendDateM;
                // Goes through the SenderNumber setter, so the stored value is
                // FixString-normalized.
                SenderNumber = senderNumber;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


        public SmsSent()
        {
            try
            {
                // Gives a new unsaved record (ID 0) a creation time and an empty reference list,
                // so RefrencedID works before anything is loaded.
                DateM = DateTime.Now;
                RefrencedIds = "";
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        //********* ConstructorsEnd ********


        private void LoadData(SqlDataReader dr)
        {
            // Properties fill in the order below; if a cast or image decode throws, the exception
            // is logged, fields read before it keep their values and later ones stay at their
            // defaults.
            try
            {
                #region Fill Proprties

                if (dr["ID"] != DBNull.Value)
                    ID = (int)dr["ID"];

                if (dr["SendDateM"] != DBNull.Value)
                    SendDateM = (DateTime)dr["SendDateM"];

                if (dr["DeliveryST"] != DBNull.Value)
                    DeliverySt = (DeliveryStatus)dr["DeliveryST"];

                if (dr["DeliveryRequested"] != DBNull.Value)
                    DeliveryRequested = (bool)dr["DeliveryRequested"];

                if (dr["RefrencedIDs"] != DBNull.Value)
                    RefrencedIds = dr["RefrencedIDs"]?.ToString();

                // The RStr2 column holds the sender number, the same column the filter query
                // searches with @RStr2.
                if (dr["RStr2"] != DBNull.Value)
                    SenderNumber = dr["RStr2"]?.ToString();

                // The RStr3 column holds the referenced account id.
                if (dr["RStr3"] != DBNull.Value)
                    RefrenseAccountId = dr["RStr3"]?.ToString();

                if (dr["Number"] != DBNull.Value)
                    Number = dr["Number"]?.ToString();

                if (dr["Message"] != DBNull.Value)
                    Message = dr["Message"]?.ToString();

                if(dr["img"] != DBNull.Value)
                {
                    // The stream is not disposed, because Image.FromStream needs its stream to
                    // stay open for as long as the image is used.
                    MemoryStream ms = new MemoryStream((byte[])dr["img"]);
                    Img = Image.FromStream(ms);
                }

                #endregion

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }

        }

        /// <summary>
        /// Returns null both when no row has the id and when an error is logged.
        /// </summary>
        private async Task<SmsSent> GetAsync(int id, string connectionString)
        {
            SmsSent ret = null;

            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // The 60-second token limits only the connection open; the command runs with
                    // its default timeout.
                    var token = new CancellationTokenSource(60000);
                    await cn.OpenAsync(token.Token);
                    SqlCommand cmd = new SqlCommand("[sp_SMSSent_SelectRow]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@ID", id);
                    SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    if (await dr.ReadAsync())
                        ret = new SmsSent(dr);
                    cn.Close();
                }
                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog(); return ret;
            }




        }


        /// <summary>
        /// Returns an empty list when no rows exist, but null (the default) if opening or reading
        /// fails before the list is created.
        /// </summary>
        public static async Task<List<SmsSent>> GetAllAsync(string connectionString)
        {

            List<SmsSent> ret = default;
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    var token = new CancellationTokenSource(60000);
                    await cn.OpenAsync(token.Token);
                    SqlCommand cmd = new SqlCommand("[sp_SMSSent_SelectAll]", cn) { CommandType = CommandType.StoredProcedure };
                    SqlDataReader dr = await cmd.ExecuteReaderAsync();

                    ret = new List<SmsSent>();
                    while (await dr.ReadAsync())
                    {
                        ret.Add(new SmsSent(dr));
                    }
                    cn.Close();
                }
                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return ret;

            }
        }
        /// <summary>
        /// Builds a map from the numeric delivery status to its row count; an empty dictionary is
        /// returned on failure.
        /// </summary>
        public static async Task<Dictionary<short,long>> GetAllCountDeliverStatus(string connectionString,CancellationToken token)
        {

            var ret= new Dictionary<short,long>();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // Opening uses its own 60-second token, and the caller's token only affects
                    // execution and reading.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    SqlCommand cmd = new SqlCommand("sp_SMSSent_CountStausDeliveryST", cn) { CommandType = CommandType.StoredProcedure };
                    SqlDataReader dr = await cmd.ExecuteReaderAsync(token);


                    while (await dr.ReadAsync(token))
                    {
                        // Values are converted through their string form; if a status code
                        // repeats, Dictionary.Add throws and the entries added so far are returned
                        // after logging.
                        ret.Add(dr["DeliveryST"].ToString().ParseToShort(), dr["DeliverySTCount"].ToString().ParseToLong());
                    }
                    dr.Close();
                    cn.Close();
                }
                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return ret;

            }
        }
        /// <summary>
        /// Runs the text query built by SqlQuery. Every parameter is always added even when its
        /// filter is absent, because SQL Server ignores unused parameters. A null date is passed as
        /// DBNull; the date filter is only emitted when both dates are set.
        /// </summary>
        public static async Task<List<SmsSent>> GetAllAsync(string connectionString, string number, DeliveryStatus deliverySt, string message, string senderNumber, DateTime? date1, DateTime? date2)
        {
            // Stays null if the call fails before any rows are read, so callers can tell a failure
            // from an empty result.
            List<SmsSent> res = default;
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {

                    var token = new CancellationTokenSource(60000);
                    await cn.OpenAsync(token.Token);
                    // SqlQuery returns only the SQL text; all values reach the server as the
                    // parameters added below and are never placed in the string.
                    SqlCommand cmd = new SqlCommand(SqlQuery(number, deliverySt, message, senderNumber, date1, date2), cn) { CommandType = CommandType.Text };
                    cmd.Parameters.AddWithValue("@Date1", (object)date1 ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@Date2", (object)date2 ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@DeliveryST", (short)deliverySt);
                    cmd.Parameters.AddWithValue("@Message", message);
                    cmd.Parameters.AddWithValue("@Number", number);
                    cmd.Parameters.AddWithValue("@RStr2", (object)senderNumber ?? DBNull.Value);
                    SqlDataReader dr = await cmd.ExecuteReaderAsync();

                    res = new List<SmsSent>();
                    while (await dr.ReadAsync())
                    {
                        res.Add(new SmsSent(dr));
                    }
                    cn.Close();
                }
                return res;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return res;
            }
        }
        /// <summary>
        /// درج یا ویرایش اطلاعات
        /// درج زمان با پاس دادن ساعت تغییر نمی کند
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            try
            {
                // ID 0 marks an unsaved record; InsertRow's return value becomes ID, so a later
                // Save on the same object runs UpdateRow instead of inserting again.
                if (ID == 0)
                {
                    _SMSSent obj = new _SMSSent();
                    
                    ID = obj.InsertRow(Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, RefrencedID
                        , SenderNumber, RefrenseAccountId.FixString(), "", "", ST, (short)DeliverySt, RefrencedIds, SendDateM, SendDateSh,ST);
                }
                else
                {
                    _SMSSent obj = new _SMSSent();
                    obj.UpdateRow(ID, Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, RefrencedID, SenderNumber
                        , RefrenseAccountId.FixString(), "", "", ST, (short)DeliverySt, RefrencedIds, SendDateM, SendDateSh, ST);
                }
                // True only means no exception was raised during the insert or update.
                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return false;
            }

        }
        /// <summary>
        /// درج یا ویرایش اطلاعات
        /// درج زمان با پاس دادن ساعت تغییر نمی کند
        /// </summary>
        /// <returns>شماره ردیف تغییر یافته</returns>
        public int SaveNew()
        {
            try
            {
                // Same insert-or-update choice as Save, but the row id is returned, so 0 is the
                // only value that signals failure.
                if (ID == 0)
                {
                    _SMSSent obj = new _SMSSent();
                    ID = obj.InsertRow(Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, RefrencedID
                        , SenderNumber, RefrenseAccountId.FixString(), "", "", ST, (short)DeliverySt, RefrencedIds, SendDateM, SendDateSh, ST);
                    return ID;
                }
                else
                {
                    _SMSSent obj = new _SMSSent();
                    obj.UpdateRow(ID, Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, RefrencedID, SenderNumber
                        , RefrenseAccountId.FixString(), "", "", ST, (short)DeliverySt, RefrencedIds, SendDateM, SendDateSh, ST);
                    return ID;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return 0;
            }

        }
        /// <summary>
        /// Soft delete: the row stays in the table with ST false, which keeps it out of CountAsync,
        /// whose query counts only rows where ST is true.
        /// </summary>
        public bool Delete()
        {
            try
            {
                ST = false;
                return Save();

            }
            catch (Exception ex)
            {
                ex.StartLog();
                return false;
            }
        }
        /// <summary>
        /// حذف لیست پیام ها
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> DeleteListAsync(List<int> list)
        {
            try
            {
                // Null and empty lists return false before any connection is opened.
                if (list == null)
                {
                    return false;
                }
                else if (list.Count == 0)
                {
                    return false;
                }
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                // One command is reused and only its @ID value changes per item; the updates run
                // one by one with no transaction, so ids handled before a failure stay updated
                // even though false is returned.
                SqlCommand cmd = new SqlCommand("UPDATE [SMSSent] SET [ST]=0 where [ID]=@ID", cn);
               
                cmd.Parameters.Add("@ID", SqlDbType.Int);
                var token = new CancellationTokenSource(60000);
                await cn.OpenAsync(token.Token);
                foreach(int i in list)
                {
                    cmd.Parameters["@ID"].Value = i;
                    cmd.ExecuteNonQuery();
                }
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return false;
            }
        }

        /// <summary>
        /// تعدادر رکورد
        /// </summary>
        /// <returns></returns>
        public static async Task<int> CountAsync()
        {
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("", cn);
                // The next line wraps this in IsNull, giving "Select IsNull((Select Count(*) from
                // SMSSent Where ST='True'),0)", so the scalar is 0 rather than NULL.
                cmd.CommandText = "Select Count(*) from  SMSSent Where ST='True'";
                cmd.CommandText = "Select IsNull((" + cmd.CommandText + "),0)";
                cmd.CommandType = CommandType.Text;
                var token = new CancellationTokenSource(60000);
                await cn.OpenAsync(token.Token);
                // ExecuteScalar runs synchronously after the async open; the cast to int matches
                // the type COUNT(*) returns.
                int i = (int)cmd.ExecuteScalar();
                cn.Close();
                return i;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return 0;
            }

        }

        /// <summary>
        /// تعدادر ارسال شده امروز
        /// </summary>
        /// <returns></returns>
        public static async Task<int> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token)
        {
            try
            {
                // -1 signals both a request that was already cancelled and a logged error, which
                // keeps them apart from a real count of 0.
                if (token.IsCancellationRequested)
                {
                    return -1;
                }
                else
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[sp_SmsSent_Select_SentTodayMessages]", cn))
                        {
                            cmd.Parameters.AddWithValue("@SenderNumber", senderNumber);
                            cmd.CommandType = CommandType.StoredProcedure;
                            // The caller's token is checked only once, before this point; opening
                            // uses a separate 60-second limit and the query itself ignores the
                            // token.
                            await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                            int i = (int)cmd.ExecuteScalar();
                            cn.Close();
                            return i;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.StartLog();
                return -1;
            }
        }
        public static async Task<List<long>> GetRefrensedIdsAsync(int accid, int count)
        {
            try
            {
                // DSSMS is a typed DataSet, and its SP_SmsSent_RefrencedID table receives the
                // procedure's result.
                DSSMS ds = new DSSMS();
                List<long> ret = new List<long>();
                System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString);
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[SP_SmsSent_RefrencedID]", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                var token = new CancellationTokenSource(60000);
                await cn.OpenAsync(token.Token);
                // Parameters are added after the adapter is built but before Fill, which is when
                // the command actually runs.
                cmd.Parameters.AddWithValue("AccountID", (object)accid);
                cmd.Parameters.AddWithValue("Count", (object)count);
                // Fill uses the connection that is already open and leaves it open, so it is
                // closed by hand on the next line.
                da.Fill(ds.SP_SmsSent_RefrencedID);
                cn.Close();
                if (ds.SP_SmsSent_RefrencedID.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.SP_SmsSent_RefrencedID.Count; ++i)
                    {
                        if (!ds.SP_SmsSent_RefrencedID[i].IsRefrencedIDsNull())
                        {
                            long result = 0;
                            // Null entries are skipped, but a value TryParse cannot read, such as
                            // "12,34", is still added as 0.
                            long.TryParse(ds.SP_SmsSent_RefrencedID[i].RefrencedIDs, out result);
                            ret.Add(result);
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // Null marks failure, while an empty list means the procedure returned no usable
                // rows.
                return (List<long>)null;
            }
        }


        /// <summary>
        /// Builds the SELECT on ViewSMSSent by adding one parenthesized condition per filter that
        /// is present, joined with AND; number and message must not be null because Trim is called
        /// on them, and on any exception an empty string is returned.
        /// </summary>
        private static string SqlQuery( string number, DeliveryStatus deliverySt, string message, string senderNumber, DateTime? date1, DateTime? date2)
        {
            try
            {

                string query = "Select * from [ViewSMSSent] ";
                string where = "";
                if (!string.IsNullOrEmpty(number.Trim()))
                {
                    // An 11-character value, such as "0" followed by ten digits, also matches
                    // without its first character; a 10-character value also matches with a "0" in
                    // front.
                    if (number.Length == 11)
                    {
                        where = Where_Add(where, "[Number] like '%' + @Number + '%' or [Number] like '%' + SUBSTRING(@Number, 2, 10) + '%'");
                    }
                    else if (number.Length == 10)
                    {
                        where = Where_Add(where, "[Number] like '%' + @Number + '%' or [Number] like '%0' + @Number + '%'");
                    }
                    else
                    {
                        where = Where_Add(where, "[Number] like '%' + @Number + '%'");
                    }
                    
                }
                // Statuses whose numeric value is 0 or 1 add no delivery filter, so they return
                // every status.
                if ((int)deliverySt >1)
                {
                    where = Where_Add(where, "[DeliveryST] = @DeliveryST");
                }
                // The N'' literals keep the pattern Unicode, so Persian text in messages matches.
                if (!string.IsNullOrEmpty(message.Trim()))
                {
                    where = Where_Add(where, "[Message] like N'%' + @Message + N'%'");
                }
                // Unlike number, senderNumber is not trimmed, so a value of only spaces still adds
                // a filter; it uses the same 11/10-length variants as number.
                if (!string.IsNullOrEmpty(senderNumber))
                {
                    if (senderNumber.Length == 11)
                    {
                        where = Where_Add(where, "[RStr2] like '%' + @RStr2 + '%' or [RStr2] like '%' + SUBSTRING(@RStr2, 2, 10) + '%'");
                    }
                    else if (senderNumber.Length == 10)
                    {
                        where = Where_Add(where, "[RStr2] like '%' + @RStr2 + '%' or [RStr2] like '%0' + @RStr2 + '%'");
                    }
                    else
                    {
                        where = Where_Add(where, "[RStr2] like '%' + @RStr2 + '%'");
                    }
                }
                // The range applies to DateM, the creation time, not to SendDateM.
                if (date1 != null && date2 != null)
                {
                    where = Where_Add(where, "[DateM] between @Date1 and @Date2");
                }
                if (!string.IsNullOrEmpty(where))
                {
                    // Results are ordered newest send time first, and ties are broken by newest
                    // creation time.
                    query = query + " where " + where + " order by [SendDateM] desc , [DateM] desc";
                }
                else
                {
                    query += " order by [SendDateM] desc , [DateM] desc";
                }
                return query;

            }
            catch (Exception ex)
            {
                ex.StartLog();
                return "";
            }
        }

        /// <summary>
        /// سرچ روی قیودات مختلف
        /// </summary>
        /// <param name="where"></param>
        /// <param name="newCondition"></param>
        /// <returns></returns>
        private static string Where_Add(string where, string newCondition)
        {
            try
            {
                // For example, Where_Add("", "A") gives " ( A ) ", and adding "B" gives " ( A )
                // and ( B ) "; the parentheses keep the OR inside the number clauses from leaking
                // past the AND.
                if (string.IsNullOrEmpty(where))
                    return " ( " + newCondition + " ) ";
                else
                    return where + " and ( " + newCondition + " ) ";

            }
            catch (Exception ex)
            {
                ex.StartLog();
                return "";
            }
        }
        //****** PrivateMethodsEnd **************
    }

    /// <summary>
    /// Members have implicit values 0 to 3 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum STSent
    {
        /// <summary>
        /// موفق
        /// </summary>
        Success,
        /// <summary>
        /// ناموفق
        /// </summary>
        Failed,
        /// <summary>
        /// نیمه تکمیل
        /// </summary>
        Uncompelete,
        /// <summary>
        /// در انتظار ارسال
        /// </summary>
        Wait,


    }
    /// <summary>
    /// Values are explicit, so declaration order does not matter, and UnRead (0) is what a
    /// default-initialized value reads as.
    /// </summary>
    public enum MessageMarck
    {
        Read = 1,
        Replyed = 2,
        UnRead = 0,
        Delivered = 3,
    }

    /// <summary>
    /// Implicit values: Gsm is 0 and WebSms is 1.
    /// </summary>
    public enum SmsType
    {
        Gsm,
        WebSms
    }
}
