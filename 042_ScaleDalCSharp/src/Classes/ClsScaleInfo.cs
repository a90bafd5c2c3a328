/*
 * Maps scale configuration rows in SQL Server to and from ClsScaleInfo objects through stored
 * procedures, and reports per-scale sales totals for the current day. Each database method opens
 * its own SqlConnection from the connection string it is given, so an instance keeps no connection
 * between calls. Failures are mostly not thrown: they are logged through WebErrorLog, or Serilog
 * in ListAllKarins, and folded into a ReturnedSaveFuncInfo result, while GetTotalSum, GetTotalQt
 * and ToMicroScaleInfo fall back to zero or an empty object. Every method that returns scale
 * objects builds them with the private LoadData(SqlDataReader), and Save and Delete raise
 * OnItemChanges once their commands have run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// One scale's settings, both as an IScaleInfo for callers and as the row shape read and
    /// written by the static data methods below.
    /// </summary>
    public class ClsScaleInfo : IScaleInfo
    {
        /// <summary>
        /// Raised on the instance passed to Save or Delete, so only handlers attached to that same
        /// object are notified.
        /// </summary>
        public event Action OnItemChanges;

        /// <summary>
        /// The null-conditional call makes this a no-op when nothing is subscribed.
        /// </summary>
        void RaiseEvent()
        {
            OnItemChanges?.Invoke();
        }

        /// <summary>
        /// Neither Save nor LoadData reads or writes this flag, so it only lives in memory.
        /// </summary>
        public bool IsChecked { get; set; }

        public int Id { get; set; }
        public bool DeleteFlag { get; set; }
        /// <summary>
        /// Persisted as a short by Save and read back by LoadData with an enum cast.
        /// </summary>
        public ConnectionType ConnetcionType { get; set; }
        public short ScaleId { get; set; }
        public short IpPortSerialSpeed { get; set; }
        public string Name { get; set; }
        public int TimerInterval { get; set; }
        public string IpSerialPortName { get; set; }
        public string Description { get; set; }
        public bool SellJamandeh { get; set; }
        public string EndMessage { get; set; }
        public string ShopName { get; set; }
        public bool AccMemory { get; set; }
        public bool AccDate { get; set; }
        public bool AccDivision { get; set; }
        public bool AccID { get; set; }
        public bool AccBaudRate { get; set; }
        public bool AccIP { get; set; }
        public bool MngLock { get; set; }
        public short FactorNo { get; set; }
        public string Model { get; set; }
        public string Serial { get; set; }
        public string PcIp { get; set; }
        public int RxPort { get; set; }
        public int TxPort { get; set; }

        /// <summary>
        /// Runs sp_ScaleInfo_TotalSum for this scale's Id over the local calendar day and returns
        /// the scalar rounded to a whole number, or 0 after logging if anything throws.
        /// </summary>
        public decimal GetTotalSum(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_ScaleInfo_TotalSum", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@SC_ID", Id);
                        // The bounds are built as text from DateTime.Now, with month and day not
                        // zero-padded, so day seven of month three ends in "/3/7 0:0:0"; the
                        // database has to parse this string into a date.
                        cmd.Parameters.AddWithValue("@Date1", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                        cmd.Parameters.AddWithValue("@Date2", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                        cn.Open();
                        // ToString on the scalar throws if ExecuteScalar returns null (no result
                        // set), which lands in the catch and yields 0.
                        decimal res = Utilities.ParseToDecimal(cmd.ExecuteScalar().ToString(), 0);
                        cn.Close();
                        // Math.Round on a decimal uses banker's rounding by default, so 2.5
                        // becomes 2 and 3.5 becomes 4.
                        return Math.Round(res);
                    }

                }
            }
            catch (Exception ex)
            {
             WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// Reads up to count scales asynchronously. On an error the exception is logged and
        /// added to ret, beside whatever rows were read so far.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>>> GetAllAsync(int count,
            string connectionString, CancellationToken token)
        {
            // value is created up front, so a failure partway through the read still returns the
            // rows already added.
            var ret
                = new ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>> { value = new List<ClsScaleInfo>() };
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    var cmd
                        = new SqlCommand("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Count", count);
                    cn.Open();

                    // The token is passed to both the reader and each ReadAsync, so cancellation
                    // surfaces as an exception and is recorded by the catch below.
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            ret.value.Add(LoadData(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same day window and scale Id as GetTotalSum, but for the quantity total, rounded to
        /// three decimals.
        /// </summary>
        public double GetTotalQt(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_ScaleInfo_TotalQT", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@SC_ID", Id);
                        cmd.Parameters.AddWithValue("@Date1", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                        cmd.Parameters.AddWithValue("@Date2", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                        cn.Open();
                        // The unboxing cast needs the procedure to return a float value; a DBNull
                        // or any other type throws and the method returns 0.
                        var res = (double)cmd.ExecuteScalar();
                        cn.Close();
                        // Rounds to three places, so 1.23456 becomes 1.235.
                        return Math.Round(res, 3);
                    }

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// Builds the lightweight network description of this scale. If IpSerialPortName is not a
        /// valid IP address, Parse throws and an empty MicroScaleInfo is returned after logging.
        /// </summary>
        public MicroScaleInfo ToMicroScaleInfo()
        {
            try
            {
                // Convert.ToInt16 on a short returns it unchanged; ScaleNumber takes ScaleId and
                // Id is carried over for lookups.
                return new MicroScaleInfo
                {
                    Ip = System.Net.IPAddress.Parse(IpSerialPortName),
                    Port = Convert.ToInt16(IpPortSerialSpeed),
                    ScaleNumber = ScaleId,
                    Id = Id,
                    Type = ConnetcionType
                };
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new MicroScaleInfo();
            }
        }

        /// <summary>
        /// Creates a new, not-yet-stored scale: all Acc flags start true, MngLock false, text
        /// fields empty rather than null, and Id 0 so that Save takes its insert path.
        /// </summary>
        public ClsScaleInfo(ConnectionType type, string serialTcp, int baudPort, short scaleId, string name,
            string description, int timerInterval, bool deletedFlag)
        {
            Id = 0;
            ScaleId = scaleId;
            // In an unchecked context a baudPort above 32767 wraps; 115200 becomes -15872, which
            // CheckValidation then rejects as not above zero.
            IpPortSerialSpeed = (short)baudPort;
            Name = name;
            TimerInterval = timerInterval;
            IpSerialPortName = serialTcp;
            Description = description;
            EndMessage = "";
            ShopName = "";
            AccMemory = true;
            AccDate = true;
            AccDivision = true;
            AccID = true;
            AccBaudRate = true;
            AccIP = true;
            MngLock = false;
            FactorNo = 0;
            ConnetcionType = type;
            Model = "";
            Serial = "";
            DeleteFlag = deletedFlag;
        }

        /// <summary>
        /// Used by LoadData(SqlDataReader), which fills the properties one by one; here strings
        /// stay null.
        /// </summary>
        public ClsScaleInfo()
        {
        }

        /// <summary>
        /// Validates and stores a scale. Errors from CheckValidation or a missing connection string
        /// return before any database work; otherwise the result of CheckExistScale picks between
        /// insert, update and the existing-scale update procedure.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(ClsScaleInfo info, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                // CheckValidation gathers every field error at once, so the caller sees all
                // problems together.
                ret.AddReturnedValue(CheckValidation(info));
                if (ret.HasError)
                {
                    return ret;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    // The command text stays empty until a branch below chooses the procedure; all
                    // three branches share the parameters added here.
                    using (var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {


                        cmd.Parameters.AddWithValue("@ScaleID", info.ScaleId);
                        cmd.Parameters.AddWithValue("@PortNumber", info.IpPortSerialSpeed);
                        cmd.Parameters.AddWithValue("@Name", info.Name);
                        cmd.Parameters.AddWithValue("@TimerInterval", info.TimerInterval);
                        cmd.Parameters.AddWithValue("@IP", info.IpSerialPortName);
                        cmd.Parameters.AddWithValue("@Description", info.Description);
                        cmd.Parameters.AddWithValue("@EndMessage", info.EndMessage);
                        cmd.Parameters.AddWithValue("@ShopName", info.ShopName);
                        cmd.Parameters.AddWithValue("@ACC_Memory", info.AccMemory);
                        cmd.Parameters.AddWithValue("@ACC_Date", info.AccDate);
                        cmd.Parameters.AddWithValue("@ACC_Division", info.AccDivision);
                        cmd.Parameters.AddWithValue("@ACC_ID", info.AccID);
                        cmd.Parameters.AddWithValue("@ACC_BaudRate", info.AccBaudRate);
                        cmd.Parameters.AddWithValue("@ACC_IP", info.AccIP);
                        cmd.Parameters.AddWithValue("@MNGLock", info.MngLock);
                        cmd.Parameters.AddWithValue("@FactorNO", info.FactorNo);
                        cmd.Parameters.AddWithValue("@ConnectionType", (short)info.ConnetcionType);
                        cmd.Parameters.AddWithValue("@Model", info.Model);
                        cmd.Parameters.AddWithValue("@Serial", info.Serial);
                        cmd.Parameters.AddWithValue("@SellJamandeh", info.SellJamandeh);
                        // Save always writes the row as not deleted, so the existing-scale branch
                        // also brings a soft-deleted row back.
                        cmd.Parameters.AddWithValue("@Deleted", false);
                        // Only CheckExistScale can add errors at this point, since validation
                        // errors already returned, so its result steers the branch choice below.
                        ret.AddReturnedValue(CheckExistScale(info, connectionString));
                        cn.Open();
                        // Id 0 marks a new scale; the insert runs only when the existence check
                        // reported no error.
                        if (info.Id == 0 && !ret.HasError)
                        {
                            try
                            {
                                cmd.CommandText = "sp_ScaleInfo_Insert";
                                // A null scalar leaves ScaleId as the caller set it.
                                var id = cmd.ExecuteScalar();

                                if (id != null)
                                {
                                    // The unboxing cast needs a smallint scalar; another type
                                    // throws and is recorded by the inner catch without aborting
                                    // the method.
                                    info.ScaleId = (short)id;
                                }
                            }
                            catch (Exception er)
                            {
                                ret.AddReturnedValue(er);
                                WebErrorLog.ErrorLogInstance.StartLog(er);
                            }
                        }
                        else if (!ret.HasError && info.Id != 0)
                        {
                            cmd.CommandText = "sp_ScaleInfo_Update";
                            cmd.Parameters.AddWithValue("@ID", info.Id);
                            cmd.ExecuteNonQuery();
                        }
                        else if (info.Id == 0 && ret.HasError)
                        {
                            cmd.CommandText = "sp_ScaleInfo_UpdateExistScale";
                            cmd.ExecuteNonQuery();
                        }

                        cn.Close();
                        // Fires even when the inner insert catch recorded an error, but not when
                        // an exception reaches the outer catch.
                        info.RaiseEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Looks up a soft-deleted scale with the same IP text and ScaleId, loading the rows into a
        /// DataTable; any exception is logged and returned as an error, which Save treats like a
        /// failed check.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckExistScale(IScaleInfo info, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    // @Deleted true restricts the search to rows that were removed with Delete.
                    using (var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByDeletedFlag", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Deleted", true);
                        cmd.Parameters.AddWithValue("@Iptemp", info.IpSerialPortName);
                        cmd.Parameters.AddWithValue("@ScaleID", info.ScaleId);
                        var dt = new DataTable();
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            dt.Load(dr);
                            if (dt.Rows.Count < 0)
                            {
                                ret.AddError($"ترازویی با مشخصات Ip temp: {info.IpSerialPortName}, ScaleId: {info.ScaleId} که قبلا حذف شده باشد، یافت نشد");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Copies one row from the reader's current position into a new ClsScaleInfo. Each cast
        /// needs the exact column type; the first mismatch or DBNull throws, is logged, and the
        /// partly filled object is still returned.
        /// </summary>
        static ClsScaleInfo LoadData(SqlDataReader dr)
        {
            ClsScaleInfo res = new ClsScaleInfo();
            try
            {
                // A closed reader yields an empty object instead of throwing on field access.
                if (dr.IsClosed)
                {
                    return res;
                }
                // Id is read through its text form and Utilities.ParseToShort rather than a direct
                // cast.
                res.Id = Utilities.ParseToShort(dr["ID"].ToString());
                res.ScaleId = (short)dr["ScaleID"];
                res.IpPortSerialSpeed = (short)dr["PortNumber"];
                res.Name = dr["Name"].ToString();
                res.TimerInterval = (int)dr["TimerInterval"];
                res.IpSerialPortName = dr["IP"].ToString();
                res.Description = dr["Description"].ToString();
                res.EndMessage = dr["EndMessage"].ToString();
                res.ShopName = dr["ShopName"].ToString();
                res.AccMemory = (bool)dr["ACC_Memory"];
                res.AccDate = (bool)dr["ACC_Date"];
                res.AccDivision = (bool)dr["ACC_Division"];
                res.AccID = (bool)dr["ACC_ID"];
                res.AccBaudRate = (bool)dr["ACC_BaudRate"];
                res.AccIP = (bool)dr["ACC_IP"];
                res.MngLock = (bool)dr["MNGLock"];
                res.FactorNo = (short)dr["FactorNO"];
                // The boxed column value must match the enum's underlying type, otherwise the cast
                // throws and the catch returns the object filled up to here.
                res.ConnetcionType = (ConnectionType)dr["ConnectionType"];
                res.Model = dr["Model"].ToString();
                res.Serial = dr["Serial"].ToString();
                res.SellJamandeh = (bool)dr["SellJamandeh"];
            }
            catch (Exception er)
            {
                // Logged only: the caller receives the partial object with no error flag.
                WebErrorLog.ErrorLogInstance.StartLog(er);
            }
            return res;
        }

        /// <summary>
        /// Loads one scale by its database ID. Negative ids and an empty connection string are
        /// rejected with an error tagged "LoadData"; zero is passed through to the procedure.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(int id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleInfo> ret
                = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();
            try
            {
                if (id < 0)
                {
                    ret.AddError($"شناسه (ID) انتقال داده شده معتبر نمی باشد {id}", "LoadData");
                    return ret;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LoadData");
                    return ret;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ScaleInfo_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("ID", id);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            // Only the first row is used; when none comes back, value is left
                            // unset and no error is added.
                            if (dr.Read())
                            {
                                ret.value = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Loads the first scale whose stored IP matches ip, after rejecting an empty ip or
        /// connection string.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string ip, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleInfo> ret
                = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();
            try
            {
                if (string.IsNullOrEmpty(ip))
                {
                    ret.AddError("IP انتقال داده شده معتبر نمی باشد " + ip);
                    return ret;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByIP", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@IP", ip);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                ret.value = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Loads the first scale matched by scale number through sp_ScaleInfo_SelectRowByScaleNO;
        /// scaleNo is sent as text exactly as given, even if empty.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string scaleNo, bool alaki, string connectionString)
        {
            var ret
                = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByScaleNO", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ScaleNO", scaleNo);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                ret.value = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Marks the scale with info.Id as deleted through sp_ScaleInfo_DeleteRow and then notifies
        /// info's subscribers; the row can later be revived by Save through CheckExistScale.
        /// </summary>
        public static ReturnedSaveFuncInfo Delete(ClsScaleInfo info, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ScaleInfo_DeleteRow", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // Passing @deleted true makes this a soft delete, which is why
                        // CheckExistScale searches with the same flag.
                        cmd.Parameters.AddWithValue("@deleted", true);
                        cmd.Parameters.AddWithValue("ID", info.Id);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        info.RaiseEvent();

                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        public static ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> ListAll(string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> { value = new List<IScaleInfo>() };
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "ListAll");
                    return res;
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // The count is fixed here, unlike GetAllAsync which takes it from the
                        // caller.
                        cmd.Parameters.AddWithValue("@Count", 10);
                        cn.Open();


                        using (var dr = cmd.ExecuteReader())
                        {
                            res.value = new List<IScaleInfo>();
                            while (dr.Read())
                            {
                                res.value.Add(LoadData(dr));
                            }

                            // Returning inside the using blocks disposes the reader and connection
                            // on the way out.
                            return res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                // The log names the connection string only as null or "***", so its contents never
                // reach the log.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "ConnectionString Is:" + (connectionString == null ? "NULLLLLLLL" : "***"));
            }
            return res;
        }

        /// <summary>
        /// Checks the fields Save needs and records one error per failure instead of stopping at
        /// the first; an empty Name with ScaleId 0 gives two errors. A null info throws inside the
        /// try and is returned as an error.
        /// </summary>
        public static ReturnedSaveFuncInfo CheckValidation(IScaleInfo info)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(info.Name))
                {
                    res.AddError("نام ترازو مشخص نیست");
                }
                if (info.ScaleId <= 0)
                {
                    res.AddError("شماره ترازو را مشخص کنید");
                }
                if (string.IsNullOrEmpty(info.IpSerialPortName))
                {
                    res.AddError("اپی ترازو مشخص نیست");
                }
                if (info.IpPortSerialSpeed <= 0)
                {
                    res.AddError("سرعت پورت مشخص نیست");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>> ListAllKarins(
            string connectionString, CancellationToken Token)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> res
                = new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                // Checks the token before opening a connection, returning a cancellation result
                // without touching the database.
                if (Token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }
                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd
                        = new SqlCommand("sp_ScaleInfo_SelectAllkarin", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Count", 10);
                        // OpenAsync gets no token, so cancellation is only observed from the
                        // reader calls onward.
                        await cn.OpenAsync();

                        using (var dr = await cmd.ExecuteReaderAsync(Token))
                        {
                            res.value = new List<IScaleInfo>();
                            while (await dr.ReadAsync(Token))
                            {
                                res.value.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                // Cancellations are kept in res but not written to Serilog; any other exception is
                // logged with an empty message template.
                if (!ex.Message.Contains("A task was canceled"))
                {
                    Log.Error(ex, "");
                }
            }
            return res;
        }
    }
}
