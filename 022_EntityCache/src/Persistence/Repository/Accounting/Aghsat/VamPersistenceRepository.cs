/*
 * Maps Vam rows between the SQLite entity and VamBusiness, and gives the base repository one
 * nested mapper through both MapFromDatabase and MapToDatabase. The entity direction copies the
 * business fields onto a new or reused entity, among them the dates, Zarib, Sum, Status and the
 * Guid reference columns. The business direction copies them back and then marks the object
 * Edited. Null sources give null. Exceptions are logged, and the destination is returned as far as
 * it was filled. Dispose clears the mapper once before disposing the base.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using Nito.AsyncEx;
using PacketParser.Entities;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// جدول بدهی و طلب عمومی
    /// </summary>
    public partial class VamPersistenceRepository : PersistenceRepository<VamBusiness, EntityCache.Entities.Accounting.Vam>, EntityCache.Core.Repository.Accounting.IVamRepository
    {
        #region Protected Section

        /// <summary>
        /// Shared by both mapping directions, and set to null by Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Protected Section

        public VamPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Both flags are true, and Status and Modified are copied in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Set once by Dispose and never cleared, so repeated Dispose calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
       public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before cleanup, so if base.Dispose throws, a later call does not
                // retry it.
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// After Dispose, this and MapToDatabase both return null.
        /// </summary>
        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Vam, VamBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<VamBusiness, EntityCache.Entities.Accounting.Vam> MapToDatabase => Mapper;

        class mapper : IItemAsyncMapper<VamBusiness, EntityCache.Entities.Accounting.Vam>, IItemAsyncMapper<EntityCache.Entities.Accounting.Vam, VamBusiness>
        {
            public async Task<EntityCache.Entities.Accounting.Vam> MapAsync(string contextGuid, VamBusiness source, EntityCache.Entities.Accounting.Vam destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null, and a destination passed with it is left
                    // untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A reused entity has the listed fields overwritten, and any column not listed
                    // keeps its value.
                    if (destination == null)
                        destination = new EntityCache.Entities.Accounting.Vam();
                    //---
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Id2 = source.Id2;
                    destination.DateSh = source.DateSh;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;

                }
                catch (Exception ex)
                {
                    // The partly filled entity is returned after logging, holding only the fields
                    // set before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<VamBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Vam source, VamBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // The contextGuid argument reaches the result only through this constructor,
                    // when no destination is passed.
                    if (destination == null)
                        destination = new VamBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Id2 = source.Id2;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    // Every object mapped from the database comes out marked Edited, whatever the
                    // row held. The entity direction does not write ChangeStatus.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.Edited;

                }
                catch (Exception ex)
                {
                    // After logging, the destination is returned with whatever fields were set
                    // before the failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<EntityCache.Entities.Accounting.Vam>> MapListAsync(string contextGuid, IEnumerable<VamBusiness> source, List<EntityCache.Entities.Accounting.Vam> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the sequence, the context id and this mapper to
                // MapperUtilities.MapListAsync. The overload is picked by the element type of
                // source.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<VamBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Accounting.Vam> source, List<VamBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // This is the reverse overload, so its items also come out marked Edited if
                // MapperUtilities routes them through the single-item MapAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
