/*
 * Converts customer cards between CusCardBusiness and PacketParser.Entities.WebCusCard: business
 * to web, business to business, and web to business. The three MapAsync methods copy the same ten
 * card fields synchronously and return completed tasks. The three MapListAsync methods hand whole
 * sequences to MapperUtilities.MapListAsync together with this mapper as the item converter.
 * Business results are bound to the caller's contextGuid and web results are not. The class is
 * stateless and is reached through the shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.WordPress;
using PacketParser.Mapping;
using Serilog;

using EntityCache.Business.Customers;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
    /// <summary>
    /// WebCusCard is written in full as PacketParser.Entities.WebCusCard, so it resolves to that
    /// namespace whatever the imported WordPress namespace declares.
    /// </summary>
    public class CusCardMapper :
        IItemAsyncMapper<CusCardBusiness, PacketParser.Entities.WebCusCard>
        , IItemAsyncMapper<CusCardBusiness, CusCardBusiness>
        , IItemAsyncMapper<PacketParser.Entities.WebCusCard, CusCardBusiness>
    {
        // Use Instance.MapAsync etc.
        public static CusCardMapper Instance { get; private set; } = new CusCardMapper();

        /// <summary>
        /// Business to web. It fills a supplied destination in place, or a new WebCusCard, copying
        /// the card fields and nothing else; contextGuid and tranName are not read. If destination
        /// is left out, this overload and the business-to-business one tie, so such a call is a
        /// compile-time ambiguity.
        /// </summary>
        public Task<PacketParser.Entities.WebCusCard> MapAsync(string contextGuid, CusCardBusiness source
            , PacketParser.Entities.WebCusCard destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // Null in, null out: the returned task holds null, and a supplied destination is
                // left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebCusCard();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CusGuid = source.CusGuid;
                destination.CardName = source.CardName;
                destination.CardNo = source.CardNo;
                destination.Status = source.Status;
                destination.Pass = source.Pass;
                destination.DateStart = source.DateStart;
                destination.DateExpire = source.DateExpire;
                destination.Description = source.Description;
            }
            catch (Exception ex)
            {
                // The method is synchronous, so the rethrown exception reaches the caller
                // directly, not inside the returned task.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<PacketParser.Entities.WebCusCard>> MapListAsync(string contextGuid,
            IEnumerable<CusCardBusiness> source,
            List<PacketParser.Entities.WebCusCard> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // tranName and the trailing 20 go to MapperUtilities.MapListAsync positionally, and
            // their effect is defined there. Like the MapAsync pair, this overload and the
            // business-to-business list overload can only be told apart by a typed destination
            // list.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Business to business. It copies into a new CusCardBusiness built with contextGuid, or
        /// into the one supplied, and returns that same object.
        /// </summary>
        public Task<CusCardBusiness> MapAsync(string contextGuid, CusCardBusiness source,
            CusCardBusiness destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new CusCardBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CusGuid = source.CusGuid;
                destination.CardName = source.CardName;
                destination.CardNo = source.CardNo;
                destination.Status = source.Status;
                destination.Pass = source.Pass;
                destination.DateStart = source.DateStart;
                destination.DateExpire = source.DateExpire;
                destination.Description = source.Description;

                // This also rebinds reused destinations: copying a card from context A with
                // contextGuid B gives a card whose ContextGuid is B, not A.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CusCardBusiness>> MapListAsync(string contextGuid,
            IEnumerable<CusCardBusiness> source,
            List<CusCardBusiness> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web to business. No context is read from the web entity, so the argument supplies
        /// ContextGuid.
        /// </summary>
        public Task<CusCardBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebCusCard source,
            CusCardBusiness destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new CusCardBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CusGuid = source.CusGuid;
                destination.CardName = source.CardName;
                destination.CardNo = source.CardNo;
                destination.Status = source.Status;
                destination.Pass = source.Pass;
                destination.DateStart = source.DateStart;
                destination.DateExpire = source.DateExpire;
                destination.Description = source.Description;

                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CusCardBusiness>> MapListAsync(string contextGuid,
            IEnumerable<PacketParser.Entities.WebCusCard> source,
            List<CusCardBusiness> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Same pass-through as the other list overloads, for sequences of web cards, with the
            // same positional tranName and 20.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
