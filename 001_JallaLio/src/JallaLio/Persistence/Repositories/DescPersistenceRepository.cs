/*
 * Reads Desc rows from the Global_ModelContext found for a transaction name, narrows them by
 * section, status or search words, and turns each row into a DescBusiness through the nested
 * mapper, which copies the same fields field by field in either direction. Both reads dispose the
 * context only when no transaction name is given, so the caller owns any context shared by a named
 * transaction. Errors follow one pattern. Two known connection messages become
 * OperationCanceledException, and any other failure is logged and rethrown.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{    
    internal class DescPersistenceRepository : PersistenceSyncRepository<DescBusiness, Desc>, IDescRepository
    {
        /// <summary>
        /// Both flags are true because Desc carries Status and Modified columns, and both mapper
        /// directions copy them.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Set by Dispose so that a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region Constructor

        internal DescPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Mapping

        /// <summary>
        /// One stateless instance serves both mapping directions. Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<Desc, DescBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<DescBusiness, Desc> MapToDatabase { get { return Mapper; } }

        #endregion
        #region GET

        public async Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection section, bool? status, CancellationToken token, string tranName)
        {
            
            // The context is looked up by tranName. An empty tranName makes the finally block
            // below dispose it once this call ends.
            BaseModelContext _context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            
            // The cast happens before the try block, so a context of another type throws without
            // being logged or disposed.
            Global_ModelContext c = (Global_ModelContext)_context;

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The enums are compared as ints. If c.Desc is null, query stays null and the
                    // method returns null.
                    var query = c.Desc?.Where(x => (int)x.Section == (int)section);

                    if (status != null)
                    {
                        query = query?.Where(q => q.Status == status);
                    }
                    // Any() runs its own database query before the rows are loaded. A section with
                    // no matching rows yields null, not an empty list, so callers must check for
                    // null.
                    if (query == null || !query.Any())
                    {
                        return null;
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Matching on these exact message texts lets a closed connection or a user
                    // cancel reach callers as an ordinary cancellation instead of an error.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // The exception is logged and then rethrown with throw; so the original stack
                    // trace is kept.
                    WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync");
                    throw;
                }
                finally
                {
                    // A named transaction may still be using this context, so it is left open for
                    // the transaction's owner to dispose.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// The parameters come in a different order from the other overload: search first, and the
        /// token before status.
        /// </summary>
        public async Task<IEnumerable<DescBusiness>> GetAllAsync(string search, DescSection section, CancellationToken token, bool? status, string tranName)
        {
            
            BaseModelContext _context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            
            Global_ModelContext c = (Global_ModelContext)_context;

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // A null search gives a null list, and then no text filter is added. The
                    // separator list includes % and _, the LIKE wildcards.
                    List<string> words = search?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    token.ThrowIfCancellationRequested();
                    IQueryable<Desc> query = c.Desc;
                    foreach (string word in words?? new List<string>())
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            // Each non-empty word adds another Where, so all the words must
                            // appear. For example, the words "red" and "car" need Description to
                            // match both %red% and %car%.
                            query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                        }
                    }
                    if (status != null)
                    {
                        query = query.Where(p => p.Status == status);
                    }
                    // Unlike the other overload, DescSection.None turns the section filter off, so
                    // every section is searched.
                    if (section != DescSection.None)
                    {
                        query = query.Where(p => (int)p.Section == (int)section);
                    }
                    // A cancellation seen here returns null, while one seen earlier, at
                    // ThrowIfCancellationRequested, throws.
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }
                    // The rows are loaded synchronously with ToList. With no Any() check, an empty
                    // match goes to the mapper instead of being turned into null.
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList(), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a failed base disposal is not tried
        /// again. Exceptions are logged and swallowed, so Dispose never throws.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        #region mapper

        /// <summary>
        /// Holds no state and completes its tasks at once. It implements both directions, so the
        /// single instance can back MapFromDatabase and MapToDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<DescBusiness, Desc>, IItemAsyncMapper<Desc, DescBusiness>
        {
            #region Business to Database

            /// <summary>
            /// A null source gives a null result. A supplied destination is overwritten in place,
            /// and otherwise a new Desc is created. The token and tranName are not used here.
            /// </summary>
            public Task<Desc> MapAsync(string contextGuid, DescBusiness source, Desc destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var monitor = new JaegerMonitor())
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
                            destination = new Desc();
                        }

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Section = source.Section;
                        destination.Description = source.Description;
                        destination.SourceType = source.SourceType;
                        destination.Source = source.Source;
                        destination.DestinationType = source.DestinationType;
                        destination.Destination = source.Destination;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;

                        destination.Status = source.Status;
                        destination.Modified = source.Modified;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                        throw;
                    }
                }
            }

            #endregion

            #region Database to Business

            /// <summary>
            /// ContextGuid is set even on a supplied destination, so a reused business object is
            /// tied to the context of the current call.
            /// </summary>
            public Task<DescBusiness> MapAsync(string contextGuid, Desc source, DescBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var monitor = new JaegerMonitor())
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
                            destination = new DescBusiness(contextGuid);
                        }

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Section = source.Section;
                        destination.Description = source.Description;
                        destination.SourceType = source.SourceType;
                        destination.Source = source.Source;
                        destination.DestinationType = source.DestinationType;
                        destination.Destination = source.Destination;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;

                        destination.Status = source.Status;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                        throw;
                    }
                }
            }

            #endregion

            #region Multi

            /// <summary>
            /// Passes this mapper to MapperUtilities so that each item goes through the
            /// business-to-database MapAsync above.
            /// </summary>
            public Task<List<Desc>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<Desc> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<DescBusiness, Desc>(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Same delegation the other way: each Desc goes through the database-to-business
            /// MapAsync, which stamps contextGuid onto every result.
            /// </summary>
            public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<Desc> source, List<DescBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<Desc, DescBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            #endregion
        }

        #endregion
    }
}
