/*
 * Serves advertise departments: it checks whether a title is free, loads a department by title,
 * and maps between AdvDepartment rows and AdvDepartmentBusiness objects. Each query method gets an
 * Adv_ModelContext for the transaction name and runs one FirstOrDefault lookup inside a
 * JaegerMonitor scope. Failures are logged and rethrown, and the context is disposed only when no
 * transaction name was given. The nested mapper copies the same fields in both directions,
 * including the chat-related data, and one instance of it is exposed as both MapFromDatabase and
 * MapToDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Advertise;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class AdvDepartmentPersistenceRepository : PersistenceRepository<AdvDepartmentBusiness, AdvDepartment>, IAdvDepartmentRepository
    {
        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Shared by both mapping properties; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructor

        public AdvDepartmentPersistenceRepository(ContextHolder db) : base(db)
        {
        }
       


        /// <summary>
        /// Returns true when no other department already uses name as its Title. The row with the
        /// given guid is excluded, so a department keeping its own title passes. Example:
        /// department A titled "Sales", checked with "Sales" and A's guid, gives true; checked with
        /// any other guid, it gives false.
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            var tmpContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // FirstOrDefault stops at the first conflicting row; null means the title is
                    // not used elsewhere.
                    var q = tmpContext.AdvDepartment.FirstOrDefault(p => p.Title == name && p.Guid != guid);
                    return q == null;
                }
                catch (Exception e) {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // A context tied to a named transaction is not disposed by this method; only
                    // one fetched without a name is disposed.
                    if (string.IsNullOrEmpty(tranName))
                        await tmpContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Looks up the first department whose Title equals depName. When nothing matches, res is
        /// null and the mapper returns null instead of throwing.
        /// </summary>
        public async Task<AdvDepartmentBusiness> GetAsync(string depName, string tranName)
        {

            var tmpContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {

                    AdvDepartment res = tmpContext.AdvDepartment.FirstOrDefault(p => p.Title == depName);
                    // ContextGuid tags the returned business object with this repository's context
                    // id.
                    return await MapFromDatabase.MapAsync(ContextGuid, res).ConfigureAwait(false);
                }
                catch (Exception e) {
                    // The failure is logged, and the bare throw rethrows it with its original
                    // stack trace.
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // As in CheckNameAsync, only a context fetched without a transaction name is
                    // disposed.
                    if (string.IsNullOrEmpty(tranName))
                        await tmpContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion

        #region IDisposable Support

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The IsDisposed guard makes repeated calls return at once; the mapper is cleared before
        /// the base class disposes the rest.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        #endregion

        #region IMapperDb

        /// <summary>
        /// The same mapper object is returned for both directions, because the nested class
        /// implements both interfaces.
        /// </summary>
        public override IItemAsyncMapper<AdvDepartment, AdvDepartmentBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartment> MapToDatabase => Mapper;

        #endregion

        private class mapper : IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartment>,
            IItemAsyncMapper<AdvDepartment, AdvDepartmentBusiness>

        {
            /// <summary>
            /// Copies Guid, Modified, Title, Status, Description and every chat field from the
            /// business object onto the entity.
            /// </summary>
            public Task<AdvDepartment> MapAsync(string contextGuid, AdvDepartmentBusiness source,
                AdvDepartment destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null and discards any supplied destination.
                    if (source == null)

                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination entity is overwritten in place; otherwise a fresh
                    // AdvDepartment is created.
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
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// The reverse of the mapping above: it copies the same field set from a database row
            /// into a business object.
            /// </summary>
            public Task<AdvDepartmentBusiness> MapAsync(string contextGuid, AdvDepartment source,
                AdvDepartmentBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is built with contextGuid, and ContextGuid is assigned
                    // again below so a reused destination is retagged as well.
                    if (destination == null)
                        destination = new AdvDepartmentBusiness(contextGuid);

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
                catch (Exception e)
                {
                    // The failure is logged, and the bare throw rethrows it with its original
                    // stack trace.
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<AdvDepartment>> MapListAsync(string contextGuid,
                IEnumerable<AdvDepartmentBusiness> source, List<AdvDepartment> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The list is mapped item by item with this mapper through MapperUtilities,
                // passing along the optional destination list and the transaction name.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<AdvDepartmentBusiness>> MapListAsync(string contextGuid,
                IEnumerable<AdvDepartment> source, List<AdvDepartmentBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The same delegation as above, for the database-to-business direction.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
