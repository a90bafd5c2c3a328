/*
 * Gives each distinct word a numeric id in the SQLite FullTextWords table. GetOrSaveAsync holds
 * FullTextWordSemaphore while it looks the word up, reads the highest id with GetMaxIdAsync,
 * writes the word under that id plus one through SaveAsync, and reads the row back to check it.
 * SaveAsync writes inside a transaction while holding the shared DbSemaphore. The word semaphore
 * is therefore always taken first and the database semaphore second. The list overload skips nulls
 * and repeats; the mapper copies only Id and Word.
 */
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Indexes;

namespace EntityCache.Persistence.Repository
{
    public class FullTextWordPersistenceRepository : PersistenceNoGuidRepository<FullTextWordBusiness, FullTextWords>, IFullTextWordRepository
    {
        public FullTextWordPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #region Fields

        /// <summary>
        /// Shared by both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Methods

        /// <summary>
        /// GetOrSaveAsync calls this with tryCount 3, so a write that keeps failing is tried four
        /// times with one-second pauses. The last exception is then logged and added to the
        /// returned info instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(string word, int id, int tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor oJaegerMonitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                FullTextWords item = new FullTextWords
                {
                    Id = id,
                    Word = word
                };
                try
                {
                    // The inner finally releases this semaphore before the outer catch waits and
                    // recurses. Each retry therefore takes it afresh instead of waiting on a lock
                    // its own call still holds.
                    await Locks.DbSemaphore.WaitAsync().ConfigureAwait(false);
                    try
                    {
                        // RunInTransactionAsync commits when the action returns and rolls back
                        // when it throws, so a failed insert leaves no partial change.
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            if (item != null)
                            {
                                try
                                {
                                    // InsertOrReplace replaces any stored row that conflicts with
                                    // this one on a key or unique column, instead of failing.
                                    tran.InsertOrReplace(item);
                                }
                                catch (Exception ex0)
                                {
                                    // The item goes into the log text, and the exception is
                                    // rethrown so the transaction rolls back.
                                    var sOut = $"for item:{item}";
                                    ex0.StartLog(sOut);
                                    throw;
                                }
                            }
                        }).ConfigureAwait(false);
                    }
                    catch (Exception oEx1)
                    {
                        oEx1.StartLog();
                        // Rethrown so the outer catch can count down tryCount.
                        throw;
                    }
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex0)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000).ConfigureAwait(false);
                    return await SaveAsync(word, id, tryCount - 1, tranName);
                }
                ex0.StartLog();
                ret.AddReturnedValue(ex0);
            }
            return ret;
        }

        /// <summary>
        /// Returns the numeric id for a word, creating one when the word is new. The word semaphore
        /// makes the lookup, the max-id read and the insert a single step; without it, two callers
        /// could take the same next id. Returns 0 on failure, since stored ids start at 1.
        /// </summary>
        /// <summary>
        /// The id of every distinct word of the list, saving the words not stored yet.
        /// </summary>
        public async Task<Dictionary<string, int>> GetOrSaveAsync(List<string> words, System.Threading.CancellationToken token, string tranName)
        {
            var ret = new Dictionary<string, int>();
            // A null list gives an empty dictionary. Null words and repeats are skipped, so ["a",
            // "b", "a"] costs two lookups and yields two entries.
            foreach (var word in words ?? new List<string>())
            {
                if (word == null || ret.ContainsKey(word))
                    continue;
                // Cancellation is checked before each word, so words handled before a cancel stay
                // saved. A word whose lookup failed maps to 0.
                token.ThrowIfCancellationRequested();
                ret[word] = await GetOrSaveAsync(word, tranName);
            }
            return ret;
        }

        /// <summary>
        /// A stored id is returned as found. A new word gets max + 1: with ids 1 to 7 stored it is
        /// saved as 8, and in an empty table as 1. Errors, including ObjectDisposedException and a
        /// failed max-id read, are logged here and become 0.
        /// </summary>
        public async Task<int> GetOrSaveAsync(string word, string tranName)
        {
            // Records how far the method got, 1 after the semaphore and 5 before the lookup, for
            // the failure log.
            int line = 0;
            try
            {
                await Locks.FullTextWordSemaphore.WaitAsync().ConfigureAwait(false);
                line = 1;
                // Checked after the semaphore is taken, so a call that waited while Dispose ran
                // still stops here.
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                line = 5;
                var obj = await AsyncConnection.Table<FullTextWords>()
                    .FirstOrDefaultAsync(w => w.Word == word);
                int ret = obj?.Id ?? 0; ;
                // This early return still goes through finally, which releases the semaphore.
                if (ret > 0)
                    return ret;

                ret = await GetMaxIdAsync(tranName);
                // The stored row is read back, so max + 1 is returned only when the word was
                // actually written under that id.
                await SaveAsync(word, ret + 1, 3, tranName).ConfigureAwait(false);
                var saved = await AsyncConnection.Table<FullTextWords>()
                    .FirstOrDefaultAsync(w => w.Word == word);
                // A mismatch, such as a read-back that finds no row, yields 0 rather than an id
                // the table does not hold.
                if (saved?.Id != ret + 1)
                    return 0;

                return ret + 1;
            }
            catch (Exception ex)
            {
                string sOut = $"Line:{line}//IsDisposed:{IsDisposed}";
                ex.StartLog(sOut);      
            }
            finally
            {
                Locks.FullTextWordSemaphore.Release();
            }
            return 0;
        }

        /// <summary>
        /// Completes at once; each word is written as soon as it is assigned, and nothing is held
        /// back for a flush.
        /// </summary>
        public Task FlushAsync(string tranName)
        {
            return Task.CompletedTask;
        }
        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Both Dispose forms end here. The flag is set before base.Dispose, a second call returns
        /// at the check, and the disposing argument does not change the steps.
        /// </summary>
        public void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex0)
            {
                ex0.StartLog();
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Returns the highest stored id, or 0 when the table is empty.
        /// </summary>
        private async Task<int> GetMaxIdAsync(string tranName)
        {
            int ret = 0;
            try
            {
                // Sorted by Id descending and limited to one row, so only the largest id is
                // fetched.
                var obj = await AsyncConnection.Table<FullTextWords>()
                        .OrderByDescending(p => p.Id)
                        .Take(1)
                        .FirstOrDefaultAsync();
                ret = obj?.Id ?? 0; ;
            }
            catch (Exception ex0)
            {
                string sOut = $"sqlite/IsDisposed:{IsDisposed}";
                ex0.StartLog(sOut);
                // Rethrown so GetOrSaveAsync stops, rather than treating the failure as an empty
                // table and giving the word id 1.
                throw;
            }
            return ret;
        }

        #endregion

        #region Mapper

        public override
            IItemAsyncMapper<FullTextWords, FullTextWordBusiness>
            MapFromDatabase => Mapper;

        public override
            IItemAsyncMapper<FullTextWordBusiness, FullTextWords>
            MapToDatabase => Mapper;

        private class mapper :
            IItemAsyncMapper<FullTextWordBusiness, FullTextWords>,
            IItemAsyncMapper<FullTextWords, FullTextWordBusiness>
        {
            /// <summary>
            /// Copies Id and Word. A null source gives null even when a destination was passed.
            /// </summary>
            public async Task<FullTextWords> MapAsync(
                string contextGuid,
                FullTextWordBusiness source,
                FullTextWords destination = default, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new FullTextWords();

                    destination.Id = source.Id;
                    destination.Word = source.Word;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                return destination;
            }

            public async Task<FullTextWordBusiness> MapAsync(
                string contextGuid,
                FullTextWords source,
                FullTextWordBusiness destination = default, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new FullTextWordBusiness(contextGuid);

                    // Assigned again for a caller-supplied destination, which skips the
                    // constructor.
                    destination.ContextGuid = contextGuid;
                    destination.Id = source.Id;
                    destination.Word = source.Word;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                return destination;
            }

            public Task<List<FullTextWordBusiness>> MapListAsync(string contextGuid,
                IEnumerable<FullTextWords> source, List<FullTextWordBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities, with this instance as the mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<FullTextWords>> MapListAsync(string contextGuid,
                IEnumerable<FullTextWordBusiness> source, List<FullTextWords> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
