/*
 * Tax-service data: a login result, the outcome of sending one invoice, and tracking results
 * fetched from the tax API. InvoiceTrackingEventArgs.FactoryMethod checks an order guid, reference
 * id and uid and builds a tracking request from them. GetFromApiAsync takes a connection wrapping
 * such requests, sends the first one with the department, user and client ids to the ordertracking
 * endpoint, and returns the result list or an error. Each tracking result derives its error code
 * and message text from its Data.Error list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using Serilog;

namespace PacketParser.EventArgs.TaxService
{
    public class TaxLoginEventArgs
    {
        public string Token { get; set; }
        public long TimeOutExpire { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// A login counts as valid whenever a token is present, whatever the message or expiry; a
        /// null or empty token makes it invalid.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Token);
    }

    public class TaxInvoiceResultEventArgs
    {
        public string InternaleSerial { get; set; }

        public Guid OrderGuid { get; set; }

        public Document OrderType { get; set; }

        public EnTaxResult TaxResult { get; set; }

        public string TaxRefrenceNumber { get; set; }

        public string TaxResultErrorCode { get; set; }

        public string TaxResultMessage { get; set; }

        public string Uid { get; set; }

        public DateTime? TaxSendDate { get; set; }

        public ENAction Action { get; set; }
    }

    public class TaxInvoiceTrackingEventArgs
    {
        /// <summary>
        /// Built once, when the type is first used, from HttpHelpers.ApiUrl, so that base URL must
        /// be set and end with a slash by then; later changes to it are not picked up.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "api/Tax/";
        /// <summary>
        /// Only the first entry of ConnectionData is sent, so a connection holding several tracking
        /// requests gets results for one of them. An empty list makes First throw. That exception,
        /// like a failed or cancelled HTTP call, lands in the catch and comes back as an error on
        /// the response instead of being rethrown.
        /// </summary>
        public static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<TaxInvoiceTrackingEventArgs>>> GetFromApiAsync(ConnectionEventArgs<InvoiceTrackingEventArgs> connection, string clientID, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            var response = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<TaxInvoiceTrackingEventArgs>>();
            try
            {
                var par = new Dictionary<string, string>
                {
                    {"depID", connection.Connection.DepId.ToString()},
                    {"userID", connection.Connection.UserId.ToString()},

                    {"refID", connection.ConnectionData.First().RefrenceId},
                    {"orderGuid", connection.ConnectionData.First().OrderGuid.ToString()},
                    {"clientID",  clientID},
                    {"uID", connection.ConnectionData.First().Uid}
                };

                // The tracking list arrives wrapped in rz.value.Data; a timeout of 15000 and the
                // caller's token are passed through.
                var rz = await HttpHelpers.GetFromApi<List<TaxInvoiceTrackingEventArgs>>(apiUrl + "ordertracking", token, parameters: par, timeOut: 15000);
                response.value = rz.value.Data;
            }
            catch (Exception ex)
            {
                // Logs with an empty message and stores only ex.Message on the response, so
                // callers see the text but not the stack trace.
                Log.Error(ex, "");
                response.AddError(ex.Message);
            }

            return response;
        }

        public string ReferenceNumber { get; set; }

        public string Uid { get; set; }

        public string Status { get; set; }

        public InvoiceTrackingModel Data { get; set; }

        public string PacketType { get; set; }

        public string FiscalId { get; set; }

        public Guid OrderGuid { get; set; }

        public EnTaxResult TaxApiResponse { get; set; }

        /// <summary>
        /// Failed when Data holds any error, otherwise Accepted; a null Data or null error list
        /// also yields Accepted.
        /// </summary>
        [Obsolete("please use TaxApiResponse instead!")]
        public EnTaxResult Result => 
            Data?.Error?.Any() == true ? 
                EnTaxResult.Failed : 
                EnTaxResult.Accepted;

        public string ErrorCode
        {
            get
            {
                // Returns "" when Data or its error list is null or empty. Otherwise joins each
                // error's code with CRLF, so codes "E1" and "E2" give "E1\r\nE2".
                if (Data?.Error?.Any() != true) return "";

                return string.Join("\r\n", Data?.Error?.Select(q => q.Code).ToList());
            }
        }

        public string ErrorMessage
        {
            get
            {
                // Same rule as ErrorCode, joining the messages instead of the codes.
                if (Data?.Error?.Any() != true) return "";

                return string.Join("\r\n", Data?.Error?.Select(q => q.Message).ToList());
            }
        }

        /// <summary>
        /// A string, separate from the enum TaxApiResponse above, although the two names differ by
        /// one letter.
        /// </summary>
        public string TaxApiRsponse { get; set; }
    }

    public class InvoiceTrackingModel
    {
        public string ConfirmationReferenceId { get; set; }

        public bool Success { get; set; }

        public List<InvoiceTrackingResultModel> Error { get; set; }
    }

    public class InvoiceTrackingResultModel
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }

    public class InvoiceTrackingEventArgs
    {
        public Guid OrderGuid { get; set; }

        public string RefrenceId { get; set; }

        public string Uid { get; set; }

        /// <summary>
        /// برای استعلام پیگیری مودیان
        /// </summary>
        public static InvoiceTrackingEventArgs FactoryMethod(string orderguid, string refID, string uID)
        {
            // The error text is built outside the try so the catch can log the same text.
            var errors = new StringBuilder();
            try
            {
                bool isvalid = true;
                Guid guid = Guid.Empty;

                // Every check runs even after an earlier one fails, so the logged text lists each
                // bad value on its own line; a null or non-guid orderguid fails here.
                if (!Guid.TryParse(orderguid, out guid))
                {
                    errors.AppendLine("شناسه فاکتور وارد نشده است");
                    isvalid = false;
                }

                if (string.IsNullOrEmpty(refID))
                {
                    errors.AppendLine("کد پیگیری وارد نشده است");
                    isvalid = false;
                }

                if (string.IsNullOrEmpty(uID))
                {
                    errors.AppendLine("uid وارد نشده است");
                    isvalid = false;
                }

                if (!isvalid)
                {
                    // The exception is caught just below, so invalid input ends in a log entry and
                    // a null return; callers must check for null rather than catch.
                    throw new Exception(errors.ToString());
                }

                var args = new InvoiceTrackingEventArgs
                {
                    OrderGuid = guid,
                    RefrenceId = refID,
                    Uid = uID
                };

                return args;
            }
            catch (Exception ex)
            {
                Log.Error(ex, errors.ToString());
            }
            return null;
        }
    }
}
