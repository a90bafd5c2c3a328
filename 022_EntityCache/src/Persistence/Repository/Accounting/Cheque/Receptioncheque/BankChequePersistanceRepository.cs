/*
 * Persists BankCheque rows through the generic base repository, which needs from this class only a
 * two-way mapper, two flags and disposal. The nested mapper copies the same ten fields in both
 * directions between the BankCheque row and BankChequeBusiness, and the business direction also
 * stamps the caller's context. Dispose drops that mapper, after which MapFromDatabase and
 * MapToDatabase return null.
 */
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Entities.Accounting.Cheque.Receptioncheque;
using PacketParser.Mapping;
using PacketParser.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque;

namespace EntityCache.Persistence.Repository.Accounting.Cheque.Receptioncheque
{
    /// <summary>
    /// All querying and saving come from the base class; this class supplies only the mapper, the
    /// HasStatus and HasModified flags, and its own Dispose.
    /// </summary>
    public class BankChequePersistanceRepository: PersistenceRepository<BankChequeBusiness,BankCheque>,  IBankChequeRepository
    {
        #region Abstract Members
 
       /// <summary>
       /// Gets a value indicating whether this repository has status.
       /// </summary>
       /// <value><c>true</c> if this instance has status; otherwise, <c>false</c>.</value>
       public override bool HasStatus { get { return true; } }
       /// <summary>
       /// Gets a value indicating whether this instance has modified.
       /// </summary>
       /// <value>
       /// <c>true</c> if this instance has modified; otherwise, <c>false</c>.
       /// </value>
       public override bool HasModified { get { return true; } }

        /// <summary>
        /// Gets the mapper.
        /// </summary>
        /// <value>The mapper.</value>
        private mapper Mapper { get; set; } = new mapper();

         
        /// <summary>
        /// Gets the map from database.
        /// </summary>
        /// <value>The map from database.</value>
        public override IItemAsyncMapper<BankCheque, BankChequeBusiness> MapFromDatabase { get { return Mapper; } }
       
        /// <summary>
        /// Gets the map to database.
        /// </summary>
        /// <value>The map to database.</value>
        public override IItemAsyncMapper<BankChequeBusiness, BankCheque> MapToDatabase { get { return Mapper; } }
 
        
      #endregion

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="BankChequePersistanceRepository" /> class.
        /// </summary>
        /// <param name="asyncConnection">The connection.</param>
        /// <param name="context">The context.</param>
        public BankChequePersistanceRepository( SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {

        }
        #endregion


        #region Properties
        /// <summary>
        /// Set once by Dispose and never reset; only Dispose reads it in this class.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        #region Methods
        public override void Dispose()
        {
            try
            {
                // A repeated call returns at once, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // Clearing the mapper makes both mapping properties return null, so no mapping may
                // happen after disposal.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors while disposing are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion


        #region helper class

        /// <summary>
        /// Holds no state, so the single instance created with the repository serves every map call
        /// in both directions.
        /// </summary>
        class mapper : IItemAsyncMapper<BankChequeBusiness, BankCheque>, IItemAsyncMapper<BankCheque, BankChequeBusiness>
        {
            public async Task<BankCheque> MapAsync(string contextGuid, BankChequeBusiness source, BankCheque destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source returns null and leaves any supplied destination untouched.
                    if (source == null)
                        return destination = null;

                    // When the caller supplies a BankCheque, its fields are overwritten in place
                    // and that same object is returned.
                    if (destination == null)
                        destination = new BankCheque();

                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    // A failing copy is logged, and the destination is returned filled as far as
                    // the copy got.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<BankChequeBusiness> MapAsync(string contextGuid, BankCheque source, BankChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    // The context is set both by this constructor and by the assignment below, so
                    // a reused destination also gets the current context.
                    if (destination == null)
                        destination = new BankChequeBusiness(contextGuid);

                   // The ten copied fields match the other direction one for one, so a round trip
                   // keeps every mapped value.
                   destination.ContextGuid = contextGuid;
                   destination.GuidCheque = source.GuidCheque;
                   destination.GuidBank = source.GuidBank;
                   destination.DateM = source.DateM;
                   destination.UserGuid = source.UserGuid;
                   destination.SanadNO = source.SanadNO;
                   destination.SanadSt = source.SanadSt;
                   destination.Guid = source.Guid;
                   destination.DateSabt = source.DateSabt;
                   destination.Avale2re_Transfer = source.Avale2re_Transfer;
                   destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Lists are mapped by MapperUtilities, which calls back into the item overloads of
            /// this instance.
            /// </summary>
            public Task<List<BankCheque>> MapListAsync(string contextGuid, IEnumerable<BankChequeBusiness> source, List<BankCheque> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<BankChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<BankCheque> source, List<BankChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
