/*
 * Issues and looks up bearer tokens for the REST API. SaveAsync and SaveCustomerAsync first run
 * CheckConstraints, which validates the user and then the user's department. On success they build
 * a random 30-character token, fill in the user and department ids and the expiry, and persist it
 * through the private SaveAsync overload. GetAsync later reads a stored token back by its text
 * through LoadData. Every method opens its own SqlConnection from ClsConnection.ConnectionString,
 * and no state is shared between calls.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Entities;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Data.SqlClient;
using WebHesabDAL;
using BridaDor.Exceptions;

namespace BridaDor.bussiness.Authentication
{
    /// <summary>
    /// All members are static, so the class holds no per-instance state and callers use it without
    /// constructing it.
    /// </summary>
    public class ClsRestToken
    {
        /// <summary>
        /// دیتابیس توکن کاربران
        /// </summary>
        readonly static string dbName = "resttoken";

        public async static Task<RestToken> GetAsync(string token)
        {
            RestToken ret;
            using (var cn = new SqlConnection(ClsConnection.ConnectionString))
            {
                // The token is bound as a parameter, and select * lets LoadData read the columns
                // by name.
                SqlCommand cmd =
                    new SqlCommand("select * from resttoken where token=@token", cn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("token", token);
                await cn.OpenAsync();
                using (var dr = await cmd.ExecuteReaderAsync())
                {
                    // Only the first matching row is read. When no row matches, NotFoundException
                    // is thrown and nothing here catches it, so it reaches the caller.
                    if (dr.Read())
                        ret = LoadData(dr);
                    else
                        throw new NotFoundException();

                    cn.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps the current reader row onto a new RestToken, one column at a time.
        /// </summary>
        private static RestToken LoadData(SqlDataReader reader)
        {
            using var _jm = new JaegerMonitor();
            RestToken obj = new RestToken();

            try
            {
                obj.CreationDate = Convert.ToDateTime(reader["creationdate"]);
                // These direct casts need the exact column types (short, Guid, int); a different
                // type or DBNull throws and goes to the catch below.
                obj.DepId = (short)reader["depid"];
                obj.ExpirationDate = Convert.ToDateTime(reader["expirationdate"]);
                obj.Token = reader["token"].ToString();
                obj.UserAccGuid = (Guid)reader["useraccguid"];
                obj.DepUserId = (int)reader["depuserid"];
                obj.Source = (ENSource)Utilities.ParseToShort(reader["Source"].ToString());
            }
            catch (Exception ex)
            {
                // A failed conversion is only logged: fields assigned before the failing column
                // keep their values, later ones stay at their defaults, and the object is still
                // returned.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return obj;
        }

        /// <summary>
        /// ایجاد و ذخیره توکن کاربر
        /// </summary>
        /// <returns></returns>
        public async static Task<RestToken> SaveAsync(string username, string password, TimeSpan offset,bool isAdmin=false)
        {
            // Validation failures and save failures are both reported through rt.Result rather
            // than thrown, so the caller always receives a RestToken.
            using var _jm = new JaegerMonitor();
            var now = DateTime.Now;
            RestToken rt = new RestToken();
            // line records how far the method got, and the catch block writes it into the error
            // log.
            var line = 0;

            try
            {
                //اعمال محدودیت ها
                line = 2;
                var constraintResult = await CheckConstraints(username, password, isAdmin);
                line = 10;
                if (constraintResult.HasError)
                {
                    line = 11;
                    try
                    {
                        // CheckConstraints puts the integer value of an EnLoginResult into
                        // ErrorMessage as text, so it is parsed back into the enum here.
                        rt.Result = (EnLoginResult)Utilities.ParseToShort(constraintResult.ErrorMessage);
                    }
                    catch
                    {
                        // If the message is not a parsable number, the result falls back to the
                        // enum's default member.
                        rt.Result = default(EnLoginResult);
                    }

                    return rt;
                }

                line = 15;
                using var random = RandomNumberGenerator.Create();

                line = 17;
                // Enumerable.Repeat yields the 62-character alphabet 30 times, and one character
                // is picked from each copy, giving a 30-character token drawn evenly from that
                // alphabet.
                rt.Token = new string(Enumerable.Repeat("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 30)
                       .Select(s => s[NextSecureIndex(random, s.Length)]).ToArray());

                line = 18;
                rt.DepId = constraintResult.value.DepId;
                line = 19;
                rt.DepUserId = constraintResult.value.Id;
                rt.UserAccGuid = constraintResult.value.UserAccGuid;
                rt.CreationDate = now;
                // The expiry is relative to local DateTime.Now, so a zero or negative offset gives
                // a token that expires at or before its creation time.
                rt.ExpirationDate = now + offset;
                line = 25;
                rt.Source = constraintResult.value.Type;
                // TafsilGuid is never assigned on this path, so whatever default RestToken gives
                // it is stored.
                var saveState = await SaveAsync(rt);
                if (saveState == true)
                    rt.Result = EnLoginResult.ورود;
                else
                    rt.Result = EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"Line:{line}//User:{username}//Offset:{offset.ToString()}//isAdmin:{isAdmin.ToString()}");
                rt.Result = EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد;
            }

            return rt;
        }
        /// <summary>
        /// Follows the same flow as SaveAsync with isAdmin fixed to false, and also records the
        /// customer's Guid on the token.
        /// </summary>
        public async static Task<RestToken> SaveCustomerAsync(string username, string password,WebCus customer, TimeSpan offset)
        {
            using var _jm = new JaegerMonitor();
            var now = DateTime.Now;
            RestToken rt = new RestToken();

            try
            {
                ReturnedSaveFuncInfoWithValue<WebUser> constraintResult = await CheckConstraints(username, password, false);

               
                if (constraintResult.HasError)
                {
                    try
                    {
                        rt.Result = (EnLoginResult)Utilities.ParseToShort(constraintResult.ErrorMessage);
                    }
                    catch
                    {
                        rt.Result = default(EnLoginResult);
                    }

                    return rt;
                }

                using var random = RandomNumberGenerator.Create();

                rt.Token = new string(Enumerable.Repeat("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 30)
                       .Select(s => s[NextSecureIndex(random, s.Length)]).ToArray());

                rt.DepId = constraintResult.value.DepId;
                rt.DepUserId = constraintResult.value.Id;
                rt.UserAccGuid = constraintResult.value.UserAccGuid;
                rt.CreationDate = now;
                rt.ExpirationDate = now + offset;
                rt.Source = constraintResult.value.Type;
                // A null customer throws here, after validation has already passed, and ends in
                // the catch block with the server-problem result.
                rt.TafsilGuid = customer.Guid;
                var saveState = await SaveAsync(rt);
                if (saveState == true)
                    rt.Result = EnLoginResult.ورود;
                else
                    rt.Result = EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.Error(ex);
                rt.Result = EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد;
            }

            return rt;
        }

        /// <summary>
        /// Returns an unbiased index in [0, length) using rejection sampling over cryptographically
        /// random 32-bit values.
        /// </summary>
        private static int NextSecureIndex(RandomNumberGenerator random, int length)
        {
            var buffer = new byte[4];
            // limit is the largest multiple of length that fits in a uint. For length 62:
            // 4294967295 % 62 = 3, so limit = 4294967292 = 62 × 69273666, and every index is
            // reached by exactly 69273666 accepted values.
            uint limit = uint.MaxValue - uint.MaxValue % (uint)length;
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            // A length of 0 would divide by zero; both callers pass the fixed 62-character
            // alphabet.
            return (int)(value % (uint)length);
        }

        /// <summary>
        /// ثبت اطلاعات در دیتابیس
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async static Task<bool> SaveAsync(RestToken token)
        {
            // Writes the token through the sp_resttoken_Save stored procedure and turns any
            // exception into false.
            try
            {
                using var _jm = new JaegerMonitor();
                string command = "sp_resttoken_Save";
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(command, cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // These parameter names must match the stored procedure's parameters.
                    cmd.Parameters.AddWithValue("Token", token.Token);
                    cmd.Parameters.AddWithValue("DepId", token.DepId);
                    cmd.Parameters.AddWithValue("UserAccGuid", token.UserAccGuid);
                    cmd.Parameters.AddWithValue("DepUserId", token.DepUserId);
                    cmd.Parameters.AddWithValue("CreationDate", token.CreationDate);
                    cmd.Parameters.AddWithValue("ExpirationDate", token.ExpirationDate);
                    cmd.Parameters.AddWithValue("Source", (short)token.Source);
                    cmd.Parameters.AddWithValue("TafsilGuid", token.TafsilGuid);

                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    // Success means only that no exception was thrown; the number of affected rows
                    // is not checked.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The warning log includes the whole token serialized as JSON.
                WebErrorLog.Instance.Warning(ex, "Token:" + Json.ToStringJson(token));
                return false;
            }
        }

        /// <summary>
        /// اعمال محدودیت های مربوط به واحد و نام کاربری
        /// </summary>
        /// <returns>اگر حترامی باطل شود پیغام خطا ارجاع داده میشود</returns>
        private async static Task<ReturnedSaveFuncInfoWithValue<WebUser>> CheckConstraints(string username, string password,bool isAdmin)
        {
            // Checks run in order: the user, then the department loaded from the user's DepId. The
            // first failure returns immediately with its error code.
            using var _jm = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<WebUser> user = new ReturnedSaveFuncInfoWithValue<WebUser>();

            try
            {
                user = await CheckUserConstraints(username, password, isAdmin);
                if (user.HasError)
                {
                    return user;
                }
                
                // The department-existence check also applies to admins.
                var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(user.value.DepId);
                if (dep == null)
                    return user.AddError(((int)EnLoginResult.عدم_وجود_واحد).ToString());

                // Admins skip the department status and expiry checks.
                if (!isAdmin)
                {
                    if (!dep.Status) //اگر دسترسی حذف شده باشد
                        return user.AddError(((int)EnLoginResult.عدم_وجود_انبار).ToString());

                    // The department's DateExpire is compared with local DateTime.Now, so the
                    // service counts as over once that moment has passed.
                    if (dep.DateExpire < DateTime.Now)
                        return user.AddError(((int)EnLoginResult.اتمام_زمان_سرویس).ToString());
                }
                return user;
            }
            catch (Exception ex)
            {
                // Any exception becomes the same server-problem code that SaveAsync uses for a
                // failed write.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return user.AddError(((int)EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد).ToString());
            }
        }

        /// <summary>
        /// اعمال محدودیت های مربوط کاربر
        /// </summary>
        /// <returns>اگر حترامی باطل شود پیغام خطا ارجاع داده میشود</returns>
        private async static Task<ReturnedSaveFuncInfoWithValue<WebUser>> CheckUserConstraints(string username, string password, bool isAdmin)
        {
            // Loads the user by username and password, and for non-admins rejects an account whose
            // ExpireDate has passed.
            using var _jm = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<WebUser> ret = new ReturnedSaveFuncInfoWithValue<WebUser>();

            try
            {
                // A null result means no user matched the supplied credentials.
                var user = await CLSUser.UserInstance.LoadDataAsync(username, password);
                if (user == null)
                    return ret.AddError(((int)EnLoginResult.نام_کاربری_یا_رمز_عبور_یافت_نشد).ToString());

                if (!isAdmin)
                    if (user.ExpireDate < DateTime.Now)
                        return ret.AddError(((int)EnLoginResult.اتمام_زمان_تاریخ_کاربر).ToString());

                // value is set only when no error was added, so callers read user.value only after
                // checking HasError.
                if (!ret.HasError)
                    ret.value = user;

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return ret.AddError(((int)EnLoginResult.در_ارتباط_با_سرور_مشکلی_وجود_دارد).ToString());
            }
        }

    }
}
