/*
 * Converts installment records between the web entity WebAghsatAshkhas and the business object
 * AghsatMBusiness, in three directions: web to business, business to business, and business to
 * web. Each MapAsync overload returns null for a null source, fills the destination the caller
 * passed or creates a new one, copies fields one by one, and logs and rethrows any exception. The
 * two overloads that read from a business object fetch MoeinGuid through GetMoeinGuidAsync instead
 * of copying it. The MapListAsync overloads pass whole sequences, with this instance, to
 * MapperUtilities.MapListAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Implementing all three interfaces lets one object serve as the mapper in every direction;
    /// the compiler picks the MapAsync overload from the static types of source and destination.
    /// </summary>
    public class AghsatMMapper
        : IItemAsyncMapper<AghsatMBusiness, WebAghsatAshkhas>,
            IItemAsyncMapper<AghsatMBusiness, AghsatMBusiness>,
            IItemAsyncMapper<WebAghsatAshkhas, AghsatMBusiness>
    {
        /// <summary>
        /// The class keeps no other state, so callers share this one instance; the private setter
        /// means only this class can replace it.
        /// </summary>
        public static AghsatMMapper Instance { get; private set; } = new();

        /// <summary>
        /// Maps web to business synchronously, so the result is wrapped in an already completed
        /// task rather than produced with async/await.
        /// </summary>
        public Task<AghsatMBusiness> MapAsync(
            string contextGuid,
            WebAghsatAshkhas source,
            AghsatMBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                // A null source gives a null result even when the caller supplied a destination;
                // that object is returned untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place, so the caller's reference sees the
                // new values; otherwise a new object is built from contextGuid.
                destination ??= new(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.TafsilGuid = source.TafsilGuid;
                // In this direction MoeinGuid is copied as is, while the two overloads below look
                // it up again.
                destination.MoeinGuid = source.MoeinGuid;
                destination.HType = source.HType;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.UserGuid = source.UserGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.Price;
                destination.Checked = source.Checked;
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.Count = source.Count;
                destination.GuidGroup = source.GuidGroup;
                destination.PriceMande = source.PriceMande;
                destination.PriceSum = source.PriceSum;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                // ContextGuid comes from the parameter, not the source, so it replaces any value
                // the destination already held.
                destination.ContextGuid = contextGuid;
                destination.VajhEltezam = source.VajhEltezam;
                // DateUtc is computed from Date instead of copied. For a DateTime this follows its
                // Kind: a Utc value stays the same, while a Local or Unspecified value is shifted
                // by the machine's offset.
                destination.DateUtc = source.Date.ToUniversalTime();
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Copies one business object into another; the method is async only because of the
        /// MoeinGuid lookup.
        /// </summary>
        public async Task<AghsatMBusiness> MapAsync(
            string contextGuid,
            AghsatMBusiness source,
            AghsatMBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.TafsilGuid = source.TafsilGuid;
                // The lookup runs after Guid, Modified, Id2 and TafsilGuid are set, so if it
                // throws, a supplied destination is left half updated. The result can also differ
                // from source.MoeinGuid.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(EnSystem.AshkhasVaForoush);
                destination.HType = source.HType;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.UserGuid = source.UserGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.Price;
                destination.Checked = source.Checked;
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.Count = source.Count;
                destination.GuidGroup = source.GuidGroup;
                destination.PriceMande = source.PriceMande;
                destination.PriceSum = source.PriceSum;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                destination.ContextGuid = contextGuid;
                destination.VajhEltezam = source.VajhEltezam;
                // DateUtc is copied straight from the source here, not recomputed from Date as in
                // the web-to-business overload.
                destination.DateUtc = source.DateUtc;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Maps business to web. The destination is created without contextGuid, and no context
        /// value is written to it.
        /// </summary>
        public async Task<WebAghsatAshkhas> MapAsync(
            string contextGuid,
            AghsatMBusiness source,
            WebAghsatAshkhas destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.TafsilGuid = source.TafsilGuid;
                // Uses the same lookup as the business copy, so the web object receives the
                // looked-up value, not the stored one.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(EnSystem.AshkhasVaForoush);
                destination.HType = source.HType;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.UserGuid = source.UserGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.Price;
                // ReceptionSum, UserName, FullName and the Sh date fields exist only on the web
                // side; the two overloads above do not carry them back.
                destination.ReceptionSum = source.ReceptionSum;
                destination.Checked = source.Checked;
                destination.UserName = source.UserName;
                // The web Code field takes its value from TafsilCode, the one place where the
                // property names differ.
                destination.Code = source.TafsilCode;
                destination.FullName = source.FullName;
                destination.ReceptionDateSh = source.ReceptionDateSh;
                destination.DateSh = source.DateSh;
                destination.DateSarResidSh = source.DateSarResidSh;
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.Count = source.Count;
                destination.GuidGroup = source.GuidGroup;
                destination.PriceMande = source.PriceMande;
                destination.PriceSum = source.PriceSum;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                destination.VajhEltezam = source.VajhEltezam;
                destination.DateUtc = source.DateUtc;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// MapperUtilities receives this instance and runs the business-to-web MapAsync for each
        /// item; the meaning of the final 20 lies in that helper.
        /// </summary>
        public Task<List<WebAghsatAshkhas>> MapListAsync(
            string contextGuid,
            IEnumerable<AghsatMBusiness> source,
            List<WebAghsatAshkhas> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// The same helper and arguments as the overload above, here resolved to the
        /// business-to-business MapAsync.
        /// </summary>
        public Task<List<AghsatMBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<AghsatMBusiness> source,
            List<AghsatMBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Drives the web-to-business MapAsync, so each item's DateUtc is recomputed from its Date.
        /// </summary>
        public Task<List<AghsatMBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebAghsatAshkhas> source,
            List<AghsatMBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
    }
}
