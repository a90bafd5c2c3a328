/*
 * Converts between the full PacketParser WebDepartment entity and its WebDepartmentCompact form,
 * in both directions. The two directions are not symmetric. Full to compact copies twenty-two
 * properties, while compact to full copies nineteen and never touches Guid, Date or
 * SyncsKolMoeinTafsil on the full entity. A round trip through the compact form therefore leaves
 * those three at their defaults on a new entity, or unchanged on a supplied one. The password is
 * stored as Pass on the full entity and Password on the compact one. contextGuid is not used in
 * any mapping here.
 */
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Unlike the Upload mappers there is no shared Instance, so callers create their own object;
    /// it holds no fields, so instances are interchangeable.
    /// </summary>
    public class WebDepartmentCompactMapper : IItemAsyncMapper<PacketParser.Entities.WebDepartment, PacketParser.Entities.Department.WebDepartmentCompact>,
        IItemAsyncMapper<PacketParser.Entities.Department.WebDepartmentCompact, PacketParser.Entities.WebDepartment>
    {
        /// <summary>
        /// Full to compact; the result is a completed task and the work happens synchronously.
        /// </summary>
        public Task<PacketParser.Entities.Department.WebDepartmentCompact> MapAsync(string contextGuid, PacketParser.Entities.WebDepartment source, PacketParser.Entities.Department.WebDepartmentCompact destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source returns null, leaving any passed destination untouched.
                if (source == null)
                {
                    destination = null;
                    return System.Threading.Tasks.Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place; otherwise a new compact object
                // is built.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.Department.WebDepartmentCompact();
                }

                destination.TafsilGuid = source.TafsilGuid;
                destination.Id = source.Id;
                destination.Name = source.Name;
                destination.URL = source.URL;
                destination.StrType = source.StrType;
                destination.AndroidCount = source.AndroidCount;
                destination.BajeCount = source.BajeCount;
                destination.PrintCount = source.PrintCount;
                destination.HaveBKWebService = source.HaveBKWebService;
                destination.DateExpire = source.DateExpire;
                destination.SefareshgirLevel = source.SefareshgirLevel;
                destination.User = source.User;
                destination.Description = source.Description;
                destination.GPS = source.GPS;
                // Guid, Date and SyncsKolMoeinTafsil go only in this direction; the reverse
                // overload does not write them back.
                destination.Guid = source.Guid;
                destination.Date = source.Date;
                destination.Mail = source.Mail;
                // The property names differ: Pass on the full entity maps to Password on the
                // compact one.
                destination.Password = source.Pass;
                destination.RestApi = source.RestApi;
                destination.WebSiteWordPress = source.WebSiteWordPress;
                destination.CloudeAttendance = source.CloudeAttendance;
                destination.SyncsKolMoeinTafsil = source.SyncsKolMoeinTafsil;
            }
            catch (Exception ex)
            {
                // The exception is logged through Serilog and rethrown with its original stack
                // trace.
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }


        /// <summary>
        /// Compact to full; writes only the nineteen properties the compact form sends back.
        /// </summary>
        public Task<PacketParser.Entities.WebDepartment> MapAsync(string contextGuid, PacketParser.Entities.Department.WebDepartmentCompact source, PacketParser.Entities.WebDepartment destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return System.Threading.Tasks.Task.FromResult(destination);
                }

                // When a full entity is supplied, the properties not copied below keep their
                // existing values, so updating a loaded entity preserves its Guid and Date.
                if (destination == null)
                {
                    destination = new PacketParser.Entities.WebDepartment();
                }

                destination.TafsilGuid = source.TafsilGuid;
                destination.Id = source.Id;
                destination.Name = source.Name;
                destination.URL = source.URL;
                destination.StrType = source.StrType;
                destination.AndroidCount = source.AndroidCount;
                destination.BajeCount = source.BajeCount;
                destination.PrintCount = source.PrintCount;
                destination.HaveBKWebService = source.HaveBKWebService;
                destination.DateExpire = source.DateExpire;
                destination.SefareshgirLevel = source.SefareshgirLevel;
                destination.User = source.User;
                destination.Description = source.Description;
                destination.GPS = source.GPS;
                destination.Mail = source.Mail;
                // Reverses the Password to Pass renaming used in the other direction.
                destination.Pass = source.Password;
                destination.CloudeAttendance = source.CloudeAttendance;
                destination.WebSiteWordPress = source.WebSiteWordPress;
                destination.RestApi = source.RestApi;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return System.Threading.Tasks.Task.FromResult(destination);
        }

        /// <summary>
        /// Lists of full entities become compact ones through the first MapAsync overload; the
        /// token is not forwarded.
        /// </summary>
        public Task<List<PacketParser.Entities.Department.WebDepartmentCompact>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebDepartment> source, List<PacketParser.Entities.Department.WebDepartmentCompact> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Lists of compact objects become full entities, so each item loses the same three
        /// properties as a single mapping does.
        /// </summary>
        public Task<List<PacketParser.Entities.WebDepartment>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.Department.WebDepartmentCompact> source, List<PacketParser.Entities.WebDepartment> destination = default, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


    }
}
