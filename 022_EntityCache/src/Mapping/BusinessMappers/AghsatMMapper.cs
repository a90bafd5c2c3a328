/*
 * Converts installment records from the web entity WebAghsatAshkhas into the cached
 * AghsatMBusiness, copies one AghsatMBusiness onto another, and turns an AghsatMBusiness back into
 * a WebAghsatAshkhas. Each MapAsync overload returns null for a null source; otherwise it fills
 * the given destination, or a new one, field by field and returns it. Errors are logged through
 * Serilog and rethrown. The business-sourced directions await lookups on the source, and the
 * business-to-web direction also resolves the installment's group, cashier and tafsil to fill
 * account and display fields. The MapListAsync overloads hand whole sequences to the shared
 * list-mapping extension together with this mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// One class implements three one-way mappers, so the caller picks a direction by the source
    /// and destination types; the overloads differ only in those parameter types.
    /// </summary>
    public class AghsatMMapper :
      IItemAsyncMapper<AghsatMBusiness, PacketParser.Entities.WebAghsatAshkhas>,
      IItemAsyncMapper<AghsatMBusiness, AghsatMBusiness>,
      IItemAsyncMapper<PacketParser.Entities.WebAghsatAshkhas, AghsatMBusiness>
    {
        /// <summary>
        /// Shared instance created once at type initialization; the class declares no fields, so
        /// concurrent calls through it share no state.
        /// </summary>
        public static AghsatMMapper Instance { get; private set; } = new AghsatMMapper();

        /// <summary>
        /// Web-to-business direction: all work is synchronous and the result is wrapped with
        /// Task.FromResult, and tranName and token are not read here.
        /// </summary>
        public Task<AghsatMBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebAghsatAshkhas source, AghsatMBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed, and that
                // destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is updated in place and the same instance is
                // returned; any property not assigned below keeps its earlier value.
                if (destination == null)
                {
                    destination = new AghsatMBusiness(contextGuid);
                }


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.Price;
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.GuidGroup = source.GuidGroup;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                // ContextGuid comes from the argument, not the source, so a reused destination is
                // moved into the caller's context.
                destination.ContextGuid = contextGuid;
                destination.VajhEltezam = source.VajhEltezam;
                // DateUtc is derived rather than copied: ToUniversalTime treats a Local or
                // Unspecified Date as local time, so with a local offset of +03:30 a Date of 10:00
                // becomes 06:30 UTC, while a Utc-kind Date is kept unchanged.
                destination.DateUtc = source.Date.ToUniversalTime();
                destination.SanadNo = source.SanadNo;
                destination.VajhEltezamModified = source.VajhEltezamModified;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
            }
            catch (Exception e)
            {

                // Logs the exception, then rethrows it with throw; so the caller still sees the
                // original stack trace.
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy: Price is read through GetPrice(), DateUtc is copied as stored
        /// instead of recomputed, and the two credit guids come from awaited getters on the source.
        /// </summary>
        public async Task<AghsatMBusiness> MapAsync(string contextGuid, AghsatMBusiness source, AghsatMBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new AghsatMBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.GetPrice();
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.GuidGroup = source.GuidGroup;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                destination.ContextGuid = contextGuid;
                destination.VajhEltezam = source.VajhEltezam;
                destination.DateUtc = source.DateUtc;
                destination.SanadNo = source.SanadNo;
                destination.VajhEltezamModified = source.VajhEltezamModified;
                // These awaits run one after the other, after every plain field is assigned, so if
                // either throws, the destination is already partly filled when the exception is
                // rethrown.
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token);
            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");
                throw;
            }
            return destination;

        }


        /// <summary>
        /// Business-to-web direction: besides the shared fields it fills ReceptionSum, UserName,
        /// Code, FullName and the three Sh date fields, then enriches the result from the
        /// installment's group; contextGuid is not read.
        /// </summary>
        public async Task<PacketParser.Entities.WebAghsatAshkhas> MapAsync(string contextGuid, AghsatMBusiness source, PacketParser.Entities.WebAghsatAshkhas destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PacketParser.Entities.WebAghsatAshkhas();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id2 = source.Id2;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.Date = source.Date;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Price = source.GetPrice();
                destination.ReceptionSum = source.ReceptionSum;
                // UserName, Code and FullName are first taken from the source, and the group block
                // below overwrites them whenever a group is found.
                destination.UserName = source.UserName;
                destination.Code = source.TafsilCode;
                destination.FullName = source.FullName;
                destination.ReceptionDateSh = source.ReceptionDateSh;
                destination.DateSh = source.DateSh;
                destination.DateSarResidSh = source.DateSarResidSh;
                destination.TypePardakht = source.TypePardakht;
                destination.Mounth = source.Mounth;
                destination.GuidGroup = source.GuidGroup;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.MetaData = source.MetaData;
                destination.VajhEltezam = source.VajhEltezam;
                destination.DateUtc = source.DateUtc;
                destination.SanadNo = source.SanadNo;
                destination.VajhEltezamModified = source.VajhEltezamModified;
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token);
                // The group is loaded under the named transaction; when none is found, MoeinGuid,
                // TafsilGuid, UserGuid and FullCode are not assigned at all.
                AghsatM_GroupBusiness group = await source.GetGroupAsync(token, tranName);
                if (group != null)
                {
                    // The moein account is resolved for the Sell system, and the tafsil further
                    // down is resolved for Sell as well.
                    destination.MoeinGuid = await group.GetMoeinGuidAsync(PacketParser.Entities.EnSystem.Sell, token, tranName);
                    destination.TafsilGuid = group.TafsilGuid;
                    destination.UserGuid = group.CashierGuid;
                    CashierBusiness cashierBusiness = await group.GetCashierAsync(token, tranName);
                    // Assigned even when the cashier lookup returns null, so a group without a
                    // cashier clears the UserName copied earlier.
                    destination.UserName = cashierBusiness?.Name;
                    TafsilBusiness tafsilBusiness = await group.GetTafsilAsync(PacketParser.Entities.EnSystem.Sell, token, tranName);
                    // A missing tafsil counts as code 0, so FullCode and Code both become "0" and
                    // FullName becomes null; a tafsil with Code 1205 gives "1205" in both fields.
                    destination.FullCode = (tafsilBusiness?.Code ?? 0).ToString();
                    destination.Code = (tafsilBusiness?.Code ?? 0).ToString();
                    destination.FullName = tafsilBusiness?.Name;
                }
            }
            catch (Exception en)
            {

                Serilog.Log.Error(en, "");
                throw;
            }
            return destination;

        }

        /// <summary>
        /// Each list overload hands the sequence, contextGuid, destination list and tranName to the
        /// shared MapListAsync extension, with this mapper as the item mapper for the element
        /// types.
        /// </summary>
        public Task<List<PacketParser.Entities.WebAghsatAshkhas>> MapListAsync(string contextGuid, IEnumerable<AghsatMBusiness> source, List<PacketParser.Entities.WebAghsatAshkhas> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);


        public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatMBusiness> source, List<AghsatMBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebAghsatAshkhas> source, List<AghsatMBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
