/*
 * Loads contact-us rows from SQLite by contact type and optional status and turns them into
 * business objects that carry the repository's context guid. One private mapper instance does the
 * conversion in both directions. It is exposed through both MapFromDatabase and MapToDatabase, so
 * the base repository and GetAllAsync share it. Dispose sets the IsDisposed flag, releases the
 * mapper and then runs the base cleanup, and GetAllAsync refuses to run once that flag is set.
 * Query and mapping failures are logged and turned into a null result rather than thrown.
 */
using System.Threading;
using System;
using System.Collections.Concurrent;
using System.Linq;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using Nito.AsyncEx.Synchronous;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Pairs ContactUsBusiness with the stored ContactUs entity. HasStatus and HasModified are both
    /// overridden to true, matching the Status and Modified fields that each mapper direction
    /// copies.
    /// </summary>
    internal class ContactUsPersistenceRepository : PersistenceSyncRepository<ContactUsBusiness, ContactUs>, IContactUsRepository
    {
        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion

        #region Fields

        /// <summary>
        /// The single mapper behind both map properties. Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null from then on.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Ctors

        public ContactUsPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        #endregion

        #region Methods The Member Of IRepository<ContactUsBusiness, long>

        /// <summary>
        /// The status filter is added to the query only when a status is given. Example: status
        /// null returns every row of the given type, and status false returns only those rows of
        /// that type whose Status is false.
        /// </summary>
        public async Task<IEnumerable<ContactUsBusiness>> GetAllAsync(TypeContact type, bool? status, string tranName)
        {
            // Checked before any query work, so a disposed repository fails with
            // ObjectDisposedException instead of reaching a released connection or the null
            // mapper.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The monitor lives across both the query and the mapping, and is disposed when the
            // block exits, on the error path too.
            using (new JaegerMonitor())
            {
                try
                {

                    // Calling Where on a sqlite-net table only composes SQL; nothing runs until
                    // ToListAsync.
                    var p = AsyncConnection.Table<ContactUs>().Where(s => s.Type == type);
                    
                    if (status.HasValue)
                    {
                        // Inside this branch status has a value, so the lifted comparison acts as
                        // a plain equality test on Status.
                        p = p.Where(q => q.Status == status);
                    }
              
                    // A query that matches nothing yields an empty list, not null. That empty list
                    // maps to an empty result, which keeps "no rows" distinct from the failure
                    // result below.
                    var datas = await p.ToListAsync();
                    // Each mapped object is tagged with this repository's ContextGuid.
                    return await MapFromDatabase.MapListAsync(ContextGuid, datas);
                }
                catch (Exception exception)
                {
                    // Callers must treat null as "query or mapping failed". The exception is not
                    // rethrown.
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                    return null;
                }
            }
        }

        #endregion      
       
        #region IDisposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Calling this more than once is harmless. The flag is set before base.Dispose, so a later
        /// call returns early even if the base cleanup threw. Exceptions are logged and swallowed.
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
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        #endregion


        public override IItemAsyncMapper<ContactUs, ContactUsBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ContactUsBusiness, ContactUs> MapToDatabase => Mapper;

        /// <summary>
        /// Implements both mapping directions in one class. The list forms hand each collection to
        /// the MapListAsync extension with this object as the per-item mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<ContactUsBusiness, ContactUs>, IItemAsyncMapper<ContactUs, ContactUsBusiness>
        {
            /// <summary>
            /// Entity-from-business direction. A null source returns null and discards any supplied
            /// destination. A supplied destination is overwritten in place and returned, otherwise
            /// a new entity is made. If a copy throws, the exception is logged and the partly
            /// filled destination is returned.
            /// </summary>
            public async Task<ContactUs> MapAsync(string contextGuid, ContactUsBusiness source, ContactUs destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;

                    if (destination == null)
                        destination = new ContactUs();

                    // Fields are copied one by one; a property added to both types must be added
                    // here to be persisted.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Address = source.Address;
                    destination.CodeMeli = source.CodeMeli;
                    destination.DateBirth = source.DateBirth;
                    destination.DateM = source.DateM;
                    destination.DateSh = source.DateSh;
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
                    destination.ReferencedId = source.ReferencedId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return destination;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                }

                return destination;
            }

            /// <summary>
            /// Business-from-entity direction. ContextGuid is set even on a supplied destination,
            /// so reused objects are re-tagged with the caller's context.
            /// </summary>
            public async Task<ContactUsBusiness> MapAsync(string contextGuid, ContactUs source, ContactUsBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null entity gives a null business object, which lets a missing row pass
                    // straight through.
                    if (source == null) return destination = null;

                    if (destination == null)
                        destination = new ContactUsBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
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
                    destination.ReferencedId = source.ReferencedId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Marks the freshly loaded object as unchanged, so values just copied from the
                    // database are not treated as pending edits.
                    destination.ChangeStatus = EntityChangeSt.None;
                    
                    return destination;
                }
                catch (Exception exception)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exception);
                }

                return destination;
            }

            /// <summary>
            /// Converts business objects to entities item by item through the extension, reusing
            /// destination when one is given.
            /// </summary>
            public Task<List<ContactUs>> MapListAsync(string contextGuid, IEnumerable<ContactUsBusiness> source, List<ContactUs> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Converts stored entities to business objects through the same extension; GetAllAsync
            /// uses this form.
            /// </summary>
            public Task<List<ContactUsBusiness>> MapListAsync(string contextGuid, IEnumerable<ContactUs> source, List<ContactUsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<ContactUsBusiness>> GetAllAsync(TypeContact type, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(type, status, tranName);

    }
}
