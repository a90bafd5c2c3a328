/*
 * A single operation: sending text to a mobile number through a panel whose user, password, domain
 * and sender the caller supplies.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalSms
    {
        Task SendSmsAsync(string text, string mobile, string userPanel, string passwordPanel, string domainPanel, string senderPanel, CancellationToken token = default);
    }
}
