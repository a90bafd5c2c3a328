/*
 * Stores WebPaymentGateway rows with no depId parameter on any call. Lookups go by Guid or by a
 * wordpress payment method name, listings by a bool status, and each call takes a
 * CancellationToken.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalPaymentGateway
    {
        Task<WebPaymentGateway> GetAsync(System.Guid guid, CancellationToken token);

        Task<WebPaymentGateway> GetAsync(string wordpress_paymentMethodName, CancellationToken token);

        Task<List<WebPaymentGateway>> GetAllAsync(bool status, CancellationToken token);

        Task<ReturnedSaveFuncInfo> SaveAsync(WebPaymentGateway item, CancellationToken token);

    }
}
