using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Loading, numbering, party account and detail-line members of a receipt that its other
    /// pieces and callers use, over the fields declared in ReceptionBusiness.cs.
    /// </summary>
    public partial class ReceptionBusiness
    {
        /// <summary>
        /// The source file named in results this class's pieces add.
        /// </summary>
        private const string MasterFile = "ReceptionBusiness.cs";

        /// <summary>
        /// One receipt save at a time, for all contexts.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Reads of receipts share this gate with one slot; the maximum of 10 only bounds releases.
        /// </summary>
        private static readonly SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IReception;

        public override DateTime GetDate() => Date;

        public override Task<int> GetSanadNumberAsync(CancellationToken token, string tranName = "") => Task.FromResult(SanadNo);

        /// <summary>
        /// The stored copy of this receipt before the current edit (null for a new one).
        /// </summary>
        public override async Task<BaseSanadBusiness<ReceptionBusiness>> GetOldItemAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            if (_oldReception == null && ChangeStatus != EntityChangeSt.New)
                _oldReception = await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.GetFromDbAsync(Guid, _masterOrder, system, token, tranName);
            return _oldReception;
        }

        /// <summary>
        /// Loads a receipt from the cache, or straight from the database with fromDatabase; order is
        /// the sale it belongs to when the caller has it. A missing receipt gives null, or throws
        /// when returnNullIfNotExists is false.
        /// </summary>
        public static async Task<ReceptionBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system = EnSystem.None, OrderBusiness order = null,
            bool returnNullIfNotExists = true, CancellationToken token = default, string tranName = "", bool fromDatabase = false)
        {
            ReceptionBusiness ret = null;
            if (guid != Guid.Empty)
            {
                var repository = ClsCache.GetCache(contextGuid).CacheRepository.IReception;
                ret = fromDatabase ? await repository.GetFromDbAsync(guid, order, system, token, tranName)
                    : await repository.GetAsync(guid, order, system, token, tranName);
            }
            if (ret == null && !returnNullIfNotExists)
                throw new KeyNotFoundException($"Reception({guid}) is not exists");
            return ret;
        }

        /// <summary>
        /// The receipt number; a new receipt that has none yet takes the next free one.
        /// </summary>
        public async Task<int> GetId2Async(CancellationToken token, string tranName = "")
        {
            if (_id2 == 0 && ChangeStatus == EntityChangeSt.New)
                _id2 = await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.NextId2Async(token, tranName);
            return _id2;
        }

        public void SetId2(int value, CancellationToken token = default) => _id2 = value;

        public Task SetTafsilGuidAsync(Guid tafsilGuid, EnSystem system, CancellationToken token, string tranName = "")
        {
            _tafsilGuid = tafsilGuid;
            return Task.CompletedTask;
        }

        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token, string tranName = "", bool useCache = true)
        {
            if (TafsilGuid == Guid.Empty) return null;
            return useCache ? await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token)
                : await TafsilBusiness.GetFromDatabaseAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        /// <summary>
        /// The name of the party (detail account) the receipt is from.
        /// </summary>
        public async Task<string> GetFullNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => (await GetTafsilAsync(system, token, tranName))?.Name ?? "";

        public async Task<string> GetUserNameAsync(CancellationToken token, string tranName = "")
        {
            if (UserGuid == Guid.Empty) return "";
            return (await CashierBusiness.GetAsync(ContextGuid, UserGuid, token, tranName))?.Name ?? "";
        }

        /// <summary>
        /// Total of the transfer lines; each carries its amount on one side, debit or credit.
        /// </summary>
        private decimal GetSumEnteghal() => ListEnteghal?.Sum(p => p.Debit + p.Credit) ?? 0;

        /// <summary>
        /// Adds a line to the list of its kind, gives it the next ordinal and raises OnSumChanged.
        /// </summary>
        public void AddToDetList(BaseKhazaneDetail item, EnSystem system, CancellationToken token = default)
        {
            if (item == null) return;
            item.MasterGuid = Guid;
            item.SetOrdinal(system, DetailList.Any() ? DetailList.Max(p => p.Ordinal) + 1 : 0, token);
            switch (item)
            {
                case ReceptionNaghdBusiness naghd: (_listNaghd ??= new List<ReceptionNaghdBusiness>()).Add(naghd); break;
                case ReceptionHavaleBusiness havale: (_listBank ??= new List<ReceptionHavaleBusiness>()).Add(havale); break;
                case ReceptionCheckBusiness check: (_listCheck ??= new List<ReceptionCheckBusiness>()).Add(check); break;
                case Sanad_DetBusiness det: (_listEnteghal ??= new List<Sanad_DetBusiness>()).Add(det); break;
                default: throw new ArgumentException($"{item.GetType().Name} is not a receipt line", nameof(item));
            }
            _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes a line off its list and raises OnSumChanged; a line not on the receipt is ignored.
        /// </summary>
        public void RemoveFromDetList(BaseKhazaneDetail item)
        {
            var removed = item switch
            {
                ReceptionNaghdBusiness naghd => _listNaghd?.Remove(naghd) == true,
                ReceptionHavaleBusiness havale => _listBank?.Remove(havale) == true,
                ReceptionCheckBusiness check => _listCheck?.Remove(check) == true,
                Sanad_DetBusiness det => _listEnteghal?.Remove(det) == true,
                _ => false
            };
            if (removed)
                _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.SetSaveResultAsync(item, token, tryCount, tranName));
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
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
    }
}
