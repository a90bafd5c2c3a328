/*
 * Holds a person's basic identity, contact and document fields and saves them to the
 * Attendance/PersonCompact API. SaveAsync resolves the department named by depName through
 * DepClient.CheckLoginAsync. It then builds a login from that department's own user name and
 * password and posts this object to the Save endpoint. An error or an empty result from the
 * department check stops the save before anything is posted. Exceptions are logged with Serilog
 * and returned in the result rather than thrown.
 */
using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Base class of WebAttPerson, so the full person inherits these fields and SaveAsync.
    /// </summary>
    public class WebAttPersonCompact
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string FullName { get; set; }
        public string FatherName { get; set; }
        public DateTime DateMBirthday { get; set; }
        public string CodeMeli { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string Mob1 { get; set; }
        public string Tel1 { get; set; }
        public string Description { get; set; }
        public string UserName { get; set; }

        #region "Malek and Saskhtar Commands"
        public string NoBimeh { get; set; }
        public string Shsh { get; set; }
        public string SerialSh { get; set; }
        public string MadrakTahsili { get; set; }
        public string SodorSh { get; set; }
        public DateTime DateMStartWork { get; set; }
        /// <summary>
        /// Converted from DateMStartWork on each read; it has no setter of its own.
        /// </summary>
        public string DateShStartWork => Calendar.MiladiToShamsi(DateMStartWork);

        #endregion "Malek and Saskhtar Commands"
        
        /// <summary>
        /// Built once from HttpHelpers.ApiUrl; SaveAsync appends "Save" to it.
        /// </summary>
        private static string apiUrl = $"{HttpHelpers.ApiUrl}api/Attendance/PersonCompact/";

        public async Task<ReturnedSaveFuncInfo> SaveAsync(string depName, System.Threading.CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                var checkLogin = await DepClient.CheckLoginAsync(depName, ENSource.TimeAttendance, token);
                // Here the login result is merged without changeValue: false, unlike the other
                // department checks in these classes.
                result.AddReturnedValue(checkLogin);
                if (result.HasError)
                {
                    return result;
                }

                // A check that passes but returns no department counts as an invalid department.
                if (checkLogin.value == null)
                {
                    result.AddError("دپارتمان مورد نظر معتبر نمی باشد");
                    return result;
                }

                // The post authenticates as the department, not as the person whose UserName is in
                // this object.
                LoginInfo loginInfo = new LoginInfo
                {
                    UserName = checkLogin.value.DepartmentUserName,
                    Password = checkLogin.value.DepartmentPassword,
                    Source = ENSource.TimeAttendance,
                };

                // Sends this object as the body and merges the boolean response into result.
                result.AddReturnedValue(await HttpHelpers.PostToApiAsync<bool, WebAttPersonCompact>(this, apiUrl + "Save", loginInfo, token: token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }

            return result;
        }
    }
}
