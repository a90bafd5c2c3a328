/*
 * Copies a record of bank, number, price, account guids and Sayadi details between its business
 * form, its web form and a report business form, and also from one business object onto another.
 * Three paths lead into ReceptionCheckBusiness and one leads out to WebReceptionCheck. The inward
 * paths write Price through SetPrice and, all but the report path, Ordinal through SetOrdinal,
 * while the outward path reads both as plain properties. Every MapAsync overload runs
 * synchronously and returns Task.FromResult, so a failure is logged and thrown straight from the
 * call. A null SayadiName or SayadiIdentity becomes an empty string on every path.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class ReceptionCheckMapper : IItemAsyncMapper<ReceptionCheckBusiness, WebReceptionCheck>,
        IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheckBusiness>,
        IItemAsyncMapper<WebReceptionCheck, ReceptionCheckBusiness>,
        IItemAsyncMapper<ReceptionCheckReportBusiness, ReceptionCheckBusiness>
    {
        /// <summary>
        /// Shared instance. The class keeps no instance fields, so one object serves all four
        /// mappings and their list forms.
        /// </summary>
        public static ReceptionCheckMapper Instance { get; private set; } = new ReceptionCheckMapper();

        #region BusinessToEntity
        /// <summary>
        /// Business to web, the only outward path. It copies Price and Ordinal as properties,
        /// whereas the inward paths set them through SetPrice and SetOrdinal.
        /// </summary>
        public Task<WebReceptionCheck> MapAsync(string contextGuid, ReceptionCheckBusiness source, WebReceptionCheck destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null. A destination passed in is neither changed nor
                // returned.
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten field by field and returned as the same
                // object.
                destination ??= new WebReceptionCheck();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.BankName = source.BankName;
                destination.Date = source.Date;
                destination.Status = source.Status;

                // MasterGuid is nullable on the business side. The web object receives Guid.Empty
                // when it is null, so a record with no master and one whose master is the empty
                // guid look the same once mapped outward.
                destination.MasterGuid = source.MasterGuid ?? Guid.Empty;

                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                destination.Aval2re = source.Aval2re;
                destination.Description = source.Description;
                destination.HesabNum = source.HesabNum;

                destination.Number = source.Number;
                destination.Personal = source.Personal;
                destination.PoshtNomreh = source.PoshtNomreh;
                destination.Price = source.Price;

                destination.ServerStatus = source.ServerStatus;

                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;

                destination.SanadNo = source.SanadNo;

                // Null Sayadi name and identity are written as empty strings; for example, a null
                // SayadiName arrives as "". SayadiNationalCode is copied without that
                // substitution.
                destination.SayadiName = source.SayadiName ?? "";
                destination.SayadiIdentity = source.SayadiIdentity ?? "";
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;

                destination.MetaData = source.MetaData;

                destination.Ordinal = source.Ordinal;

                // Copied from the stored DateUtc, not recomputed from Date as the web-to-business
                // path does.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                // Logged through the static Serilog logger with an empty message template, then
                // rethrown with its stack trace intact.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The literal 20 is forwarded unchanged, as by every list method here.
        /// </summary>
        public Task<List<WebReceptionCheck>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<WebReceptionCheck> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion BusinessToEntity

        #region EntityToBusiness
        /// <summary>
        /// Business to business. It copies every field the outward path writes and sets ContextGuid
        /// to the passed contextGuid, even on a supplied destination.
        /// </summary>
        public Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheckBusiness source, ReceptionCheckBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                destination ??= new ReceptionCheckBusiness(contextGuid);
                // A supplied destination bypasses the constructor, so ContextGuid is set
                // explicitly to keep it matching contextGuid.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.BankName = source.BankName;
                destination.Date = source.Date;
                destination.Status = source.Status;

                // Both sides are the same business type, so a null MasterGuid stays null here
                // instead of becoming Guid.Empty.
                destination.MasterGuid = source.MasterGuid;

                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                destination.Aval2re = source.Aval2re;
                destination.Description = source.Description;
                destination.HesabNum = source.HesabNum;

                destination.Number = source.Number;
                destination.Personal = source.Personal;
                destination.PoshtNomreh = source.PoshtNomreh;
                // Price is written through SetPrice with EnSystem.EntityCache and a default third
                // argument rather than by property assignment. All three inward paths write Price
                // this way.
                destination.SetPrice(EnSystem.EntityCache, source.Price, default);

                destination.ServerStatus = source.ServerStatus;

                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;

                destination.SanadNo = source.SanadNo;

                // Null name and identity become empty strings, the same as on the outward path.
                destination.SayadiName = source.SayadiName ?? "";
                destination.SayadiIdentity = source.SayadiIdentity ?? "";
                destination.SayadiNationalCode = source.SayadiNationalCode;

                destination.MetaData = source.MetaData;

                destination.SayadiRegistered = source.SayadiRegistered;

                // Ordinal also goes through a setter method, SetOrdinal, with the same two extra
                // arguments as SetPrice.
                destination.SetOrdinal(EnSystem.EntityCache, source.Ordinal, default);

                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business list form. The helper receives this mapper, and the element type
        /// selects the overload above.
        /// </summary>
        public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<ReceptionCheckBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web to business. It has the same field set and setter methods as the
        /// business-to-business path, except for DateUtc, which is derived at the end.
        /// </summary>
        public Task<ReceptionCheckBusiness> MapAsync(string contextGuid, WebReceptionCheck source, ReceptionCheckBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                destination ??= new ReceptionCheckBusiness(contextGuid);
                // Set explicitly so a supplied destination also takes the passed contextGuid.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.BankName = source.BankName;
                destination.Date = source.Date;
                destination.Status = source.Status;

                destination.MasterGuid = source.MasterGuid;

                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                destination.Aval2re = source.Aval2re;
                destination.Description = source.Description;
                destination.HesabNum = source.HesabNum;

                destination.Number = source.Number;
                destination.Personal = source.Personal;
                destination.PoshtNomreh = source.PoshtNomreh;
                // Price from the web object is applied through SetPrice, the same as on the other
                // inward paths.
                destination.SetPrice(EnSystem.EntityCache, source.Price, default);

                destination.ServerStatus = source.ServerStatus;

                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;

                destination.SanadNo = source.SanadNo;

                // Empty-string substitution for null Sayadi name and identity, matching the other
                // paths.
                destination.SayadiName = source.SayadiName ?? "";
                destination.SayadiIdentity = source.SayadiIdentity ?? "";
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;

                destination.MetaData = source.MetaData;

                // Ordinal from the web object is applied through SetOrdinal with
                // EnSystem.EntityCache.
                destination.SetOrdinal(EnSystem.EntityCache, source.Ordinal, default);

                // DateUtc is not read from the web object. It is recomputed from Date with
                // ToUniversalTime, so a Date of 10:00 at an offset of +03:30 gives 06:30, and a
                // Date already in UTC is left unchanged.
                destination.DateUtc = source.Date.ToUniversalTime();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business list form, forwarded to the shared helper with this mapper.
        /// </summary>
        public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceptionCheck> source, List<ReceptionCheckBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Report to business. Unlike the other inward paths it sets neither ServerStatus nor
        /// Ordinal, so a supplied destination keeps its own values for both, and a new destination
        /// keeps whatever its constructor gives.
        /// </summary>
        public Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheckReportBusiness source, ReceptionCheckBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                destination ??= new ReceptionCheckBusiness(contextGuid);
                // Set explicitly so a supplied destination also takes the passed contextGuid.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.BankName = source.BankName;
                destination.Date = source.Date;
                destination.Status = source.Status;

                // MasterGuid is copied from the report object as is, with no Guid.Empty
                // substitution.
                destination.MasterGuid = source.MasterGuid;

                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                destination.Aval2re = source.Aval2re;
                destination.Description = source.Description;
                destination.HesabNum = source.HesabNum;

                destination.Number = source.Number;
                destination.Personal = source.Personal;
                destination.PoshtNomreh = source.PoshtNomreh;
                // Price still goes through SetPrice here, the same as on the other inward paths.
                destination.SetPrice(EnSystem.EntityCache, source.Price, default);

                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;

                destination.SanadNo = source.SanadNo;

                // Null name and identity become empty strings on this path too.
                destination.SayadiName = source.SayadiName ?? "";
                destination.SayadiIdentity = source.SayadiIdentity ?? "";
                destination.SayadiNationalCode = source.SayadiNationalCode;

                destination.MetaData = source.MetaData;

                destination.SayadiRegistered = source.SayadiRegistered;

                // DateUtc is copied from the report object as stored, not recomputed from Date.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckReportBusiness> source, List<ReceptionCheckBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            // Report-to-business list form. Each element is mapped by the report overload above,
            // which leaves ServerStatus and Ordinal unset.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion EntityToBusiness
    }
}
