/*
 * Copies an OwnerBusiness, with its name parts, visitor link, status and checked flag, onto a
 * destination under the given context guid and returns it as a completed task. MapListAsync routes
 * sequences through MapperUtilities with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class OwnerMapper : IItemAsyncMapper<OwnerBusiness, OwnerBusiness>
    {
        /// <summary>
        /// One shared, stateless instance; the setter is private, so outside code cannot swap it.
        /// </summary>
        public static OwnerMapper Instance { get; private set; } = new OwnerMapper();

        public Task<OwnerBusiness> MapAsync(string contextGuid, OwnerBusiness source, OwnerBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // Creating the object only when none is given lets callers update an existing
                // object in place instead of getting a new one.
                destination = destination ?? new OwnerBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.VisitorGuid = source.VisitorGuid;
                destination.Status = source.Status;
                destination.IsChecked = source.IsChecked;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Rethrowing with throw; keeps the original stack trace after logging.
                throw;
            }
            #endregion


            // This is the same object assigned above, whether it was passed in or newly built.
            return Task.FromResult(destination);
        }

        public Task<List<OwnerBusiness>> MapListAsync(string contextGuid, IEnumerable<OwnerBusiness> source, List<OwnerBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<OwnerBusiness, OwnerBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
