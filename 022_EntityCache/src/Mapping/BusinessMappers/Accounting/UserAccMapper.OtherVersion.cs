/*
 * Converts user account data from business to web, from web to business, and from business to
 * business. Only the business-to-web direction awaits other calls. It loads cashier records for
 * the user's guid through CashierBusiness, with the same context, token and transaction name. From
 * those records it takes the password hash and a mapped cashier list. The other two directions
 * copy fields synchronously and return completed tasks. Every path returns null for a null source,
 * fills a supplied destination in place, and logs and rethrows failures.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Access;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class UserAccMapper : IItemAsyncMapper<UserAccBusiness, WebUserAcc>, IItemAsyncMapper<UserAccBusiness, UserAccBusiness>, IItemAsyncMapper<WebUserAcc, UserAccBusiness>
    {
        /// <summary>
        /// One shared instance, as the mapper keeps no instance fields.
        /// </summary>
        public static UserAccMapper Instance { get; private set; } = new UserAccMapper();

        /// <summary>
        /// Business to web: fields are copied first, then two cashier lookups run in sequence, each
        /// awaited before the next starts.
        /// </summary>
        public async Task<WebUserAcc> MapAsync(string contextGuid, UserAccBusiness source, WebUserAcc destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {

                if (source == null)
                {
                    destination = null;
                    // Since the method is async, returning null here completes the task with a
                    // null result.
                    return destination;
                }
                if (destination == null)
                {
                    destination = new WebUserAcc();
                }

                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                // The guid comes from GetGuid() and also keys both cashier lookups below.
                destination.Guid = source.GetGuid();
                // UserAccess is written to JSON text and parsed back as AccessLevel, so the web
                // object gets the AccessLevel form of the business value.
                destination.UserAccess = PacketParser.Json.FromJson<AccessLevel>(PacketParser.Json.ToStringJson(source.UserAccess));
                destination.UserTime = source.UserTime;
                // When no cashier is found for this guid, the null-conditional leaves SafePassword
                // null instead of throwing.
                destination.SafePassword = (await CashierBusiness.GetAsync(contextGuid, source.GetGuid(), token, tranName))?.HashedPassword;
                destination.ServerStatus = source.ServerStatus;

                // All cashiers for the user are fetched and mapped into a new empty list, so an
                // earlier CashierList on a reused destination is replaced, not extended.
                var list = await CashierBusiness.GetAllAsync(contextGuid, source.GetGuid(), token: token, tranName: tranName);
                destination.CashierList = await CashierMapper.Instance.MapListAsync(contextGuid, list, new List<WebCashier>(), tranName, token);
            }
            catch (Exception ex)
            {
                // Failures in the cashier lookups or in the JSON conversion also land here before
                // being rethrown.
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Business to business copies the descriptive fields only; password and cashier data are
        /// not part of this copy.
        /// </summary>
        public Task<UserAccBusiness> MapAsync(string contextGuid, UserAccBusiness source, UserAccBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // The guid is fixed at construction, so a supplied destination keeps its own
                    // guid.
                    destination = new UserAccBusiness(contextGuid, source.GetGuid());
                }

                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                // Assigned directly, without the JSON step used by the two directions that involve
                // the web type.
                destination.UserAccess = source.UserAccess;
                destination.UserTime = source.UserTime;
                destination.ServerStatus = source.ServerStatus;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business: source.Guid is used only when a new destination must be created;
        /// SafePassword and CashierList are not read back.
        /// </summary>
        public Task<UserAccBusiness> MapAsync(string contextGuid, WebUserAcc source, UserAccBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new UserAccBusiness(contextGuid, source.Guid);
                }

                destination.ContextGuid = contextGuid;
                // Same JSON conversion as the business-to-web direction, turning the web value
                // into AccessLevel.
                destination.UserAccess = PacketParser.Json.FromJson<AccessLevel>(PacketParser.Json.ToStringJson(source.UserAccess));
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.UserTime = source.UserTime;
                destination.ServerStatus = source.ServerStatus;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// If MapperUtilities maps each element through the business-to-web overload, every account
        /// in the list triggers two cashier lookups.
        /// </summary>
        public Task<List<WebUserAcc>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source, List<WebUserAcc> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<UserAccBusiness, WebUserAcc>)this, destination, tranName);
        }
        public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<UserAccBusiness, UserAccBusiness>)this, destination, tranName);
        }
        /// <summary>
        /// The cast selects the web-to-business overload, so these items are mapped with no cashier
        /// lookups.
        /// </summary>
        public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<WebUserAcc> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebUserAcc, UserAccBusiness>)this, destination, tranName);
        }

    }
}
