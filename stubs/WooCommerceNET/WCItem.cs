// Stand-in for WooCommerceNET's endpoints (not served): the calls the main server's shop sync makes on one endpoint,
// each over RestAPI (see RestAPI.cs): a request that no shop answers fails as an unreachable shop does.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.Base;

namespace WooCommerceNET.Base
{
    /// <summary>One endpoint of the shop (attributes, categories, customers, orders, products).</summary>
    public class WCItem<T>
    {
        protected readonly RestAPI API;
        protected readonly string Endpoint;

        public WCItem(RestAPI api, string endpoint)
        {
            API = api;
            Endpoint = endpoint;
        }

        public Task<T> Get(int id, Dictionary<string, string> parms = null) => API.SendAsync<T>(Endpoint + "/" + id, HttpMethod.Get, null, parms);
        public Task<List<T>> GetAll(Dictionary<string, string> parms = null, CancellationToken token = default) => API.SendAsync<List<T>>(Endpoint, HttpMethod.Get, null, parms, token);
        public Task<T> Add(T item, Dictionary<string, string> parms = null) => API.SendAsync<T>(Endpoint, HttpMethod.Post, item, parms);
        public Task<T> Update(int id, T item, Dictionary<string, string> parms = null) => API.SendAsync<T>(Endpoint + "/" + id, HttpMethod.Put, item, parms);
        public Task<T> Delete(int id, bool force = false, Dictionary<string, string> parms = null)
        {
            var query = new Dictionary<string, string>(parms ?? new Dictionary<string, string>()) { ["force"] = force ? "true" : "false" };
            return API.SendAsync<T>(Endpoint + "/" + id, HttpMethod.Delete, null, query);
        }
    }

    /// <summary>An endpoint under a parent item (an order's notes, a product's variations), in both call forms.</summary>
    public class WCSubItem<T>
    {
        private readonly RestAPI _api;
        private readonly string _parent;
        private readonly string _endpoint;

        public WCSubItem(RestAPI api, string parent, string endpoint)
        {
            _api = api;
            _parent = parent;
            _endpoint = endpoint;
        }

        private string Path(int parentId) => _parent + "/" + parentId + "/" + _endpoint;
        public Task<T> Add(int parentId, T item, Dictionary<string, string> parms = null) => _api.SendAsync<T>(Path(parentId), HttpMethod.Post, item, parms);
        public Task<T> Add(T item, int parentId, Dictionary<string, string> parms = null) => Add(parentId, item, parms);
        public Task<List<T>> GetAll(int parentId, Dictionary<string, string> parms = null) => _api.SendAsync<List<T>>(Path(parentId), HttpMethod.Get, null, parms);
        public Task<T> Update(int id, T item, int parentId, Dictionary<string, string> parms = null) => _api.SendAsync<T>(Path(parentId) + "/" + id, HttpMethod.Put, item, parms);
        public Task<T> Delete(int id, int parentId, bool force = false, Dictionary<string, string> parms = null)
        {
            var query = new Dictionary<string, string>(parms ?? new Dictionary<string, string>()) { ["force"] = force ? "true" : "false" };
            return _api.SendAsync<T>(Path(parentId) + "/" + id, HttpMethod.Delete, null, query);
        }
    }

    /// <summary>The products endpoint, with each product's variations.</summary>
    public class WCProductItem : WCItem<WooCommerceNET.WooCommerce.v3.Product>
    {
        public WCProductItem(RestAPI api) : base(api, "products") => Variations = new WCSubItem<WooCommerceNET.WooCommerce.v3.Variation>(api, "products", "variations");
        public WCSubItem<WooCommerceNET.WooCommerce.v3.Variation> Variations { get; }
    }

    /// <summary>The orders endpoint, with each order's notes.</summary>
    public class WCOrderItem : WCItem<WooCommerceNET.WooCommerce.v3.Order>
    {
        public WCOrderItem(RestAPI api) : base(api, "orders") => Notes = new WCSubItem<WooCommerceNET.WooCommerce.v3.OrderNote>(api, "orders", "notes");
        public WCSubItem<WooCommerceNET.WooCommerce.v3.OrderNote> Notes { get; }
    }
}
