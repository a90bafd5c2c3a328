/*
 * Maps a contact-us record of 35 data fields between its cached business form and its web form,
 * and from one business object to another. Every item method copies synchronously into the
 * destination it was given, or into a new one, and returns a completed task. Business results are
 * tagged with the caller's context id; web results are not. List methods hand the whole sequence,
 * the context id and this mapper to MapperUtilities.MapListAsync. Nothing is stored between calls,
 * so any call order works.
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
    public class ContactUsMapper :
        IItemAsyncMapper<ContactUsBusiness, WebContactUs>,
        IItemAsyncMapper<ContactUsBusiness, ContactUsBusiness>,
        IItemAsyncMapper<WebContactUs, ContactUsBusiness>
    {
        /// <summary>
        /// One shared, stateless instance; separate instances can still be created because the
        /// constructor is public and implicit.
        /// </summary>
        public static ContactUsMapper Instance { get; private set; } = new ContactUsMapper();

        /// <summary>
        /// Business-to-web copy. It shares its source type with the business-to-business overload,
        /// so a direct call that omits destination or passes a bare null will not compile as
        /// unambiguous; give a typed destination or call through IItemAsyncMapper.
        /// </summary>
        public Task<WebContactUs> MapAsync(
            string contextGuid,
            ContactUsBusiness source,
            WebContactUs destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Null source: the returned task completes with null, so callers must expect a
                // null result rather than an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A destination passed in is reused and returned itself; only the properties
                // assigned below are refreshed, and anything else it holds is left as it was.
                if (destination == null)
                    destination = new WebContactUs();
                // The same list of 35 assignments is repeated in each item method. A new contact
                // property needs adding to all three methods, or that direction drops it without
                // error.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Address = source.Address;
                destination.CodeMeli = source.CodeMeli;
                destination.DateBirth = source.DateBirth;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Email = source.Email;
                destination.Family = source.Family;
                destination.Fax = source.Fax;
                destination.Jensiat = source.Jensiat;
                destination.Message = source.Message;
                destination.Mob = source.Mob;
                destination.Mob2 = source.Mob2;
                destination.NahveAshnaee = source.NahveAshnaee;
                destination.Name = source.Name;
                destination.Ostan = source.Ostan;
                destination.SabegheKari = source.SabegheKari;
                destination.Senf = source.Senf;
                destination.Shahrestan = source.Shahrestan;
                destination.Shoghl = source.Shoghl;
                destination.Subject = source.Subject;
                destination.Tahsilat = source.Tahsilat;
                destination.Tel = source.Tel;
                destination.Tel2 = source.Tel2;
                destination.Type = source.Type;
                destination.WebSite = source.WebSite;
                destination.Zip = source.Zip;
                destination.Ip = source.Ip;
                // ServerStatus and the four Delivery fields are copied like any other field, so
                // the source's values overwrite the destination's in every direction.
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // Returning inside the try also brings Task.FromResult under the log-and-rethrow
                // handler.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw keeps the stack trace. As the method is not async, the caller
                // gets the exception from the call itself, not from awaiting a faulted task.
                throw;
            }
        }

        public Task<List<WebContactUs>> MapListAsync(
            string contextGuid,
            IEnumerable<ContactUsBusiness> source,
            List<WebContactUs> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // MapperUtilities takes the source first and contextGuid second. The 20 passed last is
            // identical in all three list methods.
            return MapperUtilities.MapListAsync<ContactUsBusiness, WebContactUs>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Business-to-business copy. The new copy takes the argument's context, not the source's.
        /// </summary>
        public Task<ContactUsBusiness> MapAsync(
            string contextGuid,
            ContactUsBusiness source,
            ContactUsBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new ContactUsBusiness(contextGuid);
                // Example: a record tagged A copied into an existing object tagged C with
                // contextGuid B leaves that object tagged B.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Address = source.Address;
                destination.CodeMeli = source.CodeMeli;
                destination.DateBirth = source.DateBirth;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Email = source.Email;
                destination.Family = source.Family;
                destination.Fax = source.Fax;
                destination.Jensiat = source.Jensiat;
                destination.Message = source.Message;
                destination.Mob = source.Mob;
                destination.Mob2 = source.Mob2;
                destination.NahveAshnaee = source.NahveAshnaee;
                destination.Name = source.Name;
                destination.Ostan = source.Ostan;
                destination.SabegheKari = source.SabegheKari;
                destination.Senf = source.Senf;
                destination.Shahrestan = source.Shahrestan;
                destination.Shoghl = source.Shoghl;
                destination.Subject = source.Subject;
                destination.Tahsilat = source.Tahsilat;
                destination.Tel = source.Tel;
                destination.Tel2 = source.Tel2;
                destination.Type = source.Type;
                destination.WebSite = source.WebSite;
                destination.Zip = source.Zip;
                destination.Ip = source.Ip;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // If an assignment throws part way, a supplied destination keeps the values
                // written before the failure; nothing is rolled back.
                throw;
            }
        }

        /// <summary>
        /// Its source type matches the business-to-web list method, so leaving out destination
        /// makes a direct call ambiguous.
        /// </summary>
        public Task<List<ContactUsBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<ContactUsBusiness> source,
            List<ContactUsBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ContactUsBusiness, ContactUsBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web-to-business copy. ContextGuid comes only from the argument, so one web record mapped
        /// under two contexts gives two cached objects that differ only in that field.
        /// </summary>
        public Task<ContactUsBusiness> MapAsync(
            string contextGuid,
            WebContactUs source,
            ContactUsBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new ContactUsBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Address = source.Address;
                destination.CodeMeli = source.CodeMeli;
                destination.DateBirth = source.DateBirth;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Email = source.Email;
                destination.Family = source.Family;
                destination.Fax = source.Fax;
                destination.Jensiat = source.Jensiat;
                destination.Message = source.Message;
                destination.Mob = source.Mob;
                destination.Mob2 = source.Mob2;
                destination.NahveAshnaee = source.NahveAshnaee;
                destination.Name = source.Name;
                destination.Ostan = source.Ostan;
                destination.SabegheKari = source.SabegheKari;
                destination.Senf = source.Senf;
                destination.Shahrestan = source.Shahrestan;
                destination.Shoghl = source.Shoghl;
                destination.Subject = source.Subject;
                destination.Tahsilat = source.Tahsilat;
                destination.Tel = source.Tel;
                destination.Tel2 = source.Tel2;
                destination.Type = source.Type;
                destination.WebSite = source.WebSite;
                destination.Zip = source.Zip;
                destination.Ip = source.Ip;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<ContactUsBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebContactUs> source,
            List<ContactUsBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Sends the web records to the helper with this mapper as the item mapper for the
            // web-to-business direction.
            return MapperUtilities.MapListAsync<WebContactUs, ContactUsBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
