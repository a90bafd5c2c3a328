/*
 * Copies a Company's identity, naming, address, insurance and workshop fields onto a
 * WebAttCompany, one at a time through MapAsync or over a sequence through MapListAsync, which
 * hands each element back to MapAsync through the shared list-mapping extension. No step awaits
 * anything, so each returned task is already complete.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Mapper
{
    public class CompanyMapper : IItemAsyncMapper<Company, WebAttCompany>
    {
        /// <summary>
        /// Holds no state and works only on its arguments; ContractMapper uses it to map each
        /// contract's company.
        /// </summary>
        public static CompanyMapper Instance { get; } = new CompanyMapper();

        public Task<WebAttCompany> MapAsync(string contextGuid, Company source, WebAttCompany destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, whatever destination was
                // passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is overwritten in place and returned, not copied.
                if (destination == null)
                    destination = new WebAttCompany();

                destination.Id = source.Id;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.NameKarfarma = source.NameKarfarma;
                destination.Address = source.Address;
                destination.NerkhBimeh = source.NerkhBimeh;
                destination.NoPeyman = source.NoPeyman;
                destination.InsuranceBranch = source.InsuranceBranch;
                destination.NameWorkShop = source.NameWorkShop;
                destination.AddressWorkShop = source.AddressWorkShop;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Because the method is not async, the rethrown exception reaches the caller
                // directly instead of faulting a returned task.
                throw;
            }
        }

        public Task<List<WebAttCompany>> MapListAsync(string contextGuid, IEnumerable<Company> source, List<WebAttCompany> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
