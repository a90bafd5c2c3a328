/*
 * Posts a text message as form fields to a fixed bot sendMessage endpoint and returns the raw
 * response body as a string. The static SendMessageAsync creates a fresh instance and delegates to
 * SendAsync. Failures come back as returned text rather than thrown exceptions, and only
 * unexpected exceptions are also logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Assistance
{
    #region class EitaayarSender

    /// <summary>
    /// This class sends text messages to an Eitaayar bot chat.
    /// </summary>
    public class EitaayarSender
    {
        private static readonly string SendMessageUrl = @"https://eitaayar.ir/api/YOUR_BOT_TOKEN/sendMessage";
        private const string Token = "YOUR_BOT_TOKEN";

        private const string DefaultChatId = "YOUR_CHAT_ID";
        public static Task<string> SendMessageAsync(string text, string chatId = null, CancellationToken cancellationToken = default)
        {
            var sendMessage = new EitaayarSender();
            return sendMessage.SendAsync(text, chatId, cancellationToken);
        }

        public async Task<string> SendAsync(string text, string chatId = null, CancellationToken cancellationToken = default)
        {
            try
            {
                // Null or empty text returns a message string before any request is made.
                if (string.IsNullOrEmpty(text))
                {
                    return "no data for send!";
                }

                // Falls back to DefaultChatId when chatId is null or empty, so SendAsync("hi")
                // posts chat_id=DefaultChatId and text=hi.
                var values = new Dictionary<string, string>
                {
                    { "chat_id", !string.IsNullOrEmpty(chatId) ? chatId : DefaultChatId },
                    { "text", text }
                };

                using (var client = new HttpClient())
                {
                    using (var content = new FormUrlEncodedContent(values))
                    {
                        // The status code is not checked, so an error response's body is returned
                        // just like a success body.
                        var response = await client.PostAsync(SendMessageUrl, content, cancellationToken);
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (HttpRequestException)
            {
                return @"error!";
            }
            catch (OperationCanceledException)
            {
                // An HttpClient timeout raises TaskCanceledException, a subclass, so it also lands
                // here.
                return @"Task Cancelled!";
            }
            catch (Exception e)
            {
                // Only exceptions other than request failures and cancellation reach the error
                // log, and then their message is returned.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                return e.Message;
            }
        }
    }
    #endregion EitaayarSender
}
