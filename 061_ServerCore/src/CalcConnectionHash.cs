/*
 * Derives a connection hash by joining the given user, database, customer, device, serial and
 * cashier identifiers into one string and returning the SHA-256 digest of its UTF-8 bytes.
 * Cancellation and argument errors propagate to the caller. Any other failure is logged with the
 * caller name and the last step reached, and yields null.
 */
using PacketParser.Entities;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public static class CalcConnectionHash
    {
        public static async Task<byte[]> CalcHashDataAsync(string caller, int UserId, Guid DbGuid, int CustomerTafsilId, long AndroidIme, long LkSerial, string CpuSerial, Guid cashierGuid,string ClientContextGuid, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                // Records the last step reached, so the catch-all log entry can show where a
                // failure happened.
                int line = 0;
                try
                {
                    line = 1;
                    token.ThrowIfCancellationRequested();

                    line = 2;
                    if (UserId <= 0)
                        throw new ArgumentException("UserId", "is less or equel zero");
                    line = 3;
                    // UserId, the DbGuid text and CustomerTafsilId are joined with no separator,
                    // so only the later fields are slash-delimited. For example, UserId 12 and
                    // CustomerTafsilId 7 give "12", then the Guid text, then "7/…". A null
                    // CpuSerial contributes nothing to the string.
                    string x = UserId + DbGuid.ToString() + CustomerTafsilId + "/" + AndroidIme + "/" + LkSerial + "/" + CpuSerial + "/" + cashierGuid.ToString();
                    line = 4;
                    token.ThrowIfCancellationRequested();
                    line = 5;
                    var sha = new SHA256CryptoServiceProvider();
                    line = 6;
                    token.ThrowIfCancellationRequested();
                    line = 7;
                    // On success the digest is always 32 bytes.
                    return sha.ComputeHash(Encoding.UTF8.GetBytes(x));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ArgumentException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "#caller_" + caller + "\r\n" + string.Format("#Line_{0}", line));
                    return null;
                }
            }
        }
    }
}
