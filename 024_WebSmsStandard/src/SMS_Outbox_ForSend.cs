/*
 * Holds one queued outgoing message together with its profile and media fields, and loads the next
 * batch of such messages from the database. GetListAsync runs sp_SMSOutBox_GetNextTelegrams and
 * reads the ID, phone, message and sender columns directly. It passes the fifth column to
 * OutBox_Other_Info.Deserialize and copies the result into the item through the write-only Info
 * property.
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
    public class SMS_Outbox_ForSend
    {
        /// <summary>
        /// Every field starts as zero or an empty string, so an item whose Info was never set reads
        /// "" for each media field.
        /// </summary>
        int _ID = 0;
        string _Phone = "";
        string _Message = "";
        string _Sender = "";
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

        public SMS_Outbox_ForSend()
        {

        }
        public int ID { get { return _ID; } set { _ID = value; } }
        public string Message { get { return _Message; } set { _Message = value; } }
        public string Phone { get { return _Phone; } set { _Phone = value; } }
        public string pic1A
        {
            get { return _pic1A; }
            set { _pic1A = value; }
        }
        public string pic2A
        {
            get { return _pic2A; }
            set { _pic2A = value; }
        }
        public string pic3A
        {
            get { return _pic3A; }
            set { _pic3A = value; }
        }
        public string pic1B
        {
            get { return _pic1B; }
            set { _pic1B = value; }
        }
        public string pic2B
        {
            get { return _pic2B; }
            set { _pic2B = value; }
        }
        public string ChanelName { get { return _NameChanel; } set { _NameChanel = value; } }
        public string Profile { get { return _ProfileTxt; } set { _ProfileTxt = value; } }
        public string Movie1 { get { return _Movie1; } set { _Movie1 = value; } }
        public string Voice { get { return _Voice; } set { _Voice = value; } }
        public string ProfilePic { get { return _ProfilePic; } set { _ProfilePic = value; } }
        public string ChanelPic { get { return _ChanelPic; } set { _ChanelPic = value; } }
        public string PicText { get { return _PicText; } set { _PicText = value; } }

        /// <summary>
        /// Write-only: assigning it copies twelve string members into this item's own fields and
        /// does not keep the given object, so later changes to that object do not reach the item. A
        /// null value throws on the first member read.
        /// </summary>
        public OutBox_Other_Info Info
        {
            set
            {
                this.Profile = value.Profile;
                this.ChanelName = value.ChanelName;
                this.ProfilePic = value.ProfilePic;
                this.ChanelPic = value.ChanelPic;
                this.Movie1 = value.Movie1;
                this.Voice = value.Voice;
                this.pic1B = value.pic1B;
                this.pic2B = value.pic2B;
                this.pic1A = value.pic1A;
                this.pic2A = value.pic2A;
                this.pic3A = value.pic3A;
                this.PicText = value.PicText;
            }
        }

        public string Sender
        {
            get => _Sender;
            set => _Sender = value;
        }

        public static async Task<List<SMS_Outbox_ForSend>> GetListAsync()
        {
            List<SMS_Outbox_ForSend> Ret = new List<SMS_Outbox_ForSend>();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    // No CommandType is set, so the text is sent as a batch; SQL Server runs a
                    // procedure name that is the first statement of a batch as a call to that
                    // procedure, here with no parameters.
                    using (SqlCommand cmd = new SqlCommand("[sp_SMSOutBox_GetNextTelegrams]", cn))
                    {
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                var item = new SMS_Outbox_ForSend();
                                // Columns are read by ordinal with typed getters, so a NULL or a
                                // non-string value in columns 1 to 4 throws; the exception
                                // propagates and the items read so far are lost.
                                item.ID = dr.GetInt32(0);
                                item.Phone = dr.GetString(1);
                                item.Message = dr.GetString(2);
                                item.Sender = dr.GetString(3);
                                item.Info = OutBox_Other_Info.Deserialize(dr.GetString(4));

                                Ret.Add(item);

                            }
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message template and rethrown, so callers never receive a
                // partial list.
                Log.Error(ex, "");
                throw;

            }
            return Ret;
        }
    }
}
