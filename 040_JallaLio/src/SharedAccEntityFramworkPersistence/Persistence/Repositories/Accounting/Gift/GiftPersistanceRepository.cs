/*
 * Stores and loads gift definitions through a sync persistence repository, converting between the
 * database Gift entity and GiftBusiness with a private nested mapper. A gift's type-specific
 * settings travel as a JSON string in the entity's TypeClass. On save, whatever object the
 * business TypeClass holds is serialized. On load, the numeric Type picks the class to deserialize
 * into, and its product list is rebuilt item by item. Type and TypeClass therefore have to agree
 * for the settings to come back. Only async mapping is offered, because the synchronous mapper
 * property throws.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache;
using EntityCache.Business.Accounting.Gift;
using EntityCache.Business.Accounting.Gift.TypeClasses;
using EntityCache.Core.Repository.Accounting.Gift;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.DefaultNames.DisplayNames;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Gift
{
    internal class GiftPersistanceRepository :
         PersistenceSyncRepository<GiftBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Gift.Gift>
        , IGiftRepository
    {
        /// <summary>
        /// Lets Dispose return early on repeat calls, so the mapper is cleared and the base
        /// disposed only on the first call.
        /// </summary>
        private bool _isDisposed;
        public GiftPersistanceRepository(ContextHolder db) : base(db)
        { }

        private mapper Mapper { get; set; } = new mapper();
        #region IPersistanceRepository Implement

        /// <summary>
        /// Reading this property throws NotSupportedException, so any caller that asks for a
        /// synchronous mapper fails; loading goes through MapFromDatabase.
        /// </summary>
        public override IItemMapper<Entities.Accounting.Gift.Gift, GiftBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        /// <summary>
        /// Both directions return the same nested mapper instance.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.Gift.Gift, GiftBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<GiftBusiness, Entities.Accounting.Gift.Gift> MapToDatabase => Mapper;
        /// <summary>
        /// These overrides tell the base repository that the entity carries the Status and Modified
        /// values, which the mapper copies both ways.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;



        #endregion IPersistanceRepository Implement



        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions raised during disposal are logged and not passed to the caller.
                Log.Error(ex, "");
            }
        }
        #region class_Mapper

        private class mapper :
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Gift.Gift, GiftBusiness>
            , IItemAsyncMapper<GiftBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Gift.Gift>
        {
            public Task<GiftBusiness> MapAsync(string contextGuid, Entities.Accounting.Gift.Gift source, GiftBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new GiftBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Titel = source.Titel;
                    destination.Discription = source.Discription;
                    destination.Type = source.Type;
                    // A null or empty JSON string skips the switch, so TypeClass is not set here;
                    // a reused destination keeps its earlier value.
                    if (!string.IsNullOrEmpty(source.TypeClass))
                    {
                        // The stored Type number picks the target class: a row whose Type equals
                        // EnTypeChose.SelectGiftByCustomer has its JSON read as
                        // SelectGiftByCustomer, whatever class wrote it.
                        switch ((EnTypeChose)source.Type)
                        {
                            case EnTypeChose.GiftPackageForProduct:
                                {
                                    var giftPackageForProduct = Json.FromJson<GiftPackageForProduct>(source.TypeClass);
                                    // If deserialization gives null, the method returns at once
                                    // with the scalar fields already copied and TypeClass left as
                                    // it was.
                                    if (giftPackageForProduct == null)
                                    {
                                        return Task.FromResult(destination);
                                    }
                                    else
                                    {
                                        // A new package is built instead of keeping the
                                        // deserialized one, so each item becomes a GiftForProduct
                                        // created with the caller's context and holds only Count
                                        // and ProductGuid.
                                        destination.TypeClass = new GiftPackageForProduct();
                                        ((GiftPackageForProduct)destination.TypeClass).ListGift = new List<GiftForProduct>();
                                        // If deserialization leaves ListGift null, this loop
                                        // throws; the catch logs it and returns the destination
                                        // with an empty ListGift.
                                        foreach (var item in giftPackageForProduct.ListGift)
                                        {
                                            ((GiftPackageForProduct)destination.TypeClass).ListGift.Add(new GiftForProduct(contextGuid)
                                            {
                                                Count = item.Count,
                                                ProductGuid = item.ProductGuid,
                                            });
                                        }

                                    }
                                    break;
                                }
                            case EnTypeChose.SelectGiftByCustomer:
                                {
                                    var selectGiftByCustomer = Json.FromJson<SelectGiftByCustomer>(source.TypeClass);
                                    if (selectGiftByCustomer == null)
                                    {
                                        return Task.FromResult(destination);
                                    }
                                    else
                                    {
                                        // Same rebuild as the package case, so both gift kinds
                                        // share the GiftForProduct item shape.
                                        destination.TypeClass = new SelectGiftByCustomer();
                                        ((SelectGiftByCustomer)destination.TypeClass).ListGift = new List<GiftForProduct>();
                                        foreach (var item in selectGiftByCustomer.ListGift)
                                        {
                                            ((SelectGiftByCustomer)destination.TypeClass).ListGift.Add(new GiftForProduct(contextGuid)
                                            {
                                                Count = item.Count,
                                                ProductGuid = item.ProductGuid,
                                            });
                                        }

                                    }
                                    break;
                                }

                            // Any other Type value gets no TypeClass mapping, even when a JSON
                            // string is present.
                            default:
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and the destination, possibly partly filled, is still
                    // returned.
                    Log.Error(ex, "");
                }
                return Task.FromResult(destination);
            }

            public Task<Entities.Accounting.Gift.Gift> MapAsync(string contextGuid, GiftBusiness source, Entities.Accounting.Gift.Gift destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {

                    // A null source gives a null result, even when a destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Entities.Accounting.Gift.Gift();
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Titel = source.Titel;
                    destination.Discription = source.Discription;
                    destination.Type = source.Type;
                    // The object is serialized whatever its class. Loading relies on Type alone to
                    // pick the class again, so a TypeClass that does not match Type may not be
                    // restored by the reverse mapping.
                    destination.TypeClass =Json.ToStringJson(source.TypeClass,false);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// The list overloads pass this instance to MapperUtilities.MapListAsync, so each
            /// element goes through the matching MapAsync above.
            /// </summary>
            public Task<List<GiftBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Gift.Gift> source, List<GiftBusiness> destination = null, string tranName = "", CancellationToken token = default)
                 => MapperUtilities.MapListAsync(
                     source, contextGuid, this, destination, tranName, (short)20);

            public Task<List<Entities.Accounting.Gift.Gift>> MapListAsync(string contextGuid, IEnumerable<GiftBusiness> source, List<Entities.Accounting.Gift.Gift> destination = null, string tranName = "", CancellationToken token = default)
                   => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
        #endregion class_Mapper
    }
}
