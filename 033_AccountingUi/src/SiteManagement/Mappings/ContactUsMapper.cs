/*
 * Converts WebContactUs records into ClsContactUS objects. MapAsync copies each field one by one
 * into a supplied destination, or into a new instance when none is given. A null source yields
 * null. An exception is logged, and the partly filled destination is still returned. MapListAsync
 * hands the list to MapperUtilities.MapListAsync, which is given this mapper for each item. The
 * mapper keeps no state, so the shared Instance can serve every caller.
 */
using AccountingUi.SiteManagement.Classess;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Mappings
{
    public class ContactUsMapper : IItemAsyncMapper<WebContactUs,ClsContactUS>
    {
        public static ContactUsMapper Instance = new ContactUsMapper();
        /// <summary>
        /// contextGuid, tranName and token are accepted for the interface but not used in the copy.
        /// </summary>
        public Task<ClsContactUS> MapAsync(string contextGuid, WebContactUs source, ClsContactUS destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Reusing a supplied destination keeps any of its fields not copied below, such as
                // Checked.
                destination = destination ?? new ClsContactUS();

                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.Fax = source.Fax;
                destination.Tel = source.Tel;
                destination.Mob = source.Mob;
                destination.Address = source.Address;
                destination.Email = source.Email;
                destination.Message = source.Message;
                destination.Subject = source.Subject;
                destination.DateM = source.DateM;
                destination.Ip = source.Ip;
                destination.CodeMeli = source.CodeMeli;
                destination.Zip = source.Zip;
                destination.DateBirth = source.DateBirth;
                destination.Ostan = source.Ostan;
                destination.Shahrestan = source.Shahrestan;
                destination.Shoghl = source.Shoghl;
                destination.Senf = source.Senf;
                destination.Tel2 = source.Tel2;
                destination.Mob2 = source.Mob2;
                destination.WebSite = source.WebSite;
                destination.NahveAshnaee = source.NahveAshnaee;
                destination.Tahsilat = source.Tahsilat;
                destination.Description = source.Description;
                destination.Type = source.Type;
                destination.Jensiat = source.Jensiat;
                destination.SabegheKari = source.SabegheKari;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryMessage = source.DeliveryMessage;
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // The work is synchronous, and Task.FromResult only wraps the result for the async
            // interface.
            return Task.FromResult(destination);
        }
        public Task<List<ClsContactUS>> MapListAsync(string contextGuid, IEnumerable<WebContactUs> source, List<ClsContactUS> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes an empty transaction name and the value 20 to the utility, and does not
            // forward tranName or token.
            return MapperUtilities.MapListAsync(source, contextGuid,this,destination,"",20);
        }
    }
}
