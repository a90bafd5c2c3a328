/*
 * Reads note groups from the accounting database context and converts them to and from business
 * objects, through a private two-way mapper that the base repository reaches via MapFromDatabase
 * and MapToDatabase. Each query method gets a context keyed by the transaction name and runs a
 * LINQ query. It maps any result to NoteGroupBusiness and disposes the context afterwards only
 * when no transaction name was given. Errors whose message signals a user cancel or a closed
 * connection are rethrown as OperationCanceledException. Other errors are logged and rethrown.
 * Dispose clears the shared mapper, so the mapping properties return null afterwards.
 */
using JallaLio.Entities.Accounting.Note;
using JallaLio.Model;
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.Note;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.NoteRepo
{

    internal class NoteGroupPerstenceRepository : PersistenceRepository<NoteGroupBusiness, NoteGroup>, INoteGroupRepository
    {
        /// <summary>
        /// Both flags report true; the mapper copies Status and Modified in each direction to
        /// match.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        public override IItemAsyncMapper<NoteGroup, NoteGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<NoteGroupBusiness, NoteGroup> MapToDatabase => Mapper;
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal NoteGroupPerstenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// The compiler fills the CallerFilePath parameter with the path of the calling source
        /// file, so every call here yields this file's path for the monitor label.
        /// </summary>
        private static string CurrentFilePath([CallerFilePath] string path = "") => path;

        /// <summary>
        /// Returns the first active group (Status true) with the given name whose Guid differs from
        /// guid, or null when none exists. For example, renaming group A to "Cash" while active
        /// group B is named "Cash" returns B. If only A carries that name, it returns null because
        /// A is excluded by its own Guid.
        /// </summary>
        public virtual async Task<NoteGroupBusiness> CheckNameAsync(Guid guid, string Name, CancellationToken token, string tranName)
        {

            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (new JaegerMonitor(nameof(CheckNameAsync), CurrentFilePath(), 60000))
            {
                try
                {
                    // Inactive groups never count as a clash, since the filter requires Status to
                    // be true.
                    var data = context.NoteGroup.FirstOrDefault(x => x.Name == Name && x.Guid != guid && x.Status);

                    // A null row maps to a null business object, so no match gives a null result
                    // rather than an exception.
                    return await MapFromDatabase.MapAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);

                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    // Message text is matched so that these driver errors reach callers as a
                    // cancellation instead of being logged as failures.
                    if (Ex.Message.Contains("Operation cancelled by user.") ||
                           Ex.Message.Contains("Invalid operation. The connection is closed.")
                           )
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
                finally
                {
                    // A context obtained under a non-empty transaction name is left open here;
                    // only a context made for this single call is disposed.
                    if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Counts the direct children of a group by ParentGuid, inactive ones included. A Guid with
        /// no children, or one that does not exist, gives 0.
        /// </summary>
        public virtual async Task<int> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (new JaegerMonitor(nameof(CountGroupChildsAsync), CurrentFilePath(), 60000))
            {
                try
                {

                    int data = context.NoteGroup.Count(x => x.ParentGuid == groupGuid);



                    return data;
                }
                catch (ThreadAbortException)
                {

                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    if (Ex.Message.Contains("Operation cancelled by user.") ||
                           Ex.Message.Contains("Invalid operation. The connection is closed.")
                           )
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns every group whose ParentGuid equals parentGuid, active and inactive alike,
        /// mapped to business objects. Unlike the two methods above, it runs without a
        /// JaegerMonitor block and without a separate ThreadAbortException clause.
        /// </summary>
        public virtual async Task<List<NoteGroupBusiness>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {

                // ToList runs the query before mapping starts, so all rows are loaded before the
                // context can be disposed in finally.
                List<NoteGroup> data = context.NoteGroup?.Where(q => q.ParentGuid == parentGuid).ToList();

                return await MapFromDatabase.MapListAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);
            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception Ex)
            {
                if (Ex.Message.Contains("Operation cancelled by user.") ||
                       Ex.Message.Contains("Invalid operation. The connection is closed.")
                       )
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(Ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Repeat calls return at once because of IsDisposed. Any exception during disposal is
        /// logged and swallowed, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase both return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex);

            }
        }
        /// <summary>
        /// Copies the same five fields, Guid, Modified, ParentGuid, Name and Status, in both
        /// directions; the business direction also sets ContextGuid.
        /// </summary>
        private class mapper : IItemAsyncMapper<NoteGroupBusiness, NoteGroup>,
                                             IItemAsyncMapper<NoteGroup, NoteGroupBusiness>
        {

            public Task<NoteGroup> MapAsync(string contextGuid,
                NoteGroupBusiness source,
                NoteGroup destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // When a caller supplies a destination, that object is overwritten in place
                    // and returned; otherwise a new entity is created.
                    if (destination is null)
                    {
                        destination = new NoteGroup();
                    }
                    destination.Guid = source.Guid;

                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    if (Ex.Message.Contains("Operation cancelled by user.") ||
                           Ex.Message.Contains("Invalid operation. The connection is closed.")
                           )
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }


            }

            /// <summary>
            /// Lists are handed to MapperUtilities with this mapper as the per-item mapper.
            /// </summary>
            public Task<List<NoteGroup>> MapListAsync(string contextGuid,
                 IEnumerable<NoteGroupBusiness> source,
                 List<NoteGroup> destination = null,
                 string tranName = "",
                 CancellationToken token = default)
                => MapperUtilities.MapListAsync(source,
                    contextGuid,
                    this,
                    destination,
                    tranName);

            public Task<NoteGroupBusiness> MapAsync(
                string contextGuid,
                NoteGroup source,
                NoteGroupBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                    {
                        // The constructor already receives contextGuid, but the assignment below
                        // still runs. It ensures a supplied destination also ends up carrying the
                        // current context.
                        destination = new NoteGroupBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;

                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;

                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception Ex)
                {
                    if (Ex.Message.Contains("Operation cancelled by user.") ||
                           Ex.Message.Contains("Invalid operation. The connection is closed.")
                           )
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(Ex);
                    throw;
                }

            }


            /// <summary>
            /// The reverse list mapping delegates to MapperUtilities with this mapper as the
            /// per-item mapper, the same way as the entity-bound list mapping above.
            /// </summary>
            public Task<List<NoteGroupBusiness>> MapListAsync(string contextGuid,
                  IEnumerable<NoteGroup> source,
                  List<NoteGroupBusiness> destination = null,
                  string tranName = "",
                  CancellationToken token = default)
                 => MapperUtilities.MapListAsync(source,
                     contextGuid,
                     this,
                     destination,
                     tranName);
        }
    }
}
