/*
 * Binds the generic PersistenceRepository base to the FacilitiesBusiness and Facilities entity
 * types. It supplies one mapper instance for reading from and writing to the database, and reports
 * true for HasStatus and HasModified. The partial class is completed by the GetAsync lookup by
 * name.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal partial class FacilitiesPersistenceRepository : PersistenceRepository<FacilitiesBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities>, IFacilitiesRepository 
    {
        #region Ctr 
        /// <summary>
        /// The ContextHolder is passed straight to the base class.
        /// </summary>
        public FacilitiesPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion List
        #region Operators
        /// <summary>
        /// Both directions return the same mapper object, since that class implements both mapping
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities, FacilitiesBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<FacilitiesBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities> MapToDatabase => Mapper;
        /// <summary>
        /// This is cleared in Dispose, so after disposal MapFromDatabase and MapToDatabase return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion Operators 

        #region Dispose
        private bool _isDisposed;
        public override void Dispose()
        {
            try
            {
                // A second call returns here and does not touch the base again.
                if (_isDisposed == true)
                    return;
                // The flag is set before base.Dispose runs, so a failing base disposal is not
                // retried on a later call. Its exception is logged and swallowed.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exc) { WebErrorLog.Instance.StartLog(exc); }
        }
        #endregion Dispose
    }
}
