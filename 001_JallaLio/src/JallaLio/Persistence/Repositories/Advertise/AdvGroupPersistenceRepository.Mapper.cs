/*
 * Converts advertising group records between AdvGroupBusiness and the stored AdvGroup entity in
 * both directions. The same five fields are copied each way, including ParentGuid, which is
 * carried over as a plain value with no lookup of the parent. Results are computed synchronously
 * and returned as completed tasks, and errors are logged and rethrown.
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
    /// Group repository on the generic persistence base; the nested mapper below is its converter.
    /// </summary>
    class AdvGroupPersistenceRepository : PersistenceRepository<AdvGroupBusiness, AdvGroup>, IAdvGroupRepository
    {
        class mapper : IItemAsyncMapper<AdvGroupBusiness, AdvGroup>,
            IItemAsyncMapper<AdvGroup, AdvGroupBusiness>
        {

            /// <summary>
            /// Entity direction: fills the given AdvGroup or a new one, and returns null for a null
            /// source whatever destination was passed.
            /// </summary>
            public Task<AdvGroup> MapAsync(string contextGuid, AdvGroupBusiness source, AdvGroup destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new AdvGroup();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.GroupName = source.GroupName;
                        destination.Status = source.Status;
                        // ParentGuid is copied as a raw value, so parent and child links survive
                        // the round trip only as guids.
                        destination.ParentGuid = source.ParentGuid;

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
            /// Business direction: creates an AdvGroupBusiness with the context guid when no
            /// destination is given, then sets ContextGuid in either case so a reused object gets
            /// the current context.
            /// </summary>
            public Task<AdvGroupBusiness> MapAsync(string contextGuid, AdvGroup source, AdvGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new AdvGroupBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.GroupName = source.GroupName;
                        destination.Status = source.Status;
                        destination.ParentGuid = source.ParentGuid;

                    }

                }
                catch (Exception ex)
                {
                    // The failure is logged, then rethrown unchanged so the stack trace is kept.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
