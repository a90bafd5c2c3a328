/*
 * Copies a SimCardBusiness onto a destination under the given context guid. The copied fields are
 * its per-site timestamps and next-use values, site flags, number, owner link, use count, status,
 * operator, user name and checked flag. MapAsync fills the caller's object or a new one and
 * returns it wrapped in a completed task without awaiting. MapListAsync passes whole sequences,
 * together with this mapper, to MapperUtilities.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class SimcardMapper : IItemAsyncMapper<SimCardBusiness, SimCardBusiness>
    {
        public static SimcardMapper Instance { get; private set; } = new SimcardMapper();

        public Task<SimCardBusiness> MapAsync(string contextGuid, SimCardBusiness source, SimCardBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // A null source gives a null result, and no object is created.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // Reusing a supplied destination means every field listed below is overwritten in
                // place on the caller's object.
                destination = destination ?? new SimCardBusiness(contextGuid);

                // Set even on a reused object, which may carry another context guid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DivarModified = source.DivarModified;
                destination.SheypoorModified = source.SheypoorModified;
                destination.NextUseDivar = source.NextUseDivar;
                destination.NextUseSheypoor = source.NextUseSheypoor;
                destination.isSheypoorBlocked = source.isSheypoorBlocked;
                destination.isSendDivarAdv = source.isSendDivarAdv;
                destination.isSendSheypoorAdv = source.isSendSheypoorAdv;
                destination.Number = source.Number;
                destination.OwnerGuid = source.OwnerGuid;
                destination.UseCount = source.UseCount;
                destination.Status = source.Status;
                destination.Operator = source.Operator;
                destination.UserName = source.UserName;
                destination.IsChecked = source.IsChecked;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Because the method is not async, the rethrown exception reaches the caller at
                // call time rather than inside the task.
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }


        public Task<List<SimCardBusiness>> MapListAsync(string contextGuid, IEnumerable<SimCardBusiness> source, List<SimCardBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<SimCardBusiness, SimCardBusiness>(source, contextGuid, this, destination, tranName, 20);

        }
    }
}
