/*
 * Copies person-group data between the business type PersonGroupBusiness and the entity type
 * PersonGroup, in both directions, for single items and for sequences. Each direction copies the
 * same seven properties: Id, ParentId, SubGroups, Level, Code, Name and Status. Business objects
 * are always constructed with the given contextGuid. The methods are not async: they finish the
 * work synchronously and wrap the result in a completed task, so exceptions reach the caller at
 * the call itself rather than through the task.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Attendance
{
    public class Mapper : IItemAsyncMapper<PersonGroupBusiness, PersonGroup>, IItemAsyncMapper<PersonGroup, PersonGroupBusiness>
    {
        /// <summary>
        /// Async maps PersonGroupBusiness instance to a PersonGroup instance
        /// </summary>
        public Task<PersonGroup> MapAsync(String contextGuid, PersonGroupBusiness source, PersonGroup destination = null, String tranName = "", CancellationToken token = default)
        {
          

            try
            {
                // A null source yields a completed task whose result is null, not an exception.
                if (source == null)
                {
                    return Task.FromResult<PersonGroup>(null);
                }

                // A supplied destination is overwritten in place and returned; only the seven
                // listed properties change, and anything else on it keeps its value.
                if (destination == null)
                {
                    destination = new PersonGroup();
                }

                  destination.Id = source.Id;
                  destination.ParentId = source.ParentId;
                  // SubGroups is assigned as a whole value, not mapped element by element.
                  destination.SubGroups = source.SubGroups;
                  destination.Level = source.Level;
                  destination.Code = source.Code;
                  destination.Name = source.Name;
                  destination.Status = source.Status;


                return Task.FromResult<PersonGroup>(destination);
            }
            catch (Exception ex)
            {
                // Logs and rethrows synchronously, so the exception surfaces at the call, not as a
                // faulted task.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Async maps PersonGroup instance to a PersonGroupBusiness instance
        /// </summary>
        public Task<PersonGroupBusiness> MapAsync(String contextGuid, PersonGroup source, PersonGroupBusiness destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return Task.FromResult<PersonGroupBusiness>(null);
                }

                if (destination == null)
                {
                    // The new business object is bound to contextGuid; a supplied destination
                    // keeps whatever context it was created with.
                    destination = new PersonGroupBusiness(contextGuid);
                }

                  destination.Id = source.Id;
                  destination.ParentId = source.ParentId;
                  destination.SubGroups = source.SubGroups;
                  destination.Level = source.Level;
                  destination.Code = source.Code;
                  destination.Name = source.Name;
                  destination.Status = source.Status;


                return Task.FromResult<PersonGroupBusiness>(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Async maps list of PersonGroupBusiness instance to a collection of PersonGroup instance
        /// </summary>
        public Task<List<PersonGroup>> MapListAsync(String contextGuid, IEnumerable<PersonGroupBusiness> source, List<PersonGroup> destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return Task.FromResult<List<PersonGroup>>(null);
                }

                // A supplied list is appended to, not cleared. For example, a destination holding
                // 2 items and a source of 3 returns the same list with 5 items.
                if (destination == null)
                {
                    destination = new List<PersonGroup>();
                }

                foreach (PersonGroupBusiness sourceItem in source)
                {
                    // Cancellation is checked once per item before mapping it. An
                    // OperationCanceledException thrown here is caught below, logged as an error
                    // and rethrown, and the items already appended stay in the destination.
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }

                    // Each item is always a new entity object, unlike the single-item mapper,
                    // which can fill an existing one.
                    PersonGroup destItem = new PersonGroup
                    {
                        Id = sourceItem.Id,
                        ParentId = sourceItem.ParentId,
                        SubGroups = sourceItem.SubGroups,
                        Level = sourceItem.Level,
                        Code = sourceItem.Code,
                        Name = sourceItem.Name,
                        Status = sourceItem.Status

                    }; //new model
                    destination.Add(destItem);
                }

                return Task.FromResult<List<PersonGroup>>(destination);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }


        /// <summary>
        /// Async maps a collection of PersonGroup instance to a list of PersonGroupBusiness instance
        /// </summary>
        public Task<List<PersonGroupBusiness>> MapListAsync(String contextGuid, IEnumerable<PersonGroup> source, List<PersonGroupBusiness> destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                // As in the other list mapper, null returns null, while an empty source returns
                // the destination list unchanged or a new empty one.
                if (source == null)
                {
                    return Task.FromResult<List<PersonGroupBusiness>>(null);
                }

                if (destination == null)
                {
                    destination = new List<PersonGroupBusiness>();
                }

                foreach (PersonGroup sourceItem in source)
                {
                    // Same per-item cancellation check; a cancellation mid-loop leaves the
                    // partially filled destination list in the caller's hands.
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }

                    // Every business item gets the same contextGuid passed to this call.
                    PersonGroupBusiness destItem = new PersonGroupBusiness(contextGuid)
                    {
                        Id = sourceItem.Id,
                        ParentId = sourceItem.ParentId,
                        SubGroups = sourceItem.SubGroups,
                        Level = sourceItem.Level,
                        Code = sourceItem.Code,
                        Name = sourceItem.Name,
                        Status = sourceItem.Status

                    }; //new model
                    destination.Add(destItem);
                }

                return Task.FromResult<List<PersonGroupBusiness>>(destination);
            }
            catch (Exception ex)
            {
                // Cancellation exceptions also pass through this handler and are logged before
                // being rethrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
