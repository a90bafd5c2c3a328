/*
 * Translates scale settings between the stored entity Scale_Setting and the business object
 * Scale_SettingBusiness for a PersistenceRepository-based repository. A single nested mapper
 * handles both directions and is returned from both MapFromDatabase and MapToDatabase. Item
 * conversions copy Name, Val, UserGuid, Modified and Guid as they are, and list conversions pass
 * that same mapper to MapperUtilities.MapListAsync. Dispose runs once and clears the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Core.Repository.Scale;
using EntityCache.Business.Scale;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using PacketParser.Mapping;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore;


namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    #region Base

    /// <summary>
    /// Beyond passing ContextHolder to the base class, this type only wires the mapper, fixes both
    /// flags to true and guards disposal.
    /// </summary>
    internal class Scale_SettingPersistenceRepository : PersistenceRepository<Scale_SettingBusiness, Scale_Setting>, IScale_SettingRepository
    {

        #region Mapper

        /// <summary>
        /// The mapper keeps no state, so sharing one instance between both directions and across
        /// calls is harmless.
        /// </summary>
        private mapper Mapper {get;set;}= new mapper();

        #region mapping

        #region MapFromDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_Setting , Scale_SettingBusiness> MapFromDatabase=> Mapper;
        #endregion

        #region MapToDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_SettingBusiness, Scale_Setting> MapToDatabase=> Mapper;
        #endregion

        #endregion

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        public Scale_SettingPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The early return on IsDisposed makes repeated calls do nothing. Errors from base.Dispose
        /// are logged instead of thrown, and the repository still counts as disposed.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper : IItemAsyncMapper<Scale_Setting , Scale_SettingBusiness>, IItemAsyncMapper<Scale_SettingBusiness, Scale_Setting>
            {
            #region Scale_Setting To Scale_SettingBusiness

            /// <summary>
            /// The call finishes synchronously, and exceptions escape from the call itself, not
            /// from the returned task.
            /// </summary>
            public Task<Scale_SettingBusiness> MapAsync(string contextGuid, Scale_Setting source, Scale_SettingBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
     

                    // A null source returns null and ignores any destination passed in.
                    if (source == null)
{
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    
                    // A given destination is filled in and returned as the same reference.
                    // Otherwise a new business object is created for contextGuid.
                    if (destination == null)
                        destination = new Scale_SettingBusiness(contextGuid);
                    

// Modified is copied as stored, in both directions, and the mapper never sets it itself.
destination.Name = source.Name;
destination.Val = source.Val;
destination.UserGuid = source.UserGuid;
destination.Modified = source.Modified;
destination.Guid = source.Guid;

                }
                catch(OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Either message text turns the error into a new, unlogged
                    // OperationCanceledException. Anything else is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion


            #region Scale_SettingBusiness to Scale_Setting

            /// <summary>
            /// Same rules as the reverse mapping, but a new entity is created without contextGuid.
            /// </summary>
            public Task< Scale_Setting> MapAsync(string contextGuid, Scale_SettingBusiness source, Scale_Setting destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Scale_Setting();


destination.Name = source.Name;
destination.Val = source.Val;
destination.UserGuid = source.UserGuid;
destination.Modified = source.Modified;
destination.Guid = source.Guid;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion

            
            #region list


            #region Scale_Setting To Scale_SettingBusiness

         

            /// <summary>
            /// Delegates to MapperUtilities.MapListAsync, passing this mapper, contextGuid,
            /// destination and tranName.
            /// </summary>
            public  Task<List<Scale_SettingBusiness>> MapListAsync(string contextGuid, IEnumerable< Scale_Setting> source , List<Scale_SettingBusiness> destination = null, string tranName = "", CancellationToken token = default)
{
    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
}

        #endregion


            #region Scale_SettingBusiness to Scale_Setting

         

            /// <summary>
            /// The reverse list conversion uses the same helper and the same forwarded arguments.
            /// </summary>
            public  Task<List<Scale_Setting>> MapListAsync(string contextGuid, IEnumerable< Scale_SettingBusiness> source , List< Scale_Setting> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion


            #endregion
        }
        #endregion

    }

    #endregion

}
