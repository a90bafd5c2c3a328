
/*
 * Registers a local customer record for the store user identified by id and returns the new
 * customer's Guid on success. The user is loaded from the instance's data layer, and the remote
 * customer is fetched by the user's Guid to fill in name and email. A cap on how many customers
 * may share the user's mobile number is checked before anything is saved. Saving then takes one of
 * two routes chosen by the instance: a queued registration whose awaited response supplies the
 * result, or a direct registration that first hashes a freshly generated random password. The
 * checks shown return a Fail state with a message rather than throwing.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.TransferLayer;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using System.Text;

using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using System.Diagnostics;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// sb gets a line recording which save route was taken, and instance supplies the data
        /// layer, configuration and both registration routes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> AfterCustomerRegisteredAsync(string sender, WooInstance instance, int id, StringBuilder sb, CancellationToken token, bool scapeWpSemaphore, int orderId)
        {
            using var monitor = new JaegerMonitor("AfterCustomerRegisteredAsync");
            string className = nameof(WooPendingRequests);
            string method = "AfterCustomerRegisteredAsync";
            string parameters = $"Sender:{sender} id:{id}";

            var returnThis = new ReturnedSaveFuncInfoWithValue<Guid>();
            var timer = Stopwatch.StartNew();
            #region Find customer
            // A missing user ends the call at once with Fail, before any remote lookup or cap
            // check.
            var user = await instance.Dal.User.LoadDataAsync(id);
            if (user == null)
            {
                WebErrorLog.ErrorLogInstance.StartLog("user not found. id: " + id);
                returnThis.Message = "user not found";
                returnThis.State = EnSaveStat.Fail;
                return returnThis;
            }

            var mapper = instance.Dal.WebWooMapping.LoadDataByUserGuidAsync(user.Guid);


            string customerNewPassword = DateTime.Now.ToString("dddd, dd MMMM yyyy, hh:mm:ss:fff", instance.EventCalenderCulture);
            var dataProvider = new WooService.WcService.WooFactory(instance);
            var wcCustomerProvider = new WooCustomerProvider(dataProvider);
            // A null result or null Data leaves FirstName, LastName and Email null on the new
            // customer rather than failing the call.
            var wooCustomer = await wcCustomerProvider.SelectAsync(user.Guid.ToString());
            #endregion

            // With single-base accounting the cap comes from the common configuration; otherwise
            // it comes from the department's configuration.
            short cusCount = instance.IsSingleBaseAccounting ? instance.CommonConfig.WooDefaultCusCount : instance.DepConfig.WooDefaultCusCount;

            #region Msisdn Register
            // Users without a mobile number skip the cap check entirely.
            if (!string.IsNullOrWhiteSpace(user.MobileNo))
            {
                var webCusList = await instance.Dal.Cus.LoadDataByMobileNoAsync(user.MobileNo);
                // The comparison is inclusive: with cusCount 3, three existing customers on the
                // number already block a fourth, so only counts 0 to 2 go on.
                if (webCusList.Count >= cusCount)
                {
                    WebErrorLog.ErrorLogInstance.StartLog($"Total customer with tel:{user.MobileNo} is:{webCusList.Count} and allowed count is:{cusCount}");
                    returnThis.Message = "تعداد مشترکین موجود با شماره تلفن - بیشتر از حد مجاز  می باشد";
                    returnThis.State = EnSaveStat.Fail;
                    return returnThis;
                }
            }

            #endregion
            #region CustomerRegistration
            // CusKind is always Real here, and the Description records the user Guid and the cap
            // in force.
            var webCus = new WebCus
            {
                DepGuid = instance.DepGuid,
                MobileTel = user.MobileNo,
                Description = $"WooCommerce user guid:{user.Guid} - allowed cTels:{cusCount}",
                CusKind = SysCustomerTypes.Real,
                FirstName = wooCustomer?.Data?.first_name,
                LastName = wooCustomer?.Data?.last_name,
                Email = wooCustomer?.Data?.email,
            };
            sb.AppendLine($"نحوه ثبت مشترک throw:{instance.IsThrowCustomerInsert}");
            if (instance.IsThrowCustomerInsert)
            {
                WebErrorLog.ErrorLogInstance.StartLog($"ثبت مشترک در WebThrow{sender}", "", "AfterCustomerRegisteredAsync", GetFilePath, 168);
                CustomerSaveWaiter customerSaveWaiter = instance.Tos.Throws.RegisterCustomer(webCus);
                // This await suspends until the queued registration reports back, and a null
                // response is treated as a failure.
                var response = await customerSaveWaiter.SaveResponse;
                if (response == null)
                {
                    WebErrorLog.ErrorLogInstance.StartLog($"استثنا در دریافت نتیجه ثتت نام توسط ترد", "", "AfterCustomerRegisteredAsync", GetFilePath, 170);
                    returnThis.Message = "No message";
                    returnThis.State = EnSaveStat.Fail;
                    return returnThis;
                }

                // Value is set only on Ok, so any other state returns with the default Guid while
                // State and Message are passed through as reported.
                if (response.SaveStatus == EnSaveStat.Ok)
                {
                    returnThis.Value = response.Guid;
                }
                returnThis.State = response.SaveStatus;
                returnThis.Message = response.Message;
                return returnThis;
            }
            else
            {
                WebErrorLog.ErrorLogInstance.StartLog($"ثبت مشترک در BL و به صورت همزمان{sender}", "", className, GetFilePath, 180);
                string password = CreateRandomPassword();
                // The random password is hashed together with the customer kind and mobile number.
                // Only an Ok hash type with a non-empty value is accepted, and that value replaces
                // the plain password stored on the customer.
                HashTypeResult passwordResult = instance.Logger.CreatePasswordWithHashType(webCus.CusKind, user.MobileNo, password);
                if (passwordResult.HashType == en_HashTableTypes.Ok && !string.IsNullOrEmpty(passwordResult.Value))
                {
                    password = passwordResult.Value;
                }
                else
                {
                    WebErrorLog.ErrorLogInstance.StartLog($"خطا در رمز عبور", "", method, GetFilePath, 186);
                    returnThis.State = EnSaveStat.Fail;
                    returnThis.Message = $"خطا در رمز عبور";
                    return returnThis;
                }
                webCus.Password = password;
                var saveResult = await instance.Logger.RegisterCustomerAsync(webCus, parentGroupName: instance.Dep?.CusGroupIn?.Name);
                // A null saved value yields Guid.Empty, even when State reports success.
                returnThis.Value = saveResult.Value?.Guid ?? Guid.Empty;
                returnThis.State = saveResult.State;
                returnThis.Message = saveResult.Message;
                WebErrorLog.ErrorLogInstance.StartLog($"returnThis:{Json.ToStringJson(returnThis, true, new Dictionary<string, string> { { nameof(returnThis.Message), returnThis.Message } })}", "", className, GetFilePath, 268);
                return returnThis;
            }
            #endregion
        }

        /// <summary>
        /// Fills 24 bytes from the cryptographic generator and Base64-encodes them, giving 32
        /// characters. Because 24 is divisible by 3, no padding characters appear.
        /// </summary>
        private static string CreateRandomPassword()
        {
            var bytes = new byte[24];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }
    }
}
