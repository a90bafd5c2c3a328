/*
 * Reads contact records of one type from an Entity Framework context and converts them between the
 * stored ContactUs entity and the ContactUsBusiness object. GetAllAsync gets a context for the
 * given transaction name, filters by type and optionally by status, then hands the fetched list to
 * the nested mapper. A single mapper instance serves both mapping directions and copies the same
 * set of fields each way. Dispose clears that mapper, so the mapping properties return null
 * afterwards. The context is disposed only when no transaction name is passed.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class ContactUsPersistenceRepository : PersistenceSyncRepository<ContactUsBusiness, ContactUs>, IContactUsRepository
    {
        public ContactUsPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Both flags report true, matching the Status and Modified fields that the mapper copies
        /// in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;


        /// <summary>
        /// The type filter is always applied. A null status adds no status filter, while a value
        /// such as false keeps only rows whose Status equals false.
        /// </summary>
        public async Task<IEnumerable<ContactUsBusiness>> GetAllAsync(TypeContact type, bool? status, CancellationToken token = default, string tranName = "")
        {
            using var jaegerMonitor = new JaegerMonitor("GetAllAsync");

            // A non-empty tranName selects the context tied to that transaction, which the finally
            // block leaves open.
            var c = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var db = c.ContactUs;

                // This only composes the query; nothing reaches the database until ToListAsync
                // runs below.
                var r = db?.Where(s => s.Type == type);

                if (status.HasValue)
                    r = r?.Where(q => q.Status == status);

                // ToListAsync executes the filtered query with the caller's token, and the rows
                // are converted using this repository's ContextGuid through the mapper's list
                // method.
                return await MapFromDatabase.MapListAsync(ContextGuid, await r?.ToListAsync(token), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {

                // The exception is logged and rethrown unchanged, and the finally block still runs
                // before it propagates.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With a null or empty tranName the context was obtained just for this call, so it
                // is disposed here whether the query succeeded or failed.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }

        /// <summary>
        /// Set by the first Dispose call so that later calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // A repeated Dispose returns here, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // After this, MapFromDatabase and MapToDatabase return null, so GetAllAsync cannot
                // map results once the repository is disposed.
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// One mapper per repository, exposed through both the read and write mapping properties.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<ContactUs, ContactUsBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ContactUsBusiness, ContactUs> MapToDatabase => Mapper;

        /// <summary>
        /// Only asynchronous mapping is offered; reading this property throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<ContactUs, ContactUsBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// Holds no state and copies fields one to one, implementing both directions so the same
        /// instance can serve as MapFromDatabase and MapToDatabase.
        /// </summary>
        class mapper : IItemAsyncMapper<ContactUsBusiness, ContactUs>, IItemAsyncMapper<ContactUs, ContactUsBusiness>
        {
            /// <summary>
            /// Entity to business object. A null source yields a null result; a supplied
            /// destination is updated in place and returned, otherwise a new one is created with
            /// contextGuid.
            /// </summary>
            public Task<ContactUsBusiness> MapAsync(string contextGuid, ContactUs source, ContactUsBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerMonitor = new JaegerMonitor("MapAsync");

                try
                {
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ContactUsBusiness(contextGuid);

                    // Assigned even when a destination was passed in, so a reused object takes on
                    // the caller's context rather than keeping its old one.
                    destination.ContextGuid = contextGuid;

                    destination.ReferencedId = source.ReferencedId;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;

                    destination.Address = source.Address;
                    destination.CodeMeli = source.CodeMeli;
                    destination.DateBirth = source.DateBirth;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Email = source.Email;
                    destination.Family = source.Family;
                    destination.Fax = source.Fax;
                    destination.Jensiat = source.Jensiat;
                    destination.Message = source.Message;
                    destination.Mob = source.Mob;
                    destination.Mob2 = source.Mob2;
                    destination.NahveAshnaee = source.NahveAshnaee;
                    destination.Name = source.Name;
                    destination.Ostan = source.Ostan;
                    destination.SabegheKari = source.SabegheKari;
                    destination.Senf = source.Senf;
                    destination.Shahrestan = source.Shahrestan;
                    destination.Shoghl = source.Shoghl;
                    destination.Subject = source.Subject;
                    destination.Tahsilat = source.Tahsilat;
                    destination.Tel = source.Tel;
                    destination.Tel2 = source.Tel2;
                    destination.Type = source.Type;
                    destination.WebSite = source.WebSite;
                    destination.Zip = source.Zip;
                    destination.Ip = source.Ip;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    // Copied like the fields above; every mapped field appears in both directions,
                    // so a field added to one method must also be added to the other to survive a
                    // round trip.
                    destination.HostRefrenced = source.HostRefrenced;

                }
                catch (Exception ex)
                {
                    // Mapping errors are logged and rethrown; on success the result is always an
                    // already completed task.
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business object to entity. The entity has no ContextGuid, so contextGuid is only
            /// passed through; null handling and in-place updating of a supplied destination match
            /// the other direction.
            /// </summary>
            public Task<ContactUs> MapAsync(string contextGuid, ContactUsBusiness source, ContactUs destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerMonitor = new JaegerMonitor("MapAsync");

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ContactUs();

                    destination.ReferencedId = source.ReferencedId;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;

                    destination.Address = source.Address;
                    destination.CodeMeli = source.CodeMeli;
                    destination.DateBirth = source.DateBirth;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Email = source.Email;
                    destination.Family = source.Family;
                    destination.Fax = source.Fax;
                    destination.Jensiat = source.Jensiat;
                    destination.Message = source.Message;
                    destination.Mob = source.Mob;
                    destination.Mob2 = source.Mob2;
                    destination.NahveAshnaee = source.NahveAshnaee;
                    destination.Name = source.Name;
                    destination.Ostan = source.Ostan;
                    destination.SabegheKari = source.SabegheKari;
                    destination.Senf = source.Senf;
                    destination.Shahrestan = source.Shahrestan;
                    destination.Shoghl = source.Shoghl;
                    destination.Subject = source.Subject;
                    destination.Tahsilat = source.Tahsilat;
                    destination.Tel = source.Tel;
                    destination.Tel2 = source.Tel2;
                    destination.Type = source.Type;
                    destination.WebSite = source.WebSite;
                    destination.Zip = source.Zip;
                    destination.Ip = source.Ip;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    destination.HostRefrenced = source.HostRefrenced;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<ContactUs>> MapListAsync(string contextGuid, IEnumerable<ContactUsBusiness> source, List<ContactUs> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List conversion is delegated to MapperUtilities, which is handed this mapper,
                // the optional destination list and tranName; the token parameter is not
                // forwarded.
                return MapperUtilities.MapListAsync<ContactUsBusiness, ContactUs>(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Used by GetAllAsync to turn fetched rows into business objects, with the same
            /// delegation and the token likewise not passed on.
            /// </summary>
            public Task<List<ContactUsBusiness>> MapListAsync(string contextGuid, IEnumerable<ContactUs> source, List<ContactUsBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ContactUs, ContactUsBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
