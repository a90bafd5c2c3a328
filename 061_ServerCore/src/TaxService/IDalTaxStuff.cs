/*
 * Declares one cancellable asynchronous lookup of WebTaxStuff records by a name string.
 */
using PacketParser.Entities.Accounting.TaxService;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.TaxService
{
    public interface IDalTaxStuff
    {
        Task<List<WebTaxStuff>> GetAllByName(string name, CancellationToken cancellationToken);
    }
}
