/*
 * Copies one AdvGroupBusiness onto another under a caller-given context guid and returns the
 * result as an already completed task. MapListAsync hands whole sequences to MapperUtilities
 * together with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class AdvGroupMapper : IItemAsyncMapper<AdvGroupBusiness, AdvGroupBusiness>
    {
        public static AdvGroupMapper Instance { get; private set; } = new AdvGroupMapper();

        /// <summary>
        /// Destination has no default value here, unlike the sibling mappers, so callers must pass
        /// it explicitly, even as null.
        /// </summary>
        public Task<AdvGroupBusiness> MapAsync(string contextGuid, AdvGroupBusiness source, AdvGroupBusiness destination, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // A null source gives a null result. The caller's destination object is not
                // touched, because only the local parameter is cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // A supplied destination is changed in place, so the caller's reference also sees
                // the copied values.
                destination = destination ?? new AdvGroupBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.GroupName = source.GroupName;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid; // Important Note: No ToString MUST BE USE HERE!!!
                destination.IsChecked = source.IsChecked;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Rethrown with throw; so the stack trace survives after logging.
                throw;
            }
            #endregion


            return Task.FromResult(destination);
        }


        public Task<List<AdvGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvGroupBusiness> source, List<AdvGroupBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<AdvGroupBusiness, AdvGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
