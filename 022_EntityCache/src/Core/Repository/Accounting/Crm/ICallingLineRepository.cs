/*
 * Declares two lookups for CallingLineBusiness beyond IRepository. One is by computer name plus
 * Int16 device and line numbers, the other by a number string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Crm;

namespace EntityCache.Core.Repository.Accounting.Crm
{
    public interface ICallingLineRepository : IRepository<CallingLineBusiness>
    {
        Task<CallingLineBusiness> GetAsync(string ComputerName,Int16 DeviceNumber,Int16 LineNumber,CancellationToken token, string tranName);
        Task<CallingLineBusiness> GetAsync(string number,CancellationToken token,string tranName); 
    }
}
