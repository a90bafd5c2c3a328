using EntityCache.Core.Repository;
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
    /// An area of the visitors' (marketers') tree: a level, a code within its parent and the full code.
    /// </summary>
    public class VisitorAreaBusiness : Serializable<VisitorAreaBusiness>, IVisitorArea, IHasGuid, IHasContext, IDeliverableEntity
    {
        public VisitorAreaBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public short Level { get; set; }
        public string Name { get; set; }
        public Guid? ParentGuid { get; set; }
        public string Description { get; set; }
        public long Code { get; set; }
        public long FullCode { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        /// <summary>New for the default areas and cities; the repository marks rows read back as Synced.</summary>
        public EntityChangeSt ChangeStatus { get; set; }
        #endregion

        private static IVistorAreaRepository Repository(string contextGuid)
            => ClsCache.GetCache(contextGuid).CacheRepository.VistorArea;

        /// <summary>The area's name after its parents' ("parent - child"), as GetAsync(guid) reads it (the route box UCMasir shows it).</summary>
        public string FullArea { get; set; }

        public static async Task<VisitorAreaBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
                return null;
            var area = await Repository(contextGuid).GetAsync(guid, token, tranName);
            if (area == null)
                return null;
            var names = new List<string> { area.Name };
            // The tree is a few levels deep; the bound only stops a parent loop in bad data.
            for (var parentGuid = area.ParentGuid; (parentGuid ?? Guid.Empty) != Guid.Empty && names.Count < 20;)
            {
                var parent = await Repository(contextGuid).GetAsync(parentGuid.Value, token, tranName);
                if (parent == null)
                    break;
                names.Insert(0, parent.Name);
                parentGuid = parent.ParentGuid;
            }
            area.FullArea = string.Join(" - ", names);
            return area;
        }

        /// <summary>
        /// The area of this code under the given parent (a top-level area when parentGuid is null).
        /// </summary>
        public static Task<VisitorAreaBusiness> GetAsync(string contextGuid, long code, Guid? parentGuid = null, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAsync(code, parentGuid, token, tranName);

        /// <summary>
        /// A null status returns every area.
        /// </summary>
        public static Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllAsync(status, token, tranName);

        /// <summary>
        /// Saves the areas in order (a parent before its children when the list is so ordered); each save
        /// settles its own transaction unless tranName is given.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<VisitorAreaBusiness> list, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            foreach (var item in list ?? Enumerable.Empty<VisitorAreaBusiness>())
            {
                if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount, tranName));
            }
            return ret;
        }

        /// <summary>
        /// Stores this area; an empty tranName opens and settles its own transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                if (!ret.HasError)
                    ret.AddReturnedValue(await Repository(ContextGuid).SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"system:{system}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Stores the server's answer to the save of this area (its delivery and server state).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            if (IsDisposed)
                return null;
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await Repository(ContextGuid).SetSaveResult(item, token, tryCount, tranName));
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
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
