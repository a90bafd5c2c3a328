/*
 * Copies a DepartmentCategoryBusiness, with its department link and three level values, onto a
 * destination bound to the given context guid. MapAsync fills either the caller's object or a new
 * one and returns it as an already completed task. MapListAsync passes whole sequences to
 * MapperUtilities along with this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class DepartmentCategoryMapper : IItemAsyncMapper<DepartmentCategoryBusiness, DepartmentCategoryBusiness>
    {
        /// <summary>
        /// Shared instance; no fields are kept between calls.
        /// </summary>
        public static DepartmentCategoryMapper Instance { get; private set; } = new DepartmentCategoryMapper();

        public Task<DepartmentCategoryBusiness> MapAsync(string contextGuid, DepartmentCategoryBusiness source, DepartmentCategoryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // With a null source the result is null, and no destination is created or changed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // A non-null destination is kept and mutated, so the returned object is the same
                // reference the caller passed in.
                destination = destination ?? new DepartmentCategoryBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.DepartmentGuid = source.DepartmentGuid;
                destination.FirstLevel = source.FirstLevel; // Important Note: No ToString MUST BE USE HERE!!!
                destination.SecondLevel = source.SecondLevel;
                destination.ThirdLevel = source.ThirdLevel;



                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                throw;
            }
            #endregion


            // Returned only after every field above has been assigned.
            return Task.FromResult(destination);
        }

        public Task<List<DepartmentCategoryBusiness>> MapListAsync(string contextGuid, IEnumerable<DepartmentCategoryBusiness> source, List<DepartmentCategoryBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<DepartmentCategoryBusiness, DepartmentCategoryBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
