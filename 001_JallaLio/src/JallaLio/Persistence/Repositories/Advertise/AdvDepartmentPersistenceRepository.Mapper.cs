/*
 * Converts advertising department records between the business form AdvDepartmentBusiness and the
 * stored AdvDepartment entity, in both directions, through a mapper nested in the repository. Each
 * direction copies the same eleven data fields one by one, and only the business direction also
 * stamps the caller's context guid. Both methods do all their work synchronously and return a
 * completed task. A failure is therefore logged and then thrown from the call itself.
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
    /// Department repository built on the generic PersistenceRepository, with the business type as
    /// the first type argument and the stored entity as the second; its nested mapper supplies the
    /// conversions between them.
    /// </summary>
    class AdvDepartmentPersistenceRepository : PersistenceRepository<AdvDepartmentBusiness, AdvDepartment>, IAdvDepartmentRepository
    {
        /// <summary>
        /// Implements the mapping interface once per direction, so one instance can convert either
        /// way; the overload used depends on the static type of the source argument.
        /// </summary>
        class mapper : IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartment>,
            IItemAsyncMapper<AdvDepartment, AdvDepartmentBusiness>
        {

            /// <summary>
            /// Business-to-entity direction: a supplied destination is filled in place and
            /// returned, otherwise a new entity is created.
            /// </summary>
            public Task<AdvDepartment> MapAsync(string contextGuid, AdvDepartmentBusiness source, AdvDepartment destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result even when a destination was passed in;
                    // the passed object is left untouched, just not returned.
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new AdvDepartment();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Title = source.Title;
                        destination.ChatList = source.ChatList;
                        destination.ChatData = source.ChatData;
                        destination.IsSendChat = source.IsSendChat;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.ChatCount = source.ChatCount;
                        destination.ChatCity = source.ChatCity;
                        destination.ChatCityData = source.ChatCityData;

                    }

                }
                catch (Exception ex)
                {
                    // The failure is logged, then rethrown with a bare throw so the original stack
                    // trace reaches the caller.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // Task.FromResult wraps the value that has already been computed; nothing in this
                // method runs asynchronously.
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction; when no destination is given, a new business object is
            /// constructed with the context guid.
            /// </summary>
            public Task<AdvDepartmentBusiness> MapAsync(string contextGuid, AdvDepartment source, AdvDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new AdvDepartmentBusiness(contextGuid);
                        // ContextGuid is set again so that a reused destination also takes the
                        // current context, not only a freshly constructed one.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Title = source.Title;
                        destination.ChatList = source.ChatList;
                        destination.ChatData = source.ChatData;
                        destination.IsSendChat = source.IsSendChat;
                        destination.Status = source.Status;
                        destination.Description = source.Description;
                        destination.ChatCount = source.ChatCount;
                        destination.ChatCity = source.ChatCity;
                        destination.ChatCityData = source.ChatCityData;

                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
