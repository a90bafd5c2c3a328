using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A link from one document (sanad) to another, with the price it carries over. A document's
    /// links are kept as the ChildList of one container for that document (its SanadGuid and
    /// SanadType); a child whose IsInRelationSanad is set is a link made by the other document to
    /// this one.
    /// </summary>
    public class TableRelationShipBusiness : Serializable<TableRelationShipBusiness>, ITableRelationShip, IHasGuid, IHasContext
    {
        public TableRelationShipBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public decimal Price { get; set; }
        public decimal Sum { get; set; }
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Set on a link read from the other side: the linked document points at this one.
        /// </summary>
        public bool IsInRelationSanad { get; set; }
        #endregion

        private readonly List<TableRelationShipBusiness> _childList = new List<TableRelationShipBusiness>();
        private readonly object _childLock = new object();

        /// <summary>
        /// A copy of the links held by this container; null entries are never kept.
        /// </summary>
        public IReadOnlyList<TableRelationShipBusiness> ChildList
        {
            get { lock (_childLock) return _childList.ToList(); }
        }

        /// <summary>
        /// Adds the links; a link to a document already linked (same Guid and type) replaces it.
        /// </summary>
        public Task AddChildListAsync(IEnumerable<TableRelationShipBusiness> items)
        {
            lock (_childLock)
            {
                foreach (var item in items ?? Enumerable.Empty<TableRelationShipBusiness>())
                {
                    if (item == null) continue;
                    _childList.RemoveAll(p => p.SanadGuid == item.SanadGuid && p.SanadType == item.SanadType);
                    _childList.Add(item);
                }
            }
            return Task.CompletedTask;
        }

        public void RemoveFromDets(TableRelationShipBusiness item)
        {
            lock (_childLock)
                _childList.Remove(item);
        }

        public void ClearDets()
        {
            lock (_childLock)
                _childList.Clear();
        }

        private static ITableRelationShipRepository Repository(string contextGuid)
            => ClsCache.GetCache(contextGuid).CacheRepository.TableRelationShip;

        /// <summary>
        /// Links made by this document to others; SanadGuid and SanadType of each are the other
        /// document.
        /// </summary>
        public static Task<IEnumerable<TableRelationShipBusiness>> GetAllRelatedSanadAsync(string contextGuid, Guid sanadGuid, Document sanadType, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllRelatedSanadAsync(sanadGuid, sanadType, token, tranName);

        /// <summary>
        /// Links made by other documents to this one (IsInRelationSanad set).
        /// </summary>
        public static Task<IEnumerable<TableRelationShipBusiness>> GetAllInRelationSanadAsync(string contextGuid, Guid sanadGuid, Document sanadType, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllInRelationSanadAsync(sanadGuid, sanadType, token, tranName);

        /// <summary>
        /// Saves this container: the document's saved links become its ChildList.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
            => Repository(ContextGuid).SaveAsync(this, tryCount, token, tranName);

        /// <summary>
        /// Removes every link of one document (callers without async).
        /// </summary>
        public static ReturnedSaveFuncInfo Remove(string contextGuid, Guid sanadGuid, Document sanadType)
            => Task.Run(() => Repository(contextGuid).RemoveRangeAsync(sanadGuid, sanadType, default, "")).GetAwaiter().GetResult();

        /// <summary>
        /// Adds links from one document to the given ones, keeping the links it already has (a save
        /// replaces the whole set, so the saved ones are read back first).
        /// </summary>
        public static ReturnedSaveFuncInfo Save(string contextGuid, IEnumerable<TableRelationShipBusiness> list, Guid sanadGuid, Document sanadType)
            => Task.Run(async () =>
            {
                var container = new TableRelationShipBusiness(contextGuid) { SanadGuid = sanadGuid, SanadType = sanadType };
                await container.AddChildListAsync(await GetAllRelatedSanadAsync(contextGuid, sanadGuid, sanadType));
                await container.AddChildListAsync(list);
                return await container.SaveAsync();
            }).GetAwaiter().GetResult();
    }
}
