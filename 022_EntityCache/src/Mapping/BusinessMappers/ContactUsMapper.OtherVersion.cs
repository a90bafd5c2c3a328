/*
 * Copies the 35 data fields of a contact-us record in three directions: cached business to web,
 * cached business to cached business, and web to cached business. Each item MapAsync copies
 * synchronously into a supplied or newly created destination and returns it in a completed task.
 * The two business targets also get the caller's context id; the web target does not. Each
 * MapListAsync passes its sequence, the context id and this mapper to MapperUtilities.MapListAsync
 * as the item mapper. The mapper keeps no state, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class ContactUsMapper : IItemAsyncMapper<ContactUsBusiness, WebContactUs>,
        IItemAsyncMapper<ContactUsBusiness, ContactUsBusiness>,
        IItemAsyncMapper<WebContactUs, ContactUsBusiness>
    {
        /// <summary>
        /// Shared instance. The private setter stops reassignment from outside, but the implicit
        /// public constructor still allows more instances, which behave identically because there
        /// are no fields.
        /// </summary>
        public static ContactUsMapper Instance { get; private set; } = new ContactUsMapper();

        #region For Web Notify

        /// <summary>
        /// Business-to-web copy. The business-target overload takes the same source type, so a
        /// direct call without a destination, or with a bare null, is ambiguous. Pass a typed
        /// destination or call through the IItemAsyncMapper interface.
        /// </summary>
        public Task<WebContactUs> MapAsync(string contextGuid, ContactUsBusiness source, WebContactUs destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task whose result is null; no exception is
                // raised, so callers check the result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place and the same reference is
                // returned, so the caller sees the change through its own variable.
                if (destination == null)
                {
                    // A new web object gets no context id; only its parameterless constructor
                    // runs.
                    destination = new WebContactUs();
                }

                // The same 35 assignments appear in all three item methods. A property added to
                // the contact types must be added to each method, or it is silently left out of
                // that direction.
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
                // Server and delivery status move with the record in every direction. A source
                // whose ServerStatus is s leaves s on the destination, replacing whatever it held.
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw keeps the original stack trace. The method is not async, so the
                // exception is raised by the call itself rather than through the task.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebContactUs>> MapListAsync(string contextGuid, IEnumerable<ContactUsBusiness> source, List<WebContactUs> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // The helper's argument order puts source before contextGuid. The trailing 20 is the
            // same for all three list methods here.
            return MapperUtilities.MapListAsync<ContactUsBusiness, WebContactUs>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion

        #region For Local Data
        /// <summary>
        /// Business-to-business copy into a supplied or new object; the result's context comes from
        /// the argument, not from the source.
        /// </summary>
        public Task<ContactUsBusiness> MapAsync(string contextGuid, ContactUsBusiness source, ContactUsBusiness destination = null, string tranName = "",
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
                {
                    // The constructor already receives contextGuid, yet ContextGuid is assigned
                    // again below, so a reused destination also takes the new value.
                    destination = new ContactUsBusiness(contextGuid);
                }

                // Example: copying a record tagged context A with contextGuid B yields a
                // destination tagged B, whatever the destination held before.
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
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// This list overload and the business-to-web one share a source type, so a direct call
        /// must name the destination type.
        /// </summary>
        public Task<List<ContactUsBusiness>> MapListAsync(string contextGuid, IEnumerable<ContactUsBusiness> source, List<ContactUsBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ContactUsBusiness, ContactUsBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        /// <summary>
        /// Web-to-business copy. The context id comes only from the argument, never from the web
        /// record, so the same web record mapped under two contexts gives two cached objects.
        /// </summary>
        public Task<ContactUsBusiness> MapAsync(string contextGuid, WebContactUs source, ContactUsBusiness destination = null, string tranName = "",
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
                {
                    destination = new ContactUsBusiness(contextGuid);
                }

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
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Nothing is returned on failure, but a supplied destination may already hold some
                // of the new values if an assignment part way through throws.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<ContactUsBusiness>> MapListAsync(string contextGuid, IEnumerable<WebContactUs> source, List<ContactUsBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // The web sequence and context id go to the helper, which uses this mapper's
            // web-to-business item method through its interface type.
            return MapperUtilities.MapListAsync<WebContactUs, ContactUsBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion
    }
}
