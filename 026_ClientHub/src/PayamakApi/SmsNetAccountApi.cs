/*
 * Wraps the HTTP endpoints for SMS net accounts. Each method joins the base address, a fixed
 * endpoint path and, where needed, an id or number into a URL and calls HttpHelpers. It then
 * merges the helper's outcome into a ReturnedSaveFuncInfo result. On success it reads the payload
 * from the Message property of an ApiWrapperResponseEntity and calls reporter.ReportSuccess.
 * Exceptions are caught and recorded as error messages, so callers check the returned object
 * instead of catching. The only shared state is the base address and reporter, both set once by
 * the constructor.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.PayamakApi
{
    public class SmsNetAccountApi : ISmsNetAccountService
    {
        /// <summary>
        /// Called once for each request that succeeds; failed or thrown calls never reach it.
        /// </summary>
        private readonly ISuccessReporter reporter;

        /// <summary>
        /// The endpoint paths have no leading slash and are appended to baseAddress directly, so
        /// the base address must end with "/". The account id follows the trailing slash: with id
        /// 42 the path ends "credit/42".
        /// </summary>
        private const string creditEndpoint = "api/v1/net-account/credit/";

        private const string getBatchEndpoint = "api/v1/net-account/batch";

        /// <summary>
        /// The sender number is appended to this path as given, with no encoding.
        /// </summary>
        private const string getByNumberEndpoint = "api/v1/net-account/by-number/";

        /// <summary>
        /// GetByIdAsync and DeleteAsync use this path with an id appended; SaveAsync posts to it
        /// with no suffix.
        /// </summary>
        private const string singleEndpoint = "api/v1/net-account/";

        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        private readonly string baseAddress = "https://localhost:7596/";

        public SmsNetAccountApi(string baseAddress, ISuccessReporter reporter)
        {
            this.baseAddress = baseAddress;
            this.reporter = reporter;
        }

        /// <summary>
        /// Sends a GET to the credit endpoint for the account. If the helper reports an error or
        /// the status is not a success, ret.value stays at the decimal default 0.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<decimal>> CheckAccountCreditAsync(int accountId, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("CheckAccountCreditAsync");
                var ret = new ReturnedSaveFuncInfoWithValue<decimal>();
                try
                {
                    var result = await HttpHelpers.GetStreamAsync(baseAddress + creditEndpoint + accountId.ToString() , new HttpClient(), token: token);
                    ret.AddReturnedValue(result);
                    // The value is read only when the helper had no error and the HTTP status is
                    // in the success range.
                    if (!result.HasError && result?.value?.IsSuccessStatusCode == true)
                    {
                        // The body is parsed as a wrapper, and the decimal is taken from its
                        // Message property.
                        ret.value = Json.FromJson<ApiWrapperResponseEntity<decimal>>(await result.value.Content.ReadAsStringAsync()).Message;
                        reporter.ReportSuccess();
                    }
                }
                catch (System.Exception ex)
                {
                    // Only the exception message is kept on ret.
                    ret.AddError(ex.Message);
                }
                return ret;

        }

        /// <summary>
        /// Sends an HTTP DELETE for the record at singleEndpoint plus the id.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("DeleteAsync");

                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The helper's errors are copied to ret, and success is reported only when it
                    // has none.
                    var result = await HttpHelpers.DeleteAsync(baseAddress + singleEndpoint + id.ToString(), null!, token: token);
                    ret.AddReturnedValue(result);
                    if (!result.HasError)
                    {
                        reporter.ReportSuccess();
                    }
                }
                catch (System.Exception ex)
                {
                    ret.AddError(ex.Message);
                }
                return ret;
            

        }

        /// <summary>
        /// Sends a GET to the batch endpoint. When the guard below fails, ret.value stays null
        /// rather than an empty list.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsNetAccount>>> GetAllAsync(CancellationToken token)
        {
            using var monitor = new JaegerMonitor("GetAllAsync");

                var ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsNetAccount>>();
                try
                {
                    var result = await HttpHelpers.GetStreamAsync(baseAddress + getBatchEndpoint , new HttpClient(), token: token);
                    ret.AddReturnedValue(result);
                    if (!result.HasError && result?.value?.IsSuccessStatusCode == true)
                    {
                        ret.value = Json.FromJson<ApiWrapperResponseEntity<System.Collections.Generic.List<BaseSmsNetAccount>>>(await result.value.Content.ReadAsStringAsync()).Message;
                        reporter.ReportSuccess();
                    }
                }
                catch (System.Exception ex)
                {
                    ret.AddError(ex.Message);
                }
                return ret;
        }

        /// <summary>
        /// Sends a GET to singleEndpoint plus the id. This method takes no cancellation token, so
        /// none is passed to the helper.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByIdAsync(int id)
        {
            using var monitor = new JaegerMonitor("GetByIdAsync");

                var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();
                try
                {
                    var result = await HttpHelpers.GetStreamAsync(baseAddress + singleEndpoint + id.ToString(), new HttpClient());
                    ret.AddReturnedValue(result);
                    if (!result.HasError && result?.value?.IsSuccessStatusCode == true)
                    {
                        ret.value = Json.FromJson<ApiWrapperResponseEntity<BaseSmsNetAccount>>(await result.value.Content.ReadAsStringAsync()).Message; ;
                        reporter.ReportSuccess();
                    }
                }
                catch (System.Exception ex)
                {
                    ret.AddError(ex.Message);
                }
                return ret;

        }

        /// <summary>
        /// Looks up an account by sender number; for example "3000123" is requested at
        /// "by-number/3000123". On failure ret.value stays null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByNumberAsync(string senderNumber)
        {
            using var monitor = new JaegerMonitor("GetByNumberAsync");

                var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();
                try
                {
                    var result = await HttpHelpers.GetStreamAsync(baseAddress + getByNumberEndpoint + senderNumber, new HttpClient());
                    ret.AddReturnedValue(result);
                    if (!result.HasError && result?.value?.IsSuccessStatusCode == true)
                    {
                        ret.value = Json.FromJson<ApiWrapperResponseEntity<BaseSmsNetAccount>>(await result.value.Content.ReadAsStringAsync()).Message; ;
                        reporter.ReportSuccess();
                    }
                }
                catch (System.Exception ex)
                {
                    ret.AddError(ex.Message);
                }
                return ret;

        }

        /// <summary>
        /// Posts the item to singleEndpoint. Unlike the reads, the helper here returns the response
        /// message itself, so no helper errors are merged and no body is read.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsNetAccount item, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("SaveAsync");

                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var result = await HttpHelpers.PostStreamAsync(item, baseAddress + singleEndpoint , new HttpClient(), token: token);
                    // A non-success status adds an error to ret carrying the status code.
                    if (result.IsSuccessStatusCode)
                    {
                        reporter.ReportSuccess();
                    }
                    else
                    {
                        ret.AddError($"Save request failed with status {(int)result.StatusCode}.");
                    }
                }
                catch (System.Exception ex)
                {
                    // Network failures and exceptions from serialization inside the helper end up
                    // here as error text.
                    ret.AddError(ex.Message);
                }
                return ret;
        }
    }
}
