/*
 * Maps a list of words to integer ids in the full-text word table, reusing the ids of stored words
 * and inserting the rest. GetOrSaveAsync first empties a staging table through
 * TruncateTempWordsAsync, then fills it with the incoming words in one batch. It joins the staging
 * table to the stored words to find matches, then gives the unmatched words new ids above the
 * current maximum and adds them through the Entity Framework context in one save. The nested
 * mapper copies Id and Word between the database entity and the business object for the base
 * repository, and Dispose clears it.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.Indexes;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Abstract repository whose working lookup path is GetOrSaveAsync; reads and writes made
    /// through the base class use the mapper exposed by the two properties below.
    /// </summary>
    internal abstract class FullTextWordPersistenceRepositoryBase : PersistenceNoGuidRepository<FullTextWordBusiness, FullTextWords>, IFullTextWordRepository
    {
        public FullTextWordPersistenceRepositoryBase(ContextHolder context)
         : base(context)
        {
        }

        #region MaperInitline

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion MaperInitline

        #region MapProperty

        public override IItemAsyncMapper<FullTextWords, FullTextWordBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<FullTextWordBusiness, FullTextWords> MapToDatabase => Mapper;
        public Task<ReturnedSaveFuncInfo> SaveAsync(string word, int id, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public override Task<ReturnedSaveFuncInfo> SaveAsync(FullTextWordBusiness word, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion MapProperty

        #region PublicMethode
        /// <summary>
        /// Set while GetOrSaveAsync runs and cleared in its finally block; a call that finds it
        /// already set only writes a log entry and carries on.
        /// </summary>
        private bool isIndexing = false;
        /// <summary>
        /// Returns a dictionary from trimmed word to id that covers both the stored matches and the
        /// newly inserted words; a null or empty list gives an empty dictionary before any
        /// statement is sent.
        /// </summary>
        public async Task<Dictionary<string, int>> GetOrSaveAsync(List<string> words, CancellationToken token, string tranName)
        {
            System.Diagnostics.Stopwatch.StartNew();
            // The staging statements, the join and the Entity Framework insert all run on this one
            // context under tranName.
            var _context = await dbContext.GetContextAsync(
                tranName: tranName,
                                            timeout: 300000)
                                        .ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)_context;
            var jaegerMonitor = new JaegerMonitor(methodName: nameof(GetOrSaveAsync));
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);
                Dictionary<string, int> ret = new Dictionary<string, int>();

                // Holds the number of the last step reached, so the log entry written in the catch
                // block shows roughly where a failure happened.
                int line = 0;
                try
                {
                    if (isIndexing)
                        WebErrorLog.Instance.StartLog("duplicate indexing detected!! \r\nباید در لایه های بالایی مدیریت شود");
                    isIndexing = true;
                    // The comparison with true covers both a null list and an empty one.
                    if (words?.Any() != true)
                        return ret;
                    line = 5;
                    string query = "";
                    line = 6;
                    // Builds one batch with an INSERT per word, doubling single quotes so a word
                    // containing an apostrophe stays inside the N'' literal; a null word
                    // interpolates as an empty literal.
                    foreach (string i in words)
                    {
                        token.ThrowIfCancellationRequested();
                        line = 9;
                        query += $@"INSERT INTO [dbo].[Acc_FullTextWords_temp]([Word])VALUES(N'{i?.Replace("'", "''")}')
";
                    }
                    line = 10;

                    line = 11;
                    // The staging table must be empty first, or rows left by an earlier call would
                    // take part in the join and add other words to the result.
                    await TruncateTempWordsAsync(token, tranName).ConfigureAwait(false);
                    // The batch then runs as one text command, and throwExceptionIfError turns a
                    // failed result into an exception that reaches the catch block below.
                    token.ThrowIfCancellationRequested();
                    (await context.ExecuteNoneQueryAsync(query, null, tranName: tranName, token: token, commandType: System.Data.CommandType.Text).ConfigureAwait(false)).throwExceptionIfError();
                    token.ThrowIfCancellationRequested();

                    // Returns each distinct staged word that equals a stored word under the
                    // database's own comparison, with the stored id, the stored spelling and the
                    // staged spelling.
                    using (var reader = await context.ExecuteReaderAsync(
                                                                            $@"select Acc_FullTextWords.id,
       Acc_FullTextWords.Word,
       temp.word as tempWord
from (
       SELECT distinct [Word] 
        FROM [Acc_FullTextWords_temp]
    ) as  temp
    inner join Acc_FullTextWords on
    temp.word=Acc_FullTextWords.Word",
                                                                                                        null, tranName: tranName, commandType: System.Data.CommandType.Text,
                                                                                                        token: token).ConfigureAwait(false))
                    {
                        line = 13;
                        List<FullTextWordBusiness> existsKeys = new List<FullTextWordBusiness>();
                        line = 14;
                        while (await reader.ReadAsync(token).ConfigureAwait(false))
                        {
                            token.ThrowIfCancellationRequested();
                            string msg = reader["Word"].ToString();
                            string wordForIndexing = reader["tempWord"].ToString();
                            int id = 0;
                            id = (Int32)reader["Id"];
                            // When the database pairs words that still differ after lower-casing
                            // in .NET, the stored row is logged and overwritten with the incoming
                            // spelling so that later lookups match.
                            if (msg.ToLower() != wordForIndexing.ToLower())
                            {
                                WebErrorLog.Instance.StartLog(
                                    $@"این خطا منطقا باید رفع شده باشه و برای داده های قدیمی کاربران یکبار میخوره و باید اصلاح بشه
word on database:{msg} indexed for word for indexing:{wordForIndexing}. but this tow words are not as same as others.");
                                await context.ExecuteNoneQueryAsync($@"update Acc_FullTextWords set word=N'{wordForIndexing.Replace("'", "''")}' where id={id}",
                                    null, tranName: tranName, commandType: System.Data.CommandType.Text,
                                    token: token).ConfigureAwait(false);
                            }
                            // The business object takes the staged spelling, so result keys follow
                            // the caller's words rather than the stored text.
                            existsKeys.Add(new FullTextWordBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                Id = id,
                                Word = wordForIndexing
                            });
                        }
                        // The reader is closed before any further command goes to the same
                        // context.
                        reader.Close();
                        // Stored words are trimmed and lower-cased here. The filter below compares
                        // the input words, trimmed and lower-cased the same way, against these forms.
                        List<string> existsWords = existsKeys?.Select(p => p.Word.Trim().ToLower()).ToList();
                        token.ThrowIfCancellationRequested();

                        List<string> itesmForSaveOnDb;
                        if (existsWords?.Any() == true)
                        {
                            foreach (var i in existsKeys)
                            {
                                token.ThrowIfCancellationRequested();
                                ret.Add(i.Word.Trim(), i.Id);
                            }
                            // Input words whose trimmed, lower-cased form matches a stored word
                            // are dropped, and the rest go on to insertion. Example: input
                            // ["apple", "Pear"] with "apple" stored as id 3 puts apple→3 into the
                            // result and leaves ["Pear"] to insert.
                            itesmForSaveOnDb = words.Where(p => existsWords.Contains(p?.Trim().ToLower()) == false).ToList();
                        }
                        else
                        {
                            // With no stored match, every input word becomes a candidate for
                            // insertion.
                            itesmForSaveOnDb = words;
                        }
                        token.ThrowIfCancellationRequested();

                        if (itesmForSaveOnDb?.Any() == true)
                        {

                            // Ids are computed here rather than by the database, starting from the
                            // row with the highest stored Id.
                            var maxId = await context.FullTextWords.OrderByDescending(x => x.Id).FirstOrDefaultAsync(token).ConfigureAwait(false);

                            // With a highest Id of 7, long_ID starts at 8 and is incremented
                            // before each use, so the new words get 9, 10 and so on; on an empty
                            // table the first new id is 2.
                            int long_ID = (maxId?.Id ?? 0) + 1;
                            List<FullTextWords> newItems = new List<FullTextWords>();
                            // Distinct drops only exact repeats, compared case-sensitively, so
                            // each exact spelling is inserted once.
                            foreach (string i in itesmForSaveOnDb.Distinct())
                            {
                                token.ThrowIfCancellationRequested();
                                long_ID++;
                                newItems.Add(new FullTextWords
                                {
                                    Id = long_ID,
                                    Word = i
                                });
                            }
                            foreach (var i in newItems)
                            {
                                token.ThrowIfCancellationRequested();
                                // New words enter the result under their trimmed form, while the
                                // inserted Word keeps the caller's surrounding spaces.
                                ret.Add(i.Word.Trim(), i.Id);
                            }
                            token.ThrowIfCancellationRequested();

                            await context.FullTextWords.AddRangeAsync(newItems, token).ConfigureAwait(false);
                            token.ThrowIfCancellationRequested();

                            // A single SaveChangesAsync writes all new rows, so the ids already
                            // placed in the result are stored only once this call completes.
                            await context.SaveChangesAsync(token).ConfigureAwait(false);
                        }
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors whose message reports a user cancel or a closed connection are
                    // rethrown as OperationCanceledException, so callers handle them like token
                    // cancellation; any other error is logged with the step number and rethrown
                    // unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                        throw;
                    }
                }
                finally
                {
                    // Runs on every exit path, including the early return for an empty list, so
                    // the flag never stays set after a call.
                    isIndexing = false;
                }
                return ret;
            }
            finally
            {
                // The monitor spans the whole call, including the disposed check, and ends here on
                // success, failure or cancellation alike.
                if (jaegerMonitor != null)
                    jaegerMonitor.Dispose();
            }
        }

        public Task FlushAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion PublicMethode

        #region DisposeImplement
        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Only the first call does any work: IsDisposed is set before the mapper is cleared and
        /// the base is disposed, so a repeat call returns at once. Any exception raised during
        /// disposal is logged and not passed to the caller.
        /// </summary>
        public void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;//ترتیب ازاد سازی چیزا خیلی مهمه
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion DisposeImplement

        #region PrivateMethode
        /// <summary>
        /// Deletes every row of the staging table under the given transaction name; it fetches its
        /// own context and turns failures into exceptions the same way GetOrSaveAsync does.
        /// </summary>
        private async Task TruncateTempWordsAsync(CancellationToken token, string tranName)
        {
            try
            {
                var _context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext context = (Acc_ModelContext)_context;
                token.ThrowIfCancellationRequested();
                (await context.ExecuteNoneQueryAsync(@"delete from Acc_FullTextWords_temp", null, tranName: tranName, token: token, commandType: System.Data.CommandType.Text).ConfigureAwait(false)).throwExceptionIfError();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        #endregion PrivateMethode

        #region mapper
        /// <summary>
        /// Copies Id and Word in both directions between the database entity and the business
        /// object; in the business direction the context guid is also set.
        /// </summary>
        class mapper : IItemAsyncMapper<FullTextWords, FullTextWordBusiness>, IItemAsyncMapper<FullTextWordBusiness, FullTextWords>
        {
            /// <summary>
            /// A null source maps to null whatever destination was passed; otherwise the given
            /// destination is filled in place, or a new entity is created when none is given.
            /// </summary>
            public Task<FullTextWords> MapAsync(string contextGuid, FullTextWordBusiness source, FullTextWords destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                            destination = new FullTextWords();
                        destination.Id = source.Id;
                        destination.Word = source.Word;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                        {
                            WebErrorLog.Instance.StartLog(ex);
                            throw;
                        }
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// As in the opposite direction, a null source gives null; a new business object is
            /// built with contextGuid, and a passed destination has its ContextGuid overwritten as
            /// well.
            /// </summary>
            public Task<FullTextWordBusiness> MapAsync(string contextGuid, FullTextWords source, FullTextWordBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                            destination = new FullTextWordBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Id = source.Id;
                        destination.Word = source.Word;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        else
                        {
                            WebErrorLog.Instance.StartLog(ex);
                            throw;
                        }
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// List mapping goes through MapperUtilities, which is handed the source, the context
            /// guid and this mapper.
            /// </summary>
            public Task<List<FullTextWords>> MapListAsync(string contextGuid, IEnumerable<FullTextWordBusiness> source, List<FullTextWords> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<FullTextWordBusiness>> MapListAsync(string contextGuid, IEnumerable<FullTextWords> source, List<FullTextWordBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion mapper
    }
}
