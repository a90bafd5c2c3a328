/*
 * Maps a GharardadDetNew contract line onto a WebAttContractDetail. It copies the plain fields,
 * then fills the taxable and insurance values through two awaited lookups on the source.
 * MapListAsync sends a sequence through the shared list extension, which calls MapAsync for each
 * item. ContractMapper uses it to build each contract's DetailList.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL.Mapper
{
    public class ContractDetailMapper : IItemAsyncMapper<GharardadDetNew, WebAttContractDetail>
    {
        public static ContractDetailMapper Instance { get; } =
            new ContractDetailMapper();


        public async Task<WebAttContractDetail> MapAsync(string contextGuid, GharardadDetNew source,
            WebAttContractDetail destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result rather than an exception.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                // When the caller supplies a destination, fields are written into that object, so
                // any property not assigned below keeps its earlier value.
                if (destination == null)
                    destination
                        = new WebAttContractDetail();

                destination.HesabId = source.HesabId;
                destination.Name = source.Name;
                destination.nValue = source.nValue;
                destination.Order = source.Order;
                destination.Desc = source.Desc;
                destination.TypeAccount = source.TypeAccount;
                destination.IsDecrease = source.IsDecrease;
                destination.Account = source.Account;
                destination.Formula = source.Formula;
                destination.Privilege = source.Privilege;
                // The two lookups run one after the other, taxable first, and only they receive
                // the token. A failure in either is logged below and rethrown, faulting the
                // returned task.
                destination.SetTaxable(await source.GetTaxableAsync(token));
                destination.SetInsurance(await source.GetInsuranceAsync(token));
                return await Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        public Task<List<WebAttContractDetail>> MapListAsync(string contextGuid,
            IEnumerable<GharardadDetNew> source,
            List<WebAttContractDetail> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
