/*
 * Copies a TolidFormulaBusiness onto a new or supplied one. DateM, Title, Description, Guid,
 * Modified and the context are copied directly. Then the Mavad, Hazine and Export lists are read
 * from the source and added to the destination under EnSystem.Hesabdari. Each list is added only
 * when present and non-empty. Failures are logged and rethrown, and MapListAsync repeats this work
 * per item through MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    public class TolidFormulaMapper : IItemAsyncMapper<TolidFormulaBusiness, TolidFormulaBusiness>
    {
        #region SINGLETON

        /// <summary>
        /// Created once and shared; the private setter keeps outside code from replacing it.
        /// </summary>
        public static TolidFormulaMapper Instance { get; private set; } = new TolidFormulaMapper();

        #endregion

        #region OF TYPE TolidFormulaBusiness

        /// <summary>
        /// The adds run in the order Mavad, Hazine, Export, each awaited before the next. A failure
        /// partway through leaves the earlier lists already added to the destination.
        /// </summary>
        public async Task<TolidFormulaBusiness> MapAsync
            (string contextGuid, TolidFormulaBusiness source,
            TolidFormulaBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // The object cast forces a reference check. A null source returns null without
                // touching a supplied destination.
                if ((object)source == null)
                {
                    destination = null;
                    return destination;
                }
                // A supplied destination is reused, so the adds below run against whatever lists
                // it already holds.
                if ((object)destination == null)
                {
                    destination = new TolidFormulaBusiness(contextGuid);
                }
                // Business entity properties.
                destination.DateM = source.DateM;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;

                #region Add Uploaded Orders into Formula

                var oInvVaznTol = await source.GetMavadListAsync(
                    PacketParser.Entities.EnSystem.Hesabdari, tranName, token);
                // Adds nothing when the result, its ListKala or the list itself is null or empty.
                if (oInvVaznTol != null && oInvVaznTol.ListKala != null &&
                    oInvVaznTol.ListKala.Any())
                {
                    await destination.AddMavadListAsync(PacketParser.Entities.EnSystem.Hesabdari,
                        oInvVaznTol.ListKala, tranName: tranName, token: token);
                }
                var oHazineList = source.HazineList;
                if (oHazineList != null && oHazineList.Any())
                {
                    // Unlike the material and output adds, this call passes no transaction name
                    // or token.
                    await destination.AddHazineListAsync(oHazineList,
                        PacketParser.Entities.EnSystem.Hesabdari);
                }
                var oExportTol = await source.GetExportListAsync(
                    PacketParser.Entities.EnSystem.Hesabdari, tranName, token);
                if (oExportTol != null && oExportTol.ListKala != null &&
                    oExportTol.ListKala.Any())
                {
                    await destination.AddExportListAsync(PacketParser.Entities.EnSystem.Hesabdari,
                        oExportTol.ListKala, tranName: tranName, token: token);
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            // Reached only when every fetch and add inside the try block succeeded.
            return destination;
        }
        public Task<List<TolidFormulaBusiness>> MapListAsync
            (string contextGuid,
            IEnumerable<TolidFormulaBusiness> source,
            List<TolidFormulaBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // Passes the sequence, context, this mapper, the destination list and tranName to
            // MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion
    }
}
