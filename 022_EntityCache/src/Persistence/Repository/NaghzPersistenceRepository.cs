/*
 * Provides the repository for Naghz records over a SQLite async connection, with a nested mapper
 * that copies Message, Count, Status, Guid and Modified between the business object and the stored
 * row. The mapper is exposed as both MapFromDatabase and MapToDatabase. GetAsync does not query
 * the connection; it hands back a new, empty business object bound to the repository's context
 * guid. Dispose marks the repository disposed, drops the mapper and then runs the base disposal.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    class NaghzPersistenceRepository : PersistenceRepository<NaghzBusiness, Naghz>, INaghzRepository
    {
        private SQLiteAsyncConnection _asyncConnection;
        public override bool HasStatus => true;

        public override bool HasModified => true;
        /// <summary>
        /// One instance serves both mapper interfaces, so both directions must share the same field
        /// list; a field added to one direction must also be added to the other.
        /// </summary>
        class mapper : IItemAsyncMapper<NaghzBusiness, Naghz>, IItemAsyncMapper<Naghz, NaghzBusiness>
        {
            /// <summary>
            /// Returns null for a null source, fills a supplied destination in place or creates a
            /// new Naghz, and on an exception logs it and returns whatever was copied so far.
            /// </summary>
            public async Task<Naghz> MapAsync(string contextGuid, NaghzBusiness source, Naghz destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;                        
                    }

                    if (destination == null)
                        destination = new Naghz();

                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }



                return destination;
            }

            /// <summary>
            /// Mirrors the other direction. A new NaghzBusiness is created with the context guid,
            /// but a supplied destination keeps whatever ContextGuid it already had, since that
            /// property is not set here.
            /// </summary>
            public async Task<NaghzBusiness> MapAsync(string contextGuid, Naghz source, NaghzBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new NaghzBusiness(contextGuid);


                    destination.Message = source.Message;
                    destination.Count = source.Count;
                    destination.Status = source.Status;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }



                return destination;
            }

            /// <summary>
            /// The list forms delegate the mapping of each element back to this instance through
            /// the shared list helper.
            /// </summary>
            public async Task<List<Naghz>> MapListAsync(string contextGuid, IEnumerable<NaghzBusiness> source, List<Naghz> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync<NaghzBusiness, Naghz>(source, contextGuid, this, destination, tranName);
            }


            public async Task<List<NaghzBusiness>> MapListAsync(string contextGuid, IEnumerable<Naghz> source, List<NaghzBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync<Naghz, NaghzBusiness>(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Kept settable so Dispose can clear it; once the repository is disposed, MapFromDatabase
        /// and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public NaghzPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            _asyncConnection = asyncConnection;




        }



        /// <summary>
        /// Each call builds a new NaghzBusiness for the current context without reading the table,
        /// so values set on one returned object are not seen by the next call.
        /// </summary>
        public async Task<NaghzBusiness> GetAsync(string tranName)
        {

            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            NaghzBusiness naghzBusiness;

            naghzBusiness =new NaghzBusiness(ContextGuid);

            return naghzBusiness;

        }





        #region Dispose

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls return at once, because the flag is set before any cleanup; exceptions
        /// from the base disposal are logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                IsDisposed = true;


                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion


        public override IItemAsyncMapper<Naghz, NaghzBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<NaghzBusiness, Naghz> MapToDatabase => Mapper;

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<NaghzBusiness> GetAsync(CancellationToken token, string tranName = null) => GetAsync(tranName);

    }



}
