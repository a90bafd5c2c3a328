/*
 * Wraps a remote activation-code web API: each public method sends one HTTP GET to its own
 * endpoint path and returns the server's reply text as the result value. Every method follows the
 * same path. It builds a query string from its arguments and appends it to the configured base
 * address and the endpoint constant. It then fetches the response through HttpHelpers, merges that
 * call's result into a ReturnedSaveFuncInfoWithValue, and deserializes the body as an
 * ApiWrapperResponseEntity whose Message becomes the value. The only shared state is the base
 * address and the success reporter, both fixed in the constructor, so the methods need no call
 * order and keep nothing between calls.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using Serilog;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.WelreTra.LockApi
{
   public class ActivationCodeApi : IActivationCodeService
   {
      /// <summary>
      /// Told about success only after a response body has been read and parsed; a failed call
      /// never reaches it. The constructor does not check it for null, so a null reporter throws
      /// inside each try and turns an otherwise good reply into an error entry.
      /// </summary>
      readonly ISuccessReporter reporter;
      /// <summary>
      /// Endpoint paths are relative and have no leading slash, so the base address must end in a
      /// slash for the simple string concatenation in each method to form a valid URL. Each method
      /// uses exactly one of these constants.
      /// </summary>
      const string returnActiveCodeEndpoint = "api/v1/activationcode/returnactivecode";
      const string accountingSadeEndpoint = "api/v1/activationcode/accounting-sade";
      const string accountingMotevasetEndpoint = "api/v1/activationcode/accounting-motevaset";
      const string accountingPishrafteEndpoint = "api/v1/activationcode/accounting-pishrafte";
      const string accountingJameEndpoint = "api/v1/activationcode/accounting-jame";
      const string accountingEducatinalEndpoint = "api/v1/activationcode/accounting-Educational";
      const string accountingSpecialEndpoint = "api/v1/activationcode/accounting-special";
      const string tamdidEndpoint = "api/v1/activationcode/tamdid";
      const string attendanceEndpoint = "api/v1/activationcode/attendance";
      const string packageEndpoint = "api/v1/activationcode/package";
      const string callerIdEndpoint = "api/v1/activationcode/callerid";
      const string attendanceLevel1Endpoint = "api/v1/activationcode/attendance-level1";
      const string attendanceLevel2Endpoint = "api/v1/activationcode/attendance-level2";
      const string attendanceLevel3Endpoint = "api/v1/activationcode/attendance-level3";
      const string attendanceLevel4Endpoint = "api/v1/activationcode/attendance-level4";
      const string attendanceLevel5Endpoint = "api/v1/activationcode/attendance-level5";
      /// <summary>
      /// The initializer's value is always overwritten by the constructor, which falls back to the
      /// same default when given null.
      /// </summary>
      readonly string baseAddress = LockApiAddress.BaseAddress;
      public ActivationCodeApi(string baseAddress, ISuccessReporter reporter)
      {
         // A null argument selects the shared default address, and any non-null string, even an
         // empty one, is used as given.
         this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
         this.reporter = reporter;
      }

      /// <summary>
      /// Requests an activation code for this accounting tier. Returns the code text in value on
      /// success, or error entries on failure.
      /// </summary>
      /// <summary>
      /// The code of an add-on package, asked by package name with the accounting tier fields.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetPackageActivationCodeAsync(Package package, string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                          , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         // Starts with no errors and a default (null) value; on any failure the value stays null
         // and only the error entry is added.
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // Arguments are placed into the query by plain string interpolation, so each is
            // rendered with its ToString and is not escaped. The expiredDate text therefore
            // follows the current culture's default date format, and a serial containing '&' or
            // '=' would change the query's shape. A new HttpClient is created for every call, and
            // the token lets the caller cancel the request.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{packageEndpoint}?package={package}&softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            // Copies the helper's outcome into ret before the body is read, so any errors the
            // helper recorded are kept even if the following parse throws.
            ret.AddReturnedValue(t);
            // The server wraps its answer in ApiWrapperResponseEntity and only the Message field
            // is kept. If t.value is null or the body is not that JSON shape, the exception lands
            // in the catch below.
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            // Reached only when the request, the read and the parse all completed without
            // throwing.
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {
            // Every exception, including the OperationCanceledException from a cancelled token, is
            // turned into an error entry. The method therefore does not throw for these, and
            // callers must inspect ret rather than catch.
            ret.AddError(ex.Message);
         }
         // Returned on both paths; callers tell success from failure by the error entries, not by
         // a thrown exception.
         return ret;
      }

      /// <summary>
      /// Same request pattern as the package method, but without the package argument, against the
      /// jame accounting endpoint.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                  , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // The query carries six fields in a fixed order: softwareSerial, lkSerial,
            // accountingPack, days, clientNetNumber, expiredDate. The server reads them by name,
            // so the parameter names in this string must match what it expects.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingJameEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }
      /// <summary>
      /// Same as the jame variant except for the endpoint constant; the query fields and handling
      /// are identical.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                        , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingMotevasetEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }
      /// <summary>
      /// Same as the jame variant except for the endpoint constant; the query fields and handling
      /// are identical.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                        , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingPishrafteEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }
      /// <summary>
      /// Same as the jame variant except for the endpoint constant; the query fields and handling
      /// are identical.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                   , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingSadeEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }
      /// <summary>
      /// Same as the jame variant except for the endpoint constant; the query fields and handling
      /// are identical.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSpecialActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                         , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingSpecialEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }
      /// <summary>
      /// Same as the jame variant except for the endpoint constant, whose path text has an
      /// uppercase letter unlike the others. The request uses that text exactly as written.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingEducationalActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                         , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{accountingEducatinalEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Attendance requests take a HozoorPackage instead of an AccountingPackage. Here it is sent
      /// under the query name package, where the accounting methods use accountingPack.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage package, short days
                                                                                                       , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // The level is encoded in the endpoint path rather than sent as a query field; levels
            // 1 to 3 share this exact query shape.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceLevel1Endpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&package={package}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Identical to level 1 apart from the endpoint constant.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage package, short days
                                                                                                       , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceLevel2Endpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&package={package}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Identical to level 1 apart from the endpoint constant.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage package, short days
                                                                                                       , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceLevel3Endpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&package={package}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Adds extraDeviceCount, which levels 1 to 3 do not take; it sits third in both the
      /// parameter list and the query.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel4(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days
                                                                                                       , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // extraDeviceCount is placed right after lkSerial, and the remaining fields follow in
            // the same order as the lower levels.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceLevel4Endpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&extraDeviceCount={extraDeviceCount}&package={package}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Same as level 4, including extraDeviceCount, but sent to the level 5 endpoint.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel5(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days
                                                                                                       , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceLevel5Endpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&extraDeviceCount={extraDeviceCount}&package={package}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// The generic attendance endpoint gets the level as a query value instead of choosing a
      /// per-level path. For example, level 3 sends level=3 to the shared attendance path. The
      /// short is not range-checked here, so any value is passed on.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAttendanceActivationCodeAsync(short level, string softwareSerial, string lkSerial, HozoorPackage pack, short days
                                                                                                , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // Unlike the per-level methods, the package is sent under the name pack, and level
            // comes first in the query.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{attendanceEndpoint}?level={level}&softwareSerial={softwareSerial}&lkSerial={lkSerial}&pack={pack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);
         }
         return ret;
      }
      /// <summary>
      /// Takes the same arguments and query fields as the accounting tier methods and sends them to
      /// the tamdid endpoint.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> GetTamdidActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days
                                                                                                     , short clientNetNumber, DateTime expiredDate, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{tamdidEndpoint}?softwareSerial={softwareSerial}&lkSerial={lkSerial}&accountingPack={accountingPack}&days={days}&clientNetNumber={clientNetNumber}&expiredDate={expiredDate}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            ret.AddError(ex.Message);

         }
         return ret;
      }


      /// <summary>
      /// Sends a previously issued activation code back to the server, passing only that code. The
      /// server's reply Message becomes the value, the same way as for the code-issuing methods.
      /// </summary>
      public async Task<ReturnedSaveFuncInfoWithValue<string>> ReturnActiveCodeAsync(string activationCode, CancellationToken token)
      {
         var ret = new ReturnedSaveFuncInfoWithValue<string>();
         try
         {
            // The code is the sole query field and is inserted without escaping, so its text
            // reaches the server exactly as given.
            var t = await HttpHelpers.GetStreamAsync(baseAddress + $"{returnActiveCodeEndpoint}?activationCode={activationCode}", new HttpClient(), null, token, true);
            ret.AddReturnedValue(t);
            ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await t.value.Content.ReadAsStringAsync()).Message;
            reporter.ReportSuccess();
         }
         catch (Exception ex)
         {

            // Failures here are recorded the same way as in the issuing methods: an error entry is
            // added and the value stays null.
            ret.AddError(ex.Message);
         }
         // The caller gets the merged helper result, plus the Message on success or the exception
         // text on failure.
         return ret;
      }
   }
}
