/*
 * Converts department category records between DepartmentCategoryBusiness and the stored
 * DepartmentCategory entity in both directions. Besides the guid and modification stamp, each
 * record carries the owning DepartmentGuid and three level values, FirstLevel to ThirdLevel. These
 * are copied field for field without validation. Both directions return synchronously completed
 * tasks, and they log failures before rethrowing them.
 */
using JallaLio.Entities.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Category repository on the generic persistence base, with the nested mapper below as its
    /// converter.
    /// </summary>
    class DepartmentCategoryPersistenceRepository : PersistenceRepository<DepartmentCategoryBusiness, DepartmentCategory>, IDepartmentCategoryRepository
    {
        class mapper : IItemAsyncMapper<DepartmentCategoryBusiness, DepartmentCategory>,
            IItemAsyncMapper<DepartmentCategory, DepartmentCategoryBusiness>
        {

            /// <summary>
            /// Entity direction: populates a supplied entity or a new one, and a null source gives
            /// a null result.
            /// </summary>
            public Task<DepartmentCategory> MapAsync(string contextGuid, DepartmentCategoryBusiness source, DepartmentCategory destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new DepartmentCategory();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // DepartmentGuid links the category to its department; it is copied as a
                        // raw value with no check that the department exists.
                        destination.DepartmentGuid = source.DepartmentGuid;
                        // The three level fields are copied independently, so empty or partial
                        // levels pass through unchanged.
                        destination.FirstLevel = source.FirstLevel;
                        destination.SecondLevel = source.SecondLevel;
                        destination.ThirdLevel = source.ThirdLevel;

                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction, mirroring the fields above and adding the context guid.
            /// </summary>
            public Task<DepartmentCategoryBusiness> MapAsync(string contextGuid, DepartmentCategory source, DepartmentCategoryBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new DepartmentCategoryBusiness(contextGuid);
                        // Set even on a reused destination, so it always reflects the context of
                        // the current call.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DepartmentGuid = source.DepartmentGuid;
                        destination.FirstLevel = source.FirstLevel;
                        destination.SecondLevel = source.SecondLevel;
                        destination.ThirdLevel = source.ThirdLevel;

                    }

                }
                catch (Exception ex)
                {
                    // The failure is logged, then rethrown with a bare throw to keep the original
                    // stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
