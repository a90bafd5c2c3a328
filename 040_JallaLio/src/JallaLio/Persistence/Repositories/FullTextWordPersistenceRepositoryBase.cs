/*
 * Resolves a batch of full-text words to integer ids and stores the words not yet in the table,
 * alongside a mapper that copies Id and Word between the FullTextWords entity and
 * FullTextWordBusiness. GetOrSaveAsync first empties the staging table Acc_FullTextWords_temp,
 * then inserts every incoming word into it. It then joins the distinct staged words against
 * Acc_FullTextWords to learn which already exist. Existing matches are returned with their stored
 * ids, and the rest get new ids and are saved through Entity Framework. The staging table is
 * shared state, so each call relies on the truncate running before its own inserts.
 */
using JallaLio.Entities;
using EntityCache.Business.Indexes;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using Serilog;
using System.Diagnostics;
using PacketParser.BusinessLayer;
using JallaLio.Model;
using PacketParser.Entities;
using System.Data;

namespace JallaLio.Persistence.Repositories
{
    internal abstract class FullTextWordPersistenceRepositoryBase
        : PersistenceNoGuidRepository<FullTextWordBusiness,FullTextWords>, IFullTextWordRepository
    {
        private bool isIndexing=false;
        public FullTextWordPersistenceRepositoryBase(ContextHolder context) : base(context)
        {
        }

        /// <summary>
        /// A single instance serves as both MapFromDatabase and MapToDatabase, because the nested
        /// class implements both directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<FullTextWords, FullTextWordBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        public override IItemAsyncMapper<FullTextWordBusiness, FullTextWords> MapToDatabase
        {
            get => Mapper;
        }

        private class mapper:IItemAsyncMapper<FullTextWords,FullTextWordBusiness>,
            IItemAsyncMapper<FullTextWordBusiness,FullTextWords>
        {
        
            /// <summary>
            /// Entity direction: a null source yields null, a missing destination is created, and
            /// only Id and Word are copied; any exception is logged and rethrown.
            /// </summary>
            public Task<FullTextWords> MapAsync(string contextGuid, FullTextWordBusiness source,
                FullTextWords destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new();
                    }

                    destination.Id = source.Id;
                    destination.Word = source.Word;
                }
                catch (Exception exp)
                {
                    Log.Error(exp,"");
                    throw;
                }
                return Task.FromResult(destination);
            }
        
            /// <summary>
            /// Business direction: like the entity direction, but a new destination is built with
            /// contextGuid, and ContextGuid is set even on a supplied destination.
            /// </summary>
            public Task<FullTextWordBusiness> MapAsync(string contextGuid, FullTextWords source,
                FullTextWordBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new ();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Id = source.Id;
                    destination.Word = source.Word;
                }
                catch (Exception exp)
                {
                    Log.Error(exp,"");
                    throw;
                }
                return Task.FromResult(destination);
            }
            
            /// <summary>
            /// Both list overloads pass this mapper to the MapListAsync extension, which picks the
            /// matching per-item overload by the element type.
            /// </summary>
            public Task<List<FullTextWords> > MapListAsync(string contextGuid, IEnumerable<FullTextWordBusiness> source, List<FullTextWords> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            
            public Task<List<FullTextWordBusiness>> MapListAsync(string contextGuid, IEnumerable<FullTextWords> source,
                List<FullTextWordBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

          
        }

        /// <summary>
        /// Returns a dictionary from trimmed word to id, holding both words already stored and
        /// words inserted by this call; an empty or null list returns an empty dictionary before
        /// any database work.
        /// </summary>
        public async Task<Dictionary<string, int>> GetOrSaveAsync(List<string> words, CancellationToken token, string tranName)
        {
            var funcStopWatch = Stopwatch.StartNew();

            var ctx = await dbContext.GetContextAsync(tranName, 300000);
            var currentContext = (Acc_ModelContext)ctx;
                     
            using JaegerMonitor monitor = new();

            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }                

            Dictionary<string, int>ret=new ();


            // Progress marker written into the error log as #Line_{line}, so a failure shows which
            // stage was reached.
            int line = 0;
            // Guard that rejects the call with an exception while the flag is set; the finally
            // block clears it.
            if (isIndexing)
            {
                throw new Exception("Already busy on indexing!!!");
            }
            try
            {
                if (words?.Any() != true)
                {
                    return ret;
                }

                line = 5;
                string query = "";
                line = 6;
                // Builds one text batch with an INSERT per word, doubling single quotes so a word
                // such as O'Neil is sent as N'O''Neil'.
                foreach (var word in words)
                {
                    token.ThrowIfCancellationRequested();
                    line = 9;
                    query +=
                        $"INSERT INTO [dbo].[Acc_FullTextWords_temp]([Word])VALUES(N'{word?.Replace("'", "''")}')\r\n";
                }

                line = 10;

                line = 11;


                // Clears the staging table first so the join below sees only this batch's words.
                await TruncateTempWordsAsync(token, tranName);
                token.ThrowIfCancellationRequested();
                line = 12;
                (await currentContext.ExecuteNoneQueryAsync(query, null,tranName,token, commandType: CommandType.Text))
                    .throwExceptionIfError();

                token.ThrowIfCancellationRequested();
                // Returns one row per distinct staged word that equals a stored word under the
                // database's comparison, giving the stored id and Word plus the staged spelling as
                // tempWord.
                await using var reader= await currentContext.ExecuteReaderAsync("select Acc_FullTextWords.id,\r\n       Acc_FullTextWords.Word,\r\n       temp.word as tempWord\r\nfrom \r\n(\r\n      SELECT distinct [Word]\r\n  FROM [Acc_FullTextWords_temp]\r\n    ) as  temp \r\n   inner join Acc_FullTextWords on \r\n   temp.word=Acc_FullTextWords.Word", 
                      null,tranName,token, CommandType.Text);

                line = 13;
                var existsKeys = new List<FullTextWordBusiness>();
                line = 14;
                while (await reader.ReadAsync(token))
                {
                    token.ThrowIfCancellationRequested();
                    var wordOnDatabase=reader["Word"].ToString();
                    var wordForIndexing=reader["tempWord"].ToString();
                    
                    int id = 0;
                    id = (int) reader["Id"];

                    //منطقا این خطا باید پاک شده باشد و میتوانید از هشدار خارج شوید
                    // چون اگر برای کامپوننت نرم افزار تنظیمات همسان استفاده شود مه منطقا این رخداد بوجود نخواهد آمد
                    if (wordOnDatabase.ToLower() != wordForIndexing.ToLower())
                    {
                        Log.Error("این خطا منطقا باید رفع شده باشه و برای داده های قدیمی کاربران یکبار میخوره و باید اصلاح بشه\r\n"+
                            $"word on database:{wordOnDatabase} indexed for word for indexing:{wordForIndexing}. but this tow words are not as same as others.");
                        await currentContext.ExecuteNoneQueryAsync(
                            $"update Acc_FullTextWords set word=N'{wordForIndexing.Replace("'", "''")}' where id={id}", null, tranName, commandType: CommandType.Text);
                    }
                    
                    existsKeys.Add(new (ContextGuid)
                        { ContextGuid = ContextGuid, Id = id, Word = wordForIndexing});
                }
               
                reader.Close();
                
                // Lower-cased, trimmed forms of the matched words, used below to filter the input
                // without regard to case.
                var existsWords = existsKeys?.Select(p => p.Word.Trim().ToLower()).ToList();
                token.ThrowIfCancellationRequested();
                List<string>? itesmForSaveOnDb;
                if (existsWords?.Any() == true)
                {
                    foreach (var item in existsKeys)
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(item.Word.Trim(), item.Id);
                    }

                    // Keeps input words whose trimmed lower-case form was not matched; Distinct
                    // compares exact strings. Example: input [a, B, b] with b stored leaves [a].
                    itesmForSaveOnDb = words.Where(p => !existsWords.Contains(p?.Trim().ToLower())).Distinct().ToList();
                }
                else
                {
                    // With no matches at all, every distinct input word is treated as new.
                    itesmForSaveOnDb = words.Distinct().ToList();
                }

                token.ThrowIfCancellationRequested();
                if (itesmForSaveOnDb?.Any() == true)
                {
                    // The next id comes from the current largest Id in Acc_FullTextWords, or 0
                    // when the table is empty.
                    var lastIndex = (await currentContext.FullTextWords.OrderByDescending(x => x.Id)
                        .FirstOrDefaultAsync(token))?.Id;
                    lastIndex ??= 0;
                    // The counter is raised here and again before each word. With a largest id of
                    // 7 it becomes 8, and the first new word gets 9, the next 10.
                    lastIndex++;

                    var entities = new List<FullTextWords>();
                    foreach (var item in itesmForSaveOnDb)
                    {
                        token.ThrowIfCancellationRequested();
                        lastIndex++;

                        entities.Add(new()
                        {
                            Id = lastIndex.Value,
                            Word = item
                        });
                    }

                    // New words enter the result under their trimmed form, while the entity keeps
                    // the word as given.
                    foreach (var item in entities)
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(item.Word.Trim(), item.Id);
                    }

                    token.ThrowIfCancellationRequested();
                    // The entities carry explicit Id values computed above; SaveChangesAsync
                    // writes them in one call.
                    await currentContext.FullTextWords.AddRangeAsync(entities, token);
                    token.ThrowIfCancellationRequested();
                    await currentContext.SaveChangesAsync(token);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"#Line_{line}");
                throw;
            }
            finally
            {
                // Clears the guard flag on success, cancellation and failure alike.
                isIndexing = false;
            }
        
            return ret;
        }

        #region Disposing

        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Runs the disposing path; the bool argument is not consulted.
        /// </summary>
        public override void Dispose()
        {
           
           Dispose(true);
        }

        public void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls return at once because IsDisposed is set before any cleanup runs.
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;

                Mapper = null;

                base.Dispose();

            }
            catch (Exception exp)
            {
                Log.Error(exp,"")
;            }
        }

        #endregion

        /// <summary>
        /// Deletes every row of the staging table using a context obtained for the same tranName;
        /// an error result from the command is turned into an exception, which is logged and
        /// rethrown.
        /// </summary>
        private async Task TruncateTempWordsAsync(CancellationToken token, string tranName)
        {
            try
            {
                var ctx = await dbContext.GetContextAsync(tranName);
                var currentContext = (Acc_ModelContext)ctx;


                token.ThrowIfCancellationRequested();
                (await currentContext.ExecuteNoneQueryAsync($"delete from Acc_FullTextWords_temp", null, token: token,
                    tranName: tranName, commandType: CommandType.Text)).throwExceptionIfError();
            }
            catch (Exception exp)
            {
                Log.Error(exp,"");
                throw;
            }
        }
    }
}
