/*
 * Maps cheque rows from PardakhtCheckMBusiness to WebPardakhtCheckM, from WebPardakhtCheckM to
 * PardakhtCheckMBusiness, and from one PardakhtCheckMBusiness to another. The two overloads that
 * read from a business object are async. They await GetCreditMoeinGuidAsync and
 * GetCreditTafsilGuidAsync with the token and tranName, rather than reading stored properties. The
 * web-to-business overload is synchronous: it takes CreditMoeinGuid and CreditTafsilGuid straight
 * from the web object. On business targets, credit Guids, Price and Ordinal are written through
 * Set methods, and Description maps to RowDesc. The list overloads pass this mapper to
 * MapperUtilities.MapListAsync.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers
{
    public partial class PardakhtCheckMMapper : IItemAsyncMapper<PardakhtCheckMBusiness, WebPardakhtCheckM>, IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckMBusiness>, IItemAsyncMapper<WebPardakhtCheckM, PardakhtCheckMBusiness>
    {
        // Async Mapping Methods
        public async Task<WebPardakhtCheckM> MapAsync(string contextGuid, PardakhtCheckMBusiness source, WebPardakhtCheckM destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // The method is async, so an exception caught here is logged through Serilog and then
            // rethrown into the returned task. This includes exceptions from the awaited getters.
            // The caller sees the failure when it awaits the task, not at the call.
            try
            {
                // A null source ends in a task whose result is null. The async method wraps the
                // plain return value in that task.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // A supplied WebPardakhtCheckM is updated in place and returned. Otherwise a new
                // one is created.
                if (destination == null)
                {
                    destination = new WebPardakhtCheckM();
                }
                // The business RowDesc is stored in the web object's Description.
                destination.Description = source.RowDesc;
                destination.GuidCheck = source.GuidCheck;
                destination.Price = source.Price;
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // The two getters run one after the other, each receiving the token and tranName.
                // If the first fails, the second is never called and no further fields are
                // written.
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName);
                // The Sayadi values and Ordinal are plain assignments on the web side.
                destination.SayadiName = source.SayadiName;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;
                destination.Ordinal = source.Ordinal;
                return destination;
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Passes the collection, contextGuid, this mapper, destination and tranName on to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<WebPardakhtCheckM>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckMBusiness> source, List<WebPardakhtCheckM> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<PardakhtCheckMBusiness, WebPardakhtCheckM>(source, contextGuid, this, destination, tranName));
        }

        public async Task<PardakhtCheckMBusiness> MapAsync(string contextGuid, PardakhtCheckMBusiness source, PardakhtCheckMBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    // A new business object gets contextGuid from its constructor. The next line
                    // still assigns ContextGuid, so a reused destination takes the current
                    // context.
                    destination = new PardakhtCheckMBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.RowDesc = source.RowDesc;
                destination.GuidCheck = source.GuidCheck;
                // Price is written through SetPrice with EnSystem.SanadHesabdariReadOnly, matching
                // the web-to-business overload.
                destination.SetPrice(EnSystem.SanadHesabdariReadOnly, source.Price);
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // The credit Guids are read from the source with the awaited getters and stored
                // with SetCreditMoeinGuid and SetCreditTafsilGuid, not with property setters. The
                // Moein value is fetched and set before the Tafsil one is requested.
                destination.SetCreditMoeinGuid(await source.GetCreditMoeinGuidAsync(token, tranName));
                destination.SetCreditTafsilGuid(await source.GetCreditTafsilGuidAsync(token, tranName));
                destination.SayadiName = source.SayadiName;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;
                // Ordinal is written through SetOrdinal with EnSystem.SanadHesabdariReadOnly, in
                // line with the other business target.
                destination.SetOrdinal(EnSystem.SanadHesabdariReadOnly, source.Ordinal);
                return destination;
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<PardakhtCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckMBusiness> source, List<PardakhtCheckMBusiness> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<PardakhtCheckMBusiness, PardakhtCheckMBusiness>(source, contextGuid, this, destination, tranName));
        }

        /// <summary>
        /// This overload stays synchronous: every value, including the credit Guids, is read from
        /// ordinary properties of the web object. Exceptions therefore surface at the call, not
        /// when the task is awaited.
        /// </summary>
        public Task<PardakhtCheckMBusiness> MapAsync(string contextGuid, WebPardakhtCheckM source, PardakhtCheckMBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<PardakhtCheckMBusiness>(destination);
                }
                if (destination == null)
                {
                    destination = new PardakhtCheckMBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                // The web Description becomes the business RowDesc, reversing the business-to-web
                // naming.
                destination.RowDesc = source.Description;
                destination.GuidCheck = source.GuidCheck;
                destination.SetPrice(EnSystem.SanadHesabdariReadOnly, source.Price);
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // The Set methods receive the web object's stored credit Guids directly. No getter
                // is awaited in this direction.
                destination.SetCreditMoeinGuid(source.CreditMoeinGuid);
                destination.SetCreditTafsilGuid(source.CreditTafsilGuid);
                destination.SayadiName = source.SayadiName;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;
                destination.SetOrdinal(EnSystem.SanadHesabdariReadOnly, source.Ordinal);
                return Task.FromResult<PardakhtCheckMBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the helper's task directly, with this mapper supplied as the item mapper.
        /// </summary>
        public Task<List<PardakhtCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakhtCheckM> source, List<PardakhtCheckMBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            return (MapperUtilities.MapListAsync<WebPardakhtCheckM, PardakhtCheckMBusiness>(source, contextGuid, this, destination, tranName));
        }
    }
    public partial class PardakhtCheckMMapper
    {
        /// <summary>
        /// Shared instance created at type initialization. Only PardakhtCheckMMapper can replace
        /// it, through the private setter.
        /// </summary>
        public static PardakhtCheckMMapper Instance { get; private set; } = new PardakhtCheckMMapper();
    }
}
