/*
 * Maps sale detail rows between the stored entity Scale_SellDetail and the business object
 * Scale_SellDetailBusiness for a repository derived from PersistenceRepository. The repository
 * exposes one nested mapper through both MapFromDatabase and MapToDatabase. That mapper converts
 * single items by copying every listed property by name, and it hands sequences to
 * MapperUtilities.MapListAsync with itself as the argument. Because the two item mappings repeat
 * the same property list, they must stay in step. Dispose marks the repository disposed and clears
 * the mapper, so both mapping properties return null afterwards.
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
    /// Apart from passing ContextHolder to the base constructor, this class supplies the mapper,
    /// two constant true flags and a Dispose that runs its body once.
    /// </summary>
    internal class Scale_SellDetailPersistenceRepository : PersistenceRepository<Scale_SellDetailBusiness, Scale_SellDetail>, IScale_SellDetailRepository
    {

        #region Mapper

        /// <summary>
        /// A single stateless mapper implements both conversion interfaces, which is why the same
        /// reference can be returned for reading and for writing.
        /// </summary>
        private mapper Mapper {get;set;}= new mapper();

        #region mapping

        #region MapFromDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_SellDetail , Scale_SellDetailBusiness> MapFromDatabase=> Mapper;
        #endregion

        #region MapToDatabase
        // این فایل بصورت اتوماتیک تولید شده است
        public override IItemAsyncMapper<Scale_SellDetailBusiness, Scale_SellDetail> MapToDatabase=> Mapper;
        #endregion

        #endregion

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public Scale_SellDetailPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The flag is set before base.Dispose, so a later call returns immediately even if the
        /// first one failed partway. Failures are written to WebErrorLog and are not rethrown.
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

        private class mapper : IItemAsyncMapper<Scale_SellDetail , Scale_SellDetailBusiness>, IItemAsyncMapper<Scale_SellDetailBusiness, Scale_SellDetail>
            {
            #region Scale_SellDetail To Scale_SellDetailBusiness

            /// <summary>
            /// Runs synchronously and returns Task.FromResult. Since the method is not marked
            /// async, exceptions surface directly at the call rather than through the task.
            /// </summary>
            public Task<Scale_SellDetailBusiness> MapAsync(string contextGuid, Scale_SellDetail source, Scale_SellDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
     

                    // With a null source the result is null, whatever destination was given.
                    if (source == null)
{
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    
                    // An existing destination is updated in place and returned as the same object.
                    // When none is given, a new business object is created with contextGuid.
                    if (destination == null)
                        destination = new Scale_SellDetailBusiness(contextGuid);
                    

// Each property is assigned straight across, so reference-type values such as strings end up
// shared between source and destination. Guid is copied last, like every other field, with no
// conversion.
destination.PortNumber = source.PortNumber;
destination.ScaleGuid = source.ScaleGuid;
destination.FactorNumber = source.FactorNumber;
destination.MemoryNumber = source.MemoryNumber;
destination.Quantity = source.Quantity;
destination.UnitPrice = source.UnitPrice;
destination.Type_Weight = source.Type_Weight;
destination.DateM = source.DateM;
destination.DateSH_H = source.DateSH_H;
destination.DateUpdate = source.DateUpdate;
destination.ComputerName = source.ComputerName;
destination.IsRead = source.IsRead;
destination.Ghorfe = source.Ghorfe;
destination.RowSum = source.RowSum;
destination.RInt1 = source.RInt1;
destination.RInt2 = source.RInt2;
destination.RText1 = source.RText1;
destination.RText2 = source.RText2;
destination.RDbl1 = source.RDbl1;
destination.RDbl2 = source.RDbl2;
destination.IP = source.IP;
destination.SC_Guid = source.SC_Guid;
destination.Guid = source.Guid;

                }
                catch(OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Messages containing either text are reported as OperationCanceledException.
                    // For example, "Operation cancelled by user." inside a wrapped error skips
                    // logging and drops the original exception. All other errors are logged and
                    // rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            #endregion


            #region Scale_SellDetailBusiness to Scale_SellDetail

            /// <summary>
            /// Mirrors the entity-to-business mapping with the same null handling, in-place update
            /// and error translation.
            /// </summary>
            public Task< Scale_SellDetail> MapAsync(string contextGuid, Scale_SellDetailBusiness source, Scale_SellDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The stored entity is built with its parameterless constructor, because only
                    // the business type takes contextGuid.
                    if (destination == null)
                        destination = new Scale_SellDetail();


destination.PortNumber = source.PortNumber;
destination.ScaleGuid = source.ScaleGuid;
destination.FactorNumber = source.FactorNumber;
destination.MemoryNumber = source.MemoryNumber;
destination.Quantity = source.Quantity;
destination.UnitPrice = source.UnitPrice;
destination.Type_Weight = source.Type_Weight;
destination.DateM = source.DateM;
destination.DateSH_H = source.DateSH_H;
destination.DateUpdate = source.DateUpdate;
destination.ComputerName = source.ComputerName;
destination.IsRead = source.IsRead;
destination.Ghorfe = source.Ghorfe;
destination.RowSum = source.RowSum;
destination.RInt1 = source.RInt1;
destination.RInt2 = source.RInt2;
destination.RText1 = source.RText1;
destination.RText2 = source.RText2;
destination.RDbl1 = source.RDbl1;
destination.RDbl2 = source.RDbl2;
destination.IP = source.IP;
destination.SC_Guid = source.SC_Guid;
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


            #region Scale_SellDetail To Scale_SellDetailBusiness

         

            /// <summary>
            /// List conversion is left to MapperUtilities.MapListAsync, which receives this mapper
            /// along with contextGuid, destination and tranName.
            /// </summary>
            public  Task<List<Scale_SellDetailBusiness>> MapListAsync(string contextGuid, IEnumerable< Scale_SellDetail> source , List<Scale_SellDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
{
    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
}

        #endregion


            #region Scale_SellDetailBusiness to Scale_SellDetail

         

            /// <summary>
            /// The reverse list conversion forwards the same arguments to the same helper.
            /// </summary>
            public  Task<List<Scale_SellDetail>> MapListAsync(string contextGuid, IEnumerable< Scale_SellDetailBusiness> source , List< Scale_SellDetail> destination = null, string tranName = "", CancellationToken token = default)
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
