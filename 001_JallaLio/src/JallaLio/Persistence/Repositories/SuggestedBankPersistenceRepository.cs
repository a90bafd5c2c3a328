/*
 * Loads and maps suggested-bank records between the Entity Framework entity SuggestedBank and the
 * business object SuggestedBankBusiness. GetAsync gets a context for the given transaction name,
 * finds the first row by bank name, and converts it through the nested mapper. One mapper instance
 * serves both MapFromDatabase and MapToDatabase, so both conversion directions share it. After
 * Dispose that shared mapper is set to null, so both properties return null from then on.
 * Cancellation-like failures are turned into OperationCanceledException, and other failures are
 * handed to WebErrorLog and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using JallaLio.Model;
using EntityCache.Business;
using JallaLio.Entities;
using System.Threading;
using PacketParser.Mapping;

using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;



namespace JallaLio.Persistence.Repositories
{
    internal class SuggestedBankPersistenceRepository : PersistenceRepository<SuggestedBankBusiness,SuggestedBank>, ISuggestedBankRepository
    {
        /// <summary>
        /// Single instance returned by both mapping properties; the nested class implements both
        /// mapping interfaces.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public SuggestedBankPersistenceRepository(ContextHolder db) : base(db)
        { }

        /// <summary>
        /// Both flags report true to the base repository; the mappers copy Modified in each
        /// direction.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        /// <summary>
        /// Guards Dispose so a second call returns before base.Dispose runs again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Any exception here is passed to WebErrorLog and swallowed, so Dispose never throws to
        /// its caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }



        public async Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // The cast sits outside the try below, so a context that is not an Acc_ModelContext
            // throws InvalidCastException without being logged or disposed.
            var baseDb = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext) baseDb;

            using (new JaegerMonitor())
            {
                try
                {
                    // Matches by exact BankName; if no row matches, item is null and the mapper
                    // returns null rather than throwing.
                    var item = await db.SuggestedBanks.FirstOrDefaultAsync(p => p.BankName == name, token).ConfigureAwait(false);

                    return await this.MapFromDatabase.MapAsync(this.ContextGuid,item,null, tranName,token).ConfigureAwait(false);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two message texts are treated as cancellation: a fresh
                    // OperationCanceledException is thrown without logging, so callers see one
                    // exception type for both cases.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context obtained without a transaction name is disposed here; with a
                    // name such as "T1", the context stays undisposed after this call.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        public override IItemAsyncMapper<SuggestedBank, SuggestedBankBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<SuggestedBankBusiness, SuggestedBank> MapToDatabase
        {
            get
            {
                return Mapper;
            }

        }


        /// <summary>
        /// Stateless apart from its arguments, so one instance can serve every call in both
        /// directions.
        /// </summary>
        class mapper : IItemAsyncMapper<SuggestedBankBusiness, SuggestedBank>,IItemAsyncMapper<SuggestedBank,SuggestedBankBusiness>
        {


            /// <summary>
            /// نگاشت اشیاء
            /// </summary>


            public Task<SuggestedBank> MapAsync(string contextGuid, SuggestedBankBusiness source, SuggestedBank destination = null, string tranName = "",CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields a null result even when a destination was supplied;
                        // that destination is left untouched.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A supplied destination is updated in place and returned, so callers
                        // holding it see the new values.
                        if (destination == null)
                        {
                            destination = new SuggestedBank();
                        }

                        // ContextGuid is not copied in this direction because the entity receives
                        // only these five fields.
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ShobeCode = source.ShobeCode;
                        destination.AccountNo = source.AccountNo;
                        destination.BankName = source.BankName;

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new System.OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);

                }
            }

            public Task<SuggestedBankBusiness> MapAsync(string contextGuid, SuggestedBank source, SuggestedBankBusiness destination = null, string tranName = "",CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            // The constructor receives contextGuid, and it is assigned again below
                            // so a caller-supplied destination also takes the current context.
                            destination = new SuggestedBankBusiness(contextGuid);
                        }

                        // Set before the data fields, so even a reused business object ends up
                        // tied to this call's context.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.ShobeCode = source.ShobeCode;
                        destination.AccountNo = source.AccountNo;
                        destination.BankName = source.BankName;

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new System.OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;

                    }
                    return Task.FromResult(destination);

                }
            }

            public Task<List<SuggestedBank>> MapListAsync(string contextGuid, IEnumerable<SuggestedBankBusiness> source, List<SuggestedBank> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Delegates each element to the single-item MapAsync above by passing this mapper
                // to MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }

            public Task<List<SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<SuggestedBank> source, List<SuggestedBankBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Same delegation in the entity-to-business direction, so every item gets
                // contextGuid through the single-item overload.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }



        }
    }
}
