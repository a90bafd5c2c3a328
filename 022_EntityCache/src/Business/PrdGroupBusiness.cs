using EntityCache.Mapping.BusinessMappers;
using EntityCache.Models.Accounting.Prd;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A product group; groups form a tree through ParentGuid. Reads and writes go through the
    /// IProductGroup repository of the given context; a save may then be sent to the server,
    /// whose answer comes back through SetDeliveryAsync.
    /// </summary>
    public class PrdGroupBusiness : Serializable<PrdGroupBusiness>, IPrdGroup, IDeliverableEntity, IEditableDelivery, IHasChangeStatus, IHasContext
    {
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public long Code { get; set; }
        public long FullCode { get; set; }
        public string Name { get; set; } = "";
        public string ShortName { get; set; }
        public string Description { get; set; } = "";
        public string HtmlFull { get; set; }
        public string HtmlQuick { get; set; }
        public string Pic { get; set; }
        public bool Special { get; set; }
        public string TechInfoData { get; set; }
        public PrdGroupTechnicalInformations TechInfo => PrdGroupTechnicalInformations.FromString(TechInfoData);
        public Guid? ParentGuid { get; set; }
        /// <summary>
        /// The group's path from the top of the tree ("Parent - Child"), filled by GetAllAsync when
        /// the filter asks for it (FillFullGroupName); lists show it to tell same-named groups apart.
        /// </summary>
        public string FullGroupParentName { get; set; }
        public int Level { get; set; }
        public string Slug { get; set; }
        public EnProductType Type { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string ContextGuid { get; set; }

        public PrdGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Queryable
        public static PrdGroupBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductGroup.Get(guid, token, tranName);
        }

        /// <summary>
        /// The names of the groups, in the given order and joined by "، " (groups not found are left out).
        /// </summary>
        public static async Task<string> GetGroupNameAsync(string contextGuid, IEnumerable<Guid> groupGuids, CancellationToken token = default, string tranName = "")
        {
            var names = new List<string>();
            foreach (var guid in groupGuids ?? Enumerable.Empty<Guid>())
            {
                var name = (await GetAsync(contextGuid, guid, token, tranName))?.Name;
                if (!string.IsNullOrEmpty(name))
                    names.Add(name);
            }
            return string.Join("، ", names);
        }

        public static Task<PrdGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductGroup.GetAsync(guid, token, tranName);
        }

        /// <summary>The next free code for a group under parentGuid (Guid.Empty: a top group).</summary>
        public static Task<long> GetNextCodeAsync(string contextGuid, Guid parentGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProductGroup.GetNextCodeAsync(parentGuid, token, tranName);

        /// <summary>The groups named name (names need not be unique).</summary>
        public static Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProductGroup.GetListByGrpNameAsync(name, token, tranName);

        /// <summary>
        /// The groups of the filter's status (every status when null), narrowed by its Type and by
        /// LoadJustParents / LoadParentWithGuidEmpty.
        /// </summary>
        public static async Task<ProductGroupModel> GetAllAsync(string contextGuid, ProductGroupFilter filter, CancellationToken token = default, string tranName = "")
        {
            filter ??= new ProductGroupFilter();
            var all = (await ClsCache.GetCache(contextGuid).CacheRepository.IProductGroup.GetAllAsync(filter.Status, token, tranName))?.ToList()
                ?? new List<PrdGroupBusiness>();
            IEnumerable<PrdGroupBusiness> q = all;
            if (filter.Type != null)
                q = q.Where(p => p.Type == filter.Type.Value);
            if (filter.LoadJustParents)
            {
                var parents = new HashSet<Guid>(all.Where(p => p.ParentGuid != null).Select(p => p.ParentGuid.Value));
                q = q.Where(p => parents.Contains(p.Guid));
            }
            if (!filter.LoadParentWithGuidEmpty)
                q = q.Where(p => (p.ParentGuid ?? Guid.Empty) != Guid.Empty);
            var list = q.ToList();
            if (filter.FillFullGroupName)
            {
                var byGuid = all.GroupBy(p => p.Guid).ToDictionary(g => g.Key, g => g.First());
                foreach (var item in list)
                {
                    var names = new List<string> { item.Name };
                    var seen = new HashSet<Guid> { item.Guid };
                    var parent = item.ParentGuid;
                    while (parent != null && seen.Add(parent.Value) && byGuid.TryGetValue(parent.Value, out var p))
                    {
                        names.Insert(0, p.Name);
                        parent = p.ParentGuid;
                    }
                    item.FullGroupParentName = string.Join(" - ", names);
                }
            }
            return new ProductGroupModel { List = list };
        }

        /// <summary>
        /// The groups directly under this one (the repository's children query).
        /// </summary>
        public Task<IEnumerable<PrdGroupBusiness>> GetPrdGroupBusinessesAsync(CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IProductGroup.GetChildrenAsync(Guid, token, tranName);
        }

        /// <summary>
        /// This group's descendants, breadth first, each read through the repository's children
        /// query; includeSelf puts this group first.
        /// </summary>
        public async Task<List<PrdGroupBusiness>> GetGroupAndChildsAsync(EnSystem system, CancellationToken token = default, bool includeSelf = true, string tranName = "")
        {
            var ret = new List<PrdGroupBusiness>();
            if (includeSelf)
                ret.Add(this);
            var seen = new HashSet<Guid> { Guid };
            var queue = new Queue<Guid>();
            queue.Enqueue(Guid);
            while (queue.Count > 0 && !token.IsCancellationRequested)
            {
                var children = await ClsCache.GetCache(ContextGuid).CacheRepository.IProductGroup.GetChildrenAsync(queue.Dequeue(), token, tranName);
                foreach (var child in children ?? Enumerable.Empty<PrdGroupBusiness>())
                {
                    if (!seen.Add(child.Guid))
                        continue;
                    ret.Add(child);
                    queue.Enqueue(child.Guid);
                }
            }
            return ret;
        }
        #endregion

        #region Save
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (Guid == Guid.Empty)
                ret.AddError(system, "گروه با Guid خالی قابل ثبت نمیباشد.", nameof(Guid));
            if (string.IsNullOrWhiteSpace(Name))
                ret.AddError(system, "لطفا نام گروه را وارد کنید", nameof(Name));
            if (ParentGuid != null && ParentGuid == Guid)
                ret.AddError(system, "گروه نمی تواند والد خودش باشد", nameof(ParentGuid));
            return ret;
        }

        /// <summary>
        /// Validates and saves this group; fromSync marks a group received from the server, which
        /// keeps the server status it came with. When asked, and the buffer is on and logged in,
        /// the saved group is sent to the server. An empty tranName makes this call own its
        /// transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer = false, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default, bool fromSync = false)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(PrdGroupBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); }
                    transactionHasBeenCreated = true;
                    // A new group that its caller gave no Guid (the product Excel imports) gets one here; the caller reads it back.
                    if (Guid == Guid.Empty && !fromSync)
                        Guid = Guid.NewGuid();
                    ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    if (ret.HasError)
                        return ret;
                    if (!fromSync)
                    {
                        Modified = DateTime.Now;
                        ServerStatus = ServerStatusForClient.NotSent;
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IProductGroup.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                if (!ret.HasError && sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success)
                {
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the groups of one context in one transaction (an empty tranName opens it here);
        /// autoFixValidationCount is the number of tries the caller allows for fixing a group,
        /// kept for the callers that pass it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, IEnumerable<PrdGroupBusiness> list, short autoFixValidationCount = 10, bool send2Server = false, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken cancellationToken = default, bool fromSync = false)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!(list?.Any() == true)) return ret;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                foreach (var item in list)
                {
                    if (cancellationToken.IsCancellationRequested) { ret.AddErrorTokenIsCancelled(); break; }
                    item.ContextGuid = contextGuid;
                    ret.AddReturnedValue(await item.SaveAsync(system, send2Server, priority, true, false, tryCount, tranName, cancellationToken, fromSync));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region Server
        /// <summary>
        /// Maps this group into a save packet, sends it and waits for the server's save response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, $"{nameof(PrdGroupBusiness)}/{nameof(Send2ServerAsync)}", 60000, token, _sendToken.Token);
                if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                var web = await PrdGroupMapper.Instance.MapAsync(ContextGuid, this, new WebPrdGroup(), "", token);
                var paks = WebPrdGroup.GenerateSaveRequest(new List<WebPrdGroup> { web });
                using var waiter = new PrdGroupWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                _ = Task.Run(async () => await ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("prdGroupBusinessWaiter"));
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

        /// <summary>
        /// Stores the server's delivery answer for the group it names.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IProductGroup.SetDeliveryAsync(del, token, tryCount, tranName);
        }
        /// <summary>
        /// Whether the group can go: an error where it still has groups under it or products in it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckChildAndParentAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var group = await GetAsync(contextGuid, groupGuid, token, tranName);
            if (group == null)
                return ret.AddError("گروه کالا یافت نشد");
            if ((await group.GetPrdGroupBusinessesAsync(token, tranName))?.Any(q => q.Status) == true)
                ret.AddError("این گروه دارای زیرگروه می باشد و امکان حذف آن وجود ندارد");
            if ((await Accounting.Selection.ProductGroupRelationBusiness.GetAllAsync(contextGuid, null, groupGuid, token, tranName))?.Any() == true)
                ret.AddError("این گروه دارای کالا می باشد و امکان حذف آن وجود ندارد");
            return ret;
        }

        /// <summary>The group made active (true) or removed from use (false) and saved.</summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, Guid groupGuid, bool status, CancellationToken token = default)
        {
            var group = await GetAsync(contextGuid, groupGuid, token);
            if (group == null)
                return new ReturnedSaveFuncInfo().AddError("گروه کالا یافت نشد");
            group.Status = status;
            group.Modified = DateTime.Now;
            return await group.SaveAsync(system, true, token: token);
        }
        #endregion
    }
}
