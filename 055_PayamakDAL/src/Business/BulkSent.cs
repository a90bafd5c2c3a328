/*
 * Holds one bulk-send batch: its message, description, date, delivery counters, cost and status
 * fields, read from and written to the BulkSent data set through DAL.BulkSent. Save inserts when
 * ID is 0 and keeps the ID that the insert returns; otherwise it updates. LoadData resets ID to 0
 * when no row is found. Delete removes the batch row and then the number rows kept for it in
 * BulkSentDetails and BulkSentDetails_GSM. Errors are logged through WebErrorLog and reported as
 * false.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    public class BulkSent
    {
        private string _Message = "";
        private string _Description = "";
        private DateTime _DateM = DateTime.Now;

        public BulkSent()
        {
        }

        public BulkSent(Int16 ID)
        {
            try
            {
                LoadData(ID);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Int16 ID { get; private set; }
        public string Message
        {
            get => _Message;
            // A null value, or a null result from FixString, is stored as an empty string, so
            // Message never returns null.
            set => _Message = (value != null ? PacketParser.Text.FixString(value) : null) ?? "";
        }

        public string Description
        {
            get => _Description;
            // Same null handling as Message.
            set => _Description = (value != null ? PacketParser.Text.FixString(value) : null) ?? "";
        }

        public DateTime DateM { get => _DateM;
            set => _DateM = value; }
        /// <summary>
        /// Computed from DateM on each read, so it always matches the current date value.
        /// </summary>
        public string DateSH { get { return Calendar.MiladiToShamsi(this.DateM); } }
        public Int32 Count { get;  set; }
        public Int32 Countsent { get; set; }
        public Int32 Countunknown { get; set; }
        public Int32 CountNotSent { get; set; }
        public Int16 Part { get; set; }
        public Int16 ST { get; set; }

        public decimal Cost { get; set; }

        private void LoadData(Int16 ID)
        {
            try
            {
                DSSMS dssms = DAL.BulkSent.SelectRow(ID);
                // The first row is used if several match. When none matches, ID is reset to 0 so
                // that Save inserts.
                if (dssms.BulkSent.Rows.Count >= 1)
                {
                    this.ID = dssms.BulkSent[0].ID;
                    Message = dssms.BulkSent[0].Message;
                    Description = dssms.BulkSent[0].Description;
                    DateM = dssms.BulkSent[0].DateM;
                    Count = dssms.BulkSent[0].Count;
                    Countsent = dssms.BulkSent[0].CountSent;
                    CountNotSent = dssms.BulkSent[0].CountNotSent;
                    Countunknown = dssms.BulkSent[0].CountUnknown;
                    Cost = dssms.BulkSent[0].Cost;
                    Part = dssms.BulkSent[0].Part;
                    ST = dssms.BulkSent[0].ST;
                }
                else
                {
                    this.ID = 0;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Boolean Save()
        {
            try
            {
                if (ID == 0)
                {
                    // Message and Description are passed as they are, because their setters
                    // already ran them through FixString.
                    ID = DAL.BulkSent.InsertRow(this.Message, this.Description, this.DateM, DateSH, this.Part, this.Count, this.Countsent, this.Countunknown, this.CountNotSent, this.Cost, this.ST);
                }
                else
                {
                    DAL.BulkSent.UpdateRow(this.ID, this.Message, this.Description, this.DateM, DateSH, this.Part, this.Count, this.Countsent, this.Countunknown, this.CountNotSent, this.Cost, this.ST);
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public bool Delete(Int16 ID)
        {
            try
            {

                DAL.BulkSent.DeleteRow(ID);
                // DeleteRow's task is not awaited, so the detail rows may still be in deletion
                // when Delete returns, and their outcome does not affect its result.
                DeleteRow(ID);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Clears both detail tables for one batch over a single connection, the plain table first
        /// and then the GSM table.
        /// </summary>
        public static async Task<bool> DeleteRow(short ID)
        {
            try
            {

                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("delete from  BulkSentDetails where BulkID=" + ID, cn);
                SqlCommand cmdGSM = new SqlCommand("delete from  BulkSentDetails_GSM where BulkID=" + ID, cn);

 // The 60-second token bounds only the open; both deletes then run synchronously.
 var source = new CancellationTokenSource(60000);
                await cn.OpenAsync(source.Token);
                cmd.ExecuteScalar();
                cmdGSM.ExecuteScalar();
                cn.Close();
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
