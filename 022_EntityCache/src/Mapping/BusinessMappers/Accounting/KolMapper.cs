using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Maps top-level ledger accounts in three directions. On the business side the group is set
    /// through SetGroupGuid with the shop system rather than by plain assignment.
    /// </summary>
    public class KolMapper : IItemAsyncMapper<KolBusiness, WebKol>, IItemAsyncMapper<KolBusiness, KolBusiness>, IItemAsyncMapper<WebKol, KolBusiness>
    {
        #region Singleton
        /// <summary>
        /// One shared, stateless instance serves all callers.
        /// </summary>
        public static KolMapper Instance { get; private set; } = new KolMapper();

        #endregion

        #region Methodes

        #region MapAsync

        /// <summary>
        /// Converts a KolBusiness to a WebKol
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of KolBusiness</param>
        /// <param name="destination">An instance of WebKol, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input WebKol, which its fields are filled from the corresponding KolBusiness's fields</returns>
        public Task<WebKol> MapAsync(string contextGuid, KolBusiness source, WebKol destination = null, string tranName = "", CancellationToken token = default)
        {
            // Errors are logged, then rethrown.
            try
            {
                // A null source yields null; the destination passed in is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    destination = new WebKol();
                }

                #endregion

                #region MapFields

                // Both Guid and Modified go to the web object here, unlike the group and ledger
                // mappers, where Modified takes a different place in the order.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.GroupGuid = source.GroupGuid;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.Account = source.Account;
                destination.DateM = source.DateM;
                // GardeshHesab is sent along with the delivery and server status fields, so the
                // web object carries the full sync state.
                destination.GardeshHesab = source.GardeshHesab;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a KolBusiness to a KolBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of KolBusiness</param>
        /// <param name="destination">An instance of KolBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input KolBusiness, which its fields are filled from the corresponding KolBusiness's fields</returns>
        public Task<KolBusiness> MapAsync(string contextGuid, KolBusiness source, KolBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A new destination gets the caller's context.
                    destination = new KolBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context is overwritten on a reused destination too.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                // The group goes through a setter tied to the shop system, so the same GroupGuid
                // may be stored differently than a plain copy would store it.
                destination.SetGroupGuid(PacketParser.Entities.EnSystem.Shop, source.GroupGuid);
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.Account = source.Account;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // ChangeStatus is copied only between business objects. The web-to-business path
                // leaves it as it was.
                destination.ChangeStatus = source.ChangeStatus;
                destination.GardeshHesab = source.GardeshHesab;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a WebKol to a KolBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of WebKol</param>
        /// <param name="destination">An instance of KolBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input KolBusiness, which its fields are filled from the corresponding WebKol's fields</returns>
        public Task<KolBusiness> MapAsync(string contextGuid, WebKol source, KolBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A created object takes the call's context, since the web source has none.
                    destination = new KolBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                // The web GroupGuid is passed through the same shop-system setter as in the
                // business-to-business copy.
                destination.SetGroupGuid(PacketParser.Entities.EnSystem.Shop, source.GroupGuid);
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.Account = source.Account;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // ChangeStatus is not touched, so a reused destination keeps its own value.
                destination.GardeshHesab = source.GardeshHesab;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a KolBusiness list to a WebKol list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a KolBusiness list</param>
        /// <param name="destination">An instance of a WebKol list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A WebKol list, which its elements are filled from the correspondent KolBusiness elements</returns>
        public Task<List<WebKol>> MapListAsync(string contextGuid, IEnumerable<KolBusiness> source, List<WebKol> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The helper reuses the item mapping. The token is not forwarded, while the
            // transaction name is.
            return MapperUtilities.MapListAsync<KolBusiness, WebKol>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a KolBusiness list to a KolBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a KolBusiness list</param>
        /// <param name="destination">An instance of a KolBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A KolBusiness list, which its elements are filled from the correspondent KolBusiness elements</returns>
        public Task<List<KolBusiness>> MapListAsync(string contextGuid, IEnumerable<KolBusiness> source, List<KolBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper path, for business-to-business lists.
            return MapperUtilities.MapListAsync<KolBusiness, KolBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a WebKol list to a KolBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a WebKol list</param>
        /// <param name="destination">An instance of a KolBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A KolBusiness list, which its elements are filled from the correspondent WebKol elements</returns>
        public Task<List<KolBusiness>> MapListAsync(string contextGuid, IEnumerable<WebKol> source, List<KolBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business lists go through the same helper, and the token is not forwarded.
            return MapperUtilities.MapListAsync<WebKol, KolBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        #endregion

        #endregion

    }

}
