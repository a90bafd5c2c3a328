// Stand-in for the web SMS provider's service client (the galtemex web reference): the members SMSWeb calls, with the
// provider's own enums. The provider is an outside server and is not rebuilt: each call posts its arguments as a form
// to <GALTEMEX_SMS_URL>/<method> (default http://localhost:5000/galtemex, this machine) and reads the plain-text
// answer: one value, or values one a line (a received message as from|to|text|Persian date). Nothing answers there
// unless a test starts its own listener; a failed call throws, as the service client does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace galtemex
{
    public enum SendType { StaticText, DynamicText }

    public enum Mode { Alert, SaveInPhone, SaveInSim }

    public enum ReceiveType { All, Top, Down, WithDate, UnRead }

    public class ReceiveSMS
    {
        public string FromNumber { get; set; }
        public string ReceiveNumber { get; set; }
        public string SmsText { get; set; }
        public string Date { get; set; }
    }

    public class SMS
    {
        private static readonly HttpClient Client = new HttpClient();

        public string Url { get; set; } = Environment.GetEnvironmentVariable("GALTEMEX_SMS_URL") ?? "http://localhost:5000/galtemex";

        private string[] Call(string method, params (string Name, object Value)[] args)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (var (name, value) in args)
            {
                if (value is System.Collections.IEnumerable list && !(value is string))
                    form.AddRange(list.Cast<object>().Select(v => new KeyValuePair<string, string>(name, Convert.ToString(v))));
                else
                    form.Add(new KeyValuePair<string, string>(name, Convert.ToString(value)));
            }
            var response = Client.PostAsync(Url.TrimEnd('/') + "/" + method, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult()
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static (string, object) A(string name, object value) => (name, value);

        public string GetCredit(string username, string password, string domain) =>
            Call(nameof(GetCredit), A("username", username), A("password", password), A("domain", domain)).FirstOrDefault();

        public long[] SendSms(string username, string password, string domain, string[] message, string[] mobile, string lineNumber, SendType type, Mode mode) =>
            Call(nameof(SendSms), A("username", username), A("password", password), A("domain", domain), A("message", message), A("mobile", mobile),
                A("lineNumber", lineNumber), A("type", type), A("mode", mode)).Select(long.Parse).ToArray();

        public int SendFutureSms(string username, string password, string domain, string lineNumber, string mobile, string date, string time, string message) =>
            int.Parse(Call(nameof(SendFutureSms), A("username", username), A("password", password), A("domain", domain), A("lineNumber", lineNumber),
                A("mobile", mobile), A("date", date), A("time", time), A("message", message)).First());

        public int[] GetAllDelivery(string username, string password, string domain, long[] ids, string lineNumber) =>
            Call(nameof(GetAllDelivery), A("username", username), A("password", password), A("domain", domain), A("id", ids), A("lineNumber", lineNumber))
                .Select(int.Parse).ToArray();

        public int[] GetDelivery(string username, string password, string domain, long[] ids) =>
            Call(nameof(GetDelivery), A("username", username), A("password", password), A("domain", domain), A("id", ids)).Select(int.Parse).ToArray();

        public string CheckSendFuture(string username, string password, string domain, int id) =>
            Call(nameof(CheckSendFuture), A("username", username), A("password", password), A("domain", domain), A("id", id)).FirstOrDefault();

        public int GetCountAll(string username, string password, string domain) =>
            int.Parse(Call(nameof(GetCountAll), A("username", username), A("password", password), A("domain", domain)).First());

        public int GetCount(string username, string password, string domain, string lineNumber) =>
            int.Parse(Call(nameof(GetCount), A("username", username), A("password", password), A("domain", domain), A("lineNumber", lineNumber)).First());

        public ReceiveSMS[] GetRecivedSms(string username, string password, string domain, ReceiveType type, int? count, string date1, string date2) =>
            Received(Call(nameof(GetRecivedSms), A("username", username), A("password", password), A("domain", domain), A("type", type),
                A("count", count), A("date1", date1), A("date2", date2)));

        public ReceiveSMS[] GetRecivedSmsWithNumber(string username, string password, string domain, ReceiveType type, string lineNumber, int? count, string date1, string date2) =>
            Received(Call(nameof(GetRecivedSmsWithNumber), A("username", username), A("password", password), A("domain", domain), A("type", type),
                A("lineNumber", lineNumber), A("count", count), A("date1", date1), A("date2", date2)));

        private static ReceiveSMS[] Received(string[] lines) => lines.Select(l => l.Split('|')).Where(f => f.Length >= 4)
            .Select(f => new ReceiveSMS { FromNumber = f[0], ReceiveNumber = f[1], SmsText = f[2], Date = f[3] }).ToArray();
    }
}
