using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;

using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>What the invoice window (033 FRM_Factor.9) calls after a save.</summary>
    public partial class OrderBusiness
    {
        /// <summary>The customer's SMS for the saved invoice (the rules of the private SendMessageAsync), sent through the window.</summary>
        public Task SendMessageAsync(EnSystem system, EntityChangeSt changeSt, IMessageSender messageSender, CancellationToken token = default)
            => SendMessageAsync(system, changeSt, messageSender, null, token);
    }
}
