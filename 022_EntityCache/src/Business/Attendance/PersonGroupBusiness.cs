/*
 * Represents a person group and gives static access to the groups held in each context's cache
 * repository. Every method resolves the cache from a context string through ClsCache.GetCache and
 * delegates reading, saving and counting to its PersonGroup repository. DatabaseManager and
 * GetRepository override BaseBusiness members in the same way. GetAllAsync can also prepend a
 * synthetic entry that stands for all groups.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public class PersonGroupBusiness : BaseBusiness<PersonGroupBusiness>, IPersonGroup
    {
        public override string ContextGuid { get; set; }
        /// <summary>
        /// The value -1 marks the synthetic all-groups entry built by GetAllAsync, which is never
        /// read from the repository.
        /// </summary>
        public short Id { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public Guid Guid { get; set; }
        public int ParentId { get; set; }
        public short SubGroups { get; set; }
        public short Level { get; set; }
        public bool Status { get; set; } = true;
        public bool Check { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Resolved again on every access from the current ContextGuid, so changing ContextGuid
        /// changes the database manager that is returned.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AttDatabaseManager;

        public PersonGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Always passes an empty transaction name to the repository.
        /// </summary>
        public static async Task<PersonGroupBusiness> GetAsync(string contextGuid, short pId, CancellationToken token)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.PersonGroup.GetAsync(pId, "", token).ConfigureAwait(false);
        }

        /// <summary>
        /// The cache is chosen by the contextGuid argument, not by the ContextGuid property.
        /// Failures are logged and rethrown, so callers receive the exception instead of ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret = await ClsCache.GetCache(contextGuid).CacheRepository.PersonGroup.SaveAsync(this, token, tranName).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddError(ex.Message);
                throw;
            }
            return ret;
        }

        public static async Task<List<PersonGroupBusiness>> GetAllAsync(string contextGuid, bool containsAllGroups, string tranName, CancellationToken token)
        {
            // Cancellation is checked before the synthetic entry is built or the repository is
            // queried.
            token.ThrowIfCancellationRequested();

            try
            {
                List<PersonGroupBusiness> ret = new List<PersonGroupBusiness>();
                if (containsAllGroups)
                {
                    ret.Add(new PersonGroupBusiness(contextGuid) { Name = "[کلیه گروه ها]", Id = -1 });
                }
                // The repository is cast to INoGuidRepository to reach its GetAllAsync. If it does
                // not implement that interface, the cast throws, and the catch logs and rethrows.
                var res = await ((INoGuidRepository<PersonGroupBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.PersonGroup).GetAllAsync(token, tranName).ConfigureAwait(false);

                // A null result is tolerated: the list then holds only the synthetic entry, if one
                // was requested, or nothing.
                if (res != null)
                {
                    ret.AddRange(res);
                }
                return ret;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>The group repository is not an editable delivery, so this is null for it.</summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.PersonGroup as IEditableDelivery;

        /// <summary>
        /// Returns the repository's count for the given group ID, passing an empty transaction
        /// name.
        /// </summary>
        public static async Task<int> CountGroupIDAsync(string contextGuid, short ID, CancellationToken token)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.PersonGroup.CountGroupIDAsync(ID, "", token).ConfigureAwait(false);
        }
    }
}
