/*
 * Saves a single WebProductSnift together with a WebLkInfo, and lists items by a product code
 * string alone, with no department.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Department;
using PacketParser.Entities.Snifts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalProductSnifts
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebLkInfo lk, WebProductSnift item);


        Task<List<WebProductSnift>> GetAllAsync(string prdCode);

    }
}
