/*
 * Translates bank payment rows from PardakhtBankBusiness to WebPardakhtBank, from WebPardakhtBank
 * to PardakhtBankBusiness, and from one PardakhtBankBusiness to another. The web side names the
 * text field Description, and the business side names it RowDesc. On business targets, Price and
 * Ordinal are written through SetPrice and SetOrdinal with EnSystem.SanadHesabdariReadOnly instead
 * of plain setters. DateUtc is copied in two directions, but the web-to-business overload
 * recomputes it from DateM. All item methods complete synchronously. The list overloads pass this
 * mapper to MapperUtilities.MapListAsync.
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
    public partial class PardakhtBankMapper : IItemAsyncMapper<PardakhtBankBusiness, WebPardakhtBank>, IItemAsyncMapper<PardakhtBankBusiness, PardakhtBankBusiness>, IItemAsyncMapper<WebPardakhtBank, PardakhtBankBusiness>
    {
        // Async Mapping Methods
        public Task<WebPardakhtBank> MapAsync(string contextGuid, PardakhtBankBusiness source, WebPardakhtBank destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Exceptions are logged through Serilog with an empty template and rethrown with
            // throw;, so the stack trace survives. They surface at the call, since the method is
            // not async.
            try
            {
                // A null source produces a completed task with a null result rather than an
                // exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<WebPardakhtBank>(destination);
                }
                // A passed-in WebPardakhtBank is overwritten field by field and returned as the
                // same object. Otherwise a new one is created.
                if (destination == null)
                {
                    destination = new WebPardakhtBank();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.DateUtc = source.DateUtc;
                // The text crosses a name change here: the business object's RowDesc becomes the
                // web object's Description. The two web-to-business directions reverse this.
                destination.Description = source.RowDesc;
                destination.Number = source.Number;
                // On the web object, Price and Ordinal are plain property assignments. Only the
                // business-side targets go through the Set methods.
                destination.Price = source.Price;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Ordinal = source.Ordinal;
                destination.BankRealAccount = source.BankRealAccount;
                // The four Wage values and BankRealAccount are copied directly, like the account
                // Guids above them.
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                return Task.FromResult<WebPardakhtBank>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Hands the collection, contextGuid, this mapper, destination and tranName to
        /// MapperUtilities.MapListAsync, and returns that task directly.
        /// </summary>
        public Task<List<WebPardakhtBank>> MapListAsync(string contextGuid, IEnumerable<PardakhtBankBusiness> source, List<WebPardakhtBank> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<PardakhtBankBusiness, WebPardakhtBank>(source, contextGuid, this, destination, tranName));
        }

        public Task<PardakhtBankBusiness> MapAsync(string contextGuid, PardakhtBankBusiness source, PardakhtBankBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<PardakhtBankBusiness>(destination);
                }
                if (destination == null)
                {
                    // A new business object receives contextGuid in its constructor. ContextGuid
                    // is set again further down, so a reused destination ends up with the current
                    // context.
                    destination = new PardakhtBankBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                destination.RowDesc = source.RowDesc;
                destination.Number = source.Number;
                // Price goes through SetPrice with EnSystem.SanadHesabdariReadOnly, the same form
                // the web-to-business overload uses. Ordinal likewise goes through SetOrdinal
                // below. A change to how either is written should be made in both overloads.
                destination.SetPrice(EnSystem.SanadHesabdariReadOnly, source.Price);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.BankRealAccount = source.BankRealAccount;
                destination.SetOrdinal(EnSystem.SanadHesabdariReadOnly, source.Ordinal);
                destination.ContextGuid = contextGuid;
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                // DateUtc is copied unchanged here. This is unlike the web-to-business overload,
                // which derives it from DateM.
                destination.DateUtc = source.DateUtc;
                return Task.FromResult<PardakhtBankBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<PardakhtBankBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtBankBusiness> source, List<PardakhtBankBusiness> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<PardakhtBankBusiness, PardakhtBankBusiness>(source, contextGuid, this, destination, tranName));
        }

        /// <summary>
        /// Web to cached bank payment, including the four Wage fields and BankRealAccount.
        /// </summary>
        public Task<PardakhtBankBusiness> MapAsync(string contextGuid, WebPardakhtBank source, PardakhtBankBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<PardakhtBankBusiness>(destination);
                }
                if (destination == null)
                {
                    destination = new PardakhtBankBusiness(contextGuid);
                }
                // ContextGuid always comes from the argument. The WebPardakhtBank values supply
                // none here.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateM = source.DateM;
                // DateUtc is computed from DateM with ToUniversalTime, and the web object's own
                // DateUtc is not read. The result therefore depends on the local time zone of the
                // running process. For example, at an offset of +03:30, a DateM of 10:00 becomes a
                // DateUtc of 06:30.
                destination.DateUtc = source.DateM.ToUniversalTime();
                // The web Description is stored as the business RowDesc, reversing the name change
                // made in the business-to-web overload.
                destination.RowDesc = source.Description;
                destination.Number = source.Number;
                destination.SetPrice(EnSystem.SanadHesabdariReadOnly, source.Price);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.DecimalGuid = source.DecimalGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.BankRealAccount = source.BankRealAccount;
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                destination.SetOrdinal(EnSystem.SanadHesabdariReadOnly, source.Ordinal);
                return Task.FromResult<PardakhtBankBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns MapperUtilities.MapListAsync's task with this mapper as the item mapper. This
        /// overload itself neither checks for null nor logs anything.
        /// </summary>
        public Task<List<PardakhtBankBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakhtBank> source, List<PardakhtBankBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            return (MapperUtilities.MapListAsync<WebPardakhtBank, PardakhtBankBusiness>(source, contextGuid, this, destination, tranName));
        }
    }
    public partial class PardakhtBankMapper
    {
        /// <summary>
        /// One mapper instance, created at type initialization. The private setter keeps
        /// reassignment inside PardakhtBankMapper.
        /// </summary>
        public static PardakhtBankMapper Instance { get; private set; } = new PardakhtBankMapper();
    }
}
