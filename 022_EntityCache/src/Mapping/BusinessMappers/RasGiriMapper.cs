/*
 * Maps a header record together with its lines between the business and web forms, and from one
 * business object onto another. Header fields are copied directly. The lines are handed to
 * RasGiriDetMapper.Instance and awaited, so the header mapping takes on that mapper's null
 * handling and its set of fields. Unlike the line mapper, these MapAsync overloads are async, so
 * any exception, including one raised while mapping lines, is logged, rethrown and surfaces as a
 * faulted task. The list methods pass the sequence and this mapper to MapperUtilities.MapListAsync
 * with the same arguments the line mapper uses.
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
    public class RasGiriMapper : IItemAsyncMapper<RasGiriBusiness, WebRasGiri>,
        IItemAsyncMapper<RasGiriBusiness, RasGiriBusiness>,
        IItemAsyncMapper<WebRasGiri, RasGiriBusiness>
    {
        /// <summary>
        /// Shared instance. The class has no instance fields, so callers can use this one object
        /// for every mapping.
        /// </summary>
        public static RasGiriMapper Instance { get; private set; } = new RasGiriMapper();

        #region BusinessToEntity
        public async Task<WebRasGiri> MapAsync(string contextGuid, RasGiriBusiness source, WebRasGiri destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null. A supplied destination is dropped, not cleared.
                if (source == null)
                {
                    destination = default;
                    return destination;
                }

                destination ??= new WebRasGiri();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Title = source.Title;
                destination.Description = source.Description;

                // The lines are mapped into a fresh list that then replaces destination.Items
                // outright, so lines already on a supplied destination are discarded rather than
                // merged. The cancellation token and tranName are passed on to the line mapper.
                destination.Items = await RasGiriDetMapper
                    .Instance.MapListAsync(contextGuid, source.Items, new List<WebRasGiriDet>(), tranName, token);

                // DayCount, RecordCount and the Sood_/Total_Sum totals are copied outward as
                // stored. The two inward mappings copy none of them, only DateM, BaseDateM and
                // Sood_Percent. On the business side those values come from the object's own
                // state, not from this mapper.
                destination.DateM = source.DateM;

                destination.BaseDateM = source.BaseDateM;
                destination.DayCount = source.DayCount;
                destination.RecordCount = source.RecordCount;

                destination.Sood_Mounthly = source.Sood_Mounthly;
                destination.Sood_Total = source.Sood_Total;
                destination.Sood_Percent = source.Sood_Percent;
                destination.Total_Sum = source.Total_Sum;

                destination.TafsilGuid = source.TafsilGuid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;

            }
            return destination;
        }

        public Task<List<WebRasGiri>> MapListAsync(string contextGuid, IEnumerable<RasGiriBusiness> source, List<WebRasGiri> destination = default, string tranName = "", CancellationToken token = default)
        {
            // List form of the outward mapping. The literal 20 is forwarded unchanged, as in the
            // line mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion BusinessToEntity

        #region EntityToBusiness
        /// <summary>
        /// Business to business. Lines reach the destination only through AddItem, never by
        /// assigning Items as the outward mapping does.
        /// </summary>
        public async Task<RasGiriBusiness> MapAsync(string contextGuid, RasGiriBusiness source, RasGiriBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return destination;
                }

                // The header fields Title, Description and DateM are copied from the source. When
                // the lines' calculation succeeds, the BaseDateM assignment below recomputes them.
                destination ??= new RasGiriBusiness(contextGuid);
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.DateM = source.DateM;

                // Each source line is first copied into a new business line that carries this
                // contextGuid, then added in source order. Nothing here removes lines already on a
                // supplied destination before these are added.
                foreach (var item in await RasGiriDetMapper.Instance.MapListAsync(contextGuid, source.Items, new List<RasGiriDetBusiness>(), tranName, token))
                {
                    destination.AddItem(item, token);
                }

                // Assigned only after all lines have been added, with Sood_Percent set after it.
                // The recomputation noted at the top of this method is tied to this assignment, so
                // its position relative to the loop matters.
                destination.BaseDateM = source.BaseDateM;

                destination.Sood_Percent = source.Sood_Percent;

                destination.TafsilGuid = source.TafsilGuid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<RasGiriBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiriBusiness> source, List<RasGiriBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web to business. Its steps and their order match the business-to-business overload,
        /// including AddItem for the lines and the late BaseDateM assignment.
        /// </summary>
        public async Task<RasGiriBusiness> MapAsync(string contextGuid, WebRasGiri source, RasGiriBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return destination;
                }

                destination ??= new RasGiriBusiness(contextGuid);
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.DateM = source.DateM;

                // Web lines go through the web-to-business line overload, which, like the other
                // inward line mapping, does not set Enheraf.
                foreach (var item in await RasGiriDetMapper.Instance.MapListAsync(contextGuid, source.Items, new List<RasGiriDetBusiness>(), tranName, token))
                {
                    destination.AddItem(item, token);
                }

                destination.BaseDateM = source.BaseDateM;

                destination.Sood_Percent = source.Sood_Percent;

                destination.TafsilGuid = source.TafsilGuid;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<RasGiriBusiness>> MapListAsync(string contextGuid, IEnumerable<WebRasGiri> source, List<RasGiriBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. It forwards to the same helper with this mapper, the same
            // as the other two list methods.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion EntityToBusiness
    }
}
