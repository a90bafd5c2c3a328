/*
 * Connects one client connection to its WooCommerce shop. The constructor loads the user's shop
 * settings, registers the link in the InfraStructure registry and starts a background step that
 * finds or creates the product unit attribute. Instance() builds a fresh REST client from the
 * stored host, key and secret on every call, and returns null once the connection is missing or
 * disposed. GetWooInstance2Async reuses a registered, undisposed link with the same HashId, and
 * Dispose takes the link out of that registry. An account-suspended event from the REST client
 * disposes the connection, so later Instance() calls return null.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Server.Core.Connection;
using Server.Core;
using Nito.AsyncEx;
using WCInfraStructure;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;
using ProductAttribute = WooCommerceNET.WooCommerce.v3.ProductAttribute;


namespace SharedWpApi
{
    public class WooInstance : IWooInstance
    {
        public string WooKey { get; private set; } = "";
        public string WooSecret { get; private set; } = "";

        private string hostName;

        public string HostName
        {
            get { return hostName; }
        }

        public string FullUrl
        {
            // Appends the WooCommerce v3 REST prefix to the stored host as it is, so a host of
            // "shop" gives "shop/wp-json/wc/v3/".
            get { return hostName + "/wp-json/wc/v3/"; }
        }


        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public AggregateDal Dal { get; private set; }


        public ClsConnectionData connection { get; private set; }

        /// <summary>
        /// Built on the first read of Semaphore and then kept; if connection is null at that
        /// moment, Wp stays null.
        /// </summary>
        private Semaphores semaphore;

        /// <summary>The link's locks; Wp is the connection's shop lock.</summary>
        [JsonIgnore]
        public Semaphores Semaphore => semaphore ??= new Semaphores { Wp = connection?.WordPressSemaphore };

        /// <summary>The department of the link's user.</summary>
        public Guid DepGuid => connection?.UserDepGuid ?? Guid.Empty;

        /// <summary>Set while an order's missing products are imported again, so that it is tried once.</summary>
        public bool reImportData { get; set; }

        public ClsConnectionData Connection => connection;

        /// <summary>The link's client connection, by which the shop sync finds the live link again (InfraStructure).</summary>
        public long HashId => connection?.HashId ?? 0;

        public bool IsDisposed { get; private set; }

        public string TelvebexCommerceVersion { get; set; }

        /// <summary>The user's shop-sync log chat (WordPressTransferDataLogger), where SendWpMessage reports.</summary>
        [JsonIgnore]
        public WebTelegramConfig WebTelegramConfig { get; private set; }

        public short DepId
        {
            // Read straight from connection, unlike DepGuid and HashId, which fall back to a
            // default when connection is null.
            get => connection.DepId;
        }

        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public SemaphoreSlim SemaphoreSlime
        {
            get => connection.WordPressSemaphore;
        }


        private string CPanelUsername;
        private string CPanelPassword;
        private string AdminUsername;
        private string AdminPassword;

        public WooInstance(ClsConnectionData connection,AggregateDal dal)
        {
            using (new JaegerMonitor(".ctor", "SharedWpApi\\WooInstance.cs", 60000))
            {
                // Both checks run before the try, so these two failures reach the caller instead
                // of only the log.
                if (connection == null)
                    throw new Exception("WooInstance ctor : connection is Null");
                if (connection.UserAccGuid == Guid.Empty)
                    throw new Exception("connection.UserAccGuid==Guid.Empty");

                try
                {
                    var token = connection.cancellationToken;
                    // Blocks on the async user load inside a single-threaded context, because a
                    // constructor cannot await.
                    var user = AsyncContext.Run(()=>dal.User.LoadDataAsync(connection.UserId));
                    var task = dal.Department.LoadDataAsync(connection.DepId);
                    // The key, secret and host copied here are what Instance() later uses to build
                    // every REST client.
                    WooKey = user.WordPressBasicSettings.Ck;
                    WooSecret = user.WordPressBasicSettings.Cs;
                    this.hostName = user.WordPressBasicSettings.HostUrl;
                    this.CPanelUsername = user.WordPressBasicSettings.CPanelUserName;
                    this.CPanelPassword = user.WordPressBasicSettings.CPanelPassword;
                    this.AdminUsername = user.WordPressBasicSettings.AdminUserName;
                    this.AdminPassword = user.WordPressBasicSettings.AdminPassword;
                    WebTelegramConfig = user.WordPressTransferDataLogger;

                    // connection is assigned only after the user load succeeds. If that load
                    // throws, the catch below logs it and the object keeps a null connection, so
                    // Instance() returns null and HashId is 0.
                    this.connection = connection;
                    Dal = dal;
                    // Registration comes before the background task starts, so
                    // GetWooInstance2Async can already find this link by HashId.
                    PluginsContainer.Provider.GetService<InfraStructure>().Add(this);

                    // The constructor returns without waiting for this task, and it does not keep
                    // the attribute id.
                    Task.Run(()=>SaveUnitAttribAsync(this,token));
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"depId:{connection?.DepId}");
                }
            
            }
        }

        /// <summary>
        /// Returns the id of the shop's product attribute with the name below. If no attribute with
        /// that exact name comes back, it creates one as a select type with slug "units". line
        /// records the last step reached and is written to the error log if an exception occurs.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveUnitAttribAsync(WooInstance wooInstance, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var line = 1000;
            var result = new ReturnedSaveFuncInfoWithValue<int>();
            var depId =wooInstance?.DepId ?? -1;
            try
            {
                // A null wooInstance gives depId -1, so it ends here as cancelled, the same as a
                // real cancellation.
                if (depId <= 0 || token.IsCancellationRequested)
                    return result.AddErrorTokenIsCancelled();

                line = 1002;
                if (wooInstance?.Instance() == null)
                    return result.AddError($"wooInstance.Instance is null");

                line = 1003;
                var wooAttributes = (await wooInstance.Instance().Attribute_GetAll(wooInstance,"واحد",token,null,2));
                line = 110;
                // Only an exact name match among the returned attributes counts as found; when
                // several match, the first one's id is used.
                if (wooAttributes?.GetValidationResults() != null && wooAttributes?.value?.Any(w=>w.name== "واحد") == true)
                {
                    line = 2;
                    result.value = (int)wooAttributes.value.First(w=>w.name== "واحد").id;
                    return result;
                }
                line = 3;
                var exampleAttribute = new ProductAttribute
                {
                    has_archives = true,
                    order_by = "menu_order",
                    name = "واحد",
                    slug = "units",
                    type = "select",
                };
                line = 400;
                if (wooInstance?.Instance() == null)
                    result.AddError($"wooInstance?.Instance() is null!!");
                line = 4010;
                // Cancellation here throws instead of returning, and the catch below turns it into
                // a logged error in result.
                token.ThrowIfCancellationRequested();
                line = 4011;
                if (wooInstance == null)
                    return result.AddError($"Woo instance is null!!\r\n" +
                                           $"depId:{depId}");
                else if (wooInstance.Instance()==null)
                    return result.AddError($"Woo instance.Instance() is null!!\r\n" +
                                           $"DepId:{depId}");
                var added = await wooInstance.Instance().Attribute_Add(wooInstance,WooEntityType.attribute,exampleAttribute,Guid.NewGuid(),token, 2);
                line = 5;
                // Success needs a non-null value and no error flag; otherwise the REST exception
                // message, when there is one, becomes the error.
                if (added != null && added.value != null && !added.HasError)
                {
                    result.value = (int)added.value.id;
                    return result;
                }
                else
                    result.AddError(added?.exception?.message ?? "Added is null please check inner FUNCTION");
            }
            catch (Exception e)
            {
                // Exceptions, including cancellation, are stored in result and logged with the
                // last line marker, the department and the host.
                result.AddReturnedValue(e);
                WebErrorLog.ErrorLogInstance.StartLog(e, $"SaveUnitAttribAsync\r\n" +
                                                         $"#Line_{line}\r\n"+
                                                         $"#DepName_{wooInstance?.connection?.DepName}\r\n"+
                                                         $"#DepId_{wooInstance?.DepId ?? 0}"+
                                                         $"#WpHostName: {wooInstance?.hostName}");
            }

            return result;
        }

        /// <summary>
        /// Builds a new REST client and wrapper on every call, each with its own handler
        /// subscriptions, and caches nothing between calls. Returns null when connection is null or
        /// disposed, or when building throws, in which case the line marker goes to the log.
        /// </summary>
        public CustomWCObject Instance()
        {
            var line = 0;
            try
            {
                line = 1;
                CustomRestAPI restAPI = null;
                line = 2;
                // A null connection counts as disposed through the ?? true fallback.
                if (this.connection?.IsDisposed ?? true)
                    return null;
            line = 3;
             restAPI = new CustomRestAPI(FullUrl, WooKey, WooSecret)
                {
                    Debug = true
                };
                line = 4;
                // A suspension reported by the shop disposes the connection, so every later call
                // returns null at the check above.
                restAPI.OnAccountSuspended += Rest_OnAccountSuspended;

                line = 5;

                restAPI.JWTDeserializeFilter += JWTDeserializeFilter;
                return new CustomWCObject(restAPI);

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e,$"Line:{line}");
            }

            return null;
        }

        /// <summary>
        /// Builds a new message sender on each call from the log chat loaded in the constructor.
        /// </summary>
        public void SendWpMessage(string message) => new WebTelegramMessage(WebTelegramConfig).Sent2web(message);

        /// <summary>The live link of the connection, or a new one.</summary>
        public Task<IWooInstance> GetWooInstance2Async(ClsConnectionData connection, AggregateDal dal)
        {
            // Only registered links that are not disposed are reused. A null connection matches
            // none of them, so it falls through to the constructor, which throws on it.
            var live = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == connection?.HashId && !w.IsDisposed);
            return Task.FromResult<IWooInstance>(live ?? new WooInstance(connection, dal));
        }

        public void Dispose() => Dispose(true);

        /// <summary>
        /// Marks the link disposed and drops it from the registry; the connection itself is not
        /// disposed here.
        /// </summary>
        public void Dispose(bool disposing)
        {
            IsDisposed = true;
            PluginsContainer.Provider.GetService<InfraStructure>().Remove(this);
        }

        private string JWTDeserializeFilter(string data)
        {
            Log.Error($"please implement it !");
            return data;
        }



        async Task Rest_OnAccountSuspended(object arg1, EventArgs arg2)
        {
            // After this, Instance() returns null for this link and for any other link holding the
            // same connection object.
            connection?.Dispose(nameof(Rest_OnAccountSuspended));

        }


    }

    /// <summary>
    /// Maps a WooCommerce error body's code, message and data by their JSON names; DepId has no
    /// attribute, so it serializes under its own name.
    /// </summary>
    public class WooError
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        //{"error":{"code":"rest_no_route","message":"No route was found matching the URL and request method.","data":{"status":404}}}
        [JsonProperty("message")]
        public string Message { get; set; }
     
        public short DepId { get; set; }
        [JsonProperty("data")]
        public string Data { get; set; }
    }

    /// <summary>
    /// Pairs a raw web response with the value read from it; both are set only by the constructor.
    /// </summary>
    public class WooDataContainer<T>
    {
        public WooDataContainer(System.Net.WebResponse response, T data)
        {
            Response = response;
            Data = data;
        }
        public System.Net.WebResponse Response { get; private set; }
        public T Data { get; private set; }
    }
}
