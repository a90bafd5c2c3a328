using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The turnover lookups (IDalTurnover) of one company, answered from its cache (ClsCache):
    /// the turnover rows of a detail account and the names of the accounts, products, units and
    /// users a row points at. The company is the context; depId, which picks a company on the
    /// server's data access, is not needed here. One instance serves each context.
    /// </summary>
    public class DalTurnover : IDalTurnover
    {
        private static readonly ConcurrentDictionary<string, DalTurnover> _instances = new ConcurrentDictionary<string, DalTurnover>();

        private DalTurnover(string contextGuid, ENSource source)
        {
            ContextGuid = contextGuid;
            Source = source;
        }

        public string ContextGuid { get; }
        public ENSource Source { get; }

        /// <summary>
        /// The lookups of the context; the source is the side the cache runs on.
        /// </summary>
        public static DalTurnover Get(string contextGuid, ENSource source)
            => _instances.GetOrAdd($"{contextGuid}|{source}", _ => new DalTurnover(contextGuid, source));

        private ClsCache Cache => ClsCache.GetCache(ContextGuid);

        public async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsil>>> GetAllAsync(string contextGuid, GardeshTafsiliFilter filter,
            EnSystem system, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsil>>();
            try
            {
                using var timeout = new CancellationTokenSource(timeOutMiliSeconds);
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(token, timeout.Token);
                var rows = await GardeshTafsilBusiness.GetAllAsync(contextGuid, filter, system, tranName, linked.Token);
                if (rows.HasError)
                {
                    ret.AddReturnedValue(rows);
                    return ret;
                }
                ret.value = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid, rows.value, new List<GardeshTafsil>(), tranName, linked.Token);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public ITafsil GetTafsil(short depId, Guid guid) => guid == Guid.Empty ? null : Cache.CacheRepository.ITafsil.Get(guid, default);

        public IKol GetKol(short depId, Guid guid) => guid == Guid.Empty ? null : Cache.CacheRepository.IKol.Get(guid, default);

        public IMoein GetMoein(short depId, Guid guid, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000)
            => guid == Guid.Empty ? null : Cache.CacheRepository.IMoein.Get(guid, token, tranName);

        public IProduct GetProduct(short depId, Guid guid) => guid == Guid.Empty ? null : Cache.CacheRepository.IProduct.Get(guid, default);

        public IUserAcc GetUserAcc(short depId, Guid userAccGuid) => userAccGuid == Guid.Empty ? null : Cache.CacheRepository.IUserAcc.Get(userAccGuid, default);

        public string GetUserAccName(short depId, Guid userAccGuid) => GetUserAcc(depId, userAccGuid)?.Name ?? "";

        public IPrdVahed GetPrdVahed(short depId, Guid guid) => guid == Guid.Empty ? null : Cache.CacheRepository.IProductVahed.Get(guid, default);
    }
}
