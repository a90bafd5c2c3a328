/*
 * Persists SuggestedBank rows in SQLite through the generic PersistenceRepository base and hands
 * that base a mapper through the MapFromDatabase and MapToDatabase overrides. The mapper copies
 * Guid, Status, Modified, ShobeCode, AccountNo and BankName in both directions, and HasStatus and
 * HasModified report true to match. Dispose marks the repository as disposed and drops the mapper
 * before disposing the base, so the mapping properties return null afterwards. The GetAsync
 * overload that takes a CancellationToken hands off to the form that takes only the transaction
 * name.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class SuggestedBankPersistenceRepository : PersistenceRepository<SuggestedBankBusiness, SuggestedBank>, ISuggestedBankRepository
    {
        /// <summary>
        /// Both are true, and the mapper copies Status and Modified in each direction to back them.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// One instance serves both mapping directions until Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public SuggestedBankPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public void Save(SuggestedBankBusiness suggestedBankBusiness)
        {
            throw new NotImplementedException();
        }

        #region Dispose
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// The flag is set before base.Dispose, so a base failure, which is only logged, still
        /// leaves the repository marked disposed. Later calls return immediately.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        public Task<SuggestedBankBusiness> GetAsync(string name, string tranName)
        {
            throw new NotImplementedException();
        }

        public override IItemAsyncMapper<SuggestedBank, SuggestedBankBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<SuggestedBankBusiness, SuggestedBank> MapToDatabase => Mapper;

        #region Mapper

        /// <summary>
        /// Each MapAsync returns null for a null source; otherwise it fills the given destination
        /// or a new one. Exceptions are logged and the destination is returned as it stands.
        /// </summary>
        private class mapper : IItemAsyncMapper<SuggestedBankBusiness, SuggestedBank>, IItemAsyncMapper<SuggestedBank, SuggestedBankBusiness>
        {
            public async Task<SuggestedBank> MapAsync(string contextGuid, SuggestedBankBusiness source, SuggestedBank destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new SuggestedBank();
                    }
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ShobeCode = source.ShobeCode;
                    destination.AccountNo = source.AccountNo;
                    destination.BankName = source.BankName;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<SuggestedBankBusiness> MapAsync(string contextGuid, SuggestedBank source, SuggestedBankBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        // contextGuid goes into the constructor here and is assigned again below,
                        // so a destination passed in also takes the current context.
                        destination = new SuggestedBankBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ShobeCode = source.ShobeCode;
                    destination.AccountNo = source.AccountNo;
                    destination.BankName = source.BankName;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }
            /// <summary>
            /// Both list forms pass each element to MapAsync through the MapListAsync extension;
            /// the token is not forwarded.
            /// </summary>
            public Task<List<SuggestedBank>> MapListAsync(string contextGuid, IEnumerable<SuggestedBankBusiness> source, List<SuggestedBank> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<SuggestedBank> source, List<SuggestedBankBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }


        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);

    }
}
