/*
 * Reads and numbers Vam records through an Entity Framework context and converts them between the
 * Vam entity and the VamBusiness object. One nested mapper instance copies the same set of fields
 * in both directions and serves as both MapFromDatabase and MapToDatabase. NextId2Async computes
 * the next sequential Id2, and GetAllAsync filters rows by description words and status before
 * mapping them. Both methods get their context from GetContextAsync(tranName) and dispose it only
 * when tranName is null or empty, so a context tied to a named transaction stays open for later
 * calls in that transaction.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository.Accounting
{
    internal class VamPersistenceRepository : PersistenceRepository<VamBusiness, Vam>, IVamRepository
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both flags are fixed at true, and the mapper copies Status and Modified in each
        /// direction to match them.
        /// </summary>
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }

        /// <summary>
        /// One object implements both mapping directions, so the single Mapper instance can be cast
        /// to either interface by the properties below.
        /// </summary>
        public class mapper : IItemAsyncMapper<VamBusiness, Vam>, IItemAsyncMapper<Vam, VamBusiness>
        {
            public Task<Vam> MapAsync(string contextGuid, VamBusiness source, Vam destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result; the destination object passed in is left
                    // untouched and is not returned.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place rather than replaced, so callers
                    // can refresh an existing tracked entity.
                    if (destination == null)
                    {
                        destination = new Vam();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                }
                catch (Exception ex)
                {
                    // The error is logged with an empty message and then rethrown, so callers
                    // still see the original exception.
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<VamBusiness> MapAsync(string contextGuid, Vam source, VamBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new VamBusiness(contextGuid);
                    }
                    // ContextGuid is set even on a reused destination, so a business object passed
                    // in is rebound to the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Vam>> MapListAsync(string contextGuid, IEnumerable<VamBusiness> source, List<Vam> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads pass this same mapper to MapperUtilities, which uses the
                // per-item MapAsync methods above.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<VamBusiness>> MapListAsync(string contextGuid, IEnumerable<Vam> source, List<VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        public VamPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                // The IsDisposed guard makes repeated calls do nothing after the first.
                if (IsDisposed) return;
                IsDisposed = true;
                // Once Mapper is cleared, MapFromDatabase and MapToDatabase both return null,
                // because casting null yields null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so Dispose itself does not
                // throw.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both properties cast the same Mapper instance, which works because the mapper implements
        /// both interfaces.
        /// </summary>
        public override IItemAsyncMapper<Vam, VamBusiness> MapFromDatabase => (IItemAsyncMapper<Vam, VamBusiness>)Mapper;
        public override IItemAsyncMapper<VamBusiness, Vam> MapToDatabase => (IItemAsyncMapper<VamBusiness, Vam>)Mapper;
        mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Returns one more than the largest Id2 currently stored; this is a read only, so two
        /// callers could receive the same value before either saves.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            Acc_ModelContext _dbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The cast to int? makes Max return null on an empty table instead of throwing.
                // With no rows the result is 0 + 1 = 1; with a highest Id2 of 7 it is 8.
                var max = _dbContext.Vam?.Max(q => (int?)q.Id2);
                int id2 = max ?? 0;
                return id2 + 1;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained for a named transaction is left open for that transaction;
                // only a standalone context is disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await _dbContext.DisposeAsync();
                }
            }
        }

        public async Task<List<VamBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            Acc_ModelContext _dbContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            List<VamBusiness> result = default;
            using JaegerMonitor jm = new();
            try
            {
                // The search text is normalized and split into words. Each non-empty word adds its
                // own Like filter, and the filters combine with AND, so "car loan" returns only
                // descriptions containing both "car" and "loan".
                var crc = search?.FixString()?.SplitString();
                // Cancellation at this point returns null instead of throwing, so callers must
                // handle a null list.
                if (token.IsCancellationRequested) return null;
                var q = _dbContext.Vam.AsQueryable();
                if (crc != null)
                    foreach (var word in crc)
                        if (!string.IsNullOrEmpty(word))
                            q = q.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                // A null status leaves the rows unfiltered by status.
                if (status != null)
                    q = q.Where(p => p.Status == status.Value);
                if (token.IsCancellationRequested) return null;
                // ToList runs the query synchronously and loads the matching rows before they are
                // mapped to business objects.
                result = await MapFromDatabase.MapListAsync(ContextGuid, q.ToList(), null, tranName, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // OperationCanceledException is rethrown above without logging; every other
                // exception is logged here and then rethrown.
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await _dbContext.DisposeAsync();
                }
            }
            return result;
        }
    }
}
