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
    /// Maps stock ledger entries in the same three directions. The business-side product and V2
    /// links are set through async setters, so two of the three item methods really await work,
    /// while the business-to-web one completes at once.
    /// </summary>
    public class KardexMapper : IItemAsyncMapper<KardexBusiness, WebKardex>, IItemAsyncMapper<KardexBusiness, KardexBusiness>, IItemAsyncMapper<WebKardex, KardexBusiness>
    {
        #region Singleton
        /// <summary>
        /// This single shared instance serves all callers.
        /// </summary>
        public static KardexMapper Instance { get; private set; } = new KardexMapper();

        #endregion

        #region Methodes

        #region MapAsync

        /// <summary>
        /// Converts a KardexBusiness to a WebKardex
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of KardexBusiness</param>
        /// <param name="destination">An instance of WebKardex, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input WebKardex, which its fields are filled from the corresponding KardexBusiness's fields</returns>
        public Task<WebKardex> MapAsync(string contextGuid, KardexBusiness source, WebKardex destination = null, string tranName = "", CancellationToken token = default)
        {
            // Errors are logged, then rethrown without being wrapped.
            try
            {
                // A null source always returns null and ignores the destination passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    destination = new WebKardex();
                }

                #endregion

                #region MapFields

                // The product is read through GetProductGuid rather than a property. The web
                // object receives only the GUID value this method returns.
                destination.ProductGuid = source.GetProductGuid();
                destination.DepotGuid = source.DepotGuid;
                destination.DateM = source.DateM;
                destination.Discount = source.Discount;
                destination.Fare = source.Fare;
                destination.VisitorPrice = source.VisitorPrice;
                destination.Tax = source.Tax;
                // SanadGuid, SanadType and DetailGuid are copied together so that the web row
                // still points at the same document line.
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.DetailGuid = source.DetailGuid;
                destination.VorodQT = source.VorodQT;
                destination.KhorojQT = source.KhorojQT;
                destination.UnitPrice = source.UnitPrice;
                destination.RemQT = source.RemQT;
                destination.UnitSood = source.UnitSood;
                destination.TotalSood = source.TotalSood;
                destination.RowSood = source.RowSood;
                destination.RemUnitPrice = source.RemUnitPrice;
                destination.RowSum = source.RowSum;
                destination.RemTotalPrice = source.RemTotalPrice;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                destination.RDescription = source.RDescription;
                // ID2 is copied as it stands, with no reading of its meaning.
                destination.ID2 = source.ID2;
                destination.TotalHazine = source.TotalHazine;
                destination.Serial = source.Serial;
                destination.Avarez = source.Avarez;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.AmaniCount = source.AmaniCount;
                // V2Guid is copied as a plain value here; the setter with a lookup is used only
                // when writing to a business object.
                destination.V2Guid = source.V2Guid;
                destination.V2Qt = source.V2Qt;
                // DiscountPercent is copied only in this direction. The two paths that end in a
                // business object copy only DiscountPercentString.
                destination.DiscountPercent = source.DiscountPercent;
                destination.DiscountPercentString = source.DiscountPercentString;
                // Modified is not sent to the web object. Only the business-to-business copy
                // carries it.
                destination.KardexAffective = source.KardexAffective;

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
        /// Converts a KardexBusiness to a KardexBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of KardexBusiness</param>
        /// <param name="destination">An instance of KardexBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input KardexBusiness, which its fields are filled from the corresponding KardexBusiness's fields</returns>
        public async Task<KardexBusiness> MapAsync(string contextGuid, KardexBusiness source, KardexBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // The whole copy runs inside one try block, so a failure in either awaited setter is
            // logged and rethrown like any other error.
            try
            {
                // Returns null directly, because this method is async.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A new destination takes the context of this call.
                    destination = new KardexBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // The context is set before the async setters run, so those setters see the
                // context of this call.
                destination.ContextGuid = contextGuid;
                destination.Modified = source.Modified;
                // The product is set through an async setter that takes the shop system, the token
                // and the transaction name. Passing tranName lets that setter run inside the
                // caller's open transaction, and the token can cancel it.
                await destination.SetProductGuidAsync(source.GetProductGuid(), PacketParser.Entities.EnSystem.Shop, token, tranName);
                destination.DepotGuid = source.DepotGuid;
                destination.DateM = source.DateM;
                destination.Discount = source.Discount;
                destination.Fare = source.Fare;
                destination.VisitorPrice = source.VisitorPrice;
                destination.Tax = source.Tax;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.DetailGuid = source.DetailGuid;
                destination.VorodQT = source.VorodQT;
                destination.KhorojQT = source.KhorojQT;
                destination.UnitPrice = source.UnitPrice;
                destination.RemQT = source.RemQT;
                destination.UnitSood = source.UnitSood;
                destination.TotalSood = source.TotalSood;
                destination.RowSood = source.RowSood;
                destination.RemUnitPrice = source.RemUnitPrice;
                destination.RowSum = source.RowSum;
                destination.RemTotalPrice = source.RemTotalPrice;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                destination.RDescription = source.RDescription;
                destination.ID2 = source.ID2;
                destination.TotalHazine = source.TotalHazine;
                destination.Serial = source.Serial;
                destination.Avarez = source.Avarez;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                // IsChecked is copied only between business objects. Neither the web object nor
                // the web-to-business path carries it.
                destination.IsChecked = source.IsChecked;
                destination.AmaniCount = source.AmaniCount;
                // V2 is likewise set through an async setter that shares the token and
                // transaction. It runs after the product setter, in that order.
                await destination.SetV2GuidAsync(source.V2Guid, token, tranName);
                destination.V2Qt = source.V2Qt;
                // DiscountPercent itself is not assigned here; only the string form is copied.
                destination.DiscountPercentString = source.DiscountPercentString;
                destination.KardexAffective = source.KardexAffective;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Converts a WebKardex to a KardexBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of WebKardex</param>
        /// <param name="destination">An instance of KardexBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input KardexBusiness, which its fields are filled from the corresponding WebKardex's fields</returns>
        public async Task<KardexBusiness> MapAsync(string contextGuid, WebKardex source, KardexBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // A failure in the setters or in any assignment is logged and rethrown.
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A new destination takes the caller's context.
                    destination = new KardexBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context comes only from the call; the web source has none.
                destination.ContextGuid = contextGuid;
                // The web ProductGuid is resolved through the async setter in the shop system,
                // under the caller's transaction.
                await destination.SetProductGuidAsync(source.ProductGuid, PacketParser.Entities.EnSystem.Shop, token, tranName);
                destination.DepotGuid = source.DepotGuid;
                destination.DateM = source.DateM;
                destination.Discount = source.Discount;
                destination.Fare = source.Fare;
                destination.VisitorPrice = source.VisitorPrice;
                destination.Tax = source.Tax;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.DetailGuid = source.DetailGuid;
                destination.VorodQT = source.VorodQT;
                destination.KhorojQT = source.KhorojQT;
                destination.UnitPrice = source.UnitPrice;
                destination.RemQT = source.RemQT;
                destination.UnitSood = source.UnitSood;
                destination.TotalSood = source.TotalSood;
                destination.RowSood = source.RowSood;
                destination.RemUnitPrice = source.RemUnitPrice;
                destination.RowSum = source.RowSum;
                destination.RemTotalPrice = source.RemTotalPrice;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                destination.RDescription = source.RDescription;
                destination.ID2 = source.ID2;
                destination.TotalHazine = source.TotalHazine;
                destination.Serial = source.Serial;
                destination.Avarez = source.Avarez;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                // Modified and IsChecked are not set from the web object, so a reused destination
                // keeps its earlier values for them.
                destination.AmaniCount = source.AmaniCount;
                // V2 is resolved asynchronously and shares the token and transaction with the
                // product setter.
                await destination.SetV2GuidAsync(source.V2Guid, token, tranName);
                destination.V2Qt = source.V2Qt;
                destination.DiscountPercentString = source.DiscountPercentString;
                destination.KardexAffective = source.KardexAffective;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Converts a KardexBusiness list to a WebKardex list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a KardexBusiness list</param>
        /// <param name="destination">An instance of a WebKardex list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A WebKardex list, which its elements are filled from the correspondent KardexBusiness elements</returns>
        public Task<List<WebKardex>> MapListAsync(string contextGuid, IEnumerable<KardexBusiness> source, List<WebKardex> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The helper maps each item through this instance. The token is not forwarded, so the
            // awaited setters called from list mapping receive the default token.
            return MapperUtilities.MapListAsync<KardexBusiness, WebKardex>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a KardexBusiness list to a KardexBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a KardexBusiness list</param>
        /// <param name="destination">An instance of a KardexBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A KardexBusiness list, which its elements are filled from the correspondent KardexBusiness elements</returns>
        public Task<List<KardexBusiness>> MapListAsync(string contextGuid, IEnumerable<KardexBusiness> source, List<KardexBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list mapping also reaches the awaited setters, with tranName
            // passed through.
            return MapperUtilities.MapListAsync<KardexBusiness, KardexBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a WebKardex list to a KardexBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a WebKardex list</param>
        /// <param name="destination">An instance of a KardexBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A KardexBusiness list, which its elements are filled from the correspondent WebKardex elements</returns>
        public Task<List<KardexBusiness>> MapListAsync(string contextGuid, IEnumerable<WebKardex> source, List<KardexBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list mapping reaches the async setters without the caller's token.
            return MapperUtilities.MapListAsync<WebKardex, KardexBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        #endregion

        #endregion

    }

}
