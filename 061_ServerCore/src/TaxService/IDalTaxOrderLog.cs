/*
 * Declares one cancellable asynchronous batch save of tax order log entries for a department and a
 * source, returning a list of save responses.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.TaxService
{
    public interface IDalTaxOrderLog
    {
        Task<List<SaveResponse>> SaveAsync(short depId, ENSource source, List<WebTaxOrderLog> lst, CancellationToken token);
    }
}
