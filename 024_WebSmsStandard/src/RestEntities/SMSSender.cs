using Nito.AsyncEx;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using WebSmsStandard.RestEntities;

#if false // a repeat of PacketParser.Entities.ResponseResult (the same two values), which the response models use
namespace WebSmsStandard.RestEntities
{
    public enum ResponseResult
    {
        Failed = 0, Succeeded = 1
    }
}
#endif

namespace WebSmsStandard
{
    public class SMSSender
    {
        public async Task<long[]> SendSmsAsync(string ApiKey,
            string message,
             string numbers, List<string> SenderNumbers)
        {
            try
            {
                var messages = new List<WebMessage>() { new WebMessage() { Message = message, Numbers = numbers } };
                return await SendSmsAsync(ApiKey, messages, SenderNumbers);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"SendSmsAsync// string messages,string number// messages:{message}//number:{numbers}");
                if (ex.Message.Contains("The request failed with HTTP status 417"))
                {
                    return new long[] { -417L };
                }
                else return new long[] { -80L };
            }
        }
        /// <summary>
        /// Sends the SMS.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="phoneNumbers">The phone numbers.</param>
        public  long[] SendSms(string ApiKey,
            List<string> messages,
            List<string> phoneNumbers,
            List<string> SenderNumbers)
        {
            int line = 0;
            if (messages is null) throw new ArgumentNullException(nameof(messages));
            if (!messages.Any()) throw new ArgumentException("The list is empty", nameof(messages));
            if (phoneNumbers is null) throw new ArgumentNullException(nameof(phoneNumbers));
            if (!phoneNumbers.Any()) throw new ArgumentException("The list is empty", nameof(phoneNumbers));
            if (messages.Count != phoneNumbers.Count) throw new ArgumentException("Phonenumbers count and messages count must be equal");

            try
            {
                line = 10000;
                if (string.IsNullOrEmpty(ApiKey)) throw new ArgumentException(nameof(ApiKey));
                line = 10003;
                if (!SenderNumbers.Any()) throw new ArgumentException(nameof(SenderNumbers));
                line = 100;
                foreach (var message in messages)
                {
                    line = 101;
                    if (string.IsNullOrEmpty(message))
                    {
                        line = 102;
                        throw new NullReferenceException($"message is null/Messages Count=>{messages?.Count ?? 0}");
                    }
                }
                line = 2;
                foreach (var number in phoneNumbers)
                {
                    if (string.IsNullOrEmpty(number))
                        throw new NullReferenceException();
                }

                line = 5;
                var getResult = AsyncContext.Run<long[]>( () => SendSmsAsync(ApiKey, messages, phoneNumbers, SenderNumbers));
                return getResult;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "method1\r\n" +
                        $"Line:{line}\r\n" +
                        $"SenderNumber:{SenderNumbers}\r\n" +
                        "Mobiles:" + String.Join(",", phoneNumbers) + "\r\rMessages:" + String.Join("<->", messages));
                return new long[] { -120L };
            }
        }
        public async Task<long[]> SendSmsAsync(string ApiKey, List<WebMessage> messages, List<string> SenderNumbers)
        {
            if (messages is null) throw new ArgumentNullException(nameof(messages));
            if (string.IsNullOrEmpty(ApiKey)) throw new ArgumentException(nameof(ApiKey));
            if (!SenderNumbers.Any()) throw new ArgumentException(nameof(SenderNumbers));
            int line = 0;
            try
            {
                List<string> listMSG = new List<string>();
                List<string> listNum = new List<string>();
                if (messages != null)
                {
                    foreach (var message in messages)
                    {
                        if (message != null)
                        {
                            foreach (var mobile in message.Mobiles)
                            {
                                line = 1;
                                listMSG.Add(message.Message);
                                line = 2;
                                listNum.Add(mobile.ToString());
                                line = 3;
                            }
                        }
                    }
                }
                line = 5;
                return await SendSmsAsync(ApiKey, listMSG, listNum, SenderNumbers);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line{line}// SendSmsAsync//List<WebMessage> messages//{PacketParser.Json.ToStringJson(messages)}");
                return new long[] { -90L };
            }

        }
        private async Task<long[]> SendSmsAsync(string apiKey, List<string> listMSG, List<string> listNum, List<string> SenderNumbers, short tryCount = 10)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;
            line = 7;
            var model = new SmsModelV3
            {
                ApiKey = apiKey,
                senderNumbers = SenderNumbers,
                smsTexts = listMSG,
                receiverNumbers = listNum
            };
            using (new RetryClientFactory(tryCount, 2000).GetClient())
            {
                line = 8;
                HttpResponseMessage response;
                try
                {
                    response = await PacketParser.HttpHelpers.PostStreamAsync(model, Endpoints.Galtemex.SendSmsV3);
                }
                catch (TaskCanceledException)
                {
                    return new long[] { -119L };
                }
                catch (InvalidOperationException)
                {
                    return new long[] { -112L };
                }
                catch (HttpRequestException ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "method2//EndPoint:" + Endpoints.Galtemex.SendSmsV3);
                    return new long[] { -110L };
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Error(ex, $"method2//Error while sending sms to API. sendSms_2 line:{line}");
                    return new long[] { -113L };
                }
                line = 10;
                if (response != null)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        line = 110;
                        try
                        {
                            var result = await PacketParser.HttpHelpers.ReadJsonResponseAsync<ActiveSendJsonResponse>(response);
                            line = 111;
                            if (result?.Result != null)
                            {
                                line = 112;
                                return result.Result.ToArray();
                            }
                            else
                            {
                                line = 113;
                                return new long[] { -123L };
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            return new long[] { -122L };
                        }
                        catch (Exception ex)
                        {
                            string description = $"method2//Error while parsing sms response payload.\r\n" +
                            $"The response model has probably changed.\r\n➡️sendSms_2\r\n" +
                            $"line:{line}";
                            if (ex.Message.Contains("Stream was not readable"))
                                Serilog.Log.Warning(ex, description);
                            else Serilog.Log.Error(ex, description);
                            return new long[] { -121L };
                        }
                    }

                    else
                    {
                        return new long[] { -120L };
                    }
                }
            }
            return new long[] { -120L };
        }
        [Obsolete("Use v2")]
        public async Task<long[]> SendSmsAsyncV1(string Username, string Pass, string Domain, List<string> listMSG, List<string> listNum, string SenderNumber, short tryCount = 10)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;
            line = 7;
            var model = new SmsModelV1
            {
                UserName = Username,
                Password = Pass,
                Domain = Domain,
                SenderNumber = SenderNumber,
                Texts = string.Join(",", listMSG),
                PhoneNumbers = string.Join(",", listNum)
            };
            using (new RetryClientFactory(tryCount, 2000).GetClient())
            {
                line = 8;
                HttpResponseMessage response;
                try
                {
                    response = await PacketParser.HttpHelpers.PostStreamAsync(model, Endpoints.Galtemex.SendSmsV1);
                }
                catch (TaskCanceledException)
                {
                    return new long[] { -117L };
                }
                catch (InvalidOperationException)
                {
                    return new long[] { -112L };
                }
                catch (HttpRequestException ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "EndPoint:" + Endpoints.Galtemex.SendSmsV1);
                    return new long[] { -110L };
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Error(ex, $"Error while sending sms to API. sendSms_2 line:{line}");
                    return new long[] { -113L };
                }
                line = 10;
                if (response != null)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        line = 11;
                        try
                        {
                            var result = await PacketParser.HttpHelpers.ReadJsonResponseAsync<ActiveSendJsonResponse>(response);
                            if (result?.Result != null)
                                return result.Result.ToArray();
                            else
                            {
                                return new long[] { -114L };
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            return new long[] { -116L };
                        }
                        catch (Exception ex)
                        {
                            string description = $"Error while parsing sms response payload. The response model has probably changed. sendSms_2 line:{line}";
                            PacketParser.Entities.WebErrorLog.Instance.Warning(ex, description);
                            return new long[] { -115L };
                        }
                    }
                    else
                    {
                        return new long[] { -118L };
                    }
                }
            }
            return new long[] { -118L };
        }


        public async Task<int[]> GetDeliveryAsync(string ApiKey, IEnumerable<long> smsId)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;
            try
            {
                line = 1;
                if (smsId is null || smsId?.Count() == 0) return null;
                line = 3;
                using (var client = new HttpClient())
                {
                    line = 4;
                    var content = new StringContent("[" + string.Join(",", smsId) + "]", System.Text.Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Add("ApiKey", ApiKey);
                    line = 10;
                    var res = await client.PostAsync(Endpoints.Galtemex.GetDelivery, content);
                    line = 11;
                    if (res.IsSuccessStatusCode)
                    {
                        line = 12;
                        string st = await res.Content.ReadAsStringAsync();
                        line = 13;
                        var response = PacketParser.Json.FromJson<GaltemexGetDeliveryResponse>(st);
                        if (response == null) return null;
                        line = 14;
                        if (response.Message == ResponseResult.Succeeded) return response.Result.ToArray();
                        line = 15;
                    }
                    line = 200;
                    throw new Exception($"res.IsSuccessStatusCode is false!//Wrong response status code//smsId:{smsId}/ResCode:{res?.StatusCode}");
                }
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                return null;
            }
        }
        static string FixDomain(string Domain)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string D = Domain.ToLower().Replace(".com", "").Replace(".ir", "");
                return D;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
    }
}
