/*
 * Converts user account data between UserAccBusiness and WebUserAcc, and copies one
 * UserAccBusiness onto another. The business-to-web direction is truly asynchronous. It fetches
 * the user's cashier record to fill SafePassword, then loads and maps all of that user's cashiers
 * into CashierList through CashierMapper. The other item mappings are synchronous copies wrapped
 * in completed tasks. Every item mapping returns null for a null source and logs and rethrows any
 * exception.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    #region UserAccBusiness
    /// <summary>
    /// Stateless mapper exposing three IItemAsyncMapper pairs, used through the shared Instance or
    /// directly.
    /// </summary>
    public class UserAccMapper : IItemAsyncMapper<UserAccBusiness, WebUserAcc>,
                                 IItemAsyncMapper<UserAccBusiness, UserAccBusiness>,
                                 IItemAsyncMapper<WebUserAcc, UserAccBusiness>
    {
        public static UserAccMapper Instance { get; private set; } = new UserAccMapper();


        /// <summary>
        /// Order matters only in that both cashier lookups use the same contextGuid, token and
        /// tranName as the caller, so they run in the caller's context.
        /// </summary>
        public async Task<WebUserAcc> MapAsync(string contextGuid, UserAccBusiness source, WebUserAcc destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // A null source returns null here without touching the cashier data.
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
                destination.Guid = source.GetGuid();
                // UserAccess is passed through ToStringJson and read back with
                // FromJson<AccessLevel>, instead of being assigned directly as in the
                // business-to-business overload.
                destination.UserAccess = source.UserAccess.ToStringJson().FromJson<AccessLevel>();
                destination.UserTime = source.UserTime;
                // If GetAsync yields null for this user's guid, the null-conditional leaves
                // SafePassword null instead of throwing.
                destination.SafePassword = (await CashierBusiness.GetAsync(contextGuid, source.GetGuid(),token,tranName))?.HashedPassword;
                destination.ServerStatus = source.ServerStatus;
                var cashiers = await CashierBusiness.GetAllAsync(contextGuid, source.GetGuid(), tranName: tranName,token:token);
                // A fresh List<WebCashier> is always passed in, so CashierList is replaced on each
                // call rather than added to.
                destination.CashierList=await CashierMapper.Instance.MapListAsync(contextGuid, cashiers, new List<WebCashier>(),tranName,token);


            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Copies the plain members only; no cashier lookups happen in this direction.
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
                    // The guid reaches a new destination only through this constructor; a supplied
                    // destination keeps its own guid.
                    destination = new UserAccBusiness(contextGuid, source.GetGuid());

                }
                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                // Assigned directly, unlike the JSON conversion used by the two web overloads.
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
        /// Reads back the editable members from the web object; SafePassword and CashierList are
        /// not carried into the business object.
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
                    // A new business object takes its guid from source.Guid; a reused destination
                    // keeps its own guid.
                    destination = new UserAccBusiness(contextGuid, source.Guid);

                }
                destination.ContextGuid = contextGuid;
                // Uses the same JSON serialize-and-parse step as the business-to-web mapping.
                destination.UserAccess = source.UserAccess.ToStringJson().FromJson<AccessLevel>();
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
        /// The list overloads hand the sequence, context, this instance and the optional
        /// destination list to MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<WebUserAcc>> MapListAsync(string contextGuid,IEnumerable<UserAccBusiness> source, List<WebUserAcc> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<WebUserAcc> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
    #endregion UserAccBusiness
}
