/*
 * Maps cashiers between CashierBusiness and WebCashier, and copies one CashierBusiness onto
 * another. Business to web copies the eleven fields the two types share. The business copy adds
 * depot, bank, visitor, access, SMS and fare settings, the customer guid and sidebar menu through
 * their setter methods, and the delivery fields. Web to business copies the shared fields, keeps
 * the existing Settings when none arrive, and marks the record Delivered. Every overload returns
 * null for a null source, reuses or creates the destination, and logs then rethrows exceptions.
 * The list forms pass this mapper to MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Copies cashiers between the cache business object and the web transfer object.
    /// </summary>
    public class CashierMapper
        : IItemAsyncMapper<CashierBusiness, WebCashier>,
            IItemAsyncMapper<CashierBusiness, CashierBusiness>,
            IItemAsyncMapper<WebCashier, CashierBusiness>
    {
        /// <summary>
        /// The mapper holds no fields, so this one instance is reused for every mapping.
        /// </summary>
        public static CashierMapper Instance { get; private set; } = new CashierMapper();

        /// <summary>
        /// Only the shared fields go to the web object. Bank, depot, access and delivery data stay
        /// on the business side.
        /// </summary>
        public Task<WebCashier> MapAsync(string contextGuid, CashierBusiness source, WebCashier destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return Task.FromResult<WebCashier>(null);
                }
                if (destination == null)
                {
                    destination = new WebCashier();
                }
                destination.Guid = source.Guid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.UserName = source.UserName;
                destination.HashedPassword = source.HashedPassword;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.CashierTime = source.CashierTime;
                // Settings is copied even when it is null, unlike the web-to-business direction,
                // which skips a null value.
                destination.Settings = source.Settings;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<CashierBusiness> MapAsync(string contextGuid, CashierBusiness source, CashierBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return Task.FromResult<CashierBusiness>(null);
                }
                if (destination == null)
                {
                    destination = new CashierBusiness(contextGuid);
                }
                // ContextGuid is overwritten on a reused destination too, so the copy always
                // belongs to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.UserName = source.UserName;
                destination.HashedPassword = source.HashedPassword;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.CashierTime = source.CashierTime;
                destination.Settings = source.Settings;
                destination.SandoghGuid = source.SandoghGuid;
                destination.Depot = source.Depot;
                destination.DepotGuid = source.DepotGuid;
                destination.VisitorGuid = source.VisitorGuid;
                destination.BankGuid1 = source.BankGuid1;
                destination.BankGuid2 = source.BankGuid2;
                destination.BankGuid3 = source.BankGuid3;
                destination.BankGuid4 = source.BankGuid4;
                // The customer guid and the sidebar menu go through setter methods rather than
                // plain assignment, so any logic inside those setters runs during the copy.
                destination.SetCusGuid(source.GetCusGuid());
                destination.DefaultCusGroup = source.DefaultCusGroup;
                destination.AllVisitorAccess = source.AllVisitorAccess;
                destination.AllSandoghsAccess = source.AllSandoghsAccess;
                destination.AllDepotsAccess = source.AllDepotsAccess;
                destination.AllBanksAccess = source.AllBanksAccess;
                destination.LoginAccess = source.LoginAccess;
                destination.ReceptionSmsCustomerGuid = source.ReceptionSmsCustomerGuid;
                destination.PardakhtSmsCustomerGuid = source.PardakhtSmsCustomerGuid;
                destination.FareMoeinGuid = source.FareMoeinGuid;
                destination.FareTafsilGuid = source.FareTafsilGuid;
                destination.SetSideBarMenu(source.SideBarMenu);
                destination.ServerStatus = source.ServerStatus;
                // The delivery fields are copied as they stand, so the copy keeps the source's
                // sync state instead of being marked delivered.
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
        /// A cashier received from the server is marked delivered.
        /// </summary>
        public Task<CashierBusiness> MapAsync(string contextGuid, WebCashier source, CashierBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return Task.FromResult<CashierBusiness>(null);
                }
                if (destination == null)
                {
                    destination = new CashierBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.UserName = source.UserName;
                destination.HashedPassword = source.HashedPassword;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.CashierTime = source.CashierTime;
                // A null Settings leaves the destination's value in place. When mapping onto an
                // existing cashier its settings survive; a new destination keeps what the
                // CashierBusiness constructor gave it.
                if (source.Settings != null)
                {
                    destination.Settings = source.Settings;
                }
                // Delivered is set whatever the incoming record says. Delivery date, id and
                // messages, and the fields WebCashier lacks, such as banks, depots and access
                // flags, keep the destination's values.
                destination.ServerStatus = ServerStatusForClient.Delivered;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Explicit type arguments pick the source and destination types, and each item then goes
        /// through the matching MapAsync overload with the same context and tranName.
        /// </summary>
        public Task<List<WebCashier>> MapListAsync(string contextGuid, IEnumerable<CashierBusiness> source, List<WebCashier> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CashierBusiness, WebCashier>(source, contextGuid, this, destination, tranName);

        public Task<List<CashierBusiness>> MapListAsync(string contextGuid, IEnumerable<CashierBusiness> source, List<CashierBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CashierBusiness, CashierBusiness>(source, contextGuid, this, destination, tranName);

        public Task<List<CashierBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCashier> source, List<CashierBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<WebCashier, CashierBusiness>(source, contextGuid, this, destination, tranName);
    }
}
