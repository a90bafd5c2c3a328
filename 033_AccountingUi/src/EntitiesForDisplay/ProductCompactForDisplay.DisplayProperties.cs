/*
 * Wraps a cached product business object for grid display, forwarding nearly every property read
 * and write straight to the wrapped instance so that edits land on it. It adds a status icon
 * chosen from the wrapped server status and two order strings whose setters raise PropertyChanged
 * through the UI-thread invoker. A static helper turns a sequence of business objects into a
 * sortable binding list. The full product is fetched on request through the wrapped object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.EntitiesForDisplay;
/// <summary>
/// The primary constructor parameter is captured only into _prdComapct, and every forwarding member
/// below reads that field.
/// </summary>
public class ProductCompactForDisplay(EntityCache.Business.ProductCompactBusiness prdComapct) : PacketParser.Entities.IProductCompact, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// All forwarding properties share this field, and Product exposes this same instance, so a
    /// change made through either reference is seen by both.
    /// </summary>
    private EntityCache.Business.ProductCompactBusiness _prdComapct = prdComapct;

    /// <summary>
    /// Only the OrderPriceString and OrderQuantityString setters raise this event; the other
    /// setters write to the wrapped object without any notification.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Maps the wrapped ServerStatus to a resource bitmap on every read, with nothing cached, so a
    /// bound column shows the current status whenever it refreshes.
    /// </summary>
    public Bitmap? ServerStatusIcon
    {
        get
        {
            try
            {
                switch (ServerStatus)
                {
                    case PacketParser.Entities.ServerStatusForClient.None:
                        return AccountingUi.Properties.Resources.ServerStatus_None;
                    case PacketParser.Entities.ServerStatusForClient.Send:
                        return AccountingUi.Properties.Resources.ServerStatus_Sent;
                    case PacketParser.Entities.ServerStatusForClient.Delivered:
                        return AccountingUi.Properties.Resources.ServerStatus_Delivered;
                    case PacketParser.Entities.ServerStatusForClient.SendError:
                        return AccountingUi.Properties.Resources.ServerStatus_SendError;
                    case PacketParser.Entities.ServerStatusForClient.DeliveryFailed:
                        return AccountingUi.Properties.Resources.ServerStatus_DeliveryFailed;
                    // Read reuses the Delivered icon, so the six handled statuses map onto five
                    // images.
                    case PacketParser.Entities.ServerStatusForClient.Read:
                        return AccountingUi.Properties.Resources.ServerStatus_Delivered;
                    // An enum value with no case, such as an integer cast into the enum, is logged
                    // through WebErrorLog and shows no icon.
                    default:
                        PacketParser.Entities.WebErrorLog.Instance.StartLog($"ServerStatusIcon cannot get icon because status({ServerStatus}) is not defined!");
                        return null;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while reading the status or the resource is logged and yields null
                // instead of reaching the binding code.
                Serilog.Log.Error(ex, "");
                return null;
            }
        }
    }

    private string? _orderPrice;

    /// <summary>
    /// The getter always reads from the wrapped object, while the setter stores the value in
    /// _orderPrice and then asks bound controls to re-read the property.
    /// </summary>
    public string OrderPriceString 
    { 
        get => _prdComapct.OrderPriceString;
        set
        {
           _orderPrice = value;
            // The event is raised inside RunOnUiThread, so handlers that touch controls are handed
            // to the UI invoker even when the setter runs on a background task.
            PacketParser.Assistance.UiInvokerHolder.Instance.RunOnUiThread(() =>
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(OrderPriceString)));
            });
        }
    }

    private string? _orderQt;

    public string OrderQuantityString 
    { 
        get => _prdComapct.OrderQuantityString; 
        set
        {
            _orderQt = value;
            // Here the UI-thread call is skipped entirely when no handler is subscribed, so
            // nothing is queued for an unbound instance.
            if(PropertyChanged != null)
            PacketParser.Assistance.UiInvokerHolder.Instance.RunOnUiThread(() =>
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(OrderQuantityString)));
            });
        }
    }

    /// <summary>
    /// From here on, members forward straight to the wrapped object, and their setters change it
    /// directly without raising PropertyChanged.
    /// </summary>
    public DateTime Modified { get => _prdComapct.Modified;
        set {  _prdComapct.Modified = value; }
    }
    public PacketParser.Entities.ServerStatusForClient ServerStatus { get => _prdComapct.ServerStatus;
        set {  _prdComapct.ServerStatus = value; }
    }
    /// <summary>
    /// These are read-only pass-throughs whose values are computed by the wrapped object alone.
    /// </summary>
    public string VahedName => _prdComapct.VahedName;
    public decimal Amount => _prdComapct.Amount;
    public string AcountForDisplay => _prdComapct.AcountForDisplay;
    public bool IsChecked { get => _prdComapct.IsChecked;
        set {
            _prdComapct.IsChecked = value;
        }
    }
    public string Name { get => _prdComapct.Name;
        set {  _prdComapct.Name = value; }
    }
    public string Pic { get => _prdComapct.Pic;  
        set {  _prdComapct.Pic = value; }
    }
    public decimal Sell1 { get => _prdComapct.Sell1;  
        set {  _prdComapct.Sell1 = value; }
    }
    public float Sell1Qt { get => _prdComapct.Sell1Qt;
        set { _prdComapct.Sell1Qt = value; }
    }
    public decimal Sell2 { get => _prdComapct.Sell2;
        set { _prdComapct.Sell2 = value; }
    }
    public float Sell2Qt { get => _prdComapct.Sell2Qt;
        set { _prdComapct.Sell2Qt = value; }
    }
    public decimal Sell3 { get => _prdComapct.Sell3;  
        set {  _prdComapct.Sell3 = value; }
    }
    public float Sell3Qt { get => _prdComapct.Sell3Qt;
        set { _prdComapct.Sell3Qt = value; }
    }
    public decimal Sell4 { get => _prdComapct.Sell4;  
        set {  _prdComapct.Sell4 = value; }
    }
    public float Sell4Qt { get => _prdComapct.Sell4Qt;
        set { _prdComapct.Sell4Qt = value; }
    }
    public decimal Sell5 { get => _prdComapct.Sell5;  
        set {  _prdComapct.Sell5 = value; }
    }
    public float Sell5Qt { get => _prdComapct.Sell5Qt;
        set { _prdComapct.Sell5Qt = value; }
    }
    public decimal Sell6 { get => _prdComapct.Sell6;  
        set {  _prdComapct.Sell6 = value; }
    }
    public float Sell6Qt { get => _prdComapct.Sell6Qt;
        set { _prdComapct.Sell6Qt = value; }
    }
    public decimal Sell7 { get => _prdComapct.Sell7;  
        set {  _prdComapct.Sell7 = value; }
    }
    public float Sell7Qt { get => _prdComapct.Sell7Qt;
        set { _prdComapct.Sell7Qt = value; }
    }
    public decimal Sell8 { get => _prdComapct.Sell8;
        set { _prdComapct.Sell8 = value; }
    }
    public float Sell8Qt { get => _prdComapct.Sell8Qt;
        set { _prdComapct.Sell8Qt = value; }
    }
    public Guid? V2Guid { get => _prdComapct.V2Guid;
        set { _prdComapct.V2Guid = value; }
    }
    public decimal V2Qt { get => _prdComapct.V2Qt;
        set { _prdComapct.V2Qt = value; }
    }
    public Guid GuidGroup { get => _prdComapct.GuidGroup;
        set { _prdComapct.GuidGroup = value; }
    }
    public Guid GuidVahed { get => _prdComapct.GuidVahed;
        set { _prdComapct.GuidVahed = value; }
    }
    public decimal OrderPoint { get => _prdComapct.OrderPoint;
        set {  _prdComapct.OrderPoint = value; }
    }
    public bool IsTax { get => _prdComapct.IsTax; set { _prdComapct.IsTax = value; } }
    public string Tags { get => _prdComapct.Tags;
        set {  _prdComapct.Tags = value; }
    }
    public PacketParser.Entities.EnProductType Type { get => _prdComapct.Type;
        set {  _prdComapct.Type = value; }
    }
    public bool Status { get => _prdComapct.Status;
        set {  _prdComapct.Status = value; }
    }
    public long Code { get => _prdComapct.Code;
        set {  _prdComapct.Code = value; }
    }
    public string IdProduct { get => _prdComapct.IdProduct; set { _prdComapct.IdProduct = value; } }
    public string Description { get =>  _prdComapct.Description; set => _prdComapct.Description = value; }
    public decimal DiscountPercent { get => _prdComapct.DiscountPercent; set => _prdComapct.DiscountPercent = value; }
    public bool Special { get => _prdComapct.Special; set => _prdComapct.Special = value; }

    public Guid Guid { get => _prdComapct.Guid; set => _prdComapct.Guid = value; }
    public string ContextGuid { get =>  _prdComapct.ContextGuid; set => _prdComapct.ContextGuid = value; }

    public string GroupName => _prdComapct.GroupName;

    /// <summary>
    /// Returns the wrapped instance itself, for callers that need the business type rather than the
    /// display wrapper.
    /// </summary>
    public EntityCache.Business.ProductCompactBusiness Product => _prdComapct;

    /// <summary>
    /// Builds a new list with one wrapper per input item, in input order; null or empty input gives
    /// an empty list.
    /// </summary>
    public static FormCustom.SortableBindingList<ProductCompactForDisplay> CastList(IEnumerable<EntityCache.Business.ProductCompactBusiness>? lst)
    {
        var retLst = new FormCustom.SortableBindingList<ProductCompactForDisplay>();
        // If enumeration throws partway through, the error is logged and the items already wrapped
        // are still returned.
        try
        {
            if (lst != null && lst.Any())
                foreach (var item in lst)
                    retLst.Add(new ProductCompactForDisplay(item));
        }
        catch (System.Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return retLst;
    }
    /// <summary>
    /// Delegates to the wrapped object's GetFullProductAsync and passes the task through without
    /// awaiting it here.
    /// </summary>
    public Task<EntityCache.Business.ProductBusiness> GetProductAsync()
    {
        return _prdComapct.GetFullProductAsync();
    }

    public PacketParser.Entities.EnProductKind Kind => _prdComapct.Kind;
}
