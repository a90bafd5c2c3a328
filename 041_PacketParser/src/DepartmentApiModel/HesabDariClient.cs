/*
 * Static helpers that fetch lists of receptions, payments and orders, a single order, and
 * account-tree entries from the department API. Each method builds a parameter dictionary and
 * calls HttpHelpers.GetFromApi with HttpHelpers.ApiUrl plus a route. It folds the reply into a
 * ReturnedSaveFuncInfoWithValue and copies the payload out only when HasError is false. Exceptions
 * are logged through WebErrorLog and added to that same result object instead of being thrown, so
 * callers check the result rather than catching. No state is kept between calls.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public class HesabDariClient
    {
        /// <summary>
        /// Requests receptions filtered by a delivery status; the error, if any, travels inside the
        /// returned object.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<WebReception>>> GetAllReceptionAsync(string depUsername, string depPass, ENSource source, ReadStatus statusDeliver, CancellationToken token)
        {
            // Value starts as an empty list and is reassigned here only when no error is recorded,
            // so a failed call does not hand back null from this line.
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebReception>>() { value = new List<WebReception>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllReceptionAsync");
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The enum is sent as its numeric value: a ReadStatus whose underlying value is 2
                // goes out as the string "2".
                param.Add("StatusDeliver", ((short)statusDeliver).ToString());
                // Only page 1 with a page size of 1000 is requested, and the paging fields of the
                // reply are never read.
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<WebReception>>(HttpHelpers.ApiUrl + "api/Reception/list?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                // If Data or Results is null, the NullReferenceException is caught below and
                // recorded like any other failure.
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                // Every exception, including cancellation through token, is logged and then stored
                // on ret; nothing is rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        public async static Task<ReturnedSaveFuncInfoWithValue<List<WebPardakht>>> GetAllPardakhtAsync(string depUsername, string depPass, ENSource source, ReadStatus stausPardakht, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebPardakht>>() { value = new List<WebPardakht>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllPardakhtAsync");
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Payments are filtered under the same StatusDeliver key that the reception and
                // order lists use.
                param.Add("StatusDeliver", ((short)stausPardakht).ToString());
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<WebPardakht>>(HttpHelpers.ApiUrl + "api/Payment/list?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// Same flow as GetAllReceptionAsync, on the order list route; the line counter only
        /// appears in the log text.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<WebOrder>>> GetAllOrderAsync(string depUsername, string depPass, ENSource source, ReadStatus stausDeliver, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebOrder>>() { value = new List<WebOrder>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllOrderAsync");
            int line = 0;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("StatusDeliver", ((short)stausDeliver).ToString());
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<WebOrder>>(HttpHelpers.ApiUrl + "api/Order/list?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// The caller chooses the item type T that the compact order list is deserialized into, so
        /// T must match what the route returns.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<T>>> GetAllOrderCompactAsync<T>(string depUsername, string depPass, ENSource source, ReadStatus stausDeliver, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<T>>() { value = new List<T>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllOrderCompactAsync");
            int line = 0;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("StatusDeliver", ((short)stausDeliver).ToString());
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<T>>(HttpHelpers.ApiUrl + "api/OrderCompact/list?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                // Unlike the sibling methods, the null-conditional chain turns a reply with no
                // Data or Results into a null value instead of an exception, replacing the empty
                // list.
                if (!ret.HasError)
                    ret.value = resServer?.value?.Data?.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Same flow as GetAllOrderCompactAsync, on the compact reception route, but Results is
        /// read without null checks.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<T>>> GetAllReceptionCompactAsync<T>(string depUsername, string depPass, ENSource source, ReadStatus stausDeliver, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<T>>() { value = new List<T>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllReceptionCompactAsync");
            int line = 0;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("StatusDeliver", ((short)stausDeliver).ToString());
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<T>>(HttpHelpers.ApiUrl + "api/Reception/listCompact?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Compact payment list with a caller-chosen item type T, filtered through StatusDeliver
        /// like the other list calls.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<T>>> GetAllPaymentCompactAsync<T>(string depUsername, string depPass, ENSource source, ReadStatus stausDeliver, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<T>>() { value = new List<T>() };
            using JaegerMonitor monitor = new JaegerMonitor("GetAllPaymentCompactAsync");
            int line = 0;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("StatusDeliver", ((short)stausDeliver).ToString());
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<T>>(HttpHelpers.ApiUrl + "api/Payment/listCompact?PageSize=1000&Page=1", depUsername, depPass, source, token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// Fetches one order by putting its Guid in the route, e.g. "api/Order/" followed by the
        /// Guid's default hyphenated text; no extra parameters are sent.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<T>> GetOrderAsync<T>(string depUsername, string depPass, ENSource source, Guid guidOrder, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<T>();
            using JaegerMonitor monitor = new JaegerMonitor("GetOrderAsync");
            try
            {
                var resServer = await HttpHelpers.GetFromApi<T>(HttpHelpers.ApiUrl + "api/Order/" + guidOrder.ToString(), depUsername, depPass, source, token, 3);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                // The payload is taken from Data directly, not from a paged Results list.
                if (!ret.HasError)
                    ret.value = resServer.value.Data;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }


        /// <summary>
        /// Lists account-tree entries for one department filtered by hType, which defaults to
        /// HesabType.All. It takes no caller credentials or source and uses the GetFromApi overload
        /// without them.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<WebHesabTreeCompact>>> GetAllHesabtreeCompactAsync(CancellationToken token, string depId, HesabType hType = HesabType.All)
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAllHesabtreeCompactAsync");
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebHesabTreeCompact>>() { value = new List<WebHesabTreeCompact>() };
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Credentials come from the shared DepClient values and are sent in the parameter
                // dictionary, so DepClient must be filled in before this call.
                param.Add("UserName", DepClient.UserName);
                param.Add("Password", DepClient.Pass);
                param.Add("DepId", depId);
                param.Add("Htype", ((short)hType).ToString());
                // No PageSize or Page values are added to this route.
                var resServer = await HttpHelpers.GetFromApi<PagedResponseModel<WebHesabTreeCompact>>(HttpHelpers.ApiUrl + "api/HesabTreeCompact/list", token, 3, param);
                ret.AddReturnedValue(resServer, ReturnedState.ResponseFromApi);
                if (!ret.HasError)
                    ret.value = resServer.value.Data.Results;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
    }
}
