/*
 * Fetches the IGiftDetail rows of one gift by Guid asynchronously. The token defaults to none, so
 * callers may omit it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces.Accounting.Gift;

namespace PacketParser.BusinessLayer.Interfaces
{
    public interface IApplyGift
    {
        Task<IEnumerable<IGiftDetail>> SelectGiftAsync(Guid giftGuid, CancellationToken token = default(CancellationToken));
    }
}
