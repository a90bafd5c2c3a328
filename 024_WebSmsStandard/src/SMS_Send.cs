/*
 * Holds one outgoing SMS (text, target number, sending user, and a set of media and channel
 * strings) and writes messages into the outbox through the sp_SMSOutBox_Insert stored procedure. A
 * single message is filled in through the properties and stored with SaveAsync, which keeps the
 * returned id in ID. SaveListAsync is the static path that sends one text and one
 * OutBox_Other_Info to many numbers. Both paths normalize numbers with FixPhone and serialize the
 * media info with OutBox_Other_Info.Serialize, and they log any error to WebErrorLog before
 * rethrowing it.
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
    public class SMS_Send
    {
        long _ID = 0;
        /// <summary>
        /// Defaults to the moment the instance is created, so a message saved without setting DateM
        /// carries its construction time.
        /// </summary>
        DateTime _DateM = System.DateTime.Now;
        string _Number = "";
        string _Message = "";
        short _UID = 0;

        string _ProfileTxt = "";
        string _ProfilePic = "";
        string _NameChanel = "";
        string _ChanelPic = "";
        string _pic1B = "";
        string _pic2B = "";
        string _pic1A = "";
        string _pic2A = "";
        string _pic3A = "";
        string _Movie1 = "";
        string _Voice = "";


        string _PicText = "";

        public SMS_Send()
        { }

        public long ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        public DateTime DateM
        {
            set { _DateM = value; }
            get { return _DateM; }
        }

        public string Message
        {
            set { _Message = value; }
            get { return this._Message; }
        }
        /// <summary>
        /// Only the raw text is stored, and each read returns it normalized by FixPhone, so an
        /// unusable number reads back as an empty string.
        /// </summary>
        public string Number
        {
            set { _Number = value; }
            get { return FixPhone(this._Number); }
        }
        public short UID
        {
            get { return _UID; }
            set { _UID = value; }
        }
        public string pic1A
        {
            set { _pic1A = value; }
            get { return this._pic1A; }
        }

        public string pic2A
        {
            set { _pic2A = value; }
            get { return this._pic2A; }
        }

        public string pic3A
        {
            set { _pic3A = value; }
            get { return this._pic3A; }
        }

        public string pic1B
        {
            set { _pic1B = value; }
            get { return this._pic1B; }
        }

        public string pic2B
        {
            set { _pic2B = value; }
            get { return this._pic2B; }
        }
        public string ChanelName
        {
            set { _NameChanel = value; }
            get { return _NameChanel; }
        }
        public string Profile
        {
            set { _ProfileTxt = value; }
            get { return _ProfileTxt; }
        }
        public string Movie1
        {
            set { _Movie1 = value; }
            get { return _Movie1; }
        }
        public string Voice
        {
            set { _Voice = value; }
            get { return _Voice; }
        }
        public string ProfilePic
        {
            set { _ProfilePic = value; }
            get { return _ProfilePic; }
        }
        public string ChanelPic
        {
            set { _ChanelPic = value; }
            get { return _ChanelPic; }
        }
        public string PicText
        {
            set { _PicText = value; }
            get { return _PicText; }
        }
        /// <summary>
        /// Each read builds a new OutBox_Other_Info from the current media, channel, profile and
        /// picture-text fields, so it reflects their latest values; SaveAsync serializes this.
        /// </summary>
        public OutBox_Other_Info Other_Info
        {
            set { }
            get
            {
                OutBox_Other_Info p = new OutBox_Other_Info(
                    pic1A, pic2A, pic3A, pic1B, pic2B,
                    ChanelName, ChanelPic,
                    Profile, ProfilePic,
                    Movie1, Voice,
                    PicText);
                return p;
            }
        }



        /// <summary>
        /// Reduces a number to the 12-digit form starting 989, or returns an empty string when it
        /// fits no known pattern or an exception is logged. For example, 9123456789 (10 digits,
        /// leading 9) becomes 989123456789, 09123456789 (11 digits, leading 09) drops the 0 and
        /// gives the same result, and 989123456789 is returned as is. Anything under 10 or over 12
        /// characters after RemoveNoNumbers, or 12 not starting 989, yields an empty string.
        /// </summary>
        private static string FixPhone(string phone)
        {
            using (JaegerMonitor _watchDog = new JaegerMonitor())
            {
                try
                {

                    phone = PacketParser.Text.RemoveNoNumbers(phone, "");
                    if (phone.Length > 12)
                        return "";
                    if (phone.Length < 10)
                        return "";
                    if (phone.Length == 12 & phone.Substring(0, 3) == "989")
                        return phone;

                    if (phone.Length == 10 && phone.Substring(0, 1) == "9")
                        return "98" + phone;

                    if (phone.Length == 11 && phone.Substring(0, 2) == "09")
                        return "989" + phone.Substring(2, phone.Length - 2);

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
                return "";
            }
        }

        /// <summary>
        /// Inserts one outbox row per entry of List, all sharing the same message, date, user,
        /// priority and serialized Info, and returns the ids in List order; an empty List gives an
        /// empty result.
        /// </summary>
        public static async Task<List<long>> SaveListAsync(List<string> List,string Message, DateTime DateM,short UserID, OutBox_Other_Info Info,int Priority)
        {
            List<long> ret = new List<long>();
            using (JaegerMonitor _watchDog = new JaegerMonitor())
            {   
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        // Opening the connection is cancelled if it takes longer than 60000 ms.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token); 

                        using (SqlCommand cmd = new SqlCommand("sp_SMSOutBox_Insert", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            foreach (var item in List)
                            {
                                // The one command is reused for every number, so its parameters
                                // are cleared before each row is filled.
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@DateM", DateM);
                                cmd.Parameters.AddWithValue("@Message", Message);
                                // Numbers that FixPhone rejects are still inserted, with an empty
                                // string as the number.
                                cmd.Parameters.AddWithValue("@Number", FixPhone(item));
                                cmd.Parameters.AddWithValue("@UID", UserID);
                                cmd.Parameters.AddWithValue("@priority", Priority);
                                cmd.Parameters.AddWithValue("@Other_Info", OutBox_Other_Info.Serialize(Info));
                                // The scalar result is parsed as the new row id; a null or
                                // non-numeric result throws and ends the batch.
                                ret.Add(long.Parse(cmd.ExecuteScalar().ToString()));

                            }
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The loop uses no transaction, so rows inserted before a failure remain,
                    // while the caller receives only the rethrown exception and not the ids
                    // collected so far.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Saves this message as one outbox row at the fixed priority 1000, stores the returned id
        /// in ID and returns it.
        /// </summary>
        public async Task<long> SaveAsync()
        {
            using (JaegerMonitor _watchDog = new JaegerMonitor())
            {
                
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_SMSOutBox_Insert", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@DateM", DateM);
                            cmd.Parameters.AddWithValue("@Message", Message);
                            // Number has already gone through FixPhone in its getter, and that
                            // result is passed through PacketParser.Text.FixString here.
                            cmd.Parameters.AddWithValue("@Number", PacketParser.Text.FixString(Number));
                            cmd.Parameters.AddWithValue("@UID", UID);
                            cmd.Parameters.AddWithValue("@Priority", 1000);
                            cmd.Parameters.AddWithValue("@Other_Info", OutBox_Other_Info.Serialize(Other_Info));
                            // The connection is opened only after every parameter is set, with the
                            // same one-minute cancellation as SaveListAsync.
                            await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                            _ID = long.Parse(cmd.ExecuteScalar().ToString());
                            cn.Close();
                            return _ID;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }
    }
}
