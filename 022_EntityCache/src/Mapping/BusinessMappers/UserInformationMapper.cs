/*
 * Maps user and site information between the cache's business entity and the web transport entity
 * in three directions, copying a long flat list of settings, URLs, identity and script fields one
 * by one. All three single-item MapAsync methods are async. Once the flat copy is done, a non-null
 * SyncInfo is mapped further by awaiting the Sync mapper held by the WebContextHolder for the
 * given contextGuid. Only the business-to-business direction compares Version and refuses to
 * overwrite a newer destination. The list methods defer to MapperUtilities with this instance cast
 * to the interface for their direction, so each element goes through the matching MapAsync.
 */
using PacketParser.Mapping;
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class UserInformationMapper : IItemAsyncMapper<UserInformationBusiness, WebUserInformation>, IItemAsyncMapper<UserInformationBusiness, UserInformationBusiness>, IItemAsyncMapper<WebUserInformation, UserInformationBusiness>
    {

        /// <summary>
        /// Shared instance for callers. The private setter stops outside reassignment, while the
        /// implicit public constructor remains available.
        /// </summary>
        public static UserInformationMapper Instance { get; private set; } = new UserInformationMapper();

        #region Business To Transport

        /// <summary>
        /// Business-to-web mapping. Because the method is async, any exception, including the one
        /// rethrown from the catch, reaches the caller through the returned task rather than
        /// synchronously.
        /// </summary>
        public async Task<WebUserInformation> MapAsync(string contextGuid, UserInformationBusiness source, WebUserInformation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    // A null source gives a null result, and a destination passed in is not
                    // modified.
                    destination = null;
                    return destination;
                }

                // When the caller supplies a destination, it is filled in place and the same
                // reference is returned.
                if (destination == null)
                {
                    destination = new WebUserInformation();
                }

                destination.CacheApiURL = source.CacheApiURL;
                destination.DepId = source.DepId;
                destination.PaymentURL = source.PaymentURL;
                destination.UserName = source.UserName;
                destination.UserEmail = source.UserEmail;
                destination.UserMobile = source.UserMobile;
                destination.UserId = source.UserId;
                destination.UserAccGuid = source.UserAccGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.UserDepGuid = source.UserDepGuid;
                destination.UserRegisterDateM = source.UserRegisterDateM;
                destination.UserExpireDateM = source.UserExpireDateM;
                destination.RelativePath = source.RelativePath;
                destination.UserDepGuid = source.UserDepGuid;
                destination.GpsEnable = source.GpsEnable;
                destination.SiteUrl = source.SiteUrl;
                destination.SiteType = source.SiteType;
                destination.AndroidPrint = source.AndroidPrint;
                // SyncInfo is first copied by plain assignment. The block further down then passes
                // it through the Sync mapper when the source has one.
                destination.SyncInfo = source.SyncInfo;
                destination.Source = source.Source;
                destination.LastSaved = source.LastSaved;
                destination.CustomerInfo = source.CustomerInfo;
                destination.Order = source.Order;
                destination.AndroidPrintStyles = source.AndroidPrintStyles;
                destination.IsHaveTicketting = source.IsHaveTicketting;
                destination.HesabInfo = source.HesabInfo;
                destination.DepartmentDescription = source.DepartmentDescription;
                destination.MetaDescription = source.MetaDescription;
                destination.MetaKeyword = source.MetaKeyword;
                destination.Script = source.Script;
                destination.ScriptCounter = source.ScriptCounter;
                destination.ScriptEnamad = source.ScriptEnamad;
                destination.ScriptFooter = source.ScriptFooter;
                destination.ScriptHeader = source.ScriptHeader;
                destination.LstSocialNetwork = source.LstSocialNetwork;
                destination.PayOnline = source.PayOnline;
                destination.CurrentServerTime = source.CurrentServerTime;
                destination.HashedPassword = source.HashedPassword;
                destination.LstMediaLinks = source.LstMediaLinks;
                destination.TafsilGuid = source.TafsilGuid;
                destination.DefaultCusGroup = source.DefaultCusGroup;
                destination.UserAccCompacts = source.UserAccCompacts;
                destination.SyncsKolMoeinTafsil = source.SyncsKolMoeinTafsil;
                destination.BajeSettings = source.BajeSettings;
                destination.HesabyarSettings = source.HesabyarSettings;
                // Only a non-null source SyncInfo triggers nested mapping. With a null source
                // SyncInfo, the destination keeps the null copied above.
                if (source.SyncInfo != null)
                {
                    // A new Sync is created only when destination.SyncInfo is still null, so the
                    // nested mapper always receives a non-null target to fill.
                    destination.SyncInfo ??= new Sync();
                    // The Sync mapper is looked up on each call from the context holder for
                    // contextGuid, and tranName is passed through unchanged.
                    await WebContextHolder.GetWebContextHolder(contextGuid).Sync.MapAsync(contextGuid, source.SyncInfo, destination.SyncInfo, tranName);

                }
                return destination;
            }
            catch (Exception ex)
            {
                // Serilog records the exception with an empty message template, and the bare throw
                // keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<WebUserInformation>> MapListAsync(string contextGuid, IEnumerable<UserInformationBusiness> source, List<WebUserInformation> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // The cast picks the business-to-web interface, so the helper calls the MapAsync above
            // for each element.
            return MapperUtilities.MapListAsync<UserInformationBusiness, WebUserInformation>(source, contextGuid, this as IItemAsyncMapper<UserInformationBusiness, WebUserInformation>, destination, tranName, 20);

        }

        #endregion

        #region Business To Business

        /// <summary>
        /// Unlike the other two directions, this one guards against replacing newer cached data
        /// with older data.
        /// </summary>
        public async Task<UserInformationBusiness> MapAsync(string contextGuid, UserInformationBusiness source, UserInformationBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // A destination whose Version is strictly greater than the source's is returned
                // untouched. For example, with destination Version 7 and source Version 5 the
                // destination comes back as is, but with both at 7 the comparison is false and
                // every field is overwritten. The check comes before the null-destination branch
                // because it needs an existing destination to compare against.
                if (destination != null && destination.Version > source.Version)
                {
                    return destination;
                }
                if (destination == null)
                {
                    // New business entities are bound to contextGuid at construction. ContextGuid
                    // is also set after the copy, so a reused destination ends up in this call's
                    // context.
                    destination = new UserInformationBusiness(contextGuid);
                }

                destination.CacheApiURL = source.CacheApiURL;
                destination.DepId = source.DepId;
                destination.PaymentURL = source.PaymentURL;
                destination.UserName = source.UserName;
                destination.UserEmail = source.UserEmail;
                destination.UserMobile = source.UserMobile;
                destination.UserId = source.UserId;
                destination.UserAccGuid = source.UserAccGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.UserDepGuid = source.UserDepGuid;
                destination.UserRegisterDateM = source.UserRegisterDateM;
                destination.UserExpireDateM = source.UserExpireDateM;
                destination.RelativePath = source.RelativePath;
                destination.UserDepGuid = source.UserDepGuid;
                destination.GpsEnable = source.GpsEnable;
                destination.SiteUrl = source.SiteUrl;
                destination.SiteType = source.SiteType;
                destination.AndroidPrint = source.AndroidPrint;
                destination.SyncInfo = source.SyncInfo;
                destination.Source = source.Source;
                destination.LastSaved = source.LastSaved;
                destination.CustomerInfo = source.CustomerInfo;
                destination.Order = source.Order;
                destination.AndroidPrintStyles = source.AndroidPrintStyles;
                destination.IsHaveTicketting = source.IsHaveTicketting;
                destination.HesabInfo = source.HesabInfo;
                destination.DepartmentDescription = source.DepartmentDescription;
                destination.MetaDescription = source.MetaDescription;
                destination.MetaKeyword = source.MetaKeyword;
                destination.Script = source.Script;
                destination.ScriptCounter = source.ScriptCounter;
                destination.ScriptEnamad = source.ScriptEnamad;
                destination.ScriptFooter = source.ScriptFooter;
                destination.ScriptHeader = source.ScriptHeader;
                destination.LstSocialNetwork = source.LstSocialNetwork;
                destination.PayOnline = source.PayOnline;
                destination.CurrentServerTime = source.CurrentServerTime;
                destination.HashedPassword = source.HashedPassword;
                destination.LstMediaLinks = source.LstMediaLinks;
                destination.TafsilGuid = source.TafsilGuid;
                destination.DefaultCusGroup = source.DefaultCusGroup;
                destination.UserAccCompacts = source.UserAccCompacts;
                destination.SyncsKolMoeinTafsil = source.SyncsKolMoeinTafsil;
                destination.BajeSettings = source.BajeSettings;
                destination.HesabyarSettings = source.HesabyarSettings;
                // ContextGuid is set after the field copy and before the nested Sync mapping, so
                // the stored context matches the contextGuid used to find the Sync mapper.
                destination.ContextGuid = contextGuid;
                if (source.SyncInfo != null)
                {
                    // This has the same effect as ??= in the other directions: only a null
                    // destination SyncInfo is replaced by a new Sync.
                    destination.SyncInfo = destination.SyncInfo ?? new Sync();
                    await WebContextHolder.GetWebContextHolder(contextGuid).Sync.MapAsync(contextGuid, source.SyncInfo, destination.SyncInfo, tranName);

                }
                return destination;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<UserInformationBusiness>> MapListAsync(string contextGuid, IEnumerable<UserInformationBusiness> source, List<UserInformationBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // The cast routes each element through the business-to-business MapAsync above,
            // together with its Version check.
            return MapperUtilities.MapListAsync<UserInformationBusiness, UserInformationBusiness>(source, contextGuid, this as IItemAsyncMapper<UserInformationBusiness, UserInformationBusiness>, destination, tranName, 20);

        }

        #endregion

        #region  Transport To Business

        /// <summary>
        /// Transport-to-business mapping. This is the only direction that wraps its work in a
        /// JaegerMonitor.
        /// </summary>
        public async Task<UserInformationBusiness> MapAsync(string contextGuid, WebUserInformation source, UserInformationBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // The using declaration disposes the monitor when the method exits, whether it returns
            // normally, returns early on a null source, or rethrows.
            using var tmp = new JaegerMonitor();

            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new UserInformationBusiness(contextGuid);
                }
                // In this direction ContextGuid is set before the flat copy. A reused destination
                // is still moved to this call's context.
                destination.ContextGuid = contextGuid;

                destination.CacheApiURL = source.CacheApiURL;
                destination.DepId = source.DepId;
                destination.PaymentURL = source.PaymentURL;
                destination.UserName = source.UserName;
                destination.UserEmail = source.UserEmail;
                destination.UserMobile = source.UserMobile;
                destination.UserId = source.UserId;
                destination.UserAccGuid = source.UserAccGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.UserDepGuid = source.UserDepGuid;
                destination.UserRegisterDateM = source.UserRegisterDateM;
                destination.UserExpireDateM = source.UserExpireDateM;
                destination.RelativePath = source.RelativePath;
                destination.UserDepGuid = source.UserDepGuid;
                destination.GpsEnable = source.GpsEnable;
                destination.SiteUrl = source.SiteUrl;
                destination.SiteType = source.SiteType;
                destination.AndroidPrint = source.AndroidPrint;
                destination.SyncInfo = source.SyncInfo;
                destination.LastSaved = source.LastSaved;
                destination.CustomerInfo = source.CustomerInfo;
                destination.Order = source.Order;
                destination.AndroidPrintStyles = source.AndroidPrintStyles;
                destination.IsHaveTicketting = source.IsHaveTicketting;
                destination.HesabInfo = source.HesabInfo;
                destination.DepartmentDescription = source.DepartmentDescription;
                destination.MetaDescription = source.MetaDescription;
                destination.MetaKeyword = source.MetaKeyword;
                destination.Script = source.Script;
                destination.ScriptCounter = source.ScriptCounter;
                destination.ScriptEnamad = source.ScriptEnamad;
                destination.ScriptFooter = source.ScriptFooter;
                destination.ScriptHeader = source.ScriptHeader;
                destination.LstSocialNetwork = source.LstSocialNetwork;
                destination.PayOnline = source.PayOnline;
                destination.CurrentServerTime = source.CurrentServerTime;
                destination.HashedPassword = source.HashedPassword;
                destination.LstMediaLinks = source.LstMediaLinks;
                destination.TafsilGuid = source.TafsilGuid;
                destination.DefaultCusGroup = source.DefaultCusGroup;
                destination.UserAccCompacts = source.UserAccCompacts;
                // All three directions copy the same set of properties; only the position of
                // Source differs here. Adding a field therefore means adding it to each MapAsync.
                destination.Source = source.Source;
                destination.SyncsKolMoeinTafsil = source.SyncsKolMoeinTafsil;
                destination.BajeSettings = source.BajeSettings;
                destination.HesabyarSettings = source.HesabyarSettings;
                // As in the other directions, a non-null incoming SyncInfo is handed to the
                // context's Sync mapper after the flat copy.
                if (source.SyncInfo != null)
                {
                    destination.SyncInfo ??= new Sync();
                    await WebContextHolder.GetWebContextHolder(contextGuid).Sync.MapAsync(contextGuid, source.SyncInfo, destination.SyncInfo, tranName);

                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;

            }
        }

        public Task<List<UserInformationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebUserInformation> source, List<UserInformationBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // Routes each WebUserInformation through the transport-to-business MapAsync, so every
            // element gets its own monitor and its own nested Sync mapping.
            return MapperUtilities.MapListAsync<WebUserInformation, UserInformationBusiness>(source, contextGuid, this as IItemAsyncMapper<WebUserInformation, UserInformationBusiness>, destination, tranName, 20);

        }

        #endregion



    }
}
