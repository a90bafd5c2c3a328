/*
 * Converts reception transfer records between the business object and the web object in three
 * directions: business to web, business to business, and web to business. Each single-item
 * MapAsync returns null for a null source and creates a destination when none is passed. It then
 * copies the fields, and logs and rethrows any exception. The list overloads pass this mapper to a
 * MapListAsync extension on the source sequence. Only business-to-web mapping awaits anything, a
 * customer lookup driven by Master.
 */
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using ClientHub;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// One instance implements all three mapper interfaces, so the same object can be handed to
    /// MapListAsync for any of the three directions.
    /// </summary>
    public class ReceptionHavaleMapper : IItemAsyncMapper<ReceptionHavaleBusiness, WebReceptionHavale>,
        IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavaleBusiness>,
        IItemAsyncMapper<WebReceptionHavale, ReceptionHavaleBusiness>
    {
        /// <summary>
        /// Read only by the business-to-web mapping, where its TafsilGuid picks the customer whose
        /// national code is copied onto every mapped item.
        /// </summary>
        public IReception Master { get; private set; }
        public ReceptionHavaleMapper(IReception master)
        {
            Master = master;
        }
        /// <summary>
        /// Builds a new mapper on every call; nothing is cached or shared between instances.
        /// </summary>
        public static ReceptionHavaleMapper GetInstance(IReception master)
        {
            return new ReceptionHavaleMapper(master);
        }

        /// <summary>
        /// Business-to-web mapping; when a destination is supplied, it is filled in place and
        /// returned rather than replaced.
        /// </summary>
        public async Task<WebReceptionHavale> MapAsync(string contextGuid, ReceptionHavaleBusiness source, WebReceptionHavale destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                else if (destination is null)
                {
                    destination = new WebReceptionHavale();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date = source.Date;
                // The value set here is replaced further down by source.DateUtc, so the final
                // DateUtc is the business object's own DateUtc, not this conversion of Date.
                destination.DateUtc = source.Date.ToUniversalTime();
                destination.Description = source.Description;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Number = source.Number;
                destination.Price = source.Price;
                // The business HavaleType becomes the web Type; the web-to-business overload maps
                // it back the other way.
                destination.Type = source.HavaleType;
                destination.TerminalId = source.TerminalId;
                destination.PAN = source.PAN;
                destination.STAN = source.STAN;
                destination.RRN = source.RRN;
                destination.MerchantId = source.MerchantId;
                destination.MessageId = source.MessageId;
                destination.DateTasviye = source.DateTasviye;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.Ordinal = source.Ordinal;
                destination.BankRealAccount = source.BankRealAccount;
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                destination.DateUtc = source.DateUtc;
                // A null Master or an empty TafsilGuid both fall to Guid.Empty and skip the
                // lookup. CustomerNationalCode then stays at whatever the destination already
                // held.
                if ((this.Master?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    // The lookup uses the caller's context, transaction name and cancellation
                    // token, so cancelling the token can end the mapping here.
                    var tafsilCus = (await CusBusiness.GetAsync(contextGuid, EnSystem.SepidarService, this.Master.TafsilGuid, token, tranName));
                    // A customer that is not found, or has no CodeMeli, yields an empty string
                    // instead of null.
                    destination.CustomerNationalCode = tafsilCus?.CodeMeli ?? "";
                }

            }
            catch (Exception ex)
            {
                // Logs with an empty message, then the bare throw rethrows the same exception with
                // its stack trace intact.
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        public Task<List<WebReceptionHavale>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavaleBusiness> source, List<WebReceptionHavale> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element goes through this mapper's business-to-web MapAsync, with the optional
            // destination list and the transaction name passed along.
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }

        /// <summary>
        /// Business-to-business copy; there are no awaits, so the result is built synchronously and
        /// wrapped in a completed task.
        /// </summary>
        public Task<ReceptionHavaleBusiness> MapAsync(string contextGuid, ReceptionHavaleBusiness source, ReceptionHavaleBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                else if (destination is null)
                {
                    // The constructor takes the context, and ContextGuid is also assigned below.
                    // That way a caller-supplied destination is also rebound to the caller's
                    // context rather than the source's.
                    destination = new ReceptionHavaleBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date = source.Date;
                // MasterGuid is copied only in this overload; the web-to-business overload leaves
                // it unset.
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Number = source.Number;
                // Price and Ordinal go through setters tagged with EnSystem.SepidarService rather
                // than plain assignment, in both business-bound overloads.
                destination.SetPrice(EnSystem.SepidarService, source.Price);
                destination.HavaleType = source.HavaleType;
                destination.TerminalId = source.TerminalId;
                destination.PAN = source.PAN;
                destination.STAN = source.STAN;
                destination.RRN = source.RRN;
                destination.MerchantId = source.MerchantId;
                destination.MessageId = source.MessageId;
                destination.DateTasviye = source.DateTasviye;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.BankRealAccount = source.BankRealAccount;
                destination.SetOrdinal(EnSystem.SepidarService, source.Ordinal);
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<ReceptionHavaleBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavaleBusiness> source, List<ReceptionHavaleBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
        /// <summary>
        /// Web-to-business mapping; like the copy overload, it is synchronous and returns a
        /// completed task.
        /// </summary>
        public Task<ReceptionHavaleBusiness> MapAsync(string contextGuid, WebReceptionHavale source, ReceptionHavaleBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                else if (destination is null)
                {
                    destination = new ReceptionHavaleBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // A web DateUtc wins over Date. For example, 10:00 UTC on a machine at UTC+03:30
                // becomes a local Date of 13:30. Without DateUtc, the web Date is taken unchanged.
                destination.Date = source.DateUtc.HasValue ? source.DateUtc.Value.ToLocalTime() : source.Date;
                destination.Description = source.Description;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Number = source.Number;
                destination.SetPrice(EnSystem.SepidarService, source.Price);
                destination.HavaleType = source.Type;
                destination.TerminalId = source.TerminalId;
                destination.PAN = source.PAN;
                destination.STAN = source.STAN;
                destination.RRN = source.RRN;
                destination.MerchantId = source.MerchantId;
                destination.MessageId = source.MessageId;
                destination.DateTasviye = source.DateTasviye;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.BankRealAccount = source.BankRealAccount;
                destination.SetOrdinal(EnSystem.SepidarService, source.Ordinal);
                destination.WageGuid = source.WageGuid;
                destination.WageTafsilGuid = source.WageTafsilGuid;
                destination.WageMoeinGuid = source.WageMoeinGuid;
                destination.WagePrice = source.WagePrice;
                // DateUtc is derived from source.Date, not from the web object's DateUtc.
                destination.DateUtc = source.Date.ToUniversalTime();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<ReceptionHavaleBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceptionHavale> source, List<ReceptionHavaleBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Maps each web item through the web-to-business MapAsync above, into the supplied
            // list or a new one.
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
    }
}
