/*
 * Represents one product entry in a gift list with a quantity. Whenever a non-empty ProductGuid is
 * set, it loads the product's compact record in the background so Name and Code can be shown. Each
 * new guid cancels the previous load and starts another with a 60-second limit, and failures are
 * only logged.
 */
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class GiftForProduct : IHasContext
    {
        private Guid _productGuid;
        private ProductCompactBusiness _product;
        private CancellationTokenSource _loadData;

        public GiftForProduct(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        [JsonIgnore]
        public string ContextGuid { get; private set; }

        [JsonIgnore]
        public string Name => _product?.Name;
        [JsonIgnore]
        public string Code => _product?.Code.ToString();

        public Guid ProductGuid
        {
            get => _productGuid;
            set
            {
                _productGuid = value;
                if (_productGuid == System.Guid.Empty) return;
                // Until a load finishes, Name and Code return null. An empty guid neither cancels
                // a pending load nor clears the loaded product.
                _loadData?.Cancel();
                _loadData = new CancellationTokenSource(60000);
                var Token = _loadData.Token;
                Task.Run(() => LoadDataAsync(Token));
            }
        }
        public decimal Count { get; set; } = 1;
        public byte[] EditImage => ImageResourceManager.EditImage;
        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Without a context no lookup is made and the product stays null.
                if (ContextGuid == null) return;

                if (token.IsCancellationRequested)
                    return;
                _product = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, system: EnSystem.Accounting, token: token);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
    }
}
