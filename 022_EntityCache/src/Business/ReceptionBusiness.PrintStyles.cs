/*
 * Two async reception methods live here. One returns the user's sanad print templates with HTML
 * entities decoded and copied through AndroidPrintStyleMapper. The other turns this reception's
 * ReceptionNaghds, ReceptionChecks and ReceptionHavales, read in that order, into
 * ViewSanadDetailCoverBusiness rows, and also builds typed Sanad_DetBusiness entries along the
 * way. Both run inside a JaegerMonitor that is disposed on every exit path. Both pass a fresh
 * CancellationToken that can never be cancelled, and both log any exception to Serilog before
 * rethrowing it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Mapping.Accounting.Khazane.Reception;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Cache;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Controller.Cache;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception
    {
        /// <summary>
        /// Returns null when no user information is found for ContextGuid or its AndroidPrintStyles
        /// is null. Otherwise it returns one mapped copy per style whose PrintType is Sanad and
        /// whose Html is non-empty, which can be an empty list.
        /// </summary>
        public async Task<List<AndroidPrintStyle>> GetPrintStylesAsync()
        {
            using var monitor = new JaegerMonitor("GetPrintStylesAsync");
            try
            {
                // A default-constructed token is never signalled, so each MapAsync call below
                // always runs to completion.
                CancellationToken cancellationToken = new CancellationToken();

                List<AndroidPrintStyle> _AndroidPrintStyles = (await UserInformationBusiness.GetAsync(ContextGuid))?.AndroidPrintStyles
                    ?.Where(p => p.PrintType == PrintType.Sanad && !string.IsNullOrEmpty(p.Html))?.ToList();

                // Where and ToList never yield null, so null here comes only from a missing user
                // record or a missing style list.
                if (_AndroidPrintStyles == null) return null;

                List<AndroidPrintStyle> _output = new List<AndroidPrintStyle>();

                foreach (var item in _AndroidPrintStyles)
                {
                    // "&amp;" is decoded last, so a sequence such as "&amp;lt;" becomes "&lt;" and
                    // is not decoded a second time into "<". Item.Html is changed in place on the
                    // cached objects, so repeated calls decode text that has already been decoded.
                    item.Html = item.Html.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");

                    // The caller gets new mapper-filled objects rather than the cached items,
                    // although the cached items already hold the decoded Html.
                    AndroidPrintStyle _temp = new AndroidPrintStyle();
                    await AndroidPrintStyleMapper.Instance.MapAsync(ContextGuid, item, _temp, "", cancellationToken);

                    _output.Add(_temp);
                }

                return _output;
            }
            catch (Exception exp)
            {
                // The exception is logged with an empty message, and the bare throw keeps the
                // original stack trace for the caller.
                Serilog.Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Only cover rows are returned. Cash rows are filtered by GetKarmozd, while cheques and
        /// transfers are filtered by the date limit for the given system.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetHavaleDetails(EnSystem system, string tranName)
        {
            using var monitor = new JaegerMonitor("GetHavaleDetails");

            try
            {
                CancellationToken cancellationToken = new CancellationToken();
                // When _fromDate is null and system is not EnSystem.None, no row passes the date
                // tests below, so only cash covers can appear in the result.
                var _fromDate = DateLimitStart(system);
                List<ViewSanadDetailCoverBusiness> _output = new List<ViewSanadDetailCoverBusiness>();

                List<Sanad_DetBusiness> _sanadDets = new List<Sanad_DetBusiness>();
                if (ReceptionNaghds != null)
                {
                    // detail ha az naghdi
                    foreach (ReceptionNaghdBusiness naghd in ReceptionNaghds)
                    {
                        // A cash row for which GetKarmozd returns true on its NaghdedReceptionCode
                        // is skipped entirely and produces neither a cover nor a detail entry.
                        if (!ReceptionNaghdBusiness.GetKarmozd(naghd.NaghdedReceptionCode))
                        {
                            // The source tafsil is loaded before the date test because its
                            // TafsilType decides the Moshtari and Vorood branch further down.
                            TafsilBusiness tafsilFrom = await TafsilBusiness.GetAsync(naghd.TafsilFromGuid);

                            var _coverBusiness = new ViewSanadDetailCoverBusiness();

                            await ViewSanadDetailCoverMapper.Instance.MapReceptionNaghdToSanadDetCoverAsync(ContextGuid, naghd, _coverBusiness, tranName, cancellationToken);

                            // The cover is added before the date test, so a cash row older than
                            // _fromDate still appears in the result, unlike cheque and transfer
                            // rows.
                            _output.Add(_coverBusiness);
                            
                            // A row passes when its ModifyDatePersian is on or after _fromDate. A
                            // row with a null ModifyDatePersian passes only when system is
                            // EnSystem.None, which bypasses the date limit for every row.
                            if ((_fromDate != null && naghd.ModifyDatePersian != null && naghd.ModifyDatePersian >= _fromDate.Value) || system == EnSystem.None)
                            {
                              
                                Sanad_DetBusiness _sanadDet = new Sanad_DetBusiness();

                                await Sanad_DetMapper.Instance.MapReceptionNaghdToSanadDetAsync(ContextGuid, naghd, _sanadDet, tranName, cancellationToken);

                                TafsilBusiness _thisTafsil = await TafsilBusiness.GetAsync(naghd.TafsilToGuid); 

                                // A BestankariAfzayesh entry is added only when the destination
                                // tafsil is a customer and the reception type is anything other
                                // than Pardakht.
                                if (_thisTafsil.TafsilType == TafsilType.Moshtari && !(naghd.AccReceptionType == AccReceptionType.Pardakht))
                                {

                                    _sanadDet.AddSanadDetType

                                        = _sanadDet.AddSanadDetType
                                            = PacketParser.Entities.AccTypes.BestankariAfzayesh;

                                    _sanadDets.Add(_sanadDet);
                                }

                                // دیتیل بدهکار
                                _sanadDet.AddSanadDetType

                                    = _sanadDet.AddSanadDetType
                                        = PacketParser.Entities.AccTypes.BedehkariAfzayesh;

                                // This BedehkariAfzayesh entry is added for every cash row that
                                // passed the date test, whatever the tafsil types are.
                                _sanadDets.Add(_sanadDet);

                                

                                // A customer or Vorood source with a non-Pardakht type adds both a
                                // BedehkariAfzayesh and a BestankariAfzayesh entry.
                                if (tafsilFrom.TafsilType.In(TafsilType.Moshtari, TafsilType.Vorood) && !(naghd.AccReceptionType == AccReceptionType.Pardakht))
                                {

                                    _sanadDet.AddSanadDetType

                                        = _sanadDet.AddSanadDetType
                                        = PacketParser.Entities.AccTypes.BedehkariAfzayesh;

                                    _sanadDets.Add(_sanadDet);
                                    // For a Vorood source, the first BedehkariAfzayesh entry in
                                    // the list gets CheckAfterApply with CanSkipMandatoryToOnCheck
                                    // set. FirstOrDefault with ?. makes this a no-op when no such
                                    // entry exists.
                                    if (tafsilFrom.TafsilType.In(TafsilType.Vorood))
                                    {
                                        _sanadDets.Where(p => p.AddSanadDetType == PacketParser.Entities.AccTypes.BedehkariAfzayesh)
                                            .FirstOrDefault()?.CheckAfterApply(new CheckAfterApplyInfo() { CanSkipMandatoryToOnCheck = true });

                                    }

                                    // naghde daryaft ghedmat // sanad dar afzayesh
                                    _sanadDet.AddSanadDetType

                                        = _sanadDet.AddSanadDetType
                                            = PacketParser.Entities.AccTypes.BestankariAfzayesh;

                                    _sanadDets.Add(_sanadDet);
                                }

                            }
                        }
                    }
                }
                // ?.Count > 0 is false for a null collection, so a null list and an empty list
                // both skip the loop.
                if (ReceptionChecks?.Count > 0)
                {

                    foreach (var check in ReceptionChecks)
                    {
                        if ((_fromDate != null && check.ModifyDatePersian != null && check.ModifyDatePersian >= _fromDate.Value) || system == EnSystem.None)
                        {
                            var _coverBusiness = new ViewSanadDetailCoverBusiness();

                            await ViewSanadDetailCoverMapper.Instance.MapReceptionCheckToSanadDetCoverAsync(ContextGuid, check, _coverBusiness, tranName, cancellationToken);

                            // After the cover is added, a ModifierCode that parses as an integer,
                            // such as "12", calls UpdateFactorIdentityReceptionPay with 12 and
                            // TafsilTypeFrom cast to TafsilType. A null or non-numeric code skips
                            // that call.
                            _output.Add(_coverBusiness);

                            // لحظ کردن فاکتورهای دریافت قیمت vorood در بدهکار برای چک هایی که واسط دارند
                            if (int.TryParse(check.ModifierCode, out int code))
                                await ReceptionBusiness.UpdateFactorIdentityReceptionPay(this, code, (TafsilType) check.TafsilTypeFrom);

                            Sanad_DetBusiness _sanadDet = new Sanad_DetBusiness();

                            await Sanad_DetMapper.Instance.MapReceptionCheckToSanadDetAsync(ContextGuid, check, _sanadDet, tranName, cancellationToken);

                            // Only Pardakhtani, Naghd and Check values of AccDetTypeNaghd add an
                            // entry, each copying its own value into AddSanadDetType. Any other
                            // value keeps the type set by the mapper and adds nothing.
                            switch (check.AccDetTypeNaghd)
                            {
                                case PacketParser.Entities.AccTypes.Pardakhtani:
                                    _sanadDet.AddSanadDetType = PacketParser.Entities.AccTypes.Pardakhtani;

                                    _sanadDets.Add(_sanadDet);
                                    break;
                                case PacketParser.Entities.AccTypes.Naghd:

                                    _sanadDet.AddSanadDetType = PacketParser.Entities.AccTypes.Naghd;

                                    _sanadDets.Add(_sanadDet);

                                    break;
                                case PacketParser.Entities.AccTypes.Check:

                                    _sanadDet.AddSanadDetType = PacketParser.Entities.AccTypes.Check;

                                    _sanadDets.Add(_sanadDet);
                                    break;
                            }

                            // This switch does the same for eight AccDetTypeTafsil values on the
                            // same _sanadDet object, so when one matches, AddSanadDetType ends at
                            // the tafsil type.
                            switch (check.AccDetTypeTafsil)
                            {
                                case AccTypes.BestankariAfzayesh:

                                    _sanadDet.AddSanadDetType = PacketParser.Entities.AccTypes.BestankariAfzayesh;

                                    _sanadDets.Add(_sanadDet);

                                    break;

                                case AccTypes.BestankarMoshtari:

                                    _sanadDet.AddSanadDetType
                                         = PacketParser.Entities.AccTypes.BestankarMoshtari;

                                    _sanadDets.Add(_sanadDet);

                                    break;

                                case AccTypes.CheckIsVosol:
                                    _sanadDet.AddSanadDetType
                                        = PacketParser.Entities.AccTypes.CheckIsVosol;

                                    _sanadDets.Add(_sanadDet);
                                    break;

                                case AccTypes.BestankarSaierMoein:
                                    _sanadDet.AddSanadDetType
                                        = PacketParser.Entities.AccTypes.BestankarSaierMoein;

                                    _sanadDets.Add(_sanadDet);
                                    break;

                                case AccTypes.BedehkarKarmozd:

                                    _sanadDet.AddSanadDetType
                                        = PacketParser.Entities.AccTypes.BedehkarKarmozd;

                                    _sanadDets.Add(_sanadDet);
                                    break;

                                case AccTypes.BedehkarSaierMoein:

                                    _sanadDet.AddSanadDetType
                                            = PacketParser.Entities.AccTypes.BedehkarSaierMoein;

                                    _sanadDets.Add(_sanadDet);
                                    break;
                                case AccTypes.BedehkariAfzayesh:

                                    _sanadDet.AddSanadDetType 
                                             = PacketParser.Entities.AccTypes.BedehkariAfzayesh;
                                               
                                    _sanadDets.Add(_sanadDet);
                                        break;
                                case AccTypes.BedehkarMoshtari:

                                    _sanadDet.AddSanadDetType
                                         = PacketParser.Entities.AccTypes.BedehkarMoshtari;

                                    _sanadDets.Add(_sanadDet);

                                    break;

                            }


                        }
                    }

                }
                if (ReceptionHavales?.Count > 0)
                {
                    foreach (var havale in ReceptionHavales)
                    {
                        // The destination tafsil is looked up through TafsilTo, and its TafsilType
                        // picks at most one entry type for the transfer.
                        if ((_fromDate != null && havale.ModifyDatePersian != null && havale.ModifyDatePersian >= _fromDate.Value) || system == EnSystem.None)
                        {
                            var _coverBusiness = new ViewSanadDetailCoverBusiness();

                            Sanad_DetBusiness _sanadDet = new Sanad_DetBusiness();

                            await Sanad_DetMapper.Instance.MapReceptionHavaleToSanadDetAsync(ContextGuid, havale, _sanadDet, tranName, cancellationToken);

                            TafsilBusiness _thisTafsil = await TafsilBusiness.GetAsync(havale.TafsilTo);

                            // The branches are tested in order, so a Check destination wins even
                            // when TafsilCodeFrom is "4". The "4" test is an exact string match,
                            // so "04" falls through to the Moshtari and Arze tests, and any other
                            // destination type adds no entry.
                            if (_thisTafsil.TafsilType == TafsilType.Check)
                            {
                                _sanadDet.AddSanadDetType
                                    = PacketParser.Entities.AccTypes.BestankarSaierMoein;

                                _sanadDets.Add(_sanadDet);
                            }
                            else if (havale.TafsilCodeFrom == "4")
                            {
                                _sanadDet.AddSanadDetType
                                    = PacketParser.Entities.AccTypes.BedehkarSaierMoein;

                                _sanadDets.Add(_sanadDet);

                            }
                            else if (_thisTafsil.TafsilType == TafsilType.Moshtari)
                            {
                                _sanadDet.AddSanadDetType
                                    = PacketParser.Entities.AccTypes.BedehkarMoshtari;

                                _sanadDets.Add(_sanadDet);

                            }
                            else if (_thisTafsil.TafsilType == TafsilType.Arze)
                            {
                                _sanadDet.AddSanadDetType
                                    = PacketParser.Entities.AccTypes.BedehkarSaierMoein;

                                _sanadDets.Add(_sanadDet);

                            }
                        }
                        // The same date test runs again, so a transfer's cover is added exactly
                        // when its detail block above ran.
                        if ((_fromDate != null && havale.ModifyDatePersian != null && havale.ModifyDatePersian >= _fromDate.Value) || system == EnSystem.None)
                        {
                            var _coverBusiness = new ViewSanadDetailCoverBusiness();

                            await ViewSanadDetailCoverMapper.Instance.MapReceptionHavaleToSanadDetCoverAsync(ContextGuid, havale, _coverBusiness, tranName, cancellationToken);

                            _output.Add(_coverBusiness);
                        }
                    }
                }
                // Covers come out in source order: cash rows first, then cheques, then transfers.
                return _output;
            }
            catch(Exception exp)
            {
                // As in GetPrintStylesAsync, the error is logged and rethrown unchanged, so
                // callers see the original exception.
                Serilog.Log.Error(exp, "");
                throw;
            }
        }
    }
}
