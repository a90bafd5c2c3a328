/*
 * Reads and writes En2Fa rows, each pairing an LName with an FName, on top of the generic
 * PersistenceRepository. ConvertFa looks up one FName by LName directly against the
 * Global_ModelContext. The nested mapper copies Guid, Modified, LName, FName and Status between
 * the database entity and the business object in both directions. Every lookup and mapping runs
 * inside a JaegerMonitor scope and follows one error policy: cancellation passes through, two
 * known message texts become OperationCanceledException, and anything else is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using JallaLio.Entities.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core;
using EntityCache.Cache;
using System.Threading;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class En2FaPersistenceRepository : PersistenceRepository<En2FaBusiness, En2Fa>, IEn2FaRepositpry
    {
        /// <summary>
        /// Both flags are true, and the mapper below carries Status and Modified across in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;

    public override bool HasModified => true;

        /// <summary>
        /// One instance implements both mapping directions and is returned by MapFromDatabase and
        /// MapToDatabase; after Dispose sets it to null, both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public En2FaPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at once because IsDisposed is already true. Any exception,
        /// including one from base.Dispose, is logged and swallowed.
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
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }

        }
        /// <summary>
        /// Returns the FName of the first row whose LName equals en, or an empty string when no row
        /// matches or FName is null; for example, en = "Cash" with no matching row yields "".
        /// </summary>
        public async Task<string> ConvertFa(string en, CancellationToken token, string tranName)
        {

            using (new PacketParser.Entities.JaegerMonitor())
            {
                // The context is fetched and cast before the try, so a failed fetch or an
                // InvalidCastException is neither logged nor converted.
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var accourceContext = (Global_ModelContext)context;
                try
                {
                    var ent = await accourceContext.En2Fa.FirstOrDefaultAsync(x => x.LName == en, token).ConfigureAwait(false);
                    return ent?.FName ?? "";

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors with these two message texts are treated as cancellation; the new
                    // exception carries no inner exception, so the original details are dropped
                    // and not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context fetched with a null or empty tranName is disposed here; a
                    // named one stays open.
                    if (string.IsNullOrEmpty(tranName))
                        await accourceContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public override PacketParser.Mapping.IItemAsyncMapper<En2Fa, En2FaBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<En2FaBusiness, En2Fa> MapToDatabase => Mapper;
        /// <summary>
        /// Each MapAsync overwrites a supplied destination in place or creates a new object, and
        /// returns null for a null source even when a destination was passed.
        /// </summary>
        class mapper : PacketParser.Mapping.IItemAsyncMapper<En2FaBusiness, En2Fa>, PacketParser.Mapping.IItemAsyncMapper<En2Fa, En2FaBusiness>
        {
            public Task<En2Fa> MapAsync(string contextGuid, En2FaBusiness source, En2Fa destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new En2Fa();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        
                        destination.LName = source.LName;
                        destination.FName = source.FName;
                        
                        destination.Status = source.Status;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            public Task<En2FaBusiness> MapAsync(string contextGuid, En2Fa source, En2FaBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new PacketParser.Entities.JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // The constructor receives contextGuid, but ContextGuid is still assigned
                        // below so that a reused destination is retagged with the current value.
                        if (destination == null)
                            destination = new En2FaBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                       
                        destination.LName = source.LName;
                        destination.FName = source.FName;
                       
                        destination.Status = source.Status;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Both list overloads pass this mapper to MapperUtilities.MapListAsync as the element
            /// mapper.
            /// </summary>
            public Task<List<En2Fa>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source, List<En2Fa> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<En2Fa> source, List<En2FaBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
