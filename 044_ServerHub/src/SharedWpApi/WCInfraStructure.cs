using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Server.Core.Connection;
using SharedWpApi;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace WCInfraStructure
{
    /// <summary>The services the shop sync looks up (its live shop links, InfraStructure), one of each kind.</summary>
    public static class PluginsContainer
    {
        public static Plugins Provider { get; } = new Plugins();
    }

    public class Plugins
    {
        private readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

        public T GetService<T>() where T : new() => (T)_services.GetOrAdd(typeof(T), _ => new T());
    }

    /// <summary>The live shop links (WooInstance), one a client connection, found again by the connection's hash.</summary>
    public class InfraStructure
    {
        private readonly ConcurrentDictionary<long, WooInstance> _services = new ConcurrentDictionary<long, WooInstance>();

        public IEnumerable<WooInstance> Services => _services.Values;

        public void Add(WooInstance instance) => _services[instance.HashId] = instance;

        public void Remove(WooInstance instance) => _services.TryRemove(new KeyValuePair<long, WooInstance>(instance.HashId, instance));
    }

    /// <summary>
    /// The shop object of one client connection: the shop's endpoints over the REST client, at the address and
    /// with the key of the connection's shop link.
    /// </summary>
    public class WCObject
    {
        public static bool Initialized { get; private set; }

        /// <summary>Marks the shop client ready for the process (once, by the first connection that calls).</summary>
        public static void Init(ClsConnectionData connection) => Initialized = true;

        public WCObject(ClsConnectionData connection) : this(Api(connection))
        {
        }

        public WCObject(WooCommerceNET.RestAPI api)
        {
            Attribute = new WCItem<ProductAttribute>(api, "products/attributes");
            Category = ProductCategory = new WCItem<ProductCategory>(api, "products/categories");
            Customer = new WCItem<Customer>(api, "customers");
            Order = new WCOrderItem(api);
            OrderNote = new WCSubItem<OrderNote>(api, "orders", "notes");
            Product = new WCProductItem(api);
        }

        public WCItem<ProductAttribute> Attribute { get; }
        public WCItem<ProductCategory> Category { get; }
        public WCItem<ProductCategory> ProductCategory { get; }
        public WCItem<Customer> Customer { get; }
        public WCOrderItem Order { get; }
        public WCSubItem<OrderNote> OrderNote { get; }
        public WCProductItem Product { get; }

        private static CustomRestAPI Api(ClsConnectionData connection)
        {
            var link = PluginsContainer.Provider.GetService<InfraStructure>().Services.First(w => w.HashId == connection.HashId);
            return new CustomRestAPI(link.FullUrl, link.WooKey, link.WooSecret);
        }
    }
}
