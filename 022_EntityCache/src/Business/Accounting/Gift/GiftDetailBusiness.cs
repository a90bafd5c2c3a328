/*
 * Holds one gift line item: a product Guid and a count, with the product's name and code fetched
 * in the background. Setting ProductGuid to a non-empty value cancels any earlier lookup and
 * starts LoadProductAsync on a new token that expires after 60 seconds. When the fetch finishes,
 * PropertyChanged for Name and Code is raised on the UI thread so bound views refresh. Until then
 * Name and Code return null.
 */
using EntityCache.Utilities;
using System.ComponentModel;


using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Gift;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Gift;

public class GiftDetailBusiness : Serializable<GiftDetailBusiness>, IHasContext, IGiftDetail
{
    public event Func<object, EventArgs, Task> OnDisposed;
    public event PropertyChangedEventHandler PropertyChanged;

    private CancellationTokenSource _loadData;
    private bool _isDisposed;

    #region Prop
    [JsonIgnore]
    public string ContextGuid { get; set; }
    [JsonIgnore]
    public string Name { get { return _product?.Name; } }
    [JsonIgnore]
    public string Code { get { return _product?.Code.ToString(); } }
    [JsonIgnore]
    public bool IsChecked { get; set; }
    private Guid _productGuid;

    private ProductCompactBusiness _product;
    public Guid ProductGuid
    {
        get => _productGuid;
        set
        {

            _productGuid = value;



            // An empty Guid is stored but starts no lookup, so the previously loaded product and
            // any pending lookup stay as they are.
            if (_productGuid == Guid.Empty)
                return;
            // Cancelling the old source stops an earlier lookup only if it has not yet reached the
            // fetch, because LoadProductAsync checks the token just once, before calling GetAsync.
            _loadData?.Cancel();
            _loadData = new CancellationTokenSource(60000);
            var Token = _loadData.Token;
            SafeTask.Run(() => LoadProductAsync(Token));
        }
    }

    [JsonIgnore]
    public decimal UserEnteredCount { get; set; }
    /// <summary>
    /// Count starts at 1 and is serialized, while UserEnteredCount is excluded from JSON.
    /// </summary>
    public decimal Count { get; set; } = 1m;

    [JsonIgnore]
    public byte[] EditImage { get { return ImageResourceManager.OpenInvoiceEdit; } }

    [JsonIgnore]
    public byte[] DeleteImage { get { return ImageResourceManager.OpenInvoiceDelete; } }

    #endregion

    #region Constructor 

    public GiftDetailBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    #endregion

    internal async Task LoadProductAsync(CancellationToken token)
    {
        try
        {
            // Without a context there is no cache to read from, so the product stays unloaded.
            if (ContextGuid is null)
                return;
            if (token.IsCancellationRequested)
                return;

            _product = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid, PacketParser.Entities.EnSystem.Checkout).ConfigureAwait(false);
            // With no subscriber or no UI invoker the product is loaded without any notification.
            if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    try
                    {

                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(Code)));
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #region Dispose

    /// <summary>
    /// The _isDisposed flag turns repeat calls into no-ops, so OnDisposed fires at most once.
    /// Exceptions are logged, not thrown.
    /// </summary>
    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            OnDisposed?.RaiseEvent(this, new EventArgs());
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #endregion
}
