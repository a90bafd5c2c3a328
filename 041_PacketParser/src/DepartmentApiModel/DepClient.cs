/*
 * Wraps the department web API in static async calls that build a URL from HttpHelpers.ApiUrl, or
 * from a host the caller supplies, and send credentials either as arguments or as
 * UserName/Password headers. Each call folds the HTTP outcome into a ReturnedSaveFuncInfo result.
 * Most methods catch exceptions, log them through WebErrorLog and add them to that result rather
 * than throwing; DepObjectsDisposed has no handler. SetTafsilGuid chains a department lookup with
 * SaveAsync. DepObjectsDisposeModel is the body DepObjectsDisposed posts, and DepJsonResponse maps
 * a Result/Message reply.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    public partial class DepClient
    {       
        /// <summary>
        /// Fixed credentials that GetAllDep sends as headers and SetTafsilGuid passes to the
        /// department lookup; the other methods take credentials from their callers.
        /// </summary>
        public static string UserName { get => "<dep-username>"; }
        public static string Pass { get => "<dep-password>"; }

        /// <summary>
        /// لیست تمام نمایندگی ها را می‌گیرد
        /// </summary>
        /// <param name="depUser"></param>
        /// <param name="depPass"></param>
        /// <param name="source"> برای گرفتن لاگ بر حسب اپلیکیشن و کاربر </param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<WebDepartmentCompact>>>> WebDepartmentCompactApi(string depUser, string depPass, ENSource source ,CancellationToken token)
        {
            // Declared before the try, so the monitor spans the whole call, including the error
            // path, and is disposed when the method returns.
            using var monitor = new JaegerMonitor(nameof(WebDepartmentCompactApi));
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<List<WebDepartmentCompact>>>();
            try
            {
                var results = await HttpHelpers.GetFromApi<List<WebDepartmentCompact>>(HttpHelpers.ApiUrl + "Department/WebDepartmentCompact/GetAll", depUser, depPass, source, token);
                // Merges the response's error state into ret; the whole WebResponse, not only its
                // Data list, becomes the value, so callers unwrap Data themselves.
                ret.AddReturnedValue(results);
                ret.value = results.value;
            }
            catch(Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "apiUrl:"+HttpHelpers.ApiUrl);
                // Exceptions are logged with the API base URL for context and then returned as an
                // error instead of propagating.
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebDepartment>>> GetAllDep(CancellationToken token)
        {
            // value starts as an empty list, so callers still get a non-null list when the request
            // fails or throws.
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebDepartment>>()
            {
                value = new List<WebDepartment>()
            };
            try
            {
                using var monitor = new JaegerMonitor(nameof(GetAllDep));
                
                // Credentials travel in UserName and Password headers here, instead of through the
                // argument form of GetFromApi that WebDepartmentCompactApi uses.
                var headers = new Dictionary<string, string>();
                headers.Add("UserName", DepClient.UserName);
                headers.Add("Password", DepClient.Pass);            
                var res = await HttpHelpers.GetFromApi<List<WebDepartment>>(HttpHelpers.ApiUrl + "Department/listAll", token, headerss: headers);
                // AddReturnedValue returns ret, so one step both merges the response's errors and
                // tests them; Data is read only on success.
                if (!ret.AddReturnedValue(res).HasError)
                {
                    ret.value = res.value.Data;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
                ret.AddReturnedValue(e, "");
            }
            return ret;
        }

        /// <summary>
        /// The host address comes from the caller rather than ApiUrl, so it must end with a
        /// separator before "api/FileInfo/list" is appended.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>> GetDepFiles(short depid, 
            FileManagement_Parts part, string HostAddress, 
            string UserName, string Password, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>()
            {
                value = new List<WebFileInfo>()
            };
            try
            {
                var headers = new Dictionary<string, string>();
                headers.Add("UserName", UserName);
                headers.Add("Password", Password);
                // The id and the enum's numeric value go out as decimal strings, so a part whose
                // value is 3 is sent as FilePart "3".
                headers.Add("DepID", depid.ToString());
                headers.Add("FilePart", ((short)part).ToString());
                var res = await HttpHelpers.GetFromApi<List<WebFileInfo>>(HostAddress + "api/FileInfo/list", token, headerss: headers);
                if (!ret.AddReturnedValue(res).HasError)
                {
                    ret.value = res.value.Data;
                }
            }
            catch (Exception e)
            {
                // This path logs through WebErrorLog.Instance.Error rather than
                // ErrorLogInstance.StartLog, which the other methods use.
                WebErrorLog.Instance.Error(e, "");
                ret.AddReturnedValue(e, "");
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> DepObjectsDisposed(DepObjectsDisposeModel Model, CancellationToken token)
        {
            // Posts the model and unwraps the server's own ReturnedSaveFuncInfo; with no try/catch
            // here, exceptions from the post reach the caller.
            var res = (await HttpHelpers.PostToApi<ReturnedSaveFuncInfo, DepObjectsDisposeModel>(Model, HttpHelpers.ApiUrl + "Department/DepObjectsDispose"));
            // Falls back to a new, error-free ReturnedSaveFuncInfo when either the response value
            // or its Data is null.
            return res.value?.Data??new ReturnedSaveFuncInfo();
        }

        public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebDepartment Dep)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Validation runs only for departments with Status set; the others are posted
                // without CheckValidation.
                if (Dep.Status)
                {
                    ret.AddReturnedValue(Dep.CheckValidation());
                }
                // A failed validation returns before any request is sent.
                if (ret.HasError)
                {
                    return ret;
                }

                // An empty header dictionary is passed, so this save carries no credential
                // headers.
                var headers = new Dictionary<string, string>();
               
                ret.AddReturnedValue(await HttpHelpers.PostToApi<WebDepartment>(Dep, HttpHelpers.ApiUrl + "Department/Save", headers));
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
                ret.AddReturnedValue(e, "");
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SetTafsilGuid(short id, Guid guid)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(SetTafsilGuid));
            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // Looks the department up with the class credentials; any error from that lookup
                // is replaced by a single "no such department was found" message.
                var x = await WebDepartmentCompact.GetDeparmentAsync(DepClient.UserName, DepClient.Pass, id);
                if (x.HasError)
                {
                    ret.AddError(EnSystem.FrontEnd, "چنین دپارتمانی یافت نشد", "departmant");
                    return ret;
                }
                // Only TafsilGuid changes; the rest of the fetched record is saved back through
                // SaveAsync, which also applies its Status-based validation.
                x.value.TafsilGuid = guid;
                ret.AddReturnedValue(await SaveAsync(x.value));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without being written to the error log.
                ret.AddReturnedValue(ex, "");
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
                ret.AddReturnedValue(e, "");
            }
            finally
            {
                sw.Stop();
            }
            return ret;
        }

    }

    /// <summary>
    /// Data reads and writes the JSON name Result under both Newtonsoft.Json and System.Text.Json;
    /// Message starts as an empty list.
    /// </summary>
    public class DepJsonResponse
    {
        [JsonProperty("Result")]
        [System.Text.Json.Serialization.JsonPropertyName("Result")]
        public bool Data { get; set; }
        public List<string> Message { get; set; } = new List<string>();
    }

    /// <summary>
    /// Body for DepObjectsDisposed, sent as set by the caller: the credentials default to null, Id
    /// is a short like the department ids taken by GetDepFiles and SetTafsilGuid, and every bool
    /// flag defaults to false.
    /// </summary>
    public class DepObjectsDisposeModel
    {
        public string? UserName { get; set; }
        public string? Password { get; set; }

        public short Id { get; set; }

        public bool DeleteAllReception { get; set; }
        public bool DeleteAllPardakht { get; set; }

        public bool DeleteAllFactor { get; set; }

        public bool DeleteAllPrd { get; set; }
        public bool DeleteAllCus { get; set; }

        public bool DeleteAllSanad { get; set; }

        public bool DeleteAllUser { get; set; }

        public bool DeleteAllTafsil { get; set; }

        public bool DeleteAllMoien { get; set; }

        public bool DeleteAllTafsilLevel { get; set; }

        public bool DeleteAllHayperLink { get; set; }

        public bool DeleteAllAnbar { get; set; }
        public bool DeleteAllCusTitle { get; set; }

        public bool DeleteAllTicket { get; set; }

        public bool DeleteAllCallLog { get; set; }

        public bool DeleteAllCusGroup { get; set; }

        public bool DeleteAllLastPrice { get; set; }

        public bool DeletePrdVahed { get; set; }

        public bool DeleteAllPrdGroup { get; set; }
        public bool DeleteAllHesabKol { get; set; }
        public bool DeleteAllFile { get; set; }

        public bool DeleteAllContactUs { get; set; }

        public bool DeleteAllAttendance { get; set; }

        public bool DeleteAllDelivery { get; set; }

        public bool DeleteAllNews { get; set; }

        public bool DeleteDepartment { get; set; }

    }
}
