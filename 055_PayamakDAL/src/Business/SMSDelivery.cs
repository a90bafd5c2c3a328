/*
 * Stores a delivery report for one sent message and writes it through _DeliveryReport, and
 * separately marks rows in SMSSent as delivered or failed when a delivery result arrives. Save,
 * Delete and the status helpers catch every exception, log it through WebErrorLog and return false
 * instead of throwing. Phone numbers pass through ValidNumber before they reach the database, so
 * stored and searched numbers share one local form.
 */
using static PacketParser.Text;
using static PacketParser.Calendar;
using PacketParser.Entities;
using PayamakDAL.DAL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    /// <summary>
    ///   گزارش تحویل پیامک
    /// </summary>
    public class SMSDelivery
    {
        public SMSDelivery(int id)
        {
        }

        /// <summary>
        /// Copies the arguments and stamps DateM with the current local time, so DateSh later
        /// reflects creation time.
        /// </summary>
        public SMSDelivery(string numbert, string refrencedIds, bool satus)
        {
            try
            {
                Number = numbert;
                RefrencedIds = refrencedIds;
                DateM = DateTime.Now;
                St = satus;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        /// <summary>
        /// RefrencedIds starts as an empty string so Save never passes a null reference list to
        /// FixString.
        /// </summary>
        public SMSDelivery()
        {
            try
            {
                DateM = DateTime.Now;
                RefrencedIds = "";
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        public int Id { get; }

        public string CustomerName { get; set; } = "";

        public string Number { get; set; } = "";

        public bool St { get; set; } = true;

        public int CustomerId { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Recomputed from DateM through MiladiToShamsi on every read, so it always matches DateM
        /// when Save stores both.
        /// </summary>
        public string DateSh => MiladiToShamsi(DateM);

        public string RefrencedIds { get; set; } = "";

        public bool Save()
        {
            try
            {
                // An Id of 0 selects an insert; any other value updates the existing row with that
                // Id.
                if (Id == 0)
                {
                    _DeliveryReport dt = new _DeliveryReport();
                    dt.InsertRow(ValidNumber(FixString(Number)), FixString(RefrencedIds), DateM, DateSh, CustomerId,
                        FixString(CustomerName), St);
                }
                else
                {
                    _DeliveryReport dt = new _DeliveryReport();
                    dt.UpdateRow(Id, ValidNumber(FixString(Number)), FixString(RefrencedIds), DateM, DateSh, CustomerId,
                        FixString(CustomerName), St);
                }

                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }

        /// <summary>
        /// Both public helpers only pick the status flag; all matching and writing happens in
        /// UpdateStatusAsync.
        /// </summary>
        public static async Task<bool> Delivery_FailedAsync(string refrencedId, string number)
        {
            return await UpdateStatusAsync(refrencedId, number, false);
        }

        public static async Task<bool> Delivery_SuccessAsync(string refrenceId, string number)
        {
            return await UpdateStatusAsync(refrenceId, number, true);
        }

        /// <summary>
        /// Rewrites country-code forms into a leading-zero local form, e.g. "+989121234567" drops
        /// "+98" and gains "0" to give "09121234567", while "9121234567" just gains "0". A null
        /// number throws inside the try, is logged and yields "".
        /// </summary>
        private static string ValidNumber(string number)
        {
            try
            {
                if (number.StartsWith("+989"))
                {
                    number = "0" + number.Substring(3, number.Length - 3);
                }
                if (number.StartsWith("+980"))
                {
                    number = "" + number.Substring(3, number.Length - 3);
                }
                if (number.StartsWith("980"))
                {
                    number = "" + number.Substring(2, number.Length - 2);
                }
                if (number.StartsWith("989"))
                {
                    number = "0" + number.Substring(2, number.Length - 2);
                }
                // Checked last, so "989…" forms are already rewritten to "09…" and do not get a
                // second zero.
                if (number.StartsWith("9"))
                {
                    number = "0" + number;
                }
                return number;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
        }

        /// <summary>
        /// Sends one T-SQL batch that picks the newest SMSSent row (by datem) still at DeliveryST
        /// 42 for this number and sets its DeliveryST.
        /// </summary>
        private static async Task<bool> UpdateStatusAsync(string refrenceId, string number, bool status)
        {
            try
            {
                number = ValidNumber(number);

                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("", cn);
                var orderby = " order by datem desc ";
                // Three filters tried in order: RStr1 equal to the reference; the reference as
                // last, first or middle item of the comma list in RefrencedIDs (for "a,b,c", "b"
                // matches '%,b,%'); finally any row for the number.
                var queryrs = " [DeliveryST]=42 and [Number]=@Number and [RStr1]=@RStr1 ";
                var queryrsLike =
                    " [DeliveryST]=42 and [Number]=@Number and (([RefrencedIDs] like '%,'+@RStr1)or([RefrencedIDs] like @RStr1+',%')or([RefrencedIDs] like '%,'+@RStr1+',%')) ";
                var queryrs0 = " [DeliveryST]=42 and [Number]=@Number ";
                cmd.CommandText = "";
                cmd.CommandText += "Declare @ID int\n";
                cmd.CommandText += "set @ID = isnull((Select top 1 id from smsSent where " + queryrs + orderby + "),0)\n";
                // Each fallback runs only while @ID is still 0, so the most specific match wins.
                cmd.CommandText += "if(isnull(@ID,0)<=0) \n";
                cmd.CommandText += " Begin\n";
                cmd.CommandText += "    set @ID = isnull((Select top 1 id from smsSent where " + queryrsLike + orderby +
                                   "),0)\n";
                cmd.CommandText += " end\n";
                cmd.CommandText += "if(isnull(@ID,0)<=0) \n";
                cmd.CommandText += " Begin\n";
                cmd.CommandText += "    set @ID = isnull((Select top 1 id from smsSent where " + queryrs0 + orderby +
                                   "),0)\n";
                cmd.CommandText += " end\n";
                // When no row matched, @ID stays 0 and the update targets ID 0.
                cmd.CommandText += "UPDATE [SMSSent] SET [DeliveryST]=@DeliveryST where ID=@ID\n";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@RStr1", refrenceId);
                cmd.Parameters.AddWithValue("@Number", number);
                // Success writes 41 and failure writes 40.
                if (status)
                    cmd.Parameters.AddWithValue("@DeliveryST", 41);
                else
                    cmd.Parameters.AddWithValue("@DeliveryST", 40);
                // Opening is cancelled after 60000 ms; the query itself then runs synchronously.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                cmd.ExecuteNonQuery();
                cn.Close();

                // Returns true once the batch runs, whether or not any row was changed.
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }

        /// <summary>
        /// Removes the row keyed by Id through _DeliveryReport; failures are logged and return
        /// false.
        /// </summary>
        public bool Delete()
        {
            try
            {
                _DeliveryReport dt = new _DeliveryReport();
                dt.DeleteRow(Id);
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
    }
}
