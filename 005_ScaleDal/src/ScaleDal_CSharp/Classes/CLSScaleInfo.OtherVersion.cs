/*
 * Reads and writes scale configuration rows through SQL Server stored procedures and maps them to
 * ClsScaleInfo objects. Every read passes through the private LoadData(SqlDataReader), which
 * copies one row's columns into a new instance; the public lookups and list methods wrap it.
 * SaveAsync first runs CheckValidationAsync, which loads up to 100 rows through GetAllAsync to
 * look for port clashes. It then lets CheckExistScale reactivate a matching soft-deleted row and
 * stop with a warning; otherwise it inserts, after CheckExistScaleInNoDeleted rejects an existing
 * IP, or updates by Id. Most methods log failures and return them inside result objects instead of
 * throwing, while the two totals return 0.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// One scale's stored settings. Id 0 marks a row not yet in the database, and SaveAsync uses
    /// that to choose between insert and update.
    /// </summary>
    public class ClsScaleInfo : IScaleInfo
    {


        /// <summary>
        /// Raised on the instance passed to SaveAsync or Delete once their database work finishes;
        /// subscribers get no arguments and must reload to see what changed.
        /// </summary>
        public event Action? OnItemChanges;

        /// <summary>
        /// Fires OnItemChanges only when at least one handler is attached, so saving or deleting
        /// with no subscribers does nothing extra.
        /// </summary>
        private void RaiseEvent()
        {
            if (OnItemChanges != null)
                OnItemChanges();
        }

        public bool IsChecked { get; set; }
        public int Id { get; set; }
        public bool DeleteFlag { get; set; }
        /// <summary>
        /// Sent to the procedures as a short and read back by unboxing the ConnectionType column.
        /// It also decides whether CheckValidationAsync runs the port-clash check.
        /// </summary>
        public ConnectionType ConnetcionType { get ; set ; }
        /// <summary>
        /// Must be above 0 to pass validation. After an insert it is overwritten with the scalar
        /// that sp_ScaleInfo_Insert returns.
        /// </summary>
        public short ScaleId { get; set; }
        public int IpPortSerialSpeed { get; set; }
        public string Name { get; set; }
        public int TimerInterval { get; set; }
        public string IpSerialPortName { get; set; }
        public string? Description { get; set; }
        public bool SellJamandeh { get; set; }
        public string? EndMessage { get; set; }
        public string? ShopName { get; set; }
        public bool AccMemory { get; set; }
        public bool AccDate { get; set; }
        public bool AccDivision { get; set; }
        public bool AccID { get; set; }
        public bool AccIP { get; set; }
        public bool MngLock { get; set; }
        public short FactorNo { get; set; }
        public string? Model { get; set; }
        public string? Serial { get; set; }
        public string? PcIp { get; set; }
        public int RxPort { get; set; }
        public int TxPort { get; set; }
        public EnReadWeightType ReadWeightType { get; set; }
        public string? ReadWeightRequest { get; set; }
        public string? ReadWeightRegex { get; set; }


        /// <summary>
        /// Returns today's sum for this scale's Id, rounded to a whole number. Math.Round on a
        /// decimal rounds halves to even, so 12.5 gives 12 and 13.5 gives 14. Any failure is logged
        /// and gives 0, which looks the same as a day with no sales.
        /// </summary>
        public decimal GetTotalSum(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("sp_ScaleInfo_TotalSum", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SC_ID", Id);
                    // Both bounds are unpadded text built from the local clock, covering 0:0:0 to
                    // 23:59:59 of the current day, and SQL Server converts them. The two
                    // DateTime.Now reads can fall on different days just at midnight.
                    cmd.Parameters.AddWithValue("@Date1", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                    cmd.Parameters.AddWithValue("@Date2", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                    cn.Open();
                    // A null scalar makes ToString throw, so a query that returns no row ends in
                    // the catch and yields 0. Otherwise the text is parsed with 0 as the fallback.
                    decimal vr = Utilities.ParseToDecimal(cmd.ExecuteScalar().ToString(), 0);
                    cn.Close();
                    return Math.Round(vr);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }

        /// <summary>
        /// The count is passed to the procedure as its row limit. On failure the error is logged
        /// and added to the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>>> GetAllAsync(string connectionString, int count = 100, CancellationToken token = new())
        {

            // The list is created before the try, so on failure callers get an empty list plus the
            // error rather than a null value.
            ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>> ret = new() { value = new List<ClsScaleInfo>() };
            try
            {
                //sp_ScaleInfo_SelectAll
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Count", count);
                    cn.Open();

                    // The token is passed to both the execute and each read, so cancelling ends
                    // the loop by an exception that the catch records in ret.
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                       

                        // Each row is mapped independently. A column that fails to convert is
                        // logged inside LoadData, and a partly filled object is still added, so
                        // one bad row does not stop the list.
                        while (await dr.ReadAsync(token))
                            ret.value.Add(LoadData(dr));

                        dr.Close();
                        cn.Close();
                    }
                }

            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }


        /// <summary>
        /// Returns today's quantity for this scale's Id, rounded to three decimals; for example
        /// 1.23456 gives 1.235. The day range is built the same way as in GetTotalSum.
        /// </summary>
        public double GetTotalQt(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("sp_ScaleInfo_TotalQT", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SC_ID", Id);
                    cmd.Parameters.AddWithValue("@Date1", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 0:0:0");
                    cmd.Parameters.AddWithValue("@Date2", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day + " 23:59:59");
                    cn.Open();
                    // A direct cast rather than a parse, so the scalar must arrive as a boxed
                    // double (an SQL float). Any other type or a null throws, and the method
                    // returns 0 after logging.
                    double vr = (double)cmd.ExecuteScalar();
                    cn.Close();
                    return Math.Round(vr, 3);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return 0;
            }
        }

      

        /// <summary>
        /// Copies only the connection fields that a MicroScaleInfo needs (address, port or speed,
        /// scale number, Id and connection type). If the copy throws, it returns an empty
        /// MicroScaleInfo after logging.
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
                    Type = ConnetcionType

                };
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new();
            }
        }

        /// <summary>
        /// Builds an unsaved scale with Id 0, so SaveAsync will insert it. Access flags start true,
        /// MngLock false and text fields empty; SellJamandeh and ReadWeightType keep their type
        /// defaults.
        /// </summary>
        public ClsScaleInfo(ConnectionType type, string serialTcp, int baudPort, short scaleId, string name, string description, int timerInterval, bool deletedFlag)
        {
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
        /// Used by LoadData before it fills each column. Fields that no column sets stay at their
        /// defaults, and strings stay null.
        /// </summary>
        public ClsScaleInfo()
        {
        }

        /// <summary>
        /// Saves info and collects every error and warning in one result. The order is: connection
        /// string check, field validation, reactivation of a soft-deleted match, then insert or
        /// update. A warning from the reactivation step ends the save without raising
        /// OnItemChanges.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(ClsScaleInfo info, string connectionString)
        {

            ReturnedSaveFuncInfo res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                // Validation errors are merged into res and stop the save before any database
                // write.
                res.AddReturnedValue(await CheckValidationAsync(info, connectionString));
                if (res.HasError)
                    return res;

                using SqlConnection cn = new(connectionString);
                //sp_ScaleInfo_Insert
                using SqlCommand cmd = new("", cn) { CommandType = CommandType.StoredProcedure };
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
                // Always false, so any row written by this method is stored as active whatever
                // info.DeleteFlag holds.
                cmd.Parameters.AddWithValue("@Deleted", false);
                cmd.Parameters.AddWithValue("@ReadWeightType", info.ReadWeightType);
                // Runs on its own connection before cn opens. If a soft-deleted row with the same
                // IP and ScaleId exists, that row has already been updated and reactivated by the
                // time the warning comes back, so the insert or update here is skipped.
                res.AddReturnedValue( CheckExistScale(info, connectionString));
                if(res.HasWarning)
                    return res;
                
                cn.Open();


                // An Id of 0 means the row is new. The !res.HasError test repeats the earlier
                // check because CheckExistScale can also add an error.
                if (info.Id == 0 && !res.HasError)
                {
                    try
                    {

                        // Only inserts check for an existing row at the same address, so an update
                        // may keep its own IP without tripping this check.
                        res.AddReturnedValue( CheckExistScaleInNoDeleted(info, connectionString));
                        if (res.HasError)
                            return res;

                        cmd.CommandText = "sp_ScaleInfo_Insert";
                        // The scalar is unboxed as a short, so the procedure must return a
                        // smallint. A failure here is caught by the inner catch, which records it,
                        // and the method still closes the connection and raises OnItemChanges.
                        var outPut = cmd.ExecuteScalar();
                        if (outPut != null)
                            info.ScaleId = (short)outPut;
                    }
                    catch (Exception e)
                    {
                        res.AddReturnedValue(e);
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                    }
                }
              
                //sp_ScaleInfo_Update
                else if (!res.HasError && info.Id != 0)
                {
                    // @ID is added only on this branch, so the insert call never receives it.
                    cmd.CommandText = "sp_ScaleInfo_Update";
                    cmd.Parameters.AddWithValue("@ID", info.Id);
                    cmd.ExecuteNonQuery();

                }
                cn.Close();
                // Raised on the passed object, so only handlers attached to that instance are told
                // about the change.
                info.RaiseEvent();
            }
            catch (Exception e)
            {
                res.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return res;

        }


        private static ReturnedSaveFuncInfo CheckExistScale(IScaleInfo info, string connectionString)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                //sp_ScaleInfo_SelectRowByDeletedFlag
                using SqlConnection cn = new(connectionString);
                using SqlCommand Insertcmd = new("sp_ScaleInfo_SelectRowByDeletedFlag", cn) { CommandType = CommandType.StoredProcedure };
                // True selects deleted rows only. Combined with @Iptemp and @ScaleID below, it
                // matches a scale that was removed earlier and is now being added again.
                Insertcmd.Parameters.AddWithValue("@Deleted", true);
                Insertcmd.Parameters.AddWithValue("@Iptemp", info.IpSerialPortName);
                Insertcmd.Parameters.AddWithValue("@ScaleID", info.ScaleId);


                DataTable dt = new DataTable();
                cn.Open();

                using SqlDataReader dr = Insertcmd.ExecuteReader();
                dt.Load(dr);

                // Any number of matching rows leads to one update call keyed by @ScaleID and @IP.
                // The procedure decides which rows it touches.
                if (dt.Rows.Count > 0)
                {
                    //sp_ScaleInfo_UpdateExistScale
                    using SqlCommand cmd = new("sp_ScaleInfo_UpdateExistScale", cn) { CommandType = CommandType.StoredProcedure };

                    cmd.Parameters.AddWithValue("@ScaleID", info.ScaleId);
                    cmd.Parameters.AddWithValue("@PortNumber", info.IpPortSerialSpeed);
                    cmd.Parameters.AddWithValue("@TimerInterval", info.TimerInterval);
                    cmd.Parameters.AddWithValue("@Name", info.Name);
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
                    cmd.Parameters.AddWithValue("@Deleted", false);
                    cmd.Parameters.AddWithValue("@ReadWeightType", info.ReadWeightType);



                    // ExecuteReader runs the update procedure. No rows are read from it; the
                    // reader is only disposed with the method's scope.
                    cmd.ExecuteReader();
                    // Returned as a warning rather than an error, because SaveAsync checks
                    // HasWarning at this point and treats the reactivation as a finished save.
                    res.AddWarning("تزارو فعال شد");

                }
                // با وارد شدن این پیام دیگر فرایند ثبت ترازو ادامه پیدا نمی کند و به مرحله بعد نمی رود
            }
            catch (Exception e)
            {
                res.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return res;

        }

        /// <summary>
        /// Adds an error when sp_ScaleInfo_SelectRowByIP returns any row for info's address.
        /// SaveAsync calls it only before an insert, so a new scale cannot reuse an address that
        /// the procedure reports.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckExistScaleInNoDeleted(IScaleInfo info, string connectionString)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                using SqlConnection cn = new(connectionString);
                // Check IF exist 
                //sp_ScaleInfo_SelectRowByIP
                using SqlCommand cmd = new("sp_ScaleInfo_SelectRowByIP", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Ip", info.IpSerialPortName);

                DataTable dt = new DataTable();
                cn.Open();

                using SqlDataReader dr = cmd.ExecuteReader();
                dt.Load(dr);
                if (dt.Rows.Count > 0)
                {
                    // The message embeds the address, so the user can see which value clashed.
                    res.AddError("ترازویی با مشخصات Ip temp: " + info.IpSerialPortName + " وجود دارد ");
                }

            }
            catch (Exception e)
            {
                res.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return res;
        }



        /// <summary>
        /// Maps the reader's current row; callers must have already called Read. A closed reader
        /// gives an empty object.
        /// </summary>
        private static ClsScaleInfo LoadData(SqlDataReader dr)
        {
            ClsScaleInfo tmp = new();
            try
            {
                if (dr.IsClosed)
                    return tmp;
                // Only ID goes through text parsing with 0 as the fallback. The direct casts below
                // need the exact SQL types (smallint to short, int, bit to bool), and a NULL in
                // any of them throws.
                tmp.Id = Utilities.ParseToShort(dr["ID"].ToString(), 0);
                // A cast failure stops the mapping at that column. The catch logs it and the
                // partly filled object is still returned, so fields after the failing column keep
                // their defaults.
                tmp.ScaleId = (short)dr["ScaleID"];
                tmp.IpPortSerialSpeed = (int)dr["PortNumber"];
                tmp.Name = dr["Name"].ToString();
                tmp.TimerInterval = (int)dr["TimerInterval"];
                tmp.IpSerialPortName = dr["IP"].ToString();
                // ToString on a DBNull gives an empty string, so a NULL text column loads as ""
                // rather than null.
                tmp.Description = dr["Description"].ToString();
                tmp.EndMessage = dr["EndMessage"].ToString();
                tmp.ShopName = dr["ShopName"].ToString();
                tmp.AccMemory = (bool)dr["ACC_Memory"];
                tmp.AccDate = (bool)dr["ACC_Date"];
                tmp.AccDivision = (bool)dr["ACC_Division"];
                tmp.AccID = (bool)dr["ACC_ID"];
                tmp.AccIP = (bool)dr["ACC_IP"];
                tmp.MngLock = (bool)dr["MNGLock"];
                tmp.FactorNo = (short)dr["FactorNO"];
                // Unboxing to an enum works only when the column's type matches the enum's
                // underlying type, so a type change in the table surfaces here as a logged
                // exception.
                tmp.ConnetcionType = (ConnectionType)dr["ConnectionType"];
                tmp.Model = dr["Model"].ToString();
                tmp.Serial = dr["Serial"].ToString();
                tmp.SellJamandeh = (bool)dr["SellJamandeh"];
                tmp.ReadWeightType = (EnReadWeightType)dr["ReadWeightType"];
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return tmp;
        }
        /// <summary>
        /// Loads one scale by row Id. Negative ids are rejected before any query, while 0 is
        /// allowed through. If no row matches, value stays null and no error is added.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(int id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleInfo> ret = new();
            try
            {
                if (id < 0)
                {
                    ret.AddError($"شناسه (ID) انتقال داده شده معتبر نمی باشد {id}");
                    return ret;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }

                //sp_ScaleInfo_SelectRow
                using SqlConnection cn = new(connectionString);
                using (SqlCommand? cmd1 = new("sp_ScaleInfo_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd1.Parameters.AddWithValue("ID", id);
                    cn.Open();
                    using SqlDataReader dr = cmd1.ExecuteReader();
                    // Only the first row is read, even if the procedure returns more.
                    if (dr.Read())
                    {
                        ret.value = LoadData(dr);
                    }
                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }

        /// <summary>
        /// Loads one scale by address. An empty address is rejected, and a miss leaves value null
        /// with no error. When several rows share the address, the first one returned wins.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string ip, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleInfo> ret = new();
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

                //sp_ScaleInfo_SelectRowByIP
                using SqlConnection cn = new(connectionString);
                using (SqlCommand cmd1 = new("sp_ScaleInfo_SelectRowByIP", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd1.Parameters.AddWithValue("@IP", ip);
                    cn.Open();
                    using SqlDataReader dr = cmd1.ExecuteReader();

                    if (dr.Read())
                    {
                        ret.value = LoadData(dr);
                    }
                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }




        /// <summary>
        /// Loads one scale by its scale number, passed as text. The bool parameter is never read;
        /// it only gives this overload a signature distinct from LoadData(string, string).
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<IScaleInfo> LoadData(string scaleNo, bool alaki, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<IScaleInfo> ret = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }

                //sp_ScaleInfo_SelectRowByScaleNO
                using SqlConnection cn = new(connectionString);
                using SqlCommand cmd1 = new("sp_ScaleInfo_SelectRowByScaleNO", cn) { CommandType = CommandType.StoredProcedure };

                cmd1.Parameters.AddWithValue("@ScaleNO", scaleNo);
                cn.Open();
                using    SqlDataReader dr = cmd1.ExecuteReader();
                        if (dr.Read())
                        {
                                ret.value = LoadData(dr);
                        }
                        dr.Close();
                        cn.Close();
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }

        public static ReturnedSaveFuncInfo Delete(ClsScaleInfo info, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                //sp_ScaleInfo_DeleteRow
                using SqlConnection cn = new(connectionString);
                using SqlCommand cmd1 = new("sp_ScaleInfo_DeleteRow", cn) { CommandType = CommandType.StoredProcedure };
                cmd1.Parameters.AddWithValue("@deleted", true);
                cmd1.Parameters.AddWithValue("ID", info.Id);

                cn.Open();
                cmd1.ExecuteNonQuery();
                cn.Close();

                // Reached only when the procedure ran without throwing, so handlers are not told
                // about a failed delete.
                info.RaiseEvent();
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            return ret;
        }

        public static ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> ListAll(string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> ret = new() { value = new List<IScaleInfo>() };
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }


                //sp_ScaleInfo_SelectAll
                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd1 = new("sp_ScaleInfo_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd1.Parameters.AddWithValue("@Count", 10);
                    cn.Open();

                    using(SqlDataReader dr = cmd1.ExecuteReader())
                    {
                        ret.value = new List<IScaleInfo>();

                        while (dr.Read())
                            ret.value.Add(LoadData(dr));
                        // Returning inside the using blocks still disposes the reader, command and
                        // connection as the method leaves.
                        return ret;
                    }



                }

            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                // Logs only whether the connection string was null, never its contents.
                WebErrorLog.ErrorLogInstance.StartLog(e, "ConnectionString Is:"+(connectionString == null ? "NULLLLLLLL" : "<hidden>"));
            }

            return ret;
        }

        /// <summary>
        /// Checks every rule and adds one error per failed rule instead of stopping at the first,
        /// so the user sees all problems at once. Database failures are logged and added as errors
        /// too.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckValidationAsync(IScaleInfo info, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new();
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

                // The port-clash check runs only for these connection types; any other type skips
                // the database load entirely.
                if (info.ConnetcionType == ConnectionType.Com || info.ConnetcionType == ConnectionType.PhpIni ||
                    info.ConnetcionType == ConnectionType.PidItek || info.ConnetcionType == ConnectionType.PidJadid2 ||
                    info.ConnetcionType == ConnectionType.Satman || info.ConnetcionType == ConnectionType.Tcp ||
                    info.ConnetcionType == ConnectionType.Tcpserver)
                {
                    // Uses the default count of 100, so only the rows that the procedure returns
                    // within that limit are compared. An exception from this step lands in the
                    // catch below and comes back as an error.
                    var scaleInfos = await GetAllAsync(connectionString);
                    scaleInfos.throwExceptionIfError();

                    // A clash is another active row (different Id) with the same port or speed but
                    // a different connection type. For example, if a Tcp scale already uses 5001,
                    // saving a Com scale on 5001 fails, while a second Tcp scale on 5001 passes. A
                    // new scale has Id 0, so it is compared against every stored row.
                    if (scaleInfos.value?.Any(p => p.DeleteFlag == false && p.Id != info.Id && p.IpPortSerialSpeed == info.IpPortSerialSpeed && p.ConnetcionType != info.ConnetcionType) == true)
                        ret.AddError("پورت وارد شده تکراری می باشد\r\nهر پورت برای هر سری از ترازوها باید بصورت منحصر به فرد یکسان باشد.");
                }

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Async list from sp_ScaleInfo_SelectAllkarin, capped at 10 rows. A missing connection
        /// string or an already cancelled token returns at once, before any connection opens.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>> ListAllKarins(string connectionString , CancellationToken Token)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }

                if (Token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                using (SqlConnection cn = new(connectionString))
                using (SqlCommand cmd = new("sp_ScaleInfo_SelectAllkarin", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Count", 10);
                    // Opened without the token, so cancellation takes effect only from the execute
                    // and read calls onward.
                    await cn.OpenAsync();

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(Token))
                    {
                        // The list exists only when the query starts. On an early return or a
                        // failure before this point, value is left as the result object's default.
                        res.value = new List<IScaleInfo>();

                        while (await dr.ReadAsync(Token))
                            res.value.Add(LoadData(dr));

                        dr.Close();
                        cn.Close();
                    }

                }

            }
            catch (Exception e)
            {
                res.AddReturnedValue(e);
                // Cancellation still goes into res as an error, but it is not logged. It is
                // recognised by message text, and other failures go to Serilog rather than to
                // WebErrorLog as elsewhere.
                if (!e.Message.Contains("A task was canceled"))
                {
                    Serilog.Log.Error(e, "");
                }
            }

            return res;
        }
    }


}
