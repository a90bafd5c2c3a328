/*
 * Stores one logged action of a message session for a sender number, and fetches a sender's logs
 * from the web API. Factory builds an instance from its parts. GetLogsAsync sends the number as
 * "mobileNumber" to the "Message/Session/GetLogs" endpoint and returns the unwrapped payload. On
 * any exception it logs the error and rethrows.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Message
{
    public class WebMessageLog
    {
        public int ID { get; set; }
        public short DepID { get; set; }
        public long SenderNumber { get; set; }
        public string DepUsername { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string DateSH => Calendar.MiladiToCalture(this.Date);
        public ENWebMessageLogActionType ActionType { get; set; }
        public string ActionTypeAsString => this.ActionType.GetDisplay();

        /// <summary>
        /// Set once when the type is initialized, so a later change to HttpHelpers.ApiUrl does not
        /// reach this class.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl;

        /// <summary>
        /// ID and Date are left at their defaults, 0 and DateTime.MinValue.
        /// </summary>
        public static WebMessageLog Factory(short depid, long senderNumber, string depusername, string description, ENWebMessageLogActionType actiontype)
        {
            try
            {
                return new WebMessageLog { DepID = depid, SenderNumber = senderNumber, DepUsername = depusername, Description = description, ActionType = actiontype };
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static async Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebMessageLog>>> GetLogsAsync(long senderNumber, string userName, string password, CancellationToken token, string apiAddress = null)
        {
            try
            {
                var args = new System.Collections.Generic.Dictionary<string, string> { { "mobileNumber", senderNumber.ToString() } };
                // The root, from apiAddress or apiUrl, is joined by plain string concatenation, so
                // it must end with its own slash.
                var response = await HttpHelpers.GetFromApi<BusinessLayer.ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebMessageLog>>>((apiAddress ?? apiUrl) + "Message/Session/GetLogs", userName, password, ENSource.WebService, token, 3, args).ConfigureAwait(false);
                if (response.HasError)
                    response.throwExceptionIfError();
                // Returns the inner Data, not the outer response wrapper.
                return response.value.Data;
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }

}
