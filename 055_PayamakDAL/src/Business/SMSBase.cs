/*
 * Holds the fields shared by SMS records: message text, phone number, a Gregorian date with its
 * Shamsi string, customer and an active flag. Two derived kinds extend it. SMSDelete adds a delete
 * date. SMSDraft adds a draft date and stores, lists and removes drafts through DAL._SMSDraft and
 * a stored procedure. The Shamsi strings and fixed text are computed on every read, so they always
 * follow the current DateM and Message.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PayamakDAL.Business
{
    public class SMSBase
    {
        public string Message { get; set; } = "";
        public int ID { get; set; }
        private string _number = "";
        /// <summary>
        /// The stored value is FixString-ed on set. On get, "+98" is replaced with "0", so a stored
        /// "+98912…" reads back as "0912…".
        /// </summary>
        public string Number
        {
            get => _number.Replace("+98", "0");
            set => _number = value.FixString();
        }
        public DateTime DateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Recomputed from DateM on each read through Calendar.MiladiToShamsi, so it never goes
        /// stale after DateM changes.
        /// </summary>
        public string DateSH => PacketParser.Calendar.MiladiToShamsi(DateM);
        public int CustomerId { get; set; }
        private string _customerName = "";
        public string CustomerName => _customerName.FixString();
        /// <summary>
        /// Computed at read time. SMSDraft.Save stores both Message and this fixed form.
        /// </summary>
        public string FixedMessage => Message.FixString();
        public bool ST { get; set; } = true;
    }
    public class SMSDelete : SMSBase
    {
        public SMSDelete(int id)
        {
            try
            {
                LoadData(id);
                ID = id;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }

        public SMSDelete()
        {
        }

        public DateTime DeleteDateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Derived from DeleteDateM in the same way that DateSH is derived from DateM.
        /// </summary>
        public string DeleteDateSh => PacketParser.Calendar.MiladiToShamsi(DeleteDateM);
        public bool Save()
        {
            return true;
        }
        public bool Delete()
        {
            return true;
        }
        private void LoadData(int id)
        {
        }
    }
    public class SMSDraft : SMSBase
    {
        /// <summary>
        /// Only ID is set, which is enough for Delete. DraftDateM stays DateTime.MinValue because
        /// only the parameterless constructor sets it.
        /// </summary>
        public SMSDraft(int id)
        {
            ID = id;
        }
        public SMSDraft()
        {
            DraftDateM = System.DateTime.Now;
        }
        public DateTime DraftDateM { get; set; }
        public string DraftDateSh => PacketParser.Calendar.MiladiToShamsi(DraftDateM);
        public bool Save()
        {
            try
            {
                // ID 0 means a new draft is inserted. Otherwise the row with this ID is updated.
                // Both calls send the computed DateSH, FixedMessage and DraftDateSh values along
                // with five empty strings.
                if (ID == 0)
                {

                    var sD = new DAL._SMSDraft();
                    sD.InsertRow(Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, "", "", "",
                        "", "", DraftDateM, DraftDateSh, ST);
                    return true;
                }
                else
                {
                    var sD = new DAL._SMSDraft();
                    sD.UpdateRow(ID, Message, Number, FixedMessage, DateM, DateSH, CustomerId, CustomerName, "", "", "",
                        "", "", DraftDateM, DraftDateSh, ST);
                    return true;
                }
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return false;
            }
        }

        /// <summary>
        /// Fills Message, Number, DateM, CustomerId, ST and ID from the current row. Number passes
        /// through its setter, so FixString applies. DraftDateM is not read and keeps the current
        /// time set by the parameterless constructor. A cast mismatch logs the error and returns
        /// null.
        /// </summary>
        public static SMSDraft LoadData(System.Data.SqlClient.SqlDataReader dataReader)
        {
            var sms = new SMSDraft();
            try
            {
                sms.Message = dataReader["Message"].ToString();
                sms.Number = dataReader["Number"].ToString();
                sms.DateM = (System.DateTime)dataReader["DateM"];
                sms.CustomerId = (int)dataReader["CustomerID"];
                sms.ST = (bool)dataReader["ST"];
                sms.ID = (int)dataReader["ID"];
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return null;
            }

            return sms;
        }
        /// <summary>
        /// Unlike the other list loaders, the token has no default here. A non-null list is always
        /// returned, and errors are recorded in the result.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfoWithValue<List<SMSDraft>>> GetAll(System.Threading.CancellationToken Token)
        {
            var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<SMSDraft>>() { value = new List<SMSDraft>() };
            try
            {
                using (var cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new System.Data.SqlClient.SqlCommand("[sp_SMSDraft_SelectAll]", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    await cn.OpenAsync(Token);
                    var dr = await cmd.ExecuteReaderAsync(Token);
                    while (await dr.ReadAsync(Token))
                    {
                        var clsBanks = LoadData(dr);
                        if (clsBanks != null)
                            ret.value.Add(clsBanks);
                    }

                    cn.Close();
                    dr.Close();
                }
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                ret.AddReturnedValue(Exception);
            }
            finally
            {
                monitor.Dispose();
            }
            return ret;
        }


        /// <summary>
        /// Removes the row matching ID through the DAL. Returns false only if that call throws.
        /// </summary>
        public bool Delete()
        {
            try
            {
                var sD = new DAL._SMSDraft();
                sD.DeleteRow(ID);
                return true;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return false;
            }
        }
    }
}
