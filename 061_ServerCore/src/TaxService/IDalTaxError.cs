/*
 * Declares one asynchronous read that returns a list of tax error records.
 */
using PacketParser.Entities.Accounting;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.TaxService
{
    public interface IDalTaxError
    {
        Task<List<WebTaxErrors>> GetErrorsAsync();
    }
}
