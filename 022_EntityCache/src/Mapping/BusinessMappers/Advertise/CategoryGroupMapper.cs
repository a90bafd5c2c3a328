/*
 * Copies a CategoryGroupBusiness, including its two category lists and its name, into a
 * destination tied to the supplied context guid. MapAsync does the copying, and MapListAsync hands
 * a sequence plus this mapper to MapperUtilities.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class CategoryGroupMapper : IItemAsyncMapper<CategoryGroupBusiness, CategoryGroupBusiness>
    {
        public static CategoryGroupMapper Instance { get; private set; } = new CategoryGroupMapper();

        public Task<CategoryGroupBusiness> MapAsync(string contextGuid, CategoryGroupBusiness source, CategoryGroupBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                // Checked before the destination is created, so a null source never allocates an
                // object.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                destination = destination ?? new CategoryGroupBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // The list properties are assigned directly, with no per-element mapping in this
                // method.
                destination.DivarCategoryList = source.DivarCategoryList;
                destination.SheypoorCategoryList = source.SheypoorCategoryList;
                destination.Name = source.Name;



                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // Logged with an empty message template, then rethrown unchanged.
                throw;
            }
            #endregion

            return Task.FromResult(destination);
        }


        public Task<List<CategoryGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CategoryGroupBusiness> source, List<CategoryGroupBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // The arguments go in a different order from this method's own: source first, then
            // contextGuid.
            return MapperUtilities.MapListAsync<CategoryGroupBusiness, CategoryGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

    }
}
