/*
 * Holds one scale's settings and moves them to and from SQL Server rows through stored procedures.
 * The static loaders open a connection, run a procedure, and pass each reader row to the private
 * LoadData(SqlDataReader), which copies the columns into a new instance. Results and failures come
 * back wrapped in ReturnedSaveFuncInfo objects, and caught exceptions are also written to a log.
 * SaveAsync runs CheckValidationAsync first, then CheckExistScale, which may reactivate a deleted
 * row and stop the save with a warning. After that it inserts or updates depending on whether Id
 * is zero. SaveAsync and Delete end by raising OnItemChanges on the instance passed in, while
 * GetTotalSum and GetTotalQt report today's totals for this instance's Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Each instance is both a plain settings record and the source of the OnItemChanges
    /// notification that the static write methods raise.
    /// </summary>
    public class ClsScaleInfo : IScaleInfo
    {
        /// <summary>
        /// serialTcp and baudPort share one pair of fields for both connection kinds:
        /// IpSerialPortName holds an IP or a serial port name, and IpPortSerialSpeed holds a TCP
        /// port or a baud speed. Text fields get empty strings rather than null so SaveAsync has a
        /// value for every parameter it sends.
        /// </summary>
        public ClsScaleInfo(ConnectionType type, string serialTcp, int baudPort, short scaleId, string name,
            string description,
            int timerInterval, bool deletedFlag)
        {
            // An Id of zero is what sends SaveAsync down the insert branch instead of the update
            // branch.
            Id = 0;
            ScaleId = scaleId;
            IpPortSerialSpeed = baudPort;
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
            AccIP = true;
            MngLock = false;
            FactorNo = 0;
            ConnetcionType = type;
            Model = "";
            Serial = "";
            DeleteFlag = deletedFlag;
        }

        /// <summary>
        /// Used by LoadData(SqlDataReader) before it copies columns. Strings stay null and
        /// WeightZarib stays one until something sets them.
        /// </summary>
        public ClsScaleInfo()
        {
        }


        public bool IsChecked { get; set; }
        /// <summary>
        /// Database row key, separate from ScaleId. Zero marks a record that has not been stored
        /// yet.
        /// </summary>
        public int Id { get; set; }
        public bool DeleteFlag { get; set; }
        public ConnectionType ConnetcionType { get; set; }
        public short ScaleId { get; set; }
        /// <summary>
        /// CheckValidationAsync requires this to be above zero. For TCP-style connection types it
        /// is also compared against the port numbers of other stored scales.
        /// </summary>
        public int IpPortSerialSpeed { get; set; }
        public string Name { get; set; }
        public int TimerInterval { get; set; }
        /// <summary>
        /// Both CheckExistScaleInNoDeleted and the LoadData(string ip, ...) overload look rows up
        /// by this value through sp_ScaleInfo_SelectRowByIP.
        /// </summary>
        public string IpSerialPortName { get; set; }
        public string Description { get; set; }
        public bool SellJamandeh { get; set; }
        public string EndMessage { get; set; }
        public string ShopName { get; set; }
        public bool AccMemory { get; set; }
        public bool AccDate { get; set; }
        public bool AccDivision { get; set; }
        public bool AccID { get; set; }
        public bool AccIP { get; set; }
        public bool MngLock { get; set; }
        public short FactorNo { get; set; }
        public string Model { get; set; }
        public string Serial { get; set; }
        public string PcIp { get; set; }
        public int RxPort { get; set; }
        public int TxPort { get; set; }
        public EnReadWeightType ReadWeightType { get; set; }
        public string ReadWeightRequest { get; set; }
        public string ReadWeightRegex { get; set; }

        /// <summary>
        /// Starts at one. LoadData replaces any stored value of zero or below with one, so a loaded
        /// instance never carries a non-positive value here.
        /// </summary>
        public decimal WeightZarib { get; set; } = decimal.One;

        /// <summary>
        /// Raised only on the instance handed to SaveAsync or Delete, so only handlers attached to
        /// that particular object are called.
        /// </summary>
        public event Action OnItemChanges;

        /// <summary>
        /// The null-conditional call makes raising with no subscribers do nothing.
        /// </summary>
        private void RaiseEvent()
        {
            OnItemChanges?.Invoke();
        }


        /// <summary>
        /// Sums today's figure for this scale's Id between midnight and 23:59:59 on the local
        /// clock. A missing result, an unparsable value or any database exception all end as zero,
        /// so zero alone does not tell an empty day from a failure.
        /// </summary>
        public decimal GetTotalSum(string connectionString)
        {
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_ScaleInfo_TotalSum", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SC_ID", Id);
                    // The dates are sent as strings built from the clock parts with no zero
                    // padding, so a one-digit month or day is written as a single digit and SQL
                    // Server does the conversion.
                    cmd.Parameters.AddWithValue("@Date1",
                        DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                    cmd.Parameters.AddWithValue("@Date2",
                        DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                    cn.Open();
                    // ExecuteScalar's value goes through its string form into
                    // Utilities.ParseToDecimal with decimal.Zero as the fallback. If the procedure
                    // returns no row, the null result makes the ToString call throw, and the catch
                    // below returns zero.
                    var i = Utilities.ParseToDecimal(cmd.ExecuteScalar().ToString(), decimal.Zero);
                    cn.Close();
                    // Math.Round on a decimal rounds half to even by default, so 12.5 becomes 12
                    // and 13.5 becomes 14.
                    return Math.Round(i);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return decimal.Zero;
            }
        }

        /// <summary>
        /// The returned list is never null. Failures are logged and added to ret, beside the rows
        /// read so far.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>>> GetAllAsync(string connectionString,
            int count = 100, CancellationToken token = new CancellationToken())
        {
            // The list exists before anything runs, so callers get a non-null list even when the
            // connection fails. Rows read before an exception stay in it.
            var ret = new ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>>() { value = new List<ClsScaleInfo>() };
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    // count goes straight to the procedure's @Count. CheckValidationAsync relies
                    // on the default of 100.
                    var cmd = new SqlCommand("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Count", count);
                    cn.Open();
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token)) ret.value.Add(LoadData(dr));

                    dr.Close();
                    cn.Close();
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
        /// Uses the same local-day window as GetTotalSum. The scalar is cast directly to double, so
        /// this only succeeds when the procedure returns a SQL float. Any other type, or a DBNull,
        /// throws, and the catch returns 0.
        /// </summary>
        public double GetTotalQt(string connectionString)
        {
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_ScaleInfo_TotalQT", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SC_ID", Id);
                    cmd.Parameters.AddWithValue("@Date1",
                        DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                    cmd.Parameters.AddWithValue("@Date2",
                        DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                    cn.Open();
                    var i = (double)cmd.ExecuteScalar();
                    cn.Close();
                    // Rounds to three decimal places, so 1.23456 becomes 1.235.
                    return Math.Round(i, 3);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// Copies only the connection fields and the multiplier into a MicroScaleInfo: Ip from
        /// IpSerialPortName, Port from IpPortSerialSpeed, ScaleNumber from ScaleId.
        /// </summary>
        public MicroScaleInfo ToMicroScaleInfo()
        {
            try
            {
                return new MicroScaleInfo()
                {
                    Ip = IpSerialPortName,
                    Port = IpPortSerialSpeed,
                    ScaleNumber = ScaleId,
                    Id = Id,
                    Type = ConnetcionType,
                    WeightZarib = WeightZarib
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new MicroScaleInfo();
            }
        }

        /// <summary>
        /// The order matters: connection-string check, validation, reactivation check, then insert
        /// or update. Any step that reports an error, or a warning from the reactivation check,
        /// returns before the later steps touch the database.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(ClsScaleInfo info, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                // Validation errors end the save before any command is built or any connection is
                // opened.
                res.AddReturnedValue(await CheckValidationAsync(info, connectionString));
                if (res.HasError) return res;

                using var cn = new SqlConnection(connectionString);
                // The command text stays empty here and is set later by whichever branch runs. The
                // insert and the update both reuse the parameter list built below.
                using var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure };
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
                cmd.Parameters.AddWithValue("@ACC_IP", info.AccIP);
                cmd.Parameters.AddWithValue("@MNGLock", info.MngLock);
                cmd.Parameters.AddWithValue("@FactorNO", info.FactorNo);
                cmd.Parameters.AddWithValue("@ConnectionType", (short)info.ConnetcionType);
                cmd.Parameters.AddWithValue("@Model", info.Model);
                cmd.Parameters.AddWithValue("@Serial", info.Serial);
                cmd.Parameters.AddWithValue("@SellJamandeh", info.SellJamandeh);
                // @Deleted is always false, so any row this method writes is stored as not
                // deleted.
                cmd.Parameters.AddWithValue("@Deleted", false);
                cmd.Parameters.AddWithValue("@ReadWeightType", info.ReadWeightType);
                cmd.Parameters.AddWithValue("@WeightZarib", info.WeightZarib);

                // This runs on its own connection before this one opens. If a deleted row matches
                // the IP and ScaleId, it is rewritten with these values and a warning comes back.
                // The save then stops here without inserting, updating or raising OnItemChanges.
                res.AddReturnedValue(CheckExistScale(info, connectionString));
                if (res.HasWarning) return res;

                cn.Open();
                if (info.Id == 0 && !res.HasError)
                    try
                    {
                        // On the insert path, any existing row returned for the same IP stops the
                        // insert with an error.
                        res.AddReturnedValue(CheckExistScaleInNoDeleted(info, connectionString));
                        if (res.HasError) return res;
                        cmd.CommandText = "sp_ScaleInfo_Insert";
                        // The scalar returned by sp_ScaleInfo_Insert is cast to short and stored
                        // in ScaleId, not Id. Id therefore stays zero, and the update block below
                        // is skipped for a new record.
                        var getid = cmd.ExecuteScalar();
                        if (getid != null) info.ScaleId = (short)getid;
                    }
                    catch (Exception ex)
                    {
                        // Insert failures are recorded here and execution continues to the close
                        // and the event below, rather than jumping to the outer catch.
                        res.AddReturnedValue(ex);
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }

                // Only stored records, those with a non-zero Id, reach the update. @ID is added
                // only on this path because the insert procedure is not given it.
                if (!res.HasError && info.Id != 0)
                {
                    cmd.CommandText = "sp_ScaleInfo_Update";
                    cmd.Parameters.AddWithValue("@ID", info.Id);
                    cmd.ExecuteNonQuery();
                }

                cn.Close();
                // Reached whenever nothing after the checks threw to the outer catch, including
                // when the inner insert catch recorded an error.
                info.RaiseEvent();
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        private static ReturnedSaveFuncInfo CheckExistScale(IScaleInfo info, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();


            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByDeletedFlag", cn)
                    { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Deleted", true);
                cmd.Parameters.AddWithValue("@Iptemp", info.IpSerialPortName);
                cmd.Parameters.AddWithValue("@ScaleID", info.ScaleId);


                var dt = new DataTable();
                cn.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    // dt.Load reads every row from the reader before cmd2 is created and run on
                    // the same open connection.
                    dt.Load(dr);
                    if (dt.Rows.Count > 0)
                    {
                        using var cmd2 = new SqlCommand("sp_ScaleInfo_UpdateExistScale", cn)
                            { CommandType = CommandType.StoredProcedure };
                        cmd2.Parameters.AddWithValue("@ScaleID", info.ScaleId);
                        cmd2.Parameters.AddWithValue("@PortNumber", info.IpPortSerialSpeed);
                        cmd2.Parameters.AddWithValue("@TimerInterval", info.TimerInterval);
                        cmd2.Parameters.AddWithValue("@Name", info.Name);
                        cmd2.Parameters.AddWithValue("@IP", info.IpSerialPortName);
                        cmd2.Parameters.AddWithValue("@Description", info.Description);
                        cmd2.Parameters.AddWithValue("@EndMessage", info.EndMessage);
                        cmd2.Parameters.AddWithValue("@ShopName", info.ShopName);
                        cmd2.Parameters.AddWithValue("@ACC_Memory", info.AccMemory);
                        cmd2.Parameters.AddWithValue("@ACC_Date", info.AccDate);
                        cmd2.Parameters.AddWithValue("@ACC_Division", info.AccDivision);
                        cmd2.Parameters.AddWithValue("@ACC_ID", info.AccID);
                        cmd2.Parameters.AddWithValue("@ACC_IP", info.AccIP);
                        cmd2.Parameters.AddWithValue("@MNGLock", info.MngLock);
                        cmd2.Parameters.AddWithValue("@FactorNO", info.FactorNo);
                        cmd2.Parameters.AddWithValue("@ConnectionType", (short)info.ConnetcionType);
                        cmd2.Parameters.AddWithValue("@Model", info.Model);
                        cmd2.Parameters.AddWithValue("@Serial", info.Serial);
                        cmd2.Parameters.AddWithValue("@SellJamandeh", info.SellJamandeh);
                        cmd2.Parameters.AddWithValue("@Deleted", false);
                        cmd2.Parameters.AddWithValue("@ReadWeightType", info.ReadWeightType);
                        cmd2.Parameters.AddWithValue("@WeightZarib", info.WeightZarib);
                        cmd2.ExecuteReader();
                        // This is a warning rather than an error, and SaveAsync checks HasWarning
                        // to end the save after a reactivation.
                        res.AddWarning("تزارو فعال شد");
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        /// <summary>
        /// Called only on SaveAsync's insert path. Any row that sp_ScaleInfo_SelectRowByIP returns
        /// for the IP adds an error, whatever the row's deleted state.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckExistScaleInNoDeleted(IScaleInfo info, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();


            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByIP", cn)
                    { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Ip", info.IpSerialPortName);
                var dt = new DataTable();
                cn.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    dt.Load(dr);
                    if (dt.Rows.Count > 0)
                        res.AddError("ترازویی با مشخصات Ip temp: " + info.IpSerialPortName + " وجود دارد ");
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }


        /// <summary>
        /// Fills a new instance from the reader's current row using direct casts. Each column must
        /// arrive in the matching SQL type: smallint for ScaleID and FactorNO, int for PortNumber
        /// and TimerInterval, bit for the flags, and decimal for WeightZarib. A mismatch or a
        /// DBNull throws, the catch logs it, and the partly filled instance is still returned and
        /// added by the caller.
        /// </summary>
        private static ClsScaleInfo LoadData(SqlDataReader dr)
        {
            var scaleInfo = new ClsScaleInfo();
            try
            {
                // A closed reader yields an instance that only has the parameterless constructor's
                // defaults.
                if (dr.IsClosed) return scaleInfo;
                // Id goes through its string form into Utilities.ParseToShort instead of being
                // cast directly like the other numeric columns.
                scaleInfo.Id = Utilities.ParseToShort(dr["ID"].ToString());
                scaleInfo.ScaleId = (short)dr["ScaleID"];
                scaleInfo.IpPortSerialSpeed = (int)dr["PortNumber"];
                scaleInfo.Name = dr["Name"].ToString();
                scaleInfo.TimerInterval = (int)dr["TimerInterval"];
                scaleInfo.IpSerialPortName = dr["IP"].ToString();
                scaleInfo.Description = dr["Description"].ToString();
                scaleInfo.EndMessage = dr["EndMessage"].ToString();
                scaleInfo.ShopName = dr["ShopName"].ToString();
                scaleInfo.AccMemory = (bool)dr["ACC_Memory"];
                scaleInfo.AccDate = (bool)dr["ACC_Date"];
                scaleInfo.AccDivision = (bool)dr["ACC_Division"];
                scaleInfo.AccID = (bool)dr["ACC_ID"];
                scaleInfo.AccIP = (bool)dr["ACC_IP"];
                scaleInfo.MngLock = (bool)dr["MNGLock"];
                scaleInfo.FactorNo = (short)dr["FactorNO"];
                scaleInfo.ConnetcionType = (ConnectionType)dr["ConnectionType"];
                scaleInfo.Model = dr["Model"].ToString();
                scaleInfo.Serial = dr["Serial"].ToString();
                scaleInfo.SellJamandeh = (bool)dr["SellJamandeh"];
                scaleInfo.ReadWeightType = (EnReadWeightType)dr["ReadWeightType"];
                scaleInfo.WeightZarib = (decimal)dr["WeightZarib"];
                // A stored multiplier of 0 or -2 becomes 1, while 0.5 is kept as it is.
                if (scaleInfo.WeightZarib <= decimal.Zero) scaleInfo.WeightZarib = decimal.One;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return scaleInfo;
        }

        /// <summary>
        /// A negative id is rejected, but zero is passed on to the query. When no row matches,
        /// value stays null because ret is created without one.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(int id, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();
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

                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("sp_ScaleInfo_SelectRow", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("ID", id);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                if (dr.Read()) ret.value = LoadData(dr);

                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// An empty or null ip is rejected before any connection opens. This is the same procedure
        /// the insert check uses, and value stays null when nothing matches.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string ip, string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();

            try
            {
                if (string.IsNullOrEmpty(ip))
                {
                    res.AddError("IP انتقال داده شده معتبر نمی باشد " + ip);
                    return res;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByIP", cn)
                    { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IP", ip);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                if (dr.Read()) res.value = LoadData(dr);

                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        /// <summary>
        /// Finds a scale by its number through sp_ScaleInfo_SelectRowByScaleNO. The bool argument
        /// is not read here, so it only gives this overload a signature distinct from the IP
        /// overload. Only the first row read is kept, and value stays null when there is none.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string scaleNo, bool alaki,
            string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<IScaleInfo>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using var cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("sp_ScaleInfo_SelectRowByScaleNO", cn)
                    { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ScaleNO", scaleNo);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                if (dr.Read()) res.value = LoadData(dr);

                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        public static ReturnedSaveFuncInfo Delete(ClsScaleInfo info, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using var cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("sp_ScaleInfo_DeleteRow", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@deleted", true);
                cmd.Parameters.AddWithValue("ID", info.Id);
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                info.RaiseEvent();
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }


        public static ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> ListAll(string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>() { value = new List<IScaleInfo>() };
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }

                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Count", 10);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                ret.value = new List<IScaleInfo>();
                while (dr.Read()) ret.value.Add(LoadData(dr));

                return ret;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                // The log records only whether the connection string was null and masks it
                // otherwise, so its contents never reach the log.
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    "ConnectionString Is:" + (connectionString == null ? "NULLLLLLLL" : "***"));
                return ret;
            }
        }


        /// <summary>
        /// Collects every failed rule into one result instead of stopping at the first. For the
        /// listed TCP-style connection types it also checks port clashes across the stored scales.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckValidationAsync(IScaleInfo info, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(info.Name))
                    ret.AddError("نام ترازو مشخص نیست");
                if (info.ScaleId <= 0)
                    ret.AddError("شماره ترازو را مشخص کنید");
                if (string.IsNullOrEmpty(info.IpSerialPortName))
                    ret.AddError("اپی ترازو مشخص نیست");
                if (info.IpPortSerialSpeed <= 0)
                    ret.AddError("سرعت پورت مشخص نیست");
                if (info.ConnetcionType == ConnectionType.TCP ||
                    info.ConnetcionType == ConnectionType.TCPAkcess ||
                    info.ConnetcionType == ConnectionType.TCPTitanAAC ||
                    info.ConnetcionType == ConnectionType.TCPTitan ||
                    info.ConnetcionType == ConnectionType.TCPTitanCAS ||
                    info.ConnetcionType == ConnectionType.TCPTitanCOM ||
                    info.ConnetcionType == ConnectionType.Unistar ||
                    info.ConnetcionType == ConnectionType.TCPUBOX
                   )
                {
                    // Only the first 100 rows are compared, because GetAllAsync is called with its
                    // default count.
                    var v = await GetAllAsync(connectionString);
                    v.throwExceptionIfError();
                    var l = v.value;
                    // A clash needs another non-deleted row with a different Id, the same port and
                    // a different connection type. For example, if a TCP scale with Id 5 uses port
                    // 5001, saving a Unistar scale with Id 0 on port 5001 fails. A second TCP
                    // scale on port 5001 passes, because same-type scales may share a port.
                    if (l is { Count: > 0 })
                        if (l.Any(p => p.DeleteFlag == false && p.Id != info.Id &&
                                       p.IpPortSerialSpeed == info.IpPortSerialSpeed &&
                                       p.ConnetcionType != info.ConnetcionType))
                            ret.AddError(
                                "پورت وارد شده تکراری می باشد\r\nهر پورت برای هر سری از ترازوها باید بصورت منحصر به فرد یکسان باشد.");
                }
            }
            catch (Exception ex)
            {
                // A null info or a failed load ends up here, and the exception is returned as an
                // error rather than thrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Reads at most 10 rows through sp_ScaleInfo_SelectAllkarin. res.value stays null if the
        /// method returns or fails before the reader opens, unlike GetAllAsync, which always has a
        /// list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>> ListAllKarins(string connectionString,
            CancellationToken Token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                // Checks the token before any connection opens, so an already cancelled call never
                // reaches the database.
                if (Token.IsCancellationRequested) return res.AddErrorTokenIsCancelled();

                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_ScaleInfo_SelectAllkarin", cn)
                           { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Count", 10);
                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync(Token))
                    {
                        res.value = new List<IScaleInfo>();
                        while (await dr.ReadAsync(Token)) res.value.Add(LoadData(dr));

                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                // Cancellation exceptions are still added to res but kept out of the Serilog error
                // log. Every other exception is logged there rather than through WebErrorLog.
                if (!ex.Message.Contains("A task was canceled"))
                    Log.Error(ex, "");
            }

            return res;
        }
    }
}
