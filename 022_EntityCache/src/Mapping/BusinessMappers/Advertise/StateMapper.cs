/*
 * Copies a StateBusiness, with its name and checked flag, onto a supplied or new object under the
 * given context guid and returns it as a completed task. MapListAsync sends sequences through
 * MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class StateMapper : IItemAsyncMapper<StateBusiness, StateBusiness>
    {
        public static StateMapper Instance { get; private set; } = new StateMapper();

        public Task<StateBusiness> MapAsync(string contextGuid, StateBusiness source, StateBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // A null source returns null, and a passed destination is not modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // Only a null destination triggers construction, and the constructor is given
                // contextGuid.
                destination = destination ?? new StateBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.StateName = source.StateName;
                destination.isChecked = source.isChecked;

                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // throw; rethrows with the original stack trace after logging.
                throw;
            }
            #endregion

            // Returns the destination assigned above, whether reused or new.
            return Task.FromResult(destination);
        }


        public Task<List<StateBusiness>> MapListAsync(string contextGuid, IEnumerable<StateBusiness> source, List<StateBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Passes source ahead of contextGuid, reversing this method's own parameter order.
            return MapperUtilities.MapListAsync<StateBusiness, StateBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
