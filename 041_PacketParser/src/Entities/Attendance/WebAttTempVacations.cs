/*
 * Holds one person's temporary vacation record and loads such records from the attendance vacation
 * endpoint. GetAllAsync gets a token for the given credentials and calls GetAll with that token as
 * the Authorization header, optionally adding a PersonGuid header. It returns either the list or
 * the accumulated errors in a single result object.
 */
namespace PacketParser.Entities.Attendance
{
    using PacketParser.Entities.Interfaces.Attendance;
    using System;
    using PacketParser.DepartmentApiModel;
    using System.Threading.Tasks;
    using PacketParser.BusinessLayer;
    using System.Collections.Generic;

    /// <summary>
    /// WebAttTempVacations
    /// </summary>
    public class WebAttTempVacations
    {
        /// <summary>
        /// Base address for the vacation endpoints, fixed by a static initializer when the type is
        /// first used.
        /// </summary>
        private static string apiUrl = $"{HttpHelpers.ApiUrl}api/Attendance/Vacation/";

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid {get;set; }

        /// <summary>
        /// PersonGuid
        /// </summary>
        public Guid PersonGuid {get;set; }

        /// <summary>
        /// PersonName
        /// </summary>
        public string PersonName {get;set; }

        /// <summary>
        /// Reason of vacation
        /// </summary>
        public string Reason {get;set; }

        /// <summary>
        /// Date from
        /// </summary>
        public DateTime DateFrom {get;set; }

        /// <summary>
        /// Date to
        /// </summary>
        public DateTime DateTo { get;set; }

        /// <summary>
        /// Leave type
        /// </summary>
        public EnPersonLeaveType Type {get; set; }

        /// <summary>
        /// Leave Kind
        /// </summary>
        public EnPersonLeaveKind Kind {get; set; }


        /// <summary>
        /// GetAllAsync
        /// </summary>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAttTempVacations>>> GetAllAsync(Guid? personGuid, string depUser_UserName, string depUser_Password,System.Threading.CancellationToken token = default)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebAttTempVacations>>();
            try
            {
                var depToken = await new RestTokenManagement(ENSource.TimeAttendance, depUser_UserName,depUser_Password).GetToken(token).ConfigureAwait(false);
                // Errors from the token request are merged into result, and if there are any, no
                // API call is made.
                result.AddReturnedValue(depToken);
                if (result.HasError)
                {
                    return result;
                }

                var headers = new Dictionary<string, string>
                {
                    { "Authorization", depToken.value??""}
                };

                // A null or empty personGuid adds no PersonGuid header, so only Authorization is
                // sent.
                if (personGuid != null
                    && personGuid != Guid.Empty)
                {
                    headers.Add("PersonGuid", personGuid?.ToString()??"");
                }


                // Unlike the department call, the payload here is read as a bare list, so only the
                // request-level errors are checked before Data is taken.
                var aResult = await HttpHelpers.GetFromApi<List<WebAttTempVacations>>($"{apiUrl}GetAll", token, headers: headers).ConfigureAwait(false);

                result.AddReturnedValue(aResult);
                if (result.HasError)
                {
                    return result;
                }

                // A null aResult.value leaves result.value null instead of throwing.
                result.value = aResult.value?.Data;
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is merged into result after logging, so it is returned to the
                // caller instead of thrown.
                result.AddReturnedValue(ex);
            }

            return result;
        }
    }
}
