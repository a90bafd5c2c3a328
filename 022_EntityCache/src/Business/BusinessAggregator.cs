using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The business objects of one context that the rest of the program shares: UI forms and web
    /// service repositories hang their handlers on these instances, and the save paths raise
    /// the context's business events through Events. Each object is built once, on first use.
    /// </summary>
    public partial class BusinessAggregator
    {
        private readonly ConcurrentDictionary<Type, object> _instances = new ConcurrentDictionary<Type, object>();

        private BusinessAggregator(string contextGuid, IEnumerable<EnCacheConfig> configs)
        {
            ContextGuid = contextGuid;
            Configs = configs?.ToList() ?? new List<EnCacheConfig>();
        }

        public string ContextGuid { get; }
        public IReadOnlyList<EnCacheConfig> Configs { get; }
        public BusinessEvents Events { get; } = new BusinessEvents();


        public static Task<BusinessAggregator> GetFactoryAsync(string contextGuid, IEnumerable<EnCacheConfig> configs)
        {
            return Task.FromResult(new BusinessAggregator(contextGuid, configs));
        }

        /// <summary>
        /// The one instance of T for this context. A business object that cannot be built is
        /// logged and null is returned; the next call tries again.
        /// </summary>
        public global::EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness BedehiTalab => Get(() => new global::EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness(ContextGuid));

        private T Get<T>(Func<T> factory) where T : class
        {
            try
            {
                return (T)_instances.GetOrAdd(typeof(T), _ => factory());
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"creating {typeof(T).Name}");
                return null;
            }
        }
    }
}
