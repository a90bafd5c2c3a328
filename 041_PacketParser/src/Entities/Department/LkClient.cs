/*
 * Wraps calls to a remote web API for LK records and defines the records exchanged with it. Each
 * LkClient method builds its own HttpClient from one of two static base addresses: Url for the
 * crm/locks endpoints and LK for the Lk endpoints. Where an endpoint needs credentials, the method
 * adds UserName and Password headers, then sends JSON or reads JSON back. Most failures are not
 * thrown: they go into a ReturnedSaveFuncInfo result, and the ActivationCode variants that return
 * a bare string fall back to an empty string. LKInfo, LKTamdid and WebPaymentCompact are data
 * classes whose computed properties derive display text, day counts and a shortened serial from
 * stored fields.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using PacketParser.BusinessLayer;
using PacketParser.Activation;
using PacketParser.Entities.Interfaces;
using PacketParser.DepartmentApiModel;
using System.Threading.Tasks;
using System.Net;
using System.Threading;
using Newtonsoft.Json;

namespace PacketParser.Entities.Department
{
    public partial class LkClient
    {
        /// <summary>
        /// Posts lstLk as a UTF-8 JSON body to {Url}Save with the credentials in request headers. A
        /// success status adds nothing to ret. On any other status, the response body is parsed as
        /// a ReturnedSaveFuncInfo and merged into ret, so the server's own error entries reach the
        /// caller. HttpRequestException is logged as a warning and any other exception as an error;
        /// both are recorded in ret instead of propagating.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Lk_Save(string Username, string Password, List<LKInfo> lstLk)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(Url)
                })
                {
                    ClientHttp.DefaultRequestHeaders.Add("UserName", Username);
                    ClientHttp.DefaultRequestHeaders.Add("Password", Password);
                    using (var contentLK = new StringContent(Json.ToStringJson(lstLk), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("Save", contentLK);
                        if (!responseLK.IsSuccessStatusCode)
                        {
                            var resp1 = Json.FromJson<ReturnedSaveFuncInfo>(await responseLK.Content.ReadAsStringAsync());
                            ret.AddReturnedValue(resp1);
                        }
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Fetches the list from {LK}GetLkTamdidApi without credential headers. On success, the
        /// parsed WebResponse is returned with the HTTP status copied onto it. Otherwise the status
        /// is recorded through AddReturnedHttpStatusCode and value stays unset. The line counter
        /// records how far the call got and is written to the log only for unexpected exceptions.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<List<LKTamdid>>>> GetAllTamdidAsync()
        {
            int line = 0;
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<List<LKTamdid>>>();
            try
            {
                line = 1;
                using (HttpClient clientHttp = new HttpClient { BaseAddress = new Uri(LK) })
                {
                    line = 2;
                    // ResponseHeadersRead lets GetAsync complete once the headers arrive;
                    // ReadJsonResponseAsync reads the body afterwards, while the client is still
                    // inside this using block.
                    HttpResponseMessage response = await clientHttp.GetAsync("GetLkTamdidApi",
                        HttpCompletionOption.ResponseHeadersRead);
                    line = 3;
                    if (response.IsSuccessStatusCode)
                    {
                        var resp = await HttpHelpers.ReadJsonResponseAsync<WebResponse<List<LKTamdid>>>(response);
                        ret.value = resp;
                        ret.value.HttpClietnStatusCode = response.StatusCode;
                        return ret;
                    }
                    ret.AddReturnedHttpStatusCode(response.StatusCode);
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");

            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);

                // Failures whose message contains this connection text are still recorded in ret
                // but are not written to the error log; every other exception is logged with its
                // line marker.
                if (!ex.Message.Contains("Unable to connect to the remote server")
                    ) Serilog.Log.Error(ex, $"Line:{line}");
            }
            return ret;
        }

        /// <summary>
        /// Posts listId as JSON to {LK}ChangeStLkTamdidApi through HttpHelpers.PostToApi, then
        /// copies both the helper's status info and its value into ret. The address is the string
        /// form of the LK Uri, which already ends in "Lk/", so the endpoint name is appended
        /// directly. Exceptions that escape the helper are recorded in ret. HttpRequestException is
        /// logged as a warning; cancellation is recorded without logging, and a thread abort is
        /// passed on.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<bool>>> ChangeStLkTamdidAsync(List<int> listId)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<bool>>();
            try
            {
                var resp = await HttpHelpers.PostToApi<bool, List<int>>(listId,
                    $"{new Uri(LK)}ChangeStLkTamdidApi");
                ret.AddReturnedValue(resp);
                ret.value = resp.value;
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");

            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Gets the not-sent activation rows from {Url}ActivationTbl_ListNotSents, with credentials
        /// in headers. value starts as an empty list, so on failure paths a caller that skips the
        /// error flags iterates nothing; on success it is replaced by the parsed list. Cancellation
        /// is reported through AddErrorTokenIsCancelled. Unexpected exceptions carry the line
        /// marker and the user name in their recorded message.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ActivationTBL>>> ActivationTbl_ListNotSents(string Username, string Password)
        {

            var ret = new ReturnedSaveFuncInfoWithValue<List<ActivationTBL>>
            {
                value = new List<ActivationTBL>()
            };
            int line = 0;
            try
            {
                line = 1;
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(Url)
                })
                {
                    line = 2;
                    ClientHttp.DefaultRequestHeaders.Add("UserName", Username);
                    line = 3;
                    ClientHttp.DefaultRequestHeaders.Add("Password", Password);
                    line = 4;

                    HttpResponseMessage response = await ClientHttp.GetAsync("ActivationTbl_ListNotSents", HttpCompletionOption.ResponseHeadersRead);
                    line = 5;
                    if (response.IsSuccessStatusCode)
                    {
                        var resp = await HttpHelpers.ReadJsonResponseAsync<List<ActivationTBL>>(response);
                        ret.value = resp;
                        line = 9;
                        return ret;
                    }
                    ret.AddReturnedHttpStatusCode(response.StatusCode);
                    // When AddReturnedHttpStatusCode leaves HasError false, this adds a generic
                    // Unknown error carrying the status name, e.g. "NotFound", so a non-success
                    // status still produces an error entry.
                    if (!ret.HasError) ret.AddError(EnSystem.Unknown, response.StatusCode.ToString());
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex, $"Line:{line}//User:{Username}");
            }
            return ret;
        }
        /// <summary>
        /// Posts the integer list as JSON to {Url}Tbl_SaveDelivery, with credentials in headers; a
        /// success status adds nothing to ret. On a non-success status, it records the status and,
        /// if that set no error, adds an Unknown error built by Utilities.ReturnResponseError from
        /// the response. Cancellation is recorded without logging.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Tbl_SaveDelivery(string Username, string Password, List<int> lstLk)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(Url)
                })
                {
                    ClientHttp.DefaultRequestHeaders.Add("UserName", Username);
                    ClientHttp.DefaultRequestHeaders.Add("Password", Password);
                    using (var contentLK = new StringContent(Json.ToStringJson(lstLk), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("Tbl_SaveDelivery", contentLK);
                        if (!responseLK.IsSuccessStatusCode)
                        {
                            ret.AddReturnedHttpStatusCode(responseLK.StatusCode);
                            if (!ret.HasError) ret.AddError(EnSystem.Unknown, Utilities.ReturnResponseError(responseLK));
                        }
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Looks up one record by serial with a GET to {LK}Get, passing the serial and a fixed user
        /// name and password as request headers rather than in the query string. value stays null
        /// when the request fails or the parsed envelope is null; otherwise it takes the envelope's
        /// Data. WebException and cancellation are recorded without logging.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LKInfo>> GetLk(long LkSerial)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<LKInfo> { value = null };

            
            string debugeMessage = "";
            try
            {
                // The request address is absolute, so BaseAddress plays no part in resolving it.
                HttpResponseMessage response =
                    await new HttpClient
                    {
                        BaseAddress = new Uri(LK),
                        DefaultRequestHeaders =
                        {
                            {"UserName", "lkuser" },
                            {"Password", "YOUR_PASSWORD" },
                            {"LkSerial", LkSerial.ToString() }
                        }
                    }.GetAsync($"{LK}Get",
                        HttpCompletionOption.ResponseHeadersRead);
                // Turns any non-success status into an HttpRequestException, which the first
                // handler records and logs as a warning.
                response.EnsureSuccessStatusCode();
                var resProduct = await HttpHelpers.ReadJsonResponseAsync<ApiResponseModel<LKInfo>>(response);
                if (resProduct != null)
                {
                    ret.value = resProduct.Data;
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "");
            }
            catch (WebException we)
            {
                ret.AddReturnedValue(we);
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "DebugMessage:" + debugeMessage);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Both base addresses are read at call time, so assigning either field redirects later
        /// requests. The trailing slash makes relative endpoint names resolve beneath the base,
        /// e.g. {ApiUrl}crm/locks/ plus "Save" gives {ApiUrl}crm/locks/Save; without the slash,
        /// "Save" would replace the last path segment.
        /// </summary>
        public static string Url = HttpHelpers.ApiUrl + "crm/locks/";
        public static string LK = HttpHelpers.ApiUrl + "Lk/";

        /// <summary>
        /// Posts the model as JSON to {LK}ActivationCode_Hozor and returns the raw response body,
        /// unparsed, as value. A non-success status adds an Unknown error with the reason phrase
        /// and status, e.g. "serverResponse:Not Found//ErrorCode:NotFound". The HTTP warning log
        /// includes the serialized model. On cancellation, the handler returns the result of
        /// AddErrorTokenIsCancelled directly.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> ActivationCode_Hozor(LkActivationCodeModel Model)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode_Hozor", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            ret.value = await responseLK.Content.ReadAsStringAsync();
                        }
                        else
                        {
                            ret.AddError(EnSystem.Unknown, $"Error Get Data from Server. serverResponse:{responseLK.ReasonPhrase}//ErrorCode:{responseLK.StatusCode}");
                        }
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                ret.AddReturnedValue(hr);
                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (OperationCanceledException)
            {
                return ret.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Posts the model to {LK}ActivationCode_Scale and returns the raw response body. A
        /// non-success status or any caught exception yields an empty string, so callers cannot
        /// tell a failure from an empty body. Exceptions are logged, and HTTP failures also log the
        /// model.
        /// </summary>
        public static async Task<string> ActivationCode_Scale(LkActivationCodeModel Model)
        {
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode_Scale", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            return await responseLK.Content.ReadAsStringAsync();
                        }
                        return "";
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return "";
        }
        /// <summary>
        /// Same request shape against ActivationCode_BarCode: the body on success, and an empty
        /// string on a bad status or a caught exception.
        /// </summary>
        public static async Task<string> ActivationCode_BarCode(LkActivationCodeModel Model)
        {
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode_BarCode", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            return await responseLK.Content.ReadAsStringAsync();
                        }
                        return "";
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return "";
        }
        /// <summary>
        /// Same pattern against ActivationCode_SpecialAccountingPackage, except that both the HTTP
        /// warning and the general error log carry the serialized model.
        /// </summary>
        public static async Task<string> ActivationCode_SpecialAccountingPackage(LkActivationCodeModel Model)
        {
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode_SpecialAccountingPackage", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            return await responseLK.Content.ReadAsStringAsync();
                        }
                        return "";
                    }
                }
            }
            catch (HttpRequestException hr)
            {

                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Model:" + Json.ToStringJson(Model));
            }
            return "";
        }
        /// <summary>
        /// Same pattern against ActivationCode_Tolid: the body on success, an empty string
        /// otherwise, with the model logged only for HttpRequestException.
        /// </summary>
        public static async Task<string> ActivationCode_Tolid(LkActivationCodeModel Model)
        {
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode_Tolid", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            return await responseLK.Content.ReadAsStringAsync();
                        }
                        return "";
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return "";
        }

        /// <summary>
        /// Same pattern against the plain ActivationCode endpoint; the method does not inspect the
        /// model and returns the server's reply as-is.
        /// </summary>
        public static async Task<string> ActivationCode(LkActivationCodeModel Model)
        {
            try
            {
                using (HttpClient ClientHttp = new HttpClient
                {
                    BaseAddress = new Uri(LK)
                })
                {
                    using (var contentLK = new StringContent(Json.ToStringJson(Model), Encoding.UTF8, "application/json"))
                    {
                        var responseLK = await ClientHttp.PostAsync("ActivationCode", contentLK);
                        if (responseLK.IsSuccessStatusCode)
                        {
                            return await responseLK.Content.ReadAsStringAsync();
                        }
                        return "";
                    }
                }
            }
            catch (HttpRequestException hr)
            {
                Serilog.Log.Warning(hr, "Model:" + Json.ToStringJson(Model));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return "";
        }
    }

    /// <summary>
    /// Holds one LK record as sent to and read from the server. StrTypeAccounting, ExpireDateSh,
    /// StartDateSh and StrHozor_Hoghogh compute their text from other fields and have empty
    /// setters. Any value assigned to them, including by a deserializer, is discarded, and the
    /// getter result always wins.
    /// </summary>
    public class LKInfo : Serializable<LKInfo>
    {
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public DateTime? DisableActivationCodeDate { get; set; }
        public LkInfoMeta MetaData { get; set; }
        public EnLK_SpecialFacilities SpecialFacilities { get; set; }
        public AccountingPackage AccountingPackage { get; set; }
        public ENCode TypeAccounting { get; set; }
        public HozoorPackage HozoorType { get; set; }
        public string StrTypeAccounting
        {
            get => Utilities.GetDisplay(TypeAccounting);
            set { }
        }
        public long LKSerial { get; set; }
        public Guid TafsilGuid { get; set; }//guid مشتری 
        /// <summary>
        /// Defaults to the construction time, so a record whose date is never assigned carries its
        /// creation moment rather than DateTime.MinValue.
        /// </summary>
        public DateTime ExpireDate { get; set; } = DateTime.Now;
        public string ExpireDateSh
        {
            get => Calendar.MiladiToShamsi(ExpireDate);
            set { }
        }
        public DateTime StartDate { get; set; } = DateTime.Now;
        public string StartDateSh
        {
            get => Calendar.MiladiToShamsi(StartDate);
            set { }
        }
        public bool Tolid { get; set; }
        public bool BarCode { get; set; }
        public bool Scale { get; set; }
        public bool SpecialAccountingPackage { get; set; }
        public TypeHozor Hozor_Hoghogh { get; set; }
        public string StrHozor_Hoghogh
        {
            get => Utilities.GetDisplay(Hozor_Hoghogh);
            set { }
        }
        public string Description { get; set; } = "";
        /// <summary>
        /// Getter-only, so it is rebuilt from LKSerial on every read and has no setter for a JSON
        /// reader to fill.
        /// </summary>
        public string URLTamdid
        {
            get => "http://activation.example/active.aspx?LK=" + LKSerial;
        }
        public Customer Customer_CLS { get; set; }
        /// <summary>
        /// تعداد ترازو تهیه شده
        /// </summary>
        public short ScaleCount { get; set; }
        /// <summary>
        /// حداکثر تعداد روزی که میتواند فعال گردد
        /// </summary>
        public short MaxActivationDays { get; set; }

        /// <summary>
        /// تعداد کاربر حسابداری در خرید مشتری
        /// </summary>
        public short Net_Accounting { get; set; }
        /// <summary>
        /// تعداد کاربر حضور در خرید مشتری
        /// </summary>
        public short Net_Hozor { get; set; }
        /// <summary>
        /// تعداد کاربر ترازو در خرید مشتری
        /// </summary>
        public short Net_Scales { get; set; }

        /// <summary>
        /// خط زنگ خورد - تلفن گویا هم برای ثبت خرید با عدم تمدید نمایش داده میشود
        /// </summary>
        public bool CallerID { get; set; }

        /// <summary>
        /// Appends, after the serial and name, the expiry label with the Shamsi expiry date and
        /// then the feature labels. The accounting type, scale, barcode and production labels each
        /// end with a dash. The attendance level comes last with no dash, and enum values equal to
        /// their default are skipped. Example: serial 1001 with only Scale set gives "1001", the
        /// customer name, the expiry text and then the scale label with its trailing dash.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            if (TypeAccounting != default(ENCode)) str += Utilities.GetDisplay(TypeAccounting) + "-";
            if (Scale) str += "ترازو-";
            if (BarCode) str += "بارکد -";
            if (Tolid) str += "تولید -";
            if (Hozor_Hoghogh != default(TypeHozor)) str += Utilities.GetDisplay(Hozor_Hoghogh);
            // A record with no customer attached contributes an empty name. The serial and the
            // customer name are concatenated with no separator between them.
            return LKSerial + Customer_CLS?.FullName + " انقضاء " + ExpireDateSh + str;
        }

        /// <summary>
        /// برای نمایش و ارسال در پیام تلگرام - ساخت متن توضیح امکانات
        /// </summary>
        /// <returns></returns>
        public string DescriptionForTelegram()
        {
            // Builds the feature text in a fixed order: accounting tier, attendance level, then
            // scale, barcode and production. Only the four listed ENCode values and TypeHozor
            // Level1 to Level5 contribute; any other value adds nothing. Example: Jame with Level2
            // and Scale gives the comprehensive-accounting label, a dash, the level 2 label, then
            // "-" and the scale label.
            string str = "";
            try
            {
                switch (TypeAccounting)
                {
                    case ENCode.ForoshgahiSade:
                        str += "💰حسابداری ساده";
                        break;
                    case ENCode.ForoshgahiMotavaset:
                        str += "💰حسابدرای متوسط";
                        break;
                    case ENCode.ForoshgahiPishrafteh:
                        str += "💰حسابدرای پیشرفته";
                        break;
                    case ENCode.Jame:
                        str += "💰حسابداری جامع";
                        break;
                }
                // The separator is added only when an accounting label was written, so a record
                // without one starts directly with the attendance label.
                if (str.Length > 0) str += "-";
                switch (Hozor_Hoghogh)
                {
                    case TypeHozor.Level1:
                        str += "🕰حضور سطح1";
                        break;
                    case TypeHozor.Level2:
                        str += "🕰حضور سطح2";
                        break;
                    case TypeHozor.Level3:
                        str += "🕰حضور سطح3";
                        break;
                    case TypeHozor.Level4:
                        str += "🕰حضور سطح4";
                        break;
                    case TypeHozor.Level5:
                        str += "🕰حضور سطح5";
                        break;
                }

                if (Scale) str += "-⚖️ترازو";
                if (BarCode) str += "-💳بارکد";
                if (Tolid) str += "-🏭تولید";

            }
            catch (Exception e) { WebErrorLog.ErrorLogInstance.StartLog(e); }
            // If building the text throws, the error goes to WebErrorLog and whatever was appended
            // up to that point is returned.
            return str;
        }
        /// <summary>
        /// Recomputed from ExpireDate through Calendar.RemainingDays on every read; nothing is
        /// cached.
        /// </summary>
        public int RemainingDays
        {
            get
            {
                return Calendar.RemainingDays(ExpireDate);
            }
        }

        /// <summary>
        /// Also computed on each read from ExpireDate alone; StartDate is not passed in.
        /// </summary>
        public int UsedDays
        {
            get
            {
                return Calendar.UsedDays(ExpireDate);
            }
        }
        /// <summary>
        /// مجموع قیمت تمدید 1 سال دوره های 3 ماه تا 1 ساله. مثلا اگر همه را 3 ماه تمدید کند هزینه تمدید ۴ بار تجدید روی قیمت یک سال
        /// </summary>
        public decimal TamdidPrice_Total_1year_Net { get; set; }
        /// <summary>
        /// مجموع قیمت تمدید 5 سال دوره های 3 ماه تا 1 ساله. مثلا اگر همه را 3 ماه تمدید کند هزینه تمدید ۲۰ بار تجدید روی قیمت یک سال
        /// </summary>
        public decimal TamdidPrice_Total_5year_Net { get; set; }
        /// <summary>
        /// مجموع قیمت تمدید 10 سال دوره های 3 ماه تا 1 ساله. مثلا اگر همه را 3 ماه تمدید کند هزینه تمدید 40 بار تجدید روی قیمت یک سال
        /// </summary>
        public decimal TamdidPrice_Total_10year_Net { get; set; }
        public DateTime? FailedDate { get; set; }
        
        /// <summary>
        /// Derived only from FailedDescription: its default empty string means a new record is not
        /// failed, and FailedDate plays no part.
        /// </summary>
        public bool IsFailed => !string.IsNullOrEmpty(FailedDescription);
        public string FailedDescription { get; set; } = "";
    }

    /// <summary>
    /// Minimal serial-and-name pair.
    /// </summary>
    public class LkInfoMicro
    {
        /// <summary>
        /// برای لیست کردن مشتریان جدید روی سرور که دستی برایشان تمدید شده و برای خویشان نماینده لاک درخواست شده
        /// </summary>
        public long LkSerial { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// One row of the list GetAllTamdidAsync returns. GUID defaults to Guid.Empty, and DateM and
    /// TODate default to the construction time.
    /// </summary>
    public class LKTamdid
    {
        public int ID { get; set; }
        public Guid GUID { get; set; } = Guid.Empty;
        private long _LKSerial;
        /// <summary>
        /// The getter keeps at most 12 decimal characters: a longer value is cut to its first 12,
        /// parsed back and stored, so the shortening persists after the first read. For example,
        /// 1234567890123 becomes 123456789012, while values of 12 characters or fewer pass through
        /// unchanged.
        /// </summary>
        public long LKSerial
        {
            get
            {
                if (_LKSerial.ToString().Length > 12)
                {
                    _LKSerial = Utilities.ParseToLong(_LKSerial.ToString().Substring(0, 12), 0);
                }
                return _LKSerial;
            }
            set => _LKSerial = value;
        }
        public decimal Price { get; set; }
        public DateTime DateM { get; set; } = DateTime.Now;
        public DateTime TODate { get; set; } = DateTime.Now;
        public string TranInfo { get; set; } = "";
        /// <summary>
        /// Defaults to DateTime.MinValue, unlike DateM and TODate above, which default to the
        /// construction time.
        /// </summary>
        public DateTime LastTransfer { get; set; } = DateTime.MinValue;
        public bool SaveOnServer { get; set; }
    }
    /// <summary>
    /// Flat payment record holding ids, dates, display names, delivery fields and the sum side by
    /// side; Guid is a public field, while the other members are properties.
    /// </summary>
    public class WebPaymentCompact : Serializable<WebPaymentCompact>, INpDisposable
    {
        public Guid Guid;
        public Guid TafsilGuid { get; set; }
        public int id { get; set; }
        public int SanadNo { get; set; }
        public Guid CashierGuid { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public DateTime DateSabt { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string CustomerFullName { get; set; }
        public string CashierFullName { get; set; }
        public ENSource Source { get; set; }
        public string Description { get; set; }
        public int Id2 { get; set; }
        public bool? DeliveryStatus { get; set; }
        public decimal Sum { get; set; }
    }
}
