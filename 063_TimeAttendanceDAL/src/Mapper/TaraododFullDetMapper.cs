/*
 * Copies one attendance-day record of type TaradodFullDet into a WebAttTaradodFullDet. Some fields
 * are plain property copies and others are awaited getter calls on the source that take the
 * cancellation token. Nested data goes to other mappers: CoupleTaradodMapper maps the list of
 * couple records and TaradodDetMapper maps the single detail record, so the result holds mapped
 * children rather than the source objects. MapListAsync feeds whole sequences through
 * MapperUtilities.MapListAsync with this instance as the per-item mapper. Cancellation passes
 * straight out, while any other failure is logged through Serilog and rethrown.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    /// <summary>
    /// The class derives from AsyncMapperBase and also lists IItemAsyncMapper again, so callers
    /// using the interface reach the MapAsync and MapListAsync declared here.
    /// </summary>
    public class TaraododFullDetMapper :
        AsyncMapperBase<TaradodFullDet, WebAttTaradodFullDet>,
        IItemAsyncMapper<TaradodFullDet, WebAttTaradodFullDet>
    {
        // Singleton instance for one-off mappings
        public static TaraododFullDetMapper Instance { get; } = new();

        // Main mapping method
        public new async Task<WebAttTaradodFullDet> MapAsync(
            string contextGuid,
            TaradodFullDet? source,
            WebAttTaradodFullDet? destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // The new modifier hides the inherited MapAsync, so a reference typed as
            // AsyncMapperBase calls the base version, not this one. The whole body sits in one
            // try, so a failure anywhere below, including inside a nested mapper, reaches the
            // catch clauses.
            try
            {
                // A null source yields a null result rather than an empty object, even when a
                // destination was supplied, and that supplied destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                // A caller-supplied destination is reused and its fields are overwritten in place;
                // a fresh object is created only when none is given.
                destination ??= new WebAttTaradodFullDet();

                // ----- Flat property assignments -----
                destination.DateM = source.DateM;
                // Each Async getter is awaited one at a time in the order written and receives the
                // token. A cancellation therefore stops the mapping partway and can leave a
                // supplied destination partly filled.
                destination.StatuseTaradod = await source.GetStatuseTaradodAsync(token);
                destination.ReloadNextRow = source.ReloadNextRow;
                destination.OnTatilWorkKarkard = await source.GetOnTatilWorkKarkardAsync(token);

                destination.ShiftTime = source.ShiftTime;
                destination.ShiftWorkKarkard1 = await source.GetShiftWorkKarkard1Aaync(token);
                destination.ShiftWorkKarkard2 = await source.GetShiftWorkKarkard2Async(token);
                destination.ShiftWorkKarkard3 = await source.GetShiftWorkKarkard3Async(token);

                destination.ColorManulaShiftTime1 = source.ColorManulaShiftTime1;
                destination.ColorManulaShiftTime2 = source.ColorManulaShiftTime2;
                destination.ColorManulaShiftTime3 = source.ColorManulaShiftTime3;
                destination.ColorManulaVacationTime = source.ColorManulaVacationTime;
                destination.DayofShMonth = source.DayofShMonth;
                destination.Dayofweek = source.Dayofweek;
                destination.DetailStatusTypeTaradod = source.DetailStatusTypeTaradod;

                destination.EkTime = await source.GetEkTimeAsync(token);
                destination.Karkard = await source.GetShiftWorkKarkard3Async(token);
                destination.KkTime = await source.GetKkTimeAsync(token);
                destination.LunchTime = await source.GetShiftWorkKarkard3Async(token);

                destination.KasreKarBeginShift = source.KasreKarBeginShift;
                destination.EzafeKarBeginShift = source.EzafeKarBeginShift;
                destination.EzafeKarEndShift = source.EzafeKarEndShift;
                destination.KasreKarEndShift = source.KasreKarEndShift;
                destination.EzafeKarMidShift = source.EzafeKarMidShift;

                destination.ManulaEzafeKarTime = source.ManulaEzafeKarTime;
                destination.ManulaKasreKarTime = source.ManulaKasreKarTime;
                destination.ManulaMissionTime = source.ManulaMissionTime;
                destination.ManulaVacationTime = source.ManulaVacationTime;
                destination.ManulaFridayTime = source.ManulaFridayTime;
                destination.ManulaShiftTime1 = source.ManulaShiftTime1;
                destination.ManulaShiftTime2 = source.ManulaShiftTime2;
                destination.ManulaShiftTime3 = source.ManulaShiftTime3;
                destination.ManulaAbsentTime = source.ManulaAbsentTime;
                destination.ManulaNightTime = source.ManulaNightTime;

                destination.ColorManulaEzafeKar = source.ColorManulaEzafeKar;
                destination.ColorManulaKasreKarTime = source.ColorManulaKasreKarTime;
                destination.ColorManulaMissionTime = source.ColorManulaMissionTime;
                destination.ColorManulaVacationTime = source.ColorManulaVacationTime;
                destination.ColorManulaFridayTime = source.ColorManulaFridayTime;
                destination.ColorManulaShiftTime1 = source.ColorManulaShiftTime1;
                destination.ColorManulaShiftTime2 = source.ColorManulaShiftTime2;
                destination.ColorManulaShiftTime3 = source.ColorManulaShiftTime3;
                destination.ColorManulaAbsentTime = source.ColorManulaAbsentTime;
                destination.ColorManulaNightTime = source.ColorManulaNightTime;

                destination.HozorTime = await source.GetHozorTimeAsync(token);

                destination.MorSaatiTime = source.MorSaatiTime;
                destination.MissionTime = source.MissionTime;
                destination.CodeTafsil = source.CodeTafsil;
                destination.FullName = source.FullName;
                destination.Family = source.Family;
                destination.FirstName = source.FirstName;

                destination.GheybatTime = await source.GetGheybatTimeAsync(token);
                destination.CanEditV = source.CanEditV;
                destination.CanEditK = source.CanEditK;
                destination.ColorEk = source.ColorEk;
                destination.DateSh = source.DateSh;
                destination.TatilRasmiToolTip = source.TatilRasmiToolTip;
                destination.MorakhasiToolTip = source.MorakhasiToolTip;

                destination.GheybatMin = await source.GetGheybatMinAsync(token);
                // GetColorKk is synchronous and takes no token.
                destination.ColorKk = source.GetColorKk();      // sync method
                destination.KasrKar = await source.GetKasrKarAsync(token);
                destination.JarimeRoz = source.JarimeRoz;
                destination.KasreKarMidShift = source.KasreKarMidShift;
                destination.EzafeKar = await source.GetEzafeKarAsync(token);
                destination.OnFriDayWorkKarkard = await source.GetOnFriDayWorkKarkardAsync(token);
                destination.NightWorkKarkard = await source.GetNightWorkKarkardAsync(token);

                destination.SumShiftMinuts = source.SumShiftMinuts;
                destination.SumMoazafiMinutes = await source.GetShiftWorkKarkard2Async(token);

                // ----- One-to-many: CoupleTaradodReadOnly → List<WebAttCoupleTaradod> -----
                destination.CoupleTaradods = await CoupleTaradodMapper.Instance.MapListAsync(
                    contextGuid, source.CoupleTaradodReadOnly);

                // ----- One-to-one: AttTaradodDet → WebAttTaradodDet -----
                if (source.AttTaradodDet != null)
                {
                    // The detail is mapped only when present. With a null AttTaradodDet, the
                    // destination's TaradodDet keeps whatever value it already had, which is null
                    // for a newly created object.
                    destination.TaradodDet = await TaradodDetMapper.Instance.MapAsync(
                        contextGuid, source.AttTaradodDet);
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Cancellation was rethrown by the clause above without logging, so only other
                // failures get here. They are logged with an empty message template so the
                // exception object carries the detail, and throw; keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }

            // This is reached only for a non-null source that mapped without error. It returns the
            // same instance the caller passed in, when one was given.
            return destination;
        }

        /// <summary>
        /// MapperUtilities.MapListAsync receives this instance as the item mapper, so every element
        /// goes through MapAsync above.
        /// </summary>
        public Task<List<WebAttTaradodFullDet>> MapListAsync(
            string contextGuid,
            IEnumerable<TaradodFullDet?> source,
            List<WebAttTaradodFullDet>? destination = null,
            string tranName = "",
            CancellationToken token = default) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
