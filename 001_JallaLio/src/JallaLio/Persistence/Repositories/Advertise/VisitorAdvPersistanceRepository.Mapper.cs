/*
 * Maps visitor-advert link records between VisitorAdvBusiness and the stored VisitorAdv entity in
 * both directions. Each record holds its own guid and modification stamp, plus the VisitorGuid and
 * AdvGuid it links. Unlike the other advertising mappers, each call here runs inside a
 * JaegerMonitor scope, which is disposed when the mapping finishes or throws. Results are returned
 * as completed tasks.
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
    /// Repository for visitor-advert links on the generic persistence base.
    /// </summary>
    class VisitorAdvPersistanceRepository : PersistenceRepository<VisitorAdvBusiness, VisitorAdv>, IVisitorAdvRepository
    {
        class mapper : IItemAsyncMapper<VisitorAdvBusiness, VisitorAdv>,
            IItemAsyncMapper<VisitorAdv, VisitorAdvBusiness>
        {

            /// <summary>
            /// Entity direction; the null-source and reuse rules match those of the reverse
            /// overload.
            /// </summary>
            public Task<VisitorAdv> MapAsync(string contextGuid, VisitorAdvBusiness source, VisitorAdv destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using statement wraps the whole try/catch, so the monitor is disposed before
                // the return on success, and after the catch block has logged when an exception
                // propagates.
                using (JaegerMonitor gm = new JaegerMonitor())
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new VisitorAdv();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // Both link guids are copied as raw values; nothing here checks that the
                        // visitor or the advert exists.
                        destination.VisitorGuid = source.VisitorGuid;
                        destination.AdvGuid = source.AdvGuid;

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
            /// Business direction: a new VisitorAdvBusiness is built with the context guid when
            /// none is supplied.
            /// </summary>
            public Task<VisitorAdvBusiness> MapAsync(string contextGuid, VisitorAdv source, VisitorAdvBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor gm = new JaegerMonitor())
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new VisitorAdvBusiness(contextGuid);
                        // Applied again so a reused destination also takes the current context.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.VisitorGuid = source.VisitorGuid;
                        destination.AdvGuid = source.AdvGuid;

                    }

                }
                catch (Exception ex)
                {
                    // The failure is logged inside the monitor scope, then rethrown unchanged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
