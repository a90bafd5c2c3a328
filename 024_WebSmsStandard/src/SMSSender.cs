/*
 * Sends SMS messages and queries account credit and delivery status against a remote HTTP API.
 * Three SendSmsAsync overloads validate their input and reshape it into two parallel lists, one
 * message text per phone number. They then hand off to the overload that takes those lists and a
 * tryCount, which posts a single model through a retrying client. Most sending failures come back
 * as a one-element array holding a negative code rather than as an exception. The credit and
 * delivery lookups post form-encoded credentials. Every caller here passes the domain through
 * FixDomain first.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs.Sms;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using WebSmsStandard.RestEntities;

namespace WebSmsStandard
{
    public static class SmsSender
    {
        /// <summary>
        /// Wraps one text and one numbers string into a single WebMessage and delegates to the
        /// WebMessage-list overload, which expands it per mobile.
        /// </summary>
        public static async Task<long[]> SendSmsAsync(string Username, string Pass, string Domain, string message, string numbers, string SenderNumber,
            System.Threading.CancellationToken token = default)
        {
            try
            {
                // Cancellation is observed only here. A cancelled token throws into the catch
                // below, and since its message lacks the 417 text, the call returns -80.
                token.ThrowIfCancellationRequested();
                var messages = new List<WebMessage>
                            {
                                new WebMessage
                                {
                                    Caption = message,
                                    Numbers = numbers
                                }
                            };
                return await SendSmsAsync(Username, Pass, Domain, messages, SenderNumber);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"SendSmsAsync// string messages,string number// messages:{message}//number:{numbers}", "SendSmsAsync");
                // The HTTP 417 case is recognised only by matching the exception message text. Any
                // other failure, including argument exceptions thrown by the delegated overload,
                // maps to -80.
                if (ex.Message.Contains("The request failed with HTTP status 417")) return new[] { -417l };
                return new[] { -80l };

            }
        }
        /// <summary>
        /// messages count must be match with phoneNumbers count
        /// </summary>
        public static async Task<long[]> SendSmsAsync(string Username, string Pass, string Domain, List<string> messages, List<string> phoneNumbers, string SenderNumber)
        {
            // Records how far the method got, so the catch can log it. The values are progress
            // markers, not sequential positions.
            int line = 0;
            // These checks run outside the try, so null, empty or mismatched lists throw to the
            // caller instead of becoming a -120 result.
            if (messages == null) throw new ArgumentNullException(nameof(messages));
            if (messages?.Count == 0) throw new ArgumentException("The list is empty", nameof(messages));
            if (phoneNumbers == null) throw new ArgumentNullException(nameof(phoneNumbers));
            if (phoneNumbers?.Count == 0) throw new ArgumentException("The list is empty", nameof(phoneNumbers));
            // The lists are paired by index: message i is sent to phone number i, so both must
            // have the same length.
            if (!(messages.Count == phoneNumbers.Count)) throw new ArgumentException("Phonenumbers count and messages count must be equal");

            try
            {
                // From here on, any exception is caught, logged and turned into -120, including
                // the credential checks that follow.
                line = 10000;
                if (string.IsNullOrEmpty(Username)) throw new ArgumentException("Username");
                Username = Username;
                line = 10001;
                if (string.IsNullOrEmpty(Pass)) throw new ArgumentException("Pass");
                Pass = Pass;
                line = 10002;
                if (string.IsNullOrEmpty(Domain)) throw new ArgumentException("Domain");
                Domain = Domain;
                line = 10003;
                if (string.IsNullOrEmpty(SenderNumber)) throw new ArgumentException("SenderNumber");
                SenderNumber = SenderNumber;
                line = 100;
                foreach (var message in messages)
                {
                    line = 101;
                    if (string.IsNullOrEmpty(message))
                    {
                        line = 102;
                        // An empty or null message throws NullReferenceException inside the try,
                        // so the caller receives -120 rather than this exception.
                        throw new NullReferenceException($"message is null/Messages Count=>{messages?.Count}");
                    }

                }
                line = 2;
                // An empty or null number is rejected the same way, and the caller also receives
                // -120.
                foreach (var number in phoneNumbers) if (string.IsNullOrEmpty(number)) throw new NullReferenceException();
                line = 3;
                Domain = FixDomain(Domain);
                line = 5;

                // Delegates to the sending overload with tryCount 10, which is the same as that
                // overload's default.
                return await SendSmsAsync(Username, Pass, Domain, messages, phoneNumbers, SenderNumber, 10);
            }
            catch (Exception exp)
            {
                // The log includes the progress marker, the user name, every number and every
                // message, but masks the password.
                WebErrorLog.Instance.StartLog(exp,
                    "method1\r\n" +
                    $"Line:{line}\r\n" +
                    $"UserName:{Username}\r\n" +
                    "Pass:***\r\n" +
                    $"SenderNumber:{SenderNumber}\r\n" +
                    $"Domain:{Domain}\r\n" +
                    $"Mobiles:{string.Join(",", phoneNumbers)}\r\r" +
                    $"Messages:{string.Join("<->", messages)}", "SendSmsAsync");
                return new[] { -120l };
            }
        }

        public static async Task<long[]> SendSmsAsync(string Username, string Pass, string Domain,
            List<WebMessage> messages, string SenderNumber)
        {
            // A null list and empty credentials throw here, before the try, so they never turn
            // into the -90 code.
            if (messages == null) throw new ArgumentNullException(nameof(messages));

            if (string.IsNullOrEmpty(Username)) throw new ArgumentException("Username");
            Username = Username;
            if (string.IsNullOrEmpty(Pass)) throw new ArgumentException("Pass");
            Pass = Pass;
            if (string.IsNullOrEmpty(Domain)) throw new ArgumentException("Domain");
            Domain = Domain;
            if (string.IsNullOrEmpty(SenderNumber)) throw new ArgumentException("SenderNumber");
            SenderNumber = SenderNumber;

            int line = 0;
            try
            {
                var listMSG = new List<string>();
                var listNum = new List<string>();
                if (messages != null)
                {
                    foreach (var message in messages)
                    {
                        // Null entries are skipped instead of failing the whole batch.
                        if (message == null) continue;

                        // Flattens each message into one caption per mobile. For example, a
                        // message with three mobiles adds three copies of its caption to listMSG
                        // and three numbers to listNum, keeping both lists aligned.
                        foreach (var msgGroup in message.Mobiles)
                        {
                            line = 1;
                            listMSG.Add(message.Caption);
                            line = 2;
                            listNum.Add(msgGroup.ToString());
                            line = 3;
                        }

                    }
                }
                line = 4;
                Domain = FixDomain(Domain);
                line = 5;
                // If every message was null or had no mobiles, both lists are empty here, and they
                // still reach the request because this path does not check for emptiness.
                return await SendSmsAsync(Username, Pass, Domain, listMSG, listNum, SenderNumber, 10);
            }
            catch (Exception exp)
            {
                // Any exception, such as a null Mobiles collection, is logged with the input list
                // serialised to JSON and yields -90.
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line{line}// SendSmsAsync//List<WebMessage> messages//{messages.ToStringJson()}");
                return new[] { -90l };
            }
        }

        /// <summary>
        /// Message count must match with number count!
        /// </summary>
        public static async Task<long[]> SendSmsAsync(string Username, string Pass, string Domain, List<string> listMSG,
            List<string> listNum, string SenderNumber, short tryCount = 10)
        {
            // The monitor is disposed in the outer finally, so it is released on every return
            // path, including the early error codes.
            var stopWatch = new JaegerMonitor("SendSmsAsync");
            {
                try
                {
                    int line = 0;
                    line = 7;

                    var model = new SmsModelV2
                    {
                        UserName = Username,
                        Password = Pass,
                        Domain = Domain,
                        SenderNumber = SenderNumber,
                        Messages = listMSG,
                        Numbers = listNum
                    };



                    HttpResponseMessage response;
                    // The client is built from tryCount and 2000 and is disposed in the inner
                    // finally after the response has been read or an error code returned.
                    var client = new RetryClientFactory(tryCount, 2000).GetClient();
                    try
                    {
                        line = 8;
                        var url = Endpoints.Galtemex.SendSmsV2;

                        try
                        {
                            // Each send failure maps to its own code: cancellation gives -119,
                            // InvalidOperationException gives -112, HttpRequestException gives
                            // -110 and anything else gives -113. Only the last two are logged. The
                            // specific catches must stay ahead of the general one.
                            response = await model.PostStreamAsync(url, client);
                        }
                        catch (TaskCanceledException)
                        {
                            return new[] { -119l };
                        }
                        catch (InvalidOperationException)
                        {
                            return new[] { -112l };
                        }
                        catch (HttpRequestException httpEx)
                        {
                            WebErrorLog.Instance.StartLog(httpEx, "method2//EndPoint:" + url);
                            return new[] { -110l };
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.Instance.Error(ex, $"method2//Error while sending sms to API. sendSms_2 line:{line}");
                            return new[] { -113l };
                        }
                        line = 10;


                        // A null response or a non-success status skips parsing and falls through
                        // to -120.
                        if (response != null && response.IsSuccessStatusCode)
                        {
                            line = 110;
                            try
                            {
                                // Parsing happens while the client is still undisposed, because
                                // the finally runs only after this block returns.
                                var result = await response.ReadJsonResponseAsync<ActiveSendJsonResponse>();
                                line = 111;
                                if (result != null && result.Result != null)
                                {
                                    line = 112;
                                    // The returned array comes from the response body. Its length
                                    // is whatever the API sent, not necessarily the number of
                                    // messages given.
                                    return result.Result.ToArray();
                                }
                                line = 113;
                                // A success status whose body lacks a Result is reported as -123.
                                return new[] { -123l };
                            }
                            catch (OperationCanceledException)
                            {
                                // A cancellation during reading gives -122. Other parse failures
                                // give -121 and are logged as a warning when the stream was
                                // unreadable and as an error otherwise.
                                return new[] { -122l };
                            }
                            catch (Exception ex)
                            {
                                var description = "method2//Error while parsing sms response payload.\r\n" +
                                                  "The response model has probably changed.\r\n" +
                                                  "➡️sendSms_2\r\n" +
                                                  $"line:{line}";
                                if (ex.Message.Contains("Stream was not readable"))
                                    Log.Warning(ex, description);
                                else
                                    Log.Error(ex, description);
                                return new[] { -121l };
                            }

                        }

                        return new[] { -120l };

                    }
                    finally
                    {
                        client.Dispose();
                    }
                }
                finally
                {
                    stopWatch.Dispose();
                }
            }
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<decimal>> GetCreditAsync(string Username, string Pass, string Domain)
        {
            var stopWatch = new JaegerMonitor("GetCreditAsync");
            {
                try
                {
                    int line = 0;
                    // Errors are reported through ret, never thrown. The caller tells success from
                    // failure through ret, whose value is set only when the API reports Succeeded.
                    var ret = new ReturnedSaveFuncInfoWithValue<decimal>();
                    try
                    {
                        line = 1;
                        // A null domain makes FixDomain throw, and the catch below then records
                        // that exception in ret.
                        Domain = FixDomain(Domain);
                        line = 3;
                        using (var client = new HttpClient())
                        {
                            line = 4;

                            // Credentials and the normalised domain are sent as form fields, not
                            // JSON.
                            var content = new FormUrlEncodedContent(new[]
                                {
                                    new KeyValuePair<string, string>("UserName", Username),
                                    new KeyValuePair<string, string>("Password", Pass),
                                    new KeyValuePair<string, string>("Domain", Domain)
                                });
                            line = 10;
                            var res = await client.PostAsync(Endpoints.Galtemex.GetCredit, content);
                            line = 11;
                            if (res.IsSuccessStatusCode)
                            {
                                line = 12;
                                var st = await res.Content.ReadAsStringAsync();
                                line = 13;
                                var response = Json.FromJson<GaltemexGetCreditResponse>(st);
                                // A body that deserialises to null is reported as an error instead
                                // of being dereferenced.
                                if (response == null) return ret.AddError("response == null");
                                line = 14;
                                // A success status whose Message is not Succeeded also falls
                                // through to the error below, so that error text is used for both
                                // cases.
                                if (response.Message == ResponseResult.Succeeded)
                                {
                                    ret.value = response.Credit.ParseToDecimal();
                                    return ret;
                                }

                                line = 15;
                            }

                            line = 200;
                            ret.AddError($"res.IsSuccessStatusCode is false!" +
                                         $"//Wrong response status code" +
                                         $"//UserName:{Username}/Pass:***/domain:{Domain}/ResCode:{res?.StatusCode}");
                            return ret;
                        }
                    }
                    catch (OperationCanceledException exp)
                    {
                        // Cancellation is recorded in ret without being logged. Other exceptions
                        // are both recorded and logged with the progress marker.
                        ret.AddReturnedValue(exp);
                    }
                    catch (Exception exp)
                    {
                        ret.AddReturnedValue(exp);
                        WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                    }
                    // This is reached only after one of the catches above has run.
                    return ret;
                }
                finally
                {
                    stopWatch.Dispose();
                }
            }
        }

        public static async Task<int[]> GetDeliveryAsync(string Username, string Pass, string Domain, IEnumerable<long> smsId, string lineNumber)
        {
            var stopWatch = new JaegerMonitor("GetDeliveryAsync");
            {
                try
                {
                    int line = 0;
                    try
                    {
                        line = 1;

                        // Null and empty id sequences return null without a request. Callers must
                        // therefore treat null as "no delivery data" in every failure case, not
                        // only this one.
                        if (smsId == null || smsId?.Count() == 0) return null;
                        line = 2;
                        Domain = FixDomain(Domain);
                        line = 3;
                        using (var client = new HttpClient())
                        {
                            line = 4;

                            var content = new FormUrlEncodedContent(new[]
                                {
                                    new KeyValuePair<string, string>("UserName", Username),
                                    new KeyValuePair<string, string>("Password", Pass),
                                    new KeyValuePair<string, string>("Domain", Domain),
                                    new KeyValuePair<string, string>("SmsId", $"{string.Join(",", smsId)}"),
                                    new KeyValuePair<string, string>("LineNumber", lineNumber)
                                });
                            line = 10;
                            var res = await client.PostAsync(Endpoints.Galtemex.GetDelivery, content);
                            line = 11;
                            if (res.IsSuccessStatusCode)
                            {
                                line = 12;
                                var st = await res.Content.ReadAsStringAsync();
                                line = 13;
                                var response = Json.FromJson<GaltemexGetDeliveryResponse>(st);
                                if (response == null) return null;
                                line = 14;
                                if (response.Message == ResponseResult.Succeeded)
                                    return response.Result.ToArray();
                                line = 15;
                            }

                            line = 200;
                            // This exception is thrown only to reach the catch below, which logs
                            // it and returns null.
                            throw new Exception($"res.IsSuccessStatusCode is false!" +
                                $"//Wrong response status code" +
                                $"//UserName:{Username}/Pass:***/domain:{Domain}/smsId:{smsId}/ResCode:{res?.StatusCode}");
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation returns null without logging, the same result the other
                        // failures give.
                        return null;
                    }
                    catch (Exception exp)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
                        return null;
                    }
                }
                finally
                {
                    stopWatch.Dispose();
                }
            }
        }

        /// <summary>
        /// remove .com
        /// remove .ir
        /// make to lower
        /// return
        /// </summary>
        private static string FixDomain(string Domain)
        {
            using (new JaegerMonitor("FixDomain"))
            {
                try
                {
                    // Lowercases the domain first, so the replacements match any casing. For
                    // example, "Shop.Example.IR" becomes "shop.example". The suffixes are removed
                    // wherever they occur in the string, not only at its end.
                    var temp = Domain.ToLower().Replace(".com", "").Replace(".ir", "");
                    return temp;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp, "");
                    // The exception is logged and then rethrown. Each caller invokes this inside
                    // its own try, so that caller's error handling decides the final result.
                    throw;
                }
            }
        }
    }
}
