/*
 * Stores WebPrdVahed units: a batch save returning SaveResponse entries, a listing since a
 * Modified date, a search driven by filter and orderBy dictionaries, and single loads by Guid or
 * by a vahed2Name string. The two default methods block on their async counterparts through
 * GetAwaiter().GetResult(). A faulted task therefore rethrows its own exception, not one wrapped
 * in an AggregateException.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalProductVahed
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebPrdVahed> lst, CancellationToken token);

        Task<List<WebPrdVahed>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);

        Task<List<WebPrdVahed>> SearchAsync(short depId, CancellationToken token, Dictionary<string, string> filters, Dictionary<string, string> orderBy);

        Task<WebPrdVahed> GetAsync(short depId, Guid guid);

        /// <summary>
        /// The unit is looked up by the vahed2Name string instead of a Guid.
        /// </summary>
        Task<WebPrdVahed> GetAsync(short depId, string vahed2Name);

        /// <summary>The units and one unit, in the older synchronous forms the web-shop sync (044 SharedWpApi) calls.</summary>
        List<WebPrdVahed> GetAll(short depId, DateTime minDate, CancellationToken token) => GetAllAsync(depId, minDate, token).GetAwaiter().GetResult();
        WebPrdVahed Get(short depId, Guid guid) => GetAsync(depId, guid).GetAwaiter().GetResult();
    }
}
