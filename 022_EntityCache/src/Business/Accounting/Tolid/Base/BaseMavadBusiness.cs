/*
 * Base for a consumed-materials row of a production document: product, depot, quantity and
 * serials, plus the latest kardex row for that product in that depot. Setting the product or the
 * depot stores the Guid. Unless the system is WpfMobileGoods, it then starts a fresh kardex lookup
 * under a new CancellationTokenSource that cancels the one before, so the filter reads the current
 * pair of Guids. Setting the product also loads the compact product record before that lookup.
 * Dispose cancels and releases the last token source.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid.Base
{
    public abstract class BaseMavadBusiness : IHasContext, IHasJustGuid, INpDisposable
    {
        /// <summary>
        /// Latest kardex row for the current product and depot, or null when none is found; it is
        /// protected so derived rows can read it.
        /// </summary>
        protected KardexBusiness _lastKardexRow;
        /// <summary>
        /// One source is shared by both setters, so a depot change cancels a lookup started by a
        /// product change, and the reverse.
        /// </summary>
        private CancellationTokenSource _getLastKardexRecordToken;
        private Guid _productGuid;
        private Guid _depotGuid;

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }


        public ProductCompactBusiness Prd { get; private set; }

        public Guid GetProductGuid()
        {
            return _productGuid;
        }

        public async Task SetProductGuid(Guid value, EnSystem system, string tranName)
        {
            try
            {
                _productGuid = value;
                if (system == EnSystem.WpfMobileGoods) return;

                // Cancelling here signals the token handed to any kardex lookup still running from
                // an earlier set.
                _getLastKardexRecordToken?.Cancel();
                _getLastKardexRecordToken = new CancellationTokenSource();
                var token = _getLastKardexRecordToken.Token;

                // The product lookup gets its own new token, not the source's, so a later set
                // cancels only the kardex lookup; this lookup completes before the kardex lookup
                // starts.
                Prd = await ProductCompactBusiness.GetAsync(ContextGuid, value, system, null, tranName, new CancellationToken(),
                    true);

                await GetLastKardexRowAsync(token, tranName);

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the returned task succeeds even when a
                // lookup fails, and Prd keeps its previous value.
                Log.Error(ex, "");
            }
        }

        public Guid GetDepotGuid()
        {
            return _depotGuid;
        }

        public Guid ProductGuid => GetProductGuid();
        public Guid DepotGuid => GetDepotGuid();

        /// <summary>
        /// The setters in the form the repositories call them; the lookups they start take their
        /// own cancellation, so the token only stops the call before it starts.
        /// </summary>
        public Task SetProductGuidAsync(Guid value, EnSystem system = EnSystem.None, string tranName = "", CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            return SetProductGuid(value, system, tranName);
        }

        public Task SetDepotGuid(Guid value, EnSystem system = EnSystem.None, string tranName = "", CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            // With three arguments this resolves to the overload without defaults below, which
            // does the work.
            return SetDepotGuid(value, system, tranName);
        }

        /// <summary>Serials of the row; the repository saves them after the row.</summary>
        public System.Collections.Generic.List<PrdSerialBusiness> SerialStr { get; set; } = new System.Collections.Generic.List<PrdSerialBusiness>();

        /// <summary>Adds the serial (once) to the row's serials.</summary>
        public Task SetSerialAsync(PrdSerialBusiness serial)
        {
            if (serial == null) return Task.CompletedTask;
            // The list is recreated if a caller set SerialStr to null.
            SerialStr ??= new System.Collections.Generic.List<PrdSerialBusiness>();
            // Serials whose Guid is already present are skipped.
            if (!System.Linq.Enumerable.Any(SerialStr, q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }

        public async Task SetDepotGuid(Guid value, EnSystem system, string tranName)
        {
            try
            {
                _depotGuid = value;
                if (system == EnSystem.WpfMobileGoods) return;

                _getLastKardexRecordToken?.Cancel();
                _getLastKardexRecordToken = new CancellationTokenSource();
                var token = _getLastKardexRecordToken.Token;
                await GetLastKardexRowAsync(token, tranName);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public decimal Quantity { get; set; }
        public string Serial { get; set; }
        public string Description { get; set; }
        public Guid? V2Guid { get; set; }

        public virtual decimal Price { get; }

        public DepotBusiness Depot => DepotBusiness.Get(ContextGuid, GetDepotGuid());
        public string ProductCode => Prd?.IdProduct;
        public string ProductName => Prd?.Name;
        public string DepotName => Depot?.Name;
        public string PrdVahed => Prd?.VahedName;

        public bool IsDisposed { get; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; } = true;

        public BaseMavadBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        public void Dispose()
        {
            try
            {
                // The source is nulled after disposal, so a repeated Dispose does nothing and a
                // later set creates a new one.
                _getLastKardexRecordToken?.Cancel();
                _getLastKardexRecordToken?.Dispose();
                _getLastKardexRecordToken = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetLastKardexRowAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                // The early return leaves _lastKardexRow unchanged.
                if (IsDisposed || token.IsCancellationRequested) return;
                KardexFilter filter = new KardexFilter
                {
                    PrdGuid = GetProductGuid(),
                    DepotGuid = GetDepotGuid(),
                    CountForDisplay = 1
                };

                // A null result or list leaves _lastKardexRow null. SingleOrDefault also gives
                // null for an empty list, and it throws if more than one row comes back, which is
                // logged and rethrown below.
                _lastKardexRow = (await KardexBusiness.GetAllAsync(ContextGuid, filter, token, tranName))?.value?.SingleOrDefault();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
