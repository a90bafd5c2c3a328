using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    /// <summary>
    /// A received message of the inbox (SMSInbox), read and saved through DAL._SMSInbox as SMSDraft is through
    /// DAL._SMSDraft. The inbox row has no columns of its own for the mark, the sender and the account it came in on:
    /// they are kept in RStr1 (the mark's number, as the inbox grid reads it), RStr2 and RStr3.
    /// </summary>
    public class SMSInBox : SMSBase
    {
        public MessageMarck Marck { get; set; } = MessageMarck.UnRead;
        public string SenderNumber { get; set; } = "";
        public string RefrenseAccountId { get; set; } = "";
        /// <summary>The mark's number, as it is stored in the row's RStr1 and the inbox counts it.</summary>
        public string RStr1 => ((int)Marck).ToString();

        public SMSInBox() { }

        /// <summary>A message received on the SIM <paramref name="number"/> (the SMS program's device, 008).</summary>
        public SMSInBox(string message, string number)
        {
            Message = message;
            Number = number;
        }

        /// <summary>The id of the account the message came in on, kept in RefrenseAccountId (RStr3).</summary>
        public int NetAccountId
        {
            get => int.TryParse(RefrenseAccountId, out var id) ? id : 0;
            set => RefrenseAccountId = value.ToString();
        }

        /// <summary>Saves as SaveAsync does, waiting for it off the caller's thread.</summary>
        public bool Save() => Task.Run(SaveAsync).Result;

        public async Task<bool> SaveAsync()
        {
            try
            {
                var dal = new DAL._SMSInbox();
                var mark = ((int)Marck).ToString();
                await Task.Run(() => ID == 0
                    ? dal.InsertRow(Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, mark, SenderNumber, RefrenseAccountId, "", "", ST)
                    : dal.UpdateRow(ID, Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, mark, SenderNumber, RefrenseAccountId, "", "", ST));
                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return false;
            }
        }

        private static SMSInBox LoadData(SqlDataReader dr)
        {
            try
            {
                var sms = new SMSInBox
                {
                    ID = (int)dr["ID"],
                    Message = dr["Message"].ToString(),
                    Number = dr["Number"].ToString(),
                    DateM = (DateTime)dr["DateM"],
                    ST = (bool)dr["ST"],
                    SenderNumber = dr["RStr2"].ToString(),
                    RefrenseAccountId = dr["RStr3"].ToString()
                };
                if (dr["CustomerID"] is int customerId) sms.CustomerId = customerId;
                if (int.TryParse(dr["RStr1"].ToString(), out var mark)) sms.Marck = (MessageMarck)mark;
                return sms;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }

        private static async Task<List<SMSInBox>> ReadAsync(string procedure, SqlParameter parameter, CancellationToken token)
        {
            var ret = new List<SMSInBox>();
            using (var cn = new SqlConnection(ClsConnection.ConnectionString))
            using (var cmd = new SqlCommand(procedure, cn) { CommandType = System.Data.CommandType.StoredProcedure })
            {
                if (parameter != null) cmd.Parameters.Add(parameter);
                await cn.OpenAsync(token);
                using (var dr = await cmd.ExecuteReaderAsync(token))
                    while (await dr.ReadAsync(token))
                    {
                        var sms = LoadData(dr);
                        if (sms != null) ret.Add(sms);
                    }
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<SMSInBox>>> GetAll(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<SMSInBox>> { value = new List<SMSInBox>() };
            try
            {
                ret.value = await ReadAsync("[sp_SMSInbox_SelectAll]", null, token);
            }
            catch (Exception ex)
            {
                ex.StartLog();
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>The message with this id, or null when there is none (or it cannot be read).</summary>
        public static async Task<SMSInBox> GetAsync(int id)
        {
            try
            {
                var list = await ReadAsync("[sp_SMSInbox_SelectRow]", new SqlParameter("ID", id), CancellationToken.None);
                return list.Count > 0 ? list[0] : null;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }

        /// <summary>The count of unread messages in the inbox, as text for the box tree and the status bar.</summary>
        public static async Task<string> CountAsync(CancellationToken token = default)
        {
            var all = await GetAll(token);
            if (all.HasError) return "";
            return all.value.FindAll(q => q.ST && q.Marck == MessageMarck.UnRead).Count.ToString();
        }
    }
}
