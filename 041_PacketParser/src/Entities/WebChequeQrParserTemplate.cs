/*
 * Describes a per-bank list of regular expressions and loads all of them from the web API.
 * GetAllAsync calls the GetAll endpoint under the ChequeQrParserTemplate route and returns the
 * deserialized list. It returns null when the request reports an error or throws.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities
{

    public class WebChequeQrParserTemplate
    {
        /// <summary>
        /// A static initializer, so the value is built from HttpHelpers.ApiUrl once, when the type
        /// is first initialized.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "ChequeQrParserTemplate/";
        public Guid Guid { get; set; }
        public EnBank BankType { get; set; }
        [JsonIgnore]
        public short BankTypeShort => (short)BankType;
        [JsonIgnore]
        public string BankTypeForDisplay => BankType.GetDisplay();
        public List<string> RegexList { get; set; }
        [JsonIgnore]
        public int RegexCount => RegexList?.Count??0;
        /// <summary>
        /// Waits up to 15000 ms by default. A null result means failure, so callers need to tell it
        /// apart from an empty list.
        /// </summary>
        public static async Task<List<WebChequeQrParserTemplate>> GetAllAsync(CancellationToken token = default, int timeOutMiliseconds = 15000)
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<WebResponse<List<WebChequeQrParserTemplate>>> response = await HttpHelpers.GetFromApi<List<WebChequeQrParserTemplate>>(
                               apiUrl + "GetAll"
                               , token
                               , timeOutMiliseconds: timeOutMiliseconds, saveLogForHttpStatus200: true).ConfigureAwait(false);
                if (response.HasError)
                {
                    return null;
                }
                return response.value.Data;
            }
            catch (Exception e)
            {
                // This catch also swallows OperationCanceledException, so a cancelled token
                // produces a logged error and a null result.
                WebErrorLog.Instance.StartLog(e);
            }
            return null;
        }
    }
}
