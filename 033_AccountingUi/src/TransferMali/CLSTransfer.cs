/*
 * Holds the shared static state for moving accounting data into a new fiscal-year database: the
 * new year's title and connection string, its start and end dates, and the description texts for
 * the opening voucher. CheckNewYearDB and CheckDbAsync test the target database before a transfer.
 * The first checks that a connection opens, and the second checks that the Acc_Customer and
 * Acc_Product tables are still empty. SaveMaliYear then records the new year in the shared list of
 * fiscal years and writes it to file. All state is static, so every caller sees the same values,
 * and each must set NewYearCN before any check or save runs.
 */
using AccountingDal.SqlServerMaliYearClass;
using JallaLio.AssistanceClasses;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali
{
    public class CLSTransfer
    {
        #region Property Area
        /// <summary>
        /// Title stored as MaliYearName on the record that SaveMaliYear creates.
        /// </summary>
        public static string NewYearTitle { get; set; } = null;
        /// <summary>
        /// Connection string for the target database, used by CheckNewYearDB, SaveMaliYear and both
        /// table count checks.
        /// </summary>
        public static string NewYearCN { get; set; }
        public static string ContextGuidTransferMaliYear { get; set; }
        /// <summary>
        /// Opens and closes a new connection on every read, and returns true only when both steps
        /// succeed. An empty or whitespace string returns false without changing
        /// _CheckNewYearDB_Message. A null string makes Trim throw, which takes the catch path and
        /// sets the cannot-connect message.
        /// </summary>
        public static bool CheckNewYearDB
        {
            get
            {
                bool f = false;
                try
                {
                    if (NewYearCN.Trim() == "")
                    {
                        return false;
                    }
                    using SqlConnection cn = new SqlConnection(NewYearCN);
                    cn.Open();
                    f = true;
                    cn.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    // f turns true only after Open succeeds, so an exception after that point
                    // gives the message saying the connection string works but the tables are
                    // missing. Any earlier failure gives the message about a bad connection string
                    // or a missing database.
                    if (f)
                    {
                        _CheckNewYearDB_Message = "رشته اتصال صحیح است ولیکن جداول وجود ندارد";
                    }
                    else
                    {
                        _CheckNewYearDB_Message = "رشته اتصال مشکل دارد یا اینکه دیتابیس وجود ندارد";
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// Reason from the most recent failed CheckNewYearDB read. A later successful read does not
        /// clear it.
        /// </summary>
        static string _CheckNewYearDB_Message = "";
        public static string CheckNewYearDB_Message
        {
            get
            {
                try
                {
                    // Wraps the stored reason in a greeting and a numbered checklist: the database
                    // exists and is reachable, restore a blank database, run the transfer on the
                    // main server, and keep both databases on the same SQL server. A support
                    // contact line closes the text.
                    return "کاربر گرامی؛\r\n" + _CheckNewYearDB_Message + "\r\n1-اطمینان حاصل کنید که بانک اطلاعاتی ایجاد شده و در دسترس میباشد\r\n2-لطفا بانک اطلاعاتی خام را بازیابی کنید.\r\n3-اطمینان پیدا کنید که شما بر روی سرور اصلی عملیات انتقال سال مالی را انجام میدهد.\r\n4-اطمینان حاصل نمایید که هر دو بانک اطلاعاتی بر روی یک سرور SQL قرار دارند.\r\nدر صورتی که همه موارد فوق الذکر را بررسی و باز هم خطا وجود دارد؛ لطفا با واحد پشتیبانی تماس حاصل فرمایید.";
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return "";
                }
            }
        }
        static DateTime? _DateStart = null;
        public static DateTime? DateStart
        {
            get
            {
                return _DateStart;
            }
            set
            {
                _DateStart = value;
            }
        }
        static DateTime? _DateEnd = null;
        public static DateTime? DateEnd
        {
            get
            {
                // End date is derived only when none has been set and a start date exists. It
                // takes the Shamsi year of DateStart, appends + 1 and "/12/29", and converts the
                // result back to Miladi. The value is cached, so a later change to DateStart does
                // not move it unless DateEnd is set to null first.
                if (_DateEnd == null && _DateStart != null)
                {
                    var tashamiStart = PacketParser.Calendar.MiladiToShamsi(DateStart);
                    string tasDEnd = PacketParser.Calendar.GetYearOfDateSh(tashamiStart) + 1 + "/12/29";
                    _DateEnd = PacketParser.Calendar.ShamsiToMiladi(tasDEnd);
                }
                return _DateEnd;
            }
            set
            {
                _DateEnd = value;
            }
        }

        static int? _DoreMali = null;
        public static int? DoreMali
        {
            get
            {
                return _DoreMali;
            }
            set
            {
                _DoreMali = value;
            }
        }
        #endregion Property Area

        /// <summary>
        /// Builds the new fiscal-year record from NewYearCN and NewYearTitle with a fresh Guid,
        /// adds it to the shared list, then writes the list to file. Any exception is only logged,
        /// so the caller cannot tell that the save failed.
        /// </summary>
        public static void SaveMaliYear()
        {
            try
            {
                SqlMaliYears newYear = new()
                {
                    ConnectionString = NewYearCN,
                    CreateTime = System.DateTime.Now,
                    Guid = System.Guid.NewGuid(),
                    MaliYearName = NewYearTitle,
                    ST = true,
                    TypeApp = (ENSource)1,
                };
                // The in-memory add comes before the file write. If SaveTOfile throws, the new
                // record stays in the list but is not persisted.
                SqlListMaliYears.ListMaliYearsInstance.MaliYear.Add(newYear);
                SqlListMaliYears.ListMaliYearsInstance.SaveTOfile();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Runs the customer check and then the product check one after the other, and merges both
        /// results into one. An error from either check ends up in the combined result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckDbAsync()
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                res.AddReturnedValue(await CheckCustomerCountAsync());
                res.AddReturnedValue(await CheckProductCountAsync());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private static async Task<ReturnedSaveFuncInfo> CheckProductCountAsync()
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                var table = await SqlServerTableInformation.GetAllAsync(NewYearCN, "Acc_Product");
                // If the table lookup returns null or nothing, the table is treated as absent and
                // an empty result (no error) is returned without querying.
                if (!(table?.Any() ?? false))
                {
                    return res;
                }
                string q = @"Select Count(*) From Acc_Product";
                using SqlConnection cn = new SqlConnection(CLSTransfer.NewYearCN);
                using SqlCommand cmd = new SqlCommand(q, cn);
                if (cn != null)
                {
                    await cn.OpenAsync();
                    if (cn.State == ConnectionState.Open)
                    {
                        object obj = await cmd.ExecuteScalarAsync();
                        // Any non-zero row count adds an error that reports the count, so a table
                        // with 3 rows yields a message naming 3 products already in the new table.
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString()) && (int)obj != 0)
                        {
                            res.AddError($@"تعداد {obj} کالا در جدول جدید موجود می باشد");
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private static async Task<ReturnedSaveFuncInfo> CheckCustomerCountAsync()
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                var table = await SqlServerTableInformation.GetAllAsync(NewYearCN, "Acc_Customer");
                if (!(table?.Any() ?? false))
                {
                    return res;
                }
                string q = @"Select Count(*) From Acc_Customer";
                using SqlConnection cn = new SqlConnection(CLSTransfer.NewYearCN);
                using SqlCommand cmd = new SqlCommand(q, cn);
                if (cn != null)
                {
                    await cn.OpenAsync();
                    if (cn.State == ConnectionState.Open)
                    {
                        object obj = await cmd.ExecuteScalarAsync();
                        // Same rule as the product check. A non-zero Acc_Customer count adds an
                        // error that states the number of persons found.
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString()) && (int)obj != 0)
                        {
                            res.AddError($@"تعداد {obj} شخص در جدول جدید وجود دارد");
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Builds the row description once, as "transfer from fiscal year" plus the Shamsi year of
        /// the setting's MaliyearStart, then caches it. Later calls return the cached text whatever
        /// contextGuid they pass. On an exception it returns whatever is cached, which may be null.
        /// </summary>
        public static async Task<string> GetSanadEftetahieRowDesAsync(string contextGuid)
        {
            try
            {
                if (string.IsNullOrEmpty(_sanad_Eftetahie_RowDes))
                {
                    var comm = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(contextGuid);
                    var ts = PacketParser.Calendar.MiladiToShamsi(comm.MaliYearSettings.MaliyearStart);
                    _sanad_Eftetahie_RowDes = $"انتقال از سال مالی {PacketParser.Calendar.GetYearOfDateSh(ts)}";
                }
                return _sanad_Eftetahie_RowDes;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return _sanad_Eftetahie_RowDes;
        }
        /// <summary>
        /// Header description for the opening voucher, defaulting to the opening-voucher title.
        /// </summary>
        public static string sanad_Eftetahie_Des { get; set; } = "سند افتتاحیه";
        static string _sanad_Eftetahie_RowDes;
        /// <summary>
        /// Overrides the cached row description. Passing null or an empty string makes the next
        /// GetSanadEftetahieRowDesAsync call rebuild it from the settings.
        /// </summary>
        public static void SetSanadEftetahieRowDesAsync(string value)
        {
            _sanad_Eftetahie_RowDes = value;
        }
    }
}
