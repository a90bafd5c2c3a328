/*
 * Runs WooCommerce requests for product attributes, categories, customers, order notes, orders and
 * products through WooCommerceNET's WCObject. Each API method finds the store's WooInstance again
 * among the registered InfraStructure services, matching by connection HashId. It then initializes
 * WCObject's static state if needed, builds a fresh WCObject and calls the library. WebExceptions
 * are retried or rethrown, and other failures come back inside a WooResult. Static maps, shared by
 * all instances, hold product attributes per host and item and per connection; Attribute_GetAll
 * reads the per-connection map before asking the server. Helpers URL-decode slugs, reorder a
 * customer's guid meta entry and dispose a connection whose error message shows the store
 * unreachable.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Prometheus;
using Serilog;
using WCInfraStructure;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {

        /// <summary>
        /// Connection wrapper built once by the constructor and exposed through InstanceWp. It
        /// stays null when WCObject construction throws, because the constructor only logs that
        /// exception. The API methods below do not read this field. Each of them declares its own
        /// local WCObject per attempt, built from the connection it has just looked up.
        /// </summary>
        private WCObject instance;

        private List<ProductAttribute> _buffer = new List<ProductAttribute>();

        private SemaphoreSlim _getSemaphore = new SemaphoreSlim(1, 1);

        private string[] dangerausChars = { "'", "+", "\\", "," };


        /// <summary>
        /// Returns the field as it is, so a caller can get null after a failed construction and has
        /// to check before use.
        /// </summary>
        public WCObject InstanceWp { get => instance; }

        /// <summary>
        /// Static, so every CustomWCObject in the process shares it. The outer key is a host name,
        /// and the inner dictionary maps an item id to its ProductAttribute.
        /// UpdateProductAttributeDic creates a host's inner dictionary on the first write for that
        /// host.
        /// </summary>
        private static ConcurrentDictionary<string, Dictionary<int, ProductAttribute>> productAttributes =
            new ConcurrentDictionary<string, Dictionary<int, ProductAttribute>>();

        /// <summary>
        /// Static attribute cache keyed by connection HashId. Attribute_GetAll stores here the full
        /// list it fetched, which holds only the id, name and slug fields, and GetFromCache reads
        /// it. A cache hit returns before any request is made, so a stored list keeps being served
        /// until its entry is replaced or removed.
        /// </summary>
        private static ConcurrentDictionary<long, List<ProductAttribute>> dic_attributes =
            new ConcurrentDictionary<long, List<ProductAttribute>>();

        /// <summary>
        /// Wraps the given API in a WCObject for InstanceWp. The static maps are not touched here,
        /// so a new instance sees whatever attributes earlier instances cached.
        /// </summary>
        public CustomWCObject(CustomRestAPI api)
        {
            // An exception from the WCObject constructor is logged through StartLog and swallowed.
            // Construction of this object therefore does not fail on it, and instance is left
            // null.
            try
            {
                instance = new WCObject(api);
            }
            catch (Exception exc)
            {
                exc.StartLog();
            }
        }

        /// <summary>
        /// Stores prdAttrib in productAttributes under hostName and itemId. A null attribute, or
        /// one without an id, is ignored and leaves the map unchanged. A known key has its value
        /// overwritten and a new key is inserted, so the call acts as an upsert. Example: on an
        /// empty map, ("shopA", 7, attribute with id 3) creates the inner map for "shopA" and
        /// stores 7 → that attribute. A later call ("shopA", 7, attribute with id 5) replaces it.
        /// </summary>
        private void UpdateProductAttributeDic(string hostName, int itemId, ProductAttribute prdAttrib)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (prdAttrib == null || !prdAttrib.id.HasValue)
                        return;

                    Dictionary<int, ProductAttribute> dic = null;
                    // A host seen for the first time gets a new inner dictionary, which is offered
                    // to the concurrent map with TryAdd. The write that follows goes into this
                    // local reference.
                    var res = productAttributes.TryGetValue(hostName, out dic);
                    if (!res)
                    {
                        dic = new Dictionary<int, ProductAttribute>();
                        productAttributes.TryAdd(hostName, dic);
                    }

                    if (dic.TryGetValue(itemId, out ProductAttribute pAttrib))
                    {
                        if (prdAttrib == null)
                            dic.Remove(itemId);
                        else
                            dic[itemId] = prdAttrib;
                    }
                    else
                        dic[itemId] = prdAttrib;


                }
                catch (Exception excp)
                {
                    // Any failure is logged and swallowed, so the caller gets no sign that the
                    // attribute was not recorded.
                    excp.StartLog();
                }
            }
        }

        #region Attribute
        #region Attribute Functions
        //
        // Summary:
        //     Delete a attribute
        //
        // Parameters:
        //   id:
        //     unique identifier for the resource.
        //
        //   force:
        //     Whether to bypass trash and force deletion
        //
        //   dic:
        //     Contains url extras to be added at the end of the url.
        //
        //   token:
        //     CancellationToken
        //
        //
        // Returns:
        //     Task<WooResult<ProductAttribute>>
        public async Task<WooResult<ProductAttribute>> Attribute_Delete(WooInstance wooInstance, int id, CancellationToken token, bool force = false, Dictionary<string, string> dic = null, short tryCount = 2)
        {
            // Retry shape that the other API methods here repeat with small changes. There are up
            // to tryCount passes, and each one looks up the store again and builds a fresh
            // WCObject. A WebException is logged; on any pass but the last it leads to another
            // pass, and on the last it is rethrown. Any other exception is logged and returned as
            // a WooResult with no data, carrying the WebException of an earlier pass or null. With
            // tryCount 2, one web error followed by success returns the deleted attribute, while
            // two web errors propagate the second.
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < tryCount; i++)
                {
                    // This check sits outside the try, so cancellation reaches the caller as
                    // OperationCanceledException instead of becoming an error result.
                    token.ThrowIfCancellationRequested();
                    // On every pass, the store is found by comparing each registered service's
                    // HashId with the HashId of the current connection, so the pass uses whatever
                    // instance is registered at that moment. When wooInstance or its connection is
                    // null, the right side of the comparison is null and no service matches.
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    // The lookup is outside the try. A store that is no longer registered, or has
                    // no connection, therefore ends the call with ArgumentNullException, and no
                    // retry follows.
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    // Init is called only while the static Initialized flag reads false. It
                    // receives whichever connection reaches this point first.
                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        // force and dic go to the library unchanged, and the deleted attribute the
                        // server returns becomes the result data. Neither attribute map is changed
                        // here, so a list already cached for this connection can still list the
                        // deleted attribute.
                        var res = await instance.Attribute.Delete(id, force, dic);
                        return new WooResult<ProductAttribute>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        // i + 1 equals tryCount only on the last pass. Earlier web errors
                        // therefore lead to another attempt, and the last one is rethrown as it
                        // is.
                        if (i + 1 != tryCount)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        // wexcp holds the WebException of an earlier pass, if there was one. A
                        // first-pass web error followed by another kind of failure reports that
                        // web error, while a non-web failure on the first pass reports none.
                        return new WooResult<ProductAttribute>(wooInstance, null, wexcp);
                    }
                }
                // Reached only when tryCount is zero or negative, since with a positive count
                // every pass returns, moves to a later pass or throws.
                return null;
            }
        }

        //
        // Summary:
        //     Update a attribute
        //
        // Parameters:
        //   token:
        //     CancellationToken
        //
        //
        // Returns:
        //     Task<WooResult<ProductAttribute>>
        internal async Task<WooResult<ProductAttribute>> Attribute_Update(WooInstance wooInstance, WooEntityType variation, int value, Guid unitGuid, ProductAttribute wooAttribute, CancellationToken token)
        {

            // Same retry shape with a fixed two passes and the lookup outside the try. value is
            // sent as the id of the attribute to replace, and wooAttribute as its new content. The
            // updated attribute from the server becomes the result data, and the attribute maps
            // are left as they were.
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Attribute.Update(value, wooAttribute);
                        return new WooResult<ProductAttribute>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductAttribute>(wooInstance, null, wexcp);
                    }

                }
                return null;
            }

        }

        //
        // Summary:
        //     Create a new attribute
        //
        // Parameters:
        //   token:
        //     CancellationToken
        //
        //
        // Returns:
        //     Task<WooResult<ProductAttribute>>
        internal async Task<WooResult<ProductAttribute>> Attribute_Add(WooInstance wooInstance, WooEntityType variation, ProductAttribute wooAttribute, Guid unitGuid, CancellationToken token, short tryCount = 2)
        {

            // Same retry shape with tryCount passes, so a retry after a WebException posts
            // wooAttribute again. The created attribute is returned as the server sends it and is
            // not added to dic_attributes. A list already cached for this connection therefore
            // does not include it.
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < tryCount; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Attribute.Add(wooAttribute);
                        return new WooResult<ProductAttribute>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != tryCount)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductAttribute>(wooInstance, null, wexcp);
                    }
                }
                // Reached only when tryCount is zero or negative.
                return null;
            }
        }

        /// <summary>
        /// Cache read for Attribute_GetAll, where null means not cached. It returns null when the
        /// connection is null or disposed; the ObjectDisposedException thrown for that case is
        /// caught and logged. It also returns null when no list is stored under the connection's
        /// HashId. A non-empty name filters the stored list by exact, case-sensitive match into a
        /// new list, and a name missing from it yields an empty list rather than null, so no
        /// request follows. A null or empty name returns the stored list object itself, which stays
        /// shared with the cache.
        /// </summary>
        private WooResult<List<ProductAttribute>> GetFromCache(WooInstance wooInstance, string name)
        {
            try
            {
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");

                if (dic_attributes.TryGetValue(wooInstance.connection.HashId, out List<ProductAttribute> attribList))
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        var filtered = attribList.Where(w => w.name == name);
                        if (filtered != null)
                            return new WooResult<List<ProductAttribute>>(wooInstance, new List<ProductAttribute>(filtered), null);
                    }
                    else
                        return new WooResult<List<ProductAttribute>>(wooInstance, attribList, null);
                }
                return null;
            }
            catch (Exception excp)
            {
                excp.StartLog();
                return null;
            }
        }

        /// <summary>
        /// Returns the store's attributes, or only those called name. A list from GetFromCache is
        /// used when there is one. Otherwise attributes are fetched with _fields set to id, name
        /// and slug, so both the result and the cache carry only those fields. A null list from the
        /// server ends the pass without returning, so another pass follows; if every pass gets
        /// null, the method returns null.
        /// </summary>
        internal async Task<WooResult<List<ProductAttribute>>> Attribute_GetAll(WooInstance wooInstance, string name, CancellationToken token, Dictionary<string, string> dic = null, short tryCount = 2)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                // The cache is checked with the WooInstance as it was passed, before the store is
                // looked up again.
                var result = GetFromCache(wooInstance, name);
                if (result != null)
                    return result;

                WebException wexcp = null;
                var i = 0;
                for (; i < tryCount; i++)
                {
                    // Unlike Attribute_Delete, the lookup and every cancellation check sit inside
                    // the try. A missing store or a cancellation is therefore logged and returned
                    // as an error result rather than thrown.
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                        if (wooInstance?.connection == null)
                            throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                        if (!WCObject.Initialized)
                            WCObject.Init(wooInstance.connection);

                        var instance = new WCObject(wooInstance.connection);


                        token.ThrowIfCancellationRequested();
                        var parameters = new Dictionary<string, string> { {"_fields",
                                     "id,name,slug"} };
                        // The token is handed to the library call as well as being checked before
                        // it.
                        var list = await instance.Attribute.GetAll(parameters, token);
                        if (list != null)
                        {
                            List<ProductAttribute> finalList = null;
                            if (!string.IsNullOrEmpty(name))
                            {
                                var filtered = list.Where(w => w.name == name);
                                if (filtered != null)
                                    finalList = new List<ProductAttribute>(filtered);
                            }
                            else
                                finalList = list;

                            // The cache is keyed by connection HashId. What is stored is the full
                            // list as returned by the server, before any narrowing by name. A later
                            // cache read with no name returns that stored list.
                            if (finalList == null)
                                dic_attributes.TryRemove(wooInstance.connection.HashId, out var rem);
                            else
                                dic_attributes.AddOrUpdate(wooInstance.connection.HashId, list, (k, oldValue) => list);

                            // finalList is the name-filtered copy when a name was given; otherwise
                            // it is the same list object that was just cached.
                            return new WooResult<List<ProductAttribute>>(wooInstance, finalList, null);
                        }
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != tryCount)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<ProductAttribute>>(wooInstance, null, wexcp);
                    }
                }
                // Reached when tryCount is zero or negative, or when every pass received a null
                // list.
                return null;
            }
        }

        #endregion
        #endregion


        #region ProductCategory

        #region Get
        /// <summary>
        /// Categories are requested with the slug filter and 100 per page. A further page is
        /// fetched while the last page fetched held exactly 100 entries, and each further page is
        /// appended to the first list.
        /// </summary>
        internal async Task<WooResult<List<ProductCategory>>> Category_GetAll(WooInstance wooInstance, string slug, string search, CancellationToken token)
        {
            // Same retry shape with two passes and the lookup outside the try. page and the list
            // live only within one pass. A WebException on any page therefore discards the pages
            // already read, and the next pass starts again at page 1.
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        var count = 0;
                        var page = 1;

                        // One dictionary serves every page: slug and per_page stay fixed, and only
                        // page is rewritten before each further request.
                        var parameterToLookFor = new Dictionary<string, string> { {"slug", slug
                                }, { "page", page.ToString() }, { "per_page", "100"}
                            };

                        token.ThrowIfCancellationRequested();
                        var list = await instance.ProductCategory.GetAll(parameterToLookFor);
                        // Worked example: with 250 matching categories the pages hold 100, 100 and
                        // 50, the loop runs twice and list ends with 250 entries. With exactly
                        // 200, a third request returns 0 and ends the loop. Any page shorter than
                        // 100, the first one included, stops paging. A null first page throws at
                        // list.Count and comes back through the general catch as an error result.
                        var lastPageCount = list.Count;
                        while (lastPageCount == 100)
                        {
                            count += list.Count;
                            token.ThrowIfCancellationRequested();

                            page++;
                            parameterToLookFor["page"] = page.ToString();

                            var list2 = await instance.ProductCategory.GetAll(parameterToLookFor);
                            lastPageCount = list2.Count;
                            list.AddRange(list2);
                        }

                        count += list.Count;


                        // The combined list is returned with slugs as the server sends them,
                        // because FixProductCategory is not applied here.
                        return new WooResult<List<ProductCategory>>(wooInstance, list, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<ProductCategory>>(wooInstance, null, wexcp);
                    }
                }
            }
            return null;
        }
        #endregion

        #region Add
        internal async Task<WooResult<ProductCategory>> Category_Add(StringBuilder sb, WooInstance wooInstance, ProductCategory cat, Guid categoryGuid, long crcFields, long crcImage, CancellationToken token)
        {
            // Same retry shape with two passes, so a retry after a WebException posts cat again.
            // The created category is returned as the server sends it, without the slug decoding
            // that Category_Update and Category_Get apply.
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        ProductCategory prodCategory = null;

                        prodCategory = await instance.ProductCategory.Add(cat);

                        return new WooResult<ProductCategory>(wooInstance, prodCategory, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductCategory>(wooInstance, null, wexcp);
                    }

                }
            }
            return null;

        }

        #endregion

        #region Update
        /// <summary>
        /// Updates category wordPressId with cat and writes progress lines to sb. sb must not be
        /// null: a null builder throws inside the try and comes back as an error result. A returned
        /// category has its slug URL-decoded in place before it is handed back. A null reply is
        /// logged as a failure and returned as a result with neither data nor error.
        /// </summary>
        internal async Task<WooResult<ProductCategory>> Category_Update(StringBuilder sb, string callerName, WooInstance wooInstance, int wordPressId, ProductCategory cat, CancellationToken token)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();

                        sb.AppendLine($"[Begin Update WorndPress({wordPressId})]");
                        // Logs whether the description contains the text inputfile; a null
                        // description counts as empty and gives false.
                        sb.AppendLine($"isComplex={(cat.description ?? "").Contains("inputfile")}");

                        // With the connection's UseTools flag on, a parent of exactly 0 is sent as
                        // null. The change is made on the caller's cat object and stays after the
                        // call. A parent that is already null is left alone.
                        if (wooInstance.connection.UseTools.val)
                        {
                            if (cat.parent.HasValue && cat.parent == 0)
                                cat.parent = null;
                        }

                        var res = await instance.ProductCategory.Update(Convert.ToInt32(wordPressId), cat);
                        if (res != null)
                        {
                            // A cancellation that arrives after the server has answered is raised
                            // inside the try. It is turned into an error result, although the
                            // update request has already completed.
                            token.ThrowIfCancellationRequested();
                            res = FixProductCategory(res);

                            sb.AppendLine($"Update Success !");
                        }
                        else
                            sb.AppendLine($"Update Failed !");

                        return new WooResult<ProductCategory>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductCategory>(wooInstance, null, wexcp);
                    }
                }
            }
            return null;

        }
        #endregion

        #region Get with slug or ID
        /// <summary>
        /// Fetches one category by id in two passes and URL-decodes the slug of a returned
        /// category. It then passes originalres, with caller and sb, to
        /// FixCategoryInWordPressIfNeed, whose boolean result chooses which console line is
        /// written. FixProductCategory edits its argument and returns it, so originalres and res
        /// are the same object. Both Category_discomfirt_out calls therefore receive that one
        /// object twice.
        /// </summary>
        internal async Task<WooResult<ProductCategory>> Category_Get(string caller, StringBuilder sb, WooInstance wooInstance, int id, CancellationToken token)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {

                        token.ThrowIfCancellationRequested();
                        var res = await instance.ProductCategory.Get(id);
                        if (res != null)
                        {
                            var originalres = res;
                            res = FixProductCategory(res);
                            var xx = Category_discomfirt_out(originalres, res);
                            if (FixCategoryInWordPressIfNeed(caller, sb, originalres))
                            {
                                var x = Category_discomfirt_out(originalres, res);
                                Console.WriteLine($"chanted {x}");
                            }
                            else
                                Console.WriteLine($"donechanged {xx}");
                        }
                        return new WooResult<ProductCategory>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductCategory>(wooInstance, null, wexcp);
                    }
                }
            }

            return null;


        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes category id, passing force through. A null reply from the server and a returned
        /// category both come back without an error, so only the data tells them apart.
        /// </summary>
        internal async Task<WooResult<ProductCategory>> Category_Delete(WooInstance wooInstance, int id, bool force, CancellationToken token)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.ProductCategory.Delete(id, force);
                        if (res != null)
                        {
                            return new WooResult<ProductCategory>(wooInstance, res, null);
                        }

                        return new WooResult<ProductCategory>(wooInstance, null, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<ProductCategory>(wooInstance, null, wexcp);
                    }
                }
            }

            return null;


        }
        #endregion

        #endregion

        #region Customer functions

        /// <summary>
        /// Fetches one customer by id in two passes and returns it as the server sends it, without
        /// FixCustomer.
        /// </summary>
        internal async Task<WooResult<Customer>> Customer_GetAsync(WooInstance wooInstance, int id, StringBuilder sb, CancellationToken token, Dictionary<string, string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();

                        var res = await instance.Customer.Get(id);
                        return new WooResult<Customer>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Customer>(wooInstance, null, wexcp);
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Searches customers by email and username, leaving out whichever filter is null or empty.
        /// With neither given, the request carries only _fields. Example: userName "u1" and no
        /// email sends username=u1 together with _fields. When cusGuid is set, a non-null reply is
        /// narrowed to customers whose GetGuidFromMetaData value equals cusGuid. token defaults to
        /// a token that is never cancelled, so the cancellation checks act only when a real token
        /// is passed.
        /// </summary>
        internal async Task<WooResult<List<Customer>>> Customer_GetAllByUserName_Or_EMail(WooInstance wooInstance, string userName = null, string eMail = null, Guid? cusGuid = null, StringBuilder sb = null, CancellationToken token = default)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                            var parameters = new Dictionary<string, string>();
                        if (!string.IsNullOrEmpty(eMail))
                            parameters.Add("email", eMail);

                        if (!string.IsNullOrEmpty(userName))
                            parameters.Add("username", userName);

                        parameters.Add("_fields", "id,first_name,username,email,meta_data");
                        var res = await instance.Customer.GetAll(parameters);


                        if (cusGuid != null && res != null)
                            res = res.Where(w => w.GetGuidFromMetaData() == cusGuid).ToList();

                        return new WooResult<List<Customer>>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<Customer>>(wooInstance, null, wexcp);
                    }

                }
            }

            throw new Exception("Error in GetAll Customers");
        }

        /// <summary>
        /// Lists customers with the given query. A supplied dic is written to: its _fields entry is
        /// set to a fixed list, and the caller sees that change after the call. Without dic a new
        /// dictionary is made, so the request carries only _fields.
        /// </summary>
        internal async Task<WooResult<List<Customer>>> Customer_GetAll(WooInstance wooInstance, CancellationToken token,
            Dictionary<string,string> dic = null)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if(wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();

                        if (dic == null)
                            dic = new Dictionary<string, string>();

                        dic["_fields"] = "id,first_name,username,email,meta_data";

                        var res = await instance.Customer.GetAll(dic);
                        return new WooResult<List<Customer>>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<Customer>>(wooInstance, null, wexcp);
                    }

                }
            }

            throw new Exception("Error in GetAll Customers");
        }


        /// <summary>
        /// Updates customer id with item in two passes. id is cast to int, and in the default
        /// unchecked context a value above int.MaxValue wraps, so 2147483648 becomes -2147483648. A
        /// cancellation seen after the server has replied is raised inside the try and returned as
        /// an error result.
        /// </summary>
        internal async Task<WooResult<Customer>> Customer_Update(WooInstance wooInstance, Int64 id, Guid guid, Customer item, long crcFields, long crcPicFace, long crcPicSign, StringBuilder sb, CancellationToken token, 
            Dictionary<string, string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Customer.Update((int)id, item);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<Customer>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Customer>(wooInstance, null, wexcp);
                    }
                }
            }

            throw new Exception("Error in Customer_Update");
        }

        /// <summary>
        /// Adds note to order orderId in two passes, so a retry after a WebException posts the note
        /// again. As in Customer_Update, a cancellation after a reply has arrived becomes an error
        /// result.
        /// </summary>
        internal async Task<WooResult<OrderNote>> OrderNote_Add(string caller, WooInstance wooInstance, int orderId, OrderNote note, StringBuilder sb, CancellationToken token, Dictionary<string, string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.OrderNote.Add(orderId, note);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<OrderNote>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<OrderNote>(wooInstance, null, wexcp);
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Creates customer in two passes and returns the reply without FixCustomer. A retry after
        /// a WebException posts the same customer again, and a cancellation after a reply becomes
        /// an error result.
        /// </summary>
        internal async Task<WooResult<Customer>> Customer_Add(WooInstance wooInstance, Customer customer, Guid guid, string caller, StringBuilder sb, CancellationToken token, Dictionary<string,string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Customer.Add(customer);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<Customer>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Customer>(wooInstance, null, wexcp);
                    }

                }
            }

            throw new Exception("Error in Customer_Add");


        }

        /// <summary>
        /// Deletes customer id in two passes. force defaults to true here, while Attribute_Delete
        /// defaults it to false. A cancellation after the server has replied is reported as an
        /// error result.
        /// </summary>
        internal async Task<WooResult<Customer>> Customer_Delete(WooInstance wooInstance, int id, StringBuilder sb, CancellationToken token, bool force = true,
            Dictionary<string,string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Customer.Delete(id, force);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<Customer>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Customer>(wooInstance, null, wexcp);
                    }
                }
            }

            throw new Exception("Error in Customer_Delete");


        }

        #endregion

        #region Order functions

        /// <summary>
        /// Lists orders with the given query in two passes. The lookup and all checks sit inside
        /// the try, so a missing store or a cancellation comes back as an error result. A null dic
        /// becomes an empty one, and a supplied dic is passed on unchanged.
        /// </summary>
        public async Task<WooResult<List<Order>>> Order_GetAllAsync(WooInstance wooInstance, CancellationToken token, Dictionary<string,string> dic = null)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                        if (wooInstance?.connection == null)
                            throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                        if (!WCObject.Initialized)
                            WCObject.Init(wooInstance.connection);

                        var instance = new WCObject(wooInstance.connection);

                        token.ThrowIfCancellationRequested();

                        if (dic == null)
                            dic = new Dictionary<string, string>();

                        var res = await instance.Order.GetAll(dic);
                        return new WooResult<List<Order>>(wooInstance, res, null);
                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<Order>>(wooInstance, null, wexcp);
                    }

                }
            }

            throw new Exception("Error in GetAll Customers");
        }


        /// <summary>
        /// Updates order id with item in two passes. id is cast to int as in Customer_Update, so it
        /// has to fit in the int range. A cancellation after the reply becomes an error result.
        /// </summary>
        internal async Task<WooResult<Order>> Order_Update(WooInstance wooInstance, Int64 id, Guid guid, Order item, CancellationToken token,
            Dictionary<string, string> dic = null)
        {

            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {

                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);

                    try
                    {
                        token.ThrowIfCancellationRequested();
                        var res = await instance.Order.Update((int)id, item);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<Order>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Order>(wooInstance, null, wexcp);
                    }
                }
            }

            throw new Exception("Error in Customer_Update");
        }

        /// <summary>
        /// Fetches one order by id in two passes. The lookup is inside the try, so a missing store
        /// or a cancellation is returned as an error result. dic goes to the library as given,
        /// including null.
        /// </summary>
        public async Task<WooResult<Order>> Order_GetAsync(WooInstance wooInstance, int id, CancellationToken token,
            Dictionary<string, string> dic = null)
        {
            WebException wexcp = null;
            var i = 0;
            for (; i < 2; i++)
            {
                try
                {
                    token.ThrowIfCancellationRequested();
                    wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                    if (wooInstance?.connection == null)
                        throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                    if (!WCObject.Initialized)
                        WCObject.Init(wooInstance.connection);

                    var instance = new WCObject(wooInstance.connection);
                    token.ThrowIfCancellationRequested();

                    var res = await instance.Order.Get(id, dic);
                    return new WooResult<Order>(wooInstance, res, null);
                }
                catch (WebException exc)
                {
                    exc.StartLog();
                    wexcp = exc;
                    if (i + 1 != 2)
                        continue;
                    else
                        throw wexcp;
                }
                catch (Exception excp)
                {
                    excp.StartLog();
                    return new WooResult<Order>(wooInstance, null, wexcp);
                }
            }

            return null;
        }

        #endregion

        #region Product functions

        /// <summary>
        /// Lists products with a single request per pass, in two passes. per_page is set to 100 in
        /// the caller's own dictionary, replacing any value there, so one call returns one page of
        /// up to 100 products. The lookup is inside the try, so a missing store or a cancellation
        /// comes back as an error result.
        /// </summary>
        public async Task<WooResult<List<Product>>> Product_GetAllAsync(StringBuilder sb, WooInstance wooInstance, CancellationToken token,
            Dictionary<string,string> dic = null)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                        if (wooInstance?.connection == null)
                            throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                        if (!WCObject.Initialized)
                            WCObject.Init(wooInstance.connection);

                        var instance = new WCObject(wooInstance.connection);


                        token.ThrowIfCancellationRequested();

                        if (dic == null)
                            dic = new Dictionary<string, string>();

                        dic["per_page"] = "100";

                        var res = await instance.Product.GetAll(dic);
                        if (res != null)
                        {
                            token.ThrowIfCancellationRequested();
                        }
                        return new WooResult<List<Product>>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        // Another attempt is made only on the first pass and only for
                        // ConnectFailure, ConnectionClosed or KeepAliveFailure. Any other status,
                        // such as Timeout, is rethrown at once, and every web error on the second
                        // pass is rethrown.
                        if (i + 1 < 2)
                        {
                            switch (wexcp.Status)
                            {
                                case WebExceptionStatus.ConnectFailure:
                                case WebExceptionStatus.ConnectionClosed:
                                case WebExceptionStatus.KeepAliveFailure:
                                    {
                                        continue;
                                    }
                                default:
                                    {
                                        throw wexcp;
                                    }
                            }
                        }
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<List<Product>>(wooInstance, null, wexcp);
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Fetches one product by id in two passes, with the lookup inside the try, so a missing
        /// store or a cancellation returns an error result. A null dic becomes an empty one, and
        /// the product is returned without FixProduct.
        /// </summary>
        internal async Task<WooResult<Product>> Product_Get(StringBuilder sb, WooInstance wooInstance, int id, CancellationToken token,
            Dictionary<string, string> dic = null)
        {
            using (AutoResetEvent ewh = new AutoResetEvent(false))
            {
                WebException wexcp = null;
                var i = 0;
                for (; i < 2; i++)
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        wooInstance = PluginsContainer.Provider.GetService<InfraStructure>().Services.FirstOrDefault(w => w.HashId == wooInstance?.connection?.HashId);
                        if (wooInstance?.connection == null)
                            throw new ArgumentNullException(nameof(wooInstance), "Connection is null");

                        if (!WCObject.Initialized)
                            WCObject.Init(wooInstance.connection);

                        var instance = new WCObject(wooInstance.connection);
                        token.ThrowIfCancellationRequested();

                        if (dic == null)
                            dic = new Dictionary<string, string>();

                        var res = await instance.Product.Get(id, dic);

                        return new WooResult<Product>(wooInstance, res, null);

                    }
                    catch (WebException exc)
                    {
                        exc.StartLog();
                        wexcp = exc;
                        if (i + 1 != 2)
                            continue;
                        else
                            throw wexcp;
                    }
                    catch (Exception excp)
                    {
                        excp.StartLog();
                        return new WooResult<Product>(wooInstance, null, wexcp);
                    }
                }
            }

            throw new Exception("Error in Product_Get");

        }

        #endregion

        /// <summary>
        /// Decodes a URL-encoded category slug in place and returns the same object, so callers
        /// holding the original reference see the change. Example: "red%20shoes" becomes "red
        /// shoes", and "a+b" becomes "a b" because UrlDecode turns a plus into a space. The slug is
        /// assigned only when decoding changes it. A null category returns null, and any exception
        /// is logged with Serilog while the category is returned as it stands.
        /// </summary>
        private ProductCategory FixProductCategory(ProductCategory prdCat)
        {
            try
            {
                if (prdCat == null)
                    return null;

                if (prdCat.slug != HttpUtility.UrlDecode(prdCat.slug))
                    prdCat.slug = HttpUtility.UrlDecode(prdCat.slug);
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
            }

            return prdCat;
        }

        /// <summary>
        /// Like FixProductCategory, decodes slug and sku in place on the given product and returns
        /// it. Each field is written only when decoding changes it. An exception after the slug
        /// step leaves the slug decoded and the sku as it was.
        /// </summary>
        private Product FixProduct(Product prd)
        {
            try
            {
                if (prd == null)
                    return prd;

                if (prd.slug != HttpUtility.UrlDecode(prd.slug))
                    prd.slug = HttpUtility.UrlDecode(prd.slug);

                if (prd.sku != HttpUtility.UrlDecode(prd.sku))
                    prd.sku = HttpUtility.UrlDecode(prd.sku);
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
            }

            return prd;
        }


    
        /// <summary>
        /// Moves the first meta_data entry whose key is "guid", compared case-insensitively, to the
        /// end of the list and drops any other guid entries. Example: keys [GUID, color, guid]
        /// become [color, GUID], keeping the first one, and the count goes from 3 to 2. With
        /// throwError set, such a drop raises an exception from the finally block. With no guid
        /// entry, or only one, the count is unchanged and nothing is thrown.
        /// </summary>
        private WooCommerceNET.WooCommerce.v3.Customer FixCustomer(WooCommerceNET.WooCommerce.v3.Customer cus, bool throwError = false)
        {
            if (cus == null) return cus;
            int countBeforeDelete = cus.meta_data?.Count() ?? 0;
            //برای پیدا کردن کاربر در وبسایت هایی که موارد اضافی ندارند از این ترفند استفاده می شود.
            //When there is no multiple items of meta datas in woocommerce the customer finding function does not work
            try
            {
                #region duplicate

                // A null meta_data makes Any() yield null, which is not equal to true, so the
                // reordering is skipped.
                if (cus.meta_data?.Any() == true)
                {
                    // A null key throws inside ToLower. The catch logs it, meta_data keeps its
                    // previous list, and the finally check sees an unchanged count.
                    var item = cus.meta_data?.FirstOrDefault(p => p.key.ToLower() == "guid");

                    if (item != null)
                    {
                        cus.meta_data = cus.meta_data?.Where(p => p.key.ToLower() != "guid").ToList();
                        cus.meta_data?.Add(item);
                    }
                }

                #endregion
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // ignored
            }
            finally
            {
                // This check runs even after a logged failure, comparing against the count taken
                // before any change. An exception thrown here leaves FixCustomer instead of
                // returning cus.
                if (throwError && countBeforeDelete != (cus.meta_data?.Count() ?? 0))
                    throw new Exception("meta data contains duplicate itesm");
            }

            return cus;
        }


        /// <summary>
        /// Decides from an exception's message whether the store should be treated as unreachable.
        /// When the message contains one of the listed phrases, the connection is disposed with a
        /// reason naming the message, DepId and site URL, and true is returned. A disposed or
        /// missing connection gives false, as does a message with no matching phrase. Any failure
        /// other than cancellation is logged and also gives false, while cancellation is rethrown.
        /// </summary>
        private async Task<bool> IsServerBusyAsync(Exception exception, WooInstance wooInstance, CancellationToken token)
        {
            try
            {
                // The user is fetched first, and its WordPressBasicSettings.HostUrl goes into the
                // dispose reason. A failure here, including a null wooInstance or connection, is
                // logged and gives false before any message check.
                var user = await wooInstance.connection.GetUserAsync();

                token.ThrowIfCancellationRequested();

                if (wooInstance?.connection?.IsDisposed ?? true)
                {
                    return false;
                }

                // The message is lowercased before Text.UnicodeToCorrectString, and each phrase is
                // lowercased with ToLower, so the checks below compare lowercase phrases against
                // the converted message.
                var msg = Text.UnicodeToCorrectString(exception.Message.ToLower());

                // The invalid-certificate message first logs a Persian-language message carrying
                // wooInstance.DepId to WebErrorLog. The same phrase is also in the list below, so
                // this case goes on to dispose the connection and return true.
                if (msg.ToLower().Contains("The SSL connection could not be established, see inner exception. The remote certificate is invalid according to the validation procedure.".ToLower()))
                {
                    WebErrorLog.ErrorLogInstance.StartLog(new Exception($"لطفا دپارتمان {wooInstance.DepId} را جهت صحت ssl بررسی کنید"),
                        $@"کانکشن این دپارتمان قطع خواهد شد و دیگر بروز رسانی صورت نمیگیرد", "IsServerBusyAsync");
                }
            

                // Substring checks cover gateway and service errors, name resolution and connect
                // failures, timeouts, refused and closed connections, account suspension and
                // resource limits, plus HTML fragments and Persian-language texts. Some phrases
                // appear twice. A match on any one of them disposes the connection.
                if (msg.Contains("Account Suspended".ToLower())
                    || msg.Contains("The remote name could not be resolved".ToLower())
                    || msg.Contains("The SSL connection could not be established, see inner exception. The remote certificate is invalid according to the validation procedure."
                        .ToLower())
                    || msg.Contains("502 Bad Gateway Error".ToLower())
                    || msg.Contains("504 Gateway Time-out".ToLower())
                    || msg.Contains("The operation has timed out".ToLower())
                    || msg.Contains("This site can’t be reached".ToLower())
                    || msg.Contains("یک خطای مهم در وب سایت شما رخ داده است".ToLower())
                    || msg.Contains("503 Service Unavailable".ToLower())
                    || msg.Contains("Unable to connect to the remote server".ToLower())
                    || msg.Contains("<title>504</title> </head> <body>".ToLower())
                    || msg.Contains("جهت انجام عملیات تعمیرات زمان\u200Cبندی شده برای مدت کوتاهی در دسترس نیست.".ToLower())
                    || msg.Contains("<title>در دست تعمیر</title>".ToLower())
                    || msg.Contains("The server is temporarily busy, try again later".ToLower())
                    || msg.Contains("508 Resource Limit Is Reached".ToLower())
                    || msg.Contains("504 Gateway Time-out".ToLower())
                    || msg.Contains("Unable to connect to the remote server".ToLower())
                    || msg.Contains("internal_server_error".ToLower())
                     || msg.Contains("The underlying connection was closed".ToLower())

                    || msg.Contains("No connection could be made because the target machine actively refused it".ToLower())
                    )
                {
                    // A cancellation raised here is rethrown by the first catch, so the connection
                    // is left open.
                    token.ThrowIfCancellationRequested();

                    Debug.WriteLine($"wooInstanceDepId:{wooInstance.DepId} Account Suspended");
                    // The reason text puts the original message, the connection's DepId and the
                    // user's host URL on separate lines. Afterwards IsDisposed is true, so
                    // GetFromCache and this method treat the connection as unusable.
                    wooInstance.connection.Dispose(exception.Message
                        +"\r\n"+ $".depid:{wooInstance.connection.DepId}\r\n"
                        + $"sitename:{user.WordPressBasicSettings.HostUrl}");

                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through unchanged instead of being logged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a null user or null settings, is logged together with
                // the original exception text, and the method falls through to false.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"originalException:{exception}",
                    "IsServerBusyAsync");
            }

            return false;
        }


        public string ConvertToHumanMessage(string message)
        {
            int step = 0;
            try
            {
                string result = Regex.Unescape(message);
                ++step;
                result = Uri.UnescapeDataString(result);
                ++step;
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{step}");

                return "";
            }
        }


        private static async Task SendLog(string messege, bool hasError)
        {
            try
            {
                if (hasError)
                    messege += " \r\n #Error";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Static Prometheus counters, created once when the type is initialized and registered
        /// under these names with the library's default metrics.
        /// </summary>
        private static Counter _productAddCounter = Metrics.CreateCounter("WpProductAddCounter",
            "count of wordPress Add product requests");

        private static Counter _productUpdateCounter = Metrics.CreateCounter("WpProductUpdateCounter",
            "count of wordPress Update product requests");

        private static Counter _productGetCounter = Metrics.CreateCounter("WpProductGetCounter",
            "count of wordPress Get product requests");

        private static Counter _productGetAllCounter = Metrics.CreateCounter("WpProducGetAllCounter",
            "count of wordPress GetAll product requests");

        private static Counter _productDeleteAllCounter = Metrics.CreateCounter("WpProducDeleteCounter",
            "count of wordPress Delete product requests");
}
}
