using PacketParser.Payamak.Client;
using PacketParser.Payamak.Models;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;
using PacketParser.Entities;

namespace LordaZo.DTO
{
    public class PayamakClient
    {
        /// <summary>
        /// Runs until the token is cancelled.
        /// </summary>
        public static async Task UpdateTokenAsync(string connectionString, CancellationToken token = default)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    #region Refresh Saved Token
                    var info = await SMSNet_Account.GetAllAsync(connectionString, token);

                    // A failed load or an empty list skips the pass without logging.
                    if (!info.HasError && info.value?.Any() == true)
                    {
                        foreach (var item in info.value)
                        {
                            // Only accounts without a token are requested, so a stored token is
                            // never replaced by this loop.
                            if (item is null || !string.IsNullOrEmpty(item.Token))
                                continue;
                            var model = new PayamakAuthorizationModel
                            {
                                Title = item.Title,
                                UserName = item.Username,
                                Password = item.Password,
                                DomainName = item.Domain
                            };
                            // The full name is needed because this class shares the name
                            // PayamakClient.
                            var res = await PacketParser.Payamak.Client.PayamakClient.GetTokenAsync(model);
                            // A missing or empty token leaves the account unsaved, so it is
                            // retried on the next pass.
                            if (!string.IsNullOrEmpty(res?.Value?.Token))
                            {
                                item.Token = res.Value.Token;
                                await SMSNet_Account.SaveAsync(connectionString, item, token);
                            }
                        }
                    }
                    #endregion
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is not an error; the loop condition ends the job.
                }
                catch (Exception ex)
                {
                    // این یک استثنا جدید است که باید ثبت شود
                    WebErrorLog.Instance.StartLog(ex, "", nameof(UpdateTokenAsync));
                }
                finally
                {
                    // The wait sits in finally so every pass, including one that threw, is
                    // followed by a pause of 300000 ms, which is five minutes, ended early
                    // when the token is cancelled.
                    await Task.Delay(300000, token).ContinueWith(_ => { }, TaskScheduler.Default).ConfigureAwait(false);
                }
            }
        }
    }
}
