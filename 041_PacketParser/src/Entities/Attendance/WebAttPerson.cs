/*
 * Models a time-attendance person: identity fields from WebAttPersonCompact plus contracts,
 * attendance totals, leave, account codes and credentials. It also moves that person to and from a
 * web API. PostToApiAsync turns the whole person into JSON, gzips it and sends it to SaveBytes
 * inside a WebAttPersonForPostToApi envelope, together with a few plain identifying fields. Both
 * GetAsync overloads first check a department login through DepClient.CheckLoginAsync, then call
 * the Get or GetByQueryString endpoint with the department's RestToken, and write the department
 * user name onto the returned person. RecoveryPasswordRequestAsync finds department credentials
 * through a lookup with a fallback and posts a recovery request. Each method catches exceptions,
 * logs them with Serilog and reports them in its returned result rather than throwing.
 */
using PacketParser.Attendance;
using PacketParser.Attendance.InterFaces;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// The full person record, which PostToApiAsync sends whole and DeserializaData rebuilds from
    /// JSON.
    /// </summary>
    public class WebAttPerson : WebAttPersonCompact, IPerson
    {
        public List<WebAttContract> WebAttContracts { get; set; }
        public List<WebAttTaradodFull> TaradodFulls { get; set; }
        public WebAttMorakhasi Morakhasi { get; set; }
        public string DepName { get; set; }
        public bool Checked { get; set; }
        public int Id { get; set; }
        public short GroupId { get; set; }
        public short TitleId { get; set; }
        public string FullCode { get; set; }
        public short Type { get; set; }
        /// <summary>
        /// Computed from DateMBirthday through Calendar.MiladiToShamsi on every read. It has no
        /// setter, so it can only follow the stored date.
        /// </summary>
        public string DateShBirthday => Calendar.MiladiToShamsi(DateMBirthday);

        public long CodeTafsil { get; set; }
        public string Mob2 { get; set; }
        public string Tel2 { get; set; }
        public bool St { get; set; }
        public int Hid { get; set; }
        public short HType { get; set; }
        public string PicPath { get; set; }
        public long CodeMoein { get; set; }
        public string MTavalod { get; set; }
        public DateTime DateMFinishW { get; set; }
        /// <summary>
        /// Derived from DateMFinishW in the same way as DateShBirthday, and read-only for the same
        /// reason.
        /// </summary>
        public string DateShFinishW => Calendar.MiladiToShamsi(DateMFinishW);

        //Wage Commands
        public short EisarId { get; set; }

        public short Jensiat { get; set; }
        /// <summary>
        /// Reachable only through GetGroupName and SetGroupName rather than a property. Those
        /// methods read and write the field with no checks.
        /// </summary>
        private string groupName;

        public string GetGroupName()
        {
            return groupName;
        }

        public void SetGroupName(string value)
        {
            groupName = value;
        }

        public bool Check { get; set; }
        /// <summary>
        /// Exposed through GetStrEnrollDatas and SetStrEnrollDatas, which do a plain read and write
        /// with no validation.
        /// </summary>
        private string strEnrollDatas;

        public string GetStrEnrollDatas()
        {
            return strEnrollDatas;
        }

        public void SetStrEnrollDatas(string value)
        {
            strEnrollDatas = value;
        }

        private readonly int defPersonNo;

        private readonly int defDeviceNo;

        public int GetDefPersonNo()
        {
            return defPersonNo;
        }

        public int GetDefDeviceNo()
        {
            return defDeviceNo;
        }


        /// <summary>
        /// Copied into the post envelope by PostToApiAsync, together with HashedQueryString.
        /// </summary>
        public byte[] HashPassword { get; set; }

        public string HashedQueryString { get; set; }

        // The person's leaves (the daily ones and the hours of leave typed into its days), and its department.
        public List<WebAttTempVacations> TempVacationList { get; set; }
        /// <summary>
        /// Nullable, so a person may have no department Guid at all.
        /// </summary>
        public Guid? DepartmentGuid { get; set; }

        /// <summary>
        /// The userName and password passed in become the login for the post; the person's own
        /// UserName is only data. The result has no value, only success or errors.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> PostToApiAsync(string userName, string password, WebAttPerson personInfo, System.Threading.CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Five fields are copied as plain envelope fields. The whole person, these fields
                // included, also travels compressed in Data.
                WebAttPersonForPostToApi dataForPost = new WebAttPersonForPostToApi
                {
                    UserName = personInfo.UserName,
                    Guid = personInfo.Guid,
                    FullName = personInfo.FullName,
                    HashPassword = personInfo.HashPassword,
                    HashedQueryString = personInfo.HashedQueryString
                };

                //JSON
                byte[] jsonBytes = Json.ToBytesJson(personInfo);

                // Data holds the gzip-compressed UTF form of the full JSON produced just above,
                // not the envelope itself.
                dataForPost.Data = await Compression.GZip.Compress(jsonBytes);
                var loginInfo = new LoginInfo
                {
                    UserName = userName,
                    Password = password,
                    Source = ENSource.TimeAttendance
                };
                // The envelope's own PostToApiAsync posts to the SaveBytes endpoint, and its
                // outcome is merged into res.
                res.AddReturnedValue(await dataForPost.PostToApiAsync(loginInfo, token));
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and added to res. The method never
                // rethrows, so callers must check res.HasError.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }

            return res;
        }

        /// <summary>
        /// Parses a plain JSON string into a person. It expects JSON text, not the gzipped bytes
        /// held in WebAttPersonForPostToApi.Data.
        /// </summary>
        public static WebAttPerson DeserializaData(string serializedData)
        {
            return Json.FromJson<WebAttPerson>(serializedData);
        }
    }

    /// <summary>
    /// The wire envelope for a person. It also holds the static calls for the Attendance/Person
    /// endpoints.
    /// </summary>
    public class WebAttPersonForPostToApi
    {
        /// <summary>
        /// Fixed at 6; the private setter lets no code outside the class change it.
        /// </summary>
        public short ClientVersion { get; private set; } = 6;

        public Guid Guid { get; set; }
        public byte[] Data { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
        public byte[] HashPassword { get; set; }
        public string HashedQueryString { get; set; }

        /// <summary>
        /// Built once when the type is first used, so later changes to HttpHelpers.ApiUrl do not
        /// reach it. Endpoint names are appended, for example apiUrl + "SaveBytes".
        /// </summary>
        private static string apiUrl = $"{HttpHelpers.ApiUrl}api/Attendance/Person/";

        /// <summary>
        /// Posts this envelope and expects a boolean web response back.
        /// </summary>
        internal Task<ReturnedSaveFuncInfoWithValue<WebResponse<bool>>> PostToApiAsync(LoginInfo loginInfo, System.Threading.CancellationToken token)
        {
            return HttpHelpers.PostToApiAsync<bool, WebAttPersonForPostToApi>(this, apiUrl + "SaveBytes", loginInfo, token: token);
        }
        /// <summary>
        /// Fetches one person by the person's user name and password, after checking the department
        /// named by depUserName.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebAttPerson>> GetAsync(string userName, string password, string depUserName, System.Threading.CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<WebAttPerson>();
            try
            {
                var depUser = await DepClient.CheckLoginAsync(depUserName, ENSource.TimeAttendance, token);
                // Errors from the department check are merged first. Any error ends the method
                // before the person endpoint is called.
                result.AddReturnedValue(depUser, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }

                // A check with no error can still return no department. That case is reported as
                // an invalid department.
                if (depUser.value == null)
                {
                    result.AddError("دپارتمان مورد نظر معتبر نمی باشد");
                    return result;
                }

                // The person's credentials travel as parameters next to the department RestToken.
                // A null token is sent as an empty string.
                var parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "UserName", userName },
                    { "Password", password },
                    { "Authorization", depUser.value.RestToken ?? "" }
                };

                var res = await HttpHelpers.GetFromApi<WebAttPerson>(apiUrl + "Get", token, parameters: parameters);
                result.AddReturnedValue(res, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }
                
                // res.value is a response wrapper and Data is the person inside it. Either may be
                // null, which leaves result.value null with no error.
                result.value = res.value?.Data;
                if (result.value != null)
                {
                    // DepName is taken from the department login, overwriting whatever the server
                    // sent for it.
                    result.value.DepName = depUser.value.DepartmentUserName;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Same flow as the user-name overload, but it sends only a query string and the token, to
        /// GetByQueryString.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebAttPerson>> GetAsync(string queryString, string depUserName, System.Threading.CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<WebAttPerson>();
            try
            {
                var depUser = await DepClient.CheckLoginAsync(depUserName, ENSource.TimeAttendance, token);
                result.AddReturnedValue(depUser, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }

                if (depUser.value == null)
                {
                    result.AddError("دپارتمان مورد نظر معتبر نمی باشد");
                    return result;
                }

                var parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "QueryString", queryString },
                    { "Authorization", depUser.value.RestToken ?? "" }
                };

                var res = await HttpHelpers.GetFromApi<WebAttPerson>(apiUrl + "GetByQueryString", token, parameters: parameters);
                result.AddReturnedValue(res, changeValue: false);
                if (result.HasError)
                {
                    return result;
                }
                
                result.value = res.value?.Data;
                if (result.value != null)
                {
                    result.value.DepName = depUser.value.DepartmentUserName;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Asks the server to reset a person's password, authenticating with department credentials
        /// rather than the person's. newPassword defaults to an empty string.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RecoveryPasswordRequestAsync(string userName, string depUserName, string newPassword = "", System.Threading.CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var user = "";
                var pass = "";
                var depUser = await DepClient.GetAsync(depUserName, token);
                res.AddReturnedValue(depUser);
                // The first lookup is DepClient.GetAsync. An error, a null value or null Data
                // switches to the GetByUserAsync lookup.
                if (res.HasError || depUser.value == null || depUser.value.Data == null) //ممکن است کلید این دپارتمان در سرور موجود نباشد
                {
                    var depUserDep = await DepClient.GetByUserAsync(depUserName, token);
                    res.AddReturnedValue(depUserDep);
                    if (depUserDep.HasError || depUserDep.value == null || depUserDep.value.Data == null)
                    {
                        res.AddError("دپارتمان مورد نظر معتبر نمی باشد");
                        return res;
                    }

                    // res is replaced so the errors left by the failed first lookup are dropped,
                    // and a successful fallback is not reported as failure.
                    res = new ReturnedSaveFuncInfo();
                    // The fallback reads the user from Data.Name, while the first lookup reads it
                    // from Data.User.
                    user = depUserDep.value.Data.Name;
                    pass = depUserDep.value.Data.Pass;
                }
                else
                {
                    user = depUser.value.Data.User;
                    pass = depUser.value.Data.Pass;
                }

                if (res.HasError)
                {
                    return res;
                }

                var loginInfo = new LoginInfo
                {
                    UserName = user,
                    Password = pass,
                    Source = ENSource.TimeAttendance
                };
                // The person's user name and the new password go as parameters. The department
                // login set up above authenticates the request.
                var parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "UserName", userName },
                    { "Password", newPassword }
                };
                // The request body is a plain false and the response is a boolean; its outcome is
                // merged into res.
                res.AddReturnedValue(await HttpHelpers.PostToApiAsync<bool, bool>(false, apiUrl + "RecoveryPassword", loginInfo, parameters));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }

            return res;
        }
    }
}
