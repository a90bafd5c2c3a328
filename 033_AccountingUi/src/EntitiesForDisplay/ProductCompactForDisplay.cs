/*
 * Wraps a ProductCompactBusiness product for display in bound UI lists, with most properties
 * passing reads and writes straight to the wrapped object, which Product also exposes. The two
 * order strings differ: values set on them stay in this wrapper as an overlay, and their setters
 * are the only members that raise PropertyChanged, queued on the UI thread. The wrapper does not
 * subscribe to the business object, so changes made there reach bound controls only when they
 * re-read. CastList builds a sortable binding list of wrappers, and GetProductAsync returns the
 * wrapped object's GetFullProductAsync task.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Assistance;
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using FormCustom;

namespace AccountingUi.EntitiesForDisplay
{
    public class ProductCompactForDisplay : IHasContext, INotifyPropertyChanged
    {
        #region Filed
        /// <summary>
        /// The wrapped object; assigned only in the constructor and never replaced.
        /// </summary>
        private ProductCompactBusiness _prdComapct;
        /// <summary>
        /// Overlay for OrderQuantityString: null means the getter falls back to the business
        /// object, so assigning null restores that value.
        /// </summary>
        private string _orderQt;
        /// <summary>
        /// Overlay for OrderPriceString with the same null fallback; neither overlay is written
        /// back to the business object.
        /// </summary>
        private string _orderPrice;

        #endregion

        #region Event
        /// <summary>
        /// Raised only by the OrderPriceString and OrderQuantityString setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        /// <summary>
        /// No null check: a null argument makes every delegating member throw
        /// NullReferenceException, except ServerStatusIcon, which catches it and returns null.
        /// </summary>
        public ProductCompactForDisplay(ProductCompactBusiness prdComapct)
        {
            _prdComapct = prdComapct;
        }
        /// <summary>
        /// Same mapping as the customer wrapper: Recieved and Accept share the delivered icon, and
        /// an undefined status or any exception is logged and yields null.
        /// </summary>
        public Bitmap ServerStatusIcon
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.NoStatus:
                            return Properties.Resources.ServerStatus_None;
                        case ServerStatusForClient.Sent:
                            return Properties.Resources.ServerStatus_Sent;
                        case ServerStatusForClient.Recieved:
                            return Properties.Resources.ServerStatus_Delivered;
                        case ServerStatusForClient.SendError:
                            return Properties.Resources.ServerStatus_SendError;
                        case ServerStatusForClient.DeliveryFailed:
                            return Properties.Resources.ServerStatus_DeliveryFailed;
                        case ServerStatusForClient.Accept:
                            return Properties.Resources.ServerStatus_Delivered;
                        default:
                            WebErrorLog.Instance.StartLog($"ServerStatusIcon cannot get icon because status({ServerStatus}) is not defined!");
                            return null;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// The getter returns _orderPrice once set, else the business object's value. The setter stores the value in
        /// _orderPrice and then asks bound controls, on the UI thread, to re-read this property.
        /// </summary>
        public string OrderPriceString
        {
            get
            {
                // Example: with the business object giving "1000" and nothing set, "1000" is
                // returned; after setting "1200" the getter gives "1200", and setting null brings
                // back "1000".
                return _orderPrice ?? _prdComapct.OrderPriceString;
            }

            set
            {
                _orderPrice = value;
                // Always queued, even with no subscribers, unlike the quantity setter; the
                // null-conditional inside covers handlers removed before the queued action runs.
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OrderPriceString)));
                },
                   nameof(OrderPriceString),
                   @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\EntitiesForDisplay\ProductCompactForDisplay.cs");
            }
        }
        public string OrderQuantityString
        {
            get
            {
                return _orderQt ?? _prdComapct.OrderQuantityString;
            }

            // Same pattern as OrderPriceString: the value goes to _orderQt, and the getter reads
            // it once set, else the business object.
            set
            {
                _orderQt = value;
                // Skips the UI-thread dispatch when nobody listens; the inner null check still
                // matters because handlers may detach before the action runs.
                if (PropertyChanged != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OrderQuantityString)));
                    },
                       nameof(OrderQuantityString),
                       @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\EntitiesForDisplay\ProductCompactForDisplay.cs");
            }
        }

        public DateTime Modified
        {
            get
            {
                return _prdComapct.Modified;
            }

            set
            {
                _prdComapct.Modified = value;
            }
        }

        public ServerStatusForClient ServerStatus
        {
            get
            {
                return _prdComapct.ServerStatus;
            }

            set
            {
                _prdComapct.ServerStatus = value;
            }
        }

        public string VahedName
        {
            get
            {
                return _prdComapct.VahedName;
            }
        }

        public decimal Amount
        {
            get
            {
                return _prdComapct.Amount;
            }
        }

        public string AcountForDisplay
        {
            get
            {

                return _prdComapct.AcountForDisplay;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _prdComapct.IsChecked;
            }
            set
            {
                _prdComapct.IsChecked = value;
            }
        }

        public string Name
        {
            get
            {
                return _prdComapct.Name;
            }

            set
            {
                _prdComapct.Name = value;
            }
        }

        public string Pic
        {
            get
            {
                return _prdComapct.Pic;
            }

            set
            {
                _prdComapct.Pic = value;
            }
        }

        public decimal Sell1
        {
            get
            {
                return _prdComapct.Sell1;
            }

            set
            {
                _prdComapct.Sell1 = value;
            }
        }

        public decimal Sell2
        {
            get
            {
                return _prdComapct.Sell2;
            }

            set
            {
                _prdComapct.Sell2 = value;
            }
        }

        public Guid? V2Guid
        {
            get
            {
                return _prdComapct.V2Guid;
            }

            set
            {
                _prdComapct.V2Guid = value;
            }
        }

        public decimal V2Qt
        {
            get
            {
                return _prdComapct.V2Qt;
            }

            set
            {
                _prdComapct.V2Qt = value;
            }
        }

        public Guid GuidVahed
        {
            get
            {
                return _prdComapct.GuidVahed;
            }

            set
            {
                _prdComapct.GuidVahed = value;
            }
        }

        public decimal OrderPoint
        {
            get
            {
                return _prdComapct.OrderPoint;
            }

            set
            {
                _prdComapct.OrderPoint = value;
            }
        }

        public bool IsTax
        {
            get
            {
                return _prdComapct.IsTax;
            }

            set
            {
                _prdComapct.IsTax = value;
            }
        }

        public EnProductType Type
        {
            get
            {
                return _prdComapct.Type;
            }

            set
            {
                _prdComapct.Type = value;
            }
        }

        public bool Status
        {
            get
            {
                return _prdComapct.Status;
            }

            set
            {
                _prdComapct.Status = value;
            }
        }

        public long Code
        {
            get
            {
                return _prdComapct.Code;
            }

            set
            {
                _prdComapct.Code = value;
            }
        }

        /// <summary>
        /// Typed as object, so whatever the business object holds is passed through with no
        /// conversion.
        /// </summary>
        public object CodeForDisplay
        {
            get
            {
                return _prdComapct.CodeForDisplay;
            }

            set
            {
                _prdComapct.CodeForDisplay = value;
            }
        }

        public string IdProduct
        {
            get
            {
                return _prdComapct.IdProduct;
            }

            set
            {
                _prdComapct.IdProduct = value;
            }
        }

        public string Description
        {
            get
            {
                return _prdComapct.Description;
            }

            set
            {
                _prdComapct.Description = value;
            }
        }

        public decimal DiscountPercent
        {
            get
            {
                return _prdComapct.DiscountPercent;
            }

            set
            {
                _prdComapct.DiscountPercent = value;
            }
        }

        public bool Special
        {
            get
            {
                return _prdComapct.Special;
            }

            set
            {
                _prdComapct.Special = value;
            }
        }

        public Guid Guid
        {
            get
            {
                return _prdComapct.Guid;
            }

            set
            {
                _prdComapct.Guid = value;
            }
        }
        public string ContextGuid
        {
            get
            {
                return _prdComapct.ContextGuid;
            }
            set
            {
                _prdComapct.ContextGuid = value;
            }
        }
        /// <summary>
        /// Exposes the business object's GroupShortName under the name GroupName, so bindings to
        /// GroupName show the short form.
        /// </summary>
        public string GroupName
        {
            get
            {
                return _prdComapct.GroupShortName;
            }
        }
        /// <summary>
        /// Returns the wrapped business object itself; reads through it ignore the order-string
        /// overlays, and changes made through it raise nothing on this wrapper.
        /// </summary>
        public ProductCompactBusiness Product
        {
            get
            {
                return _prdComapct;
            }
        }
        /// <summary>
        /// Unlike the customer version there is no cancellation token. A null or empty input gives
        /// an empty list, and an exception while enumerating is logged with the wrappers built so
        /// far returned. Because the constructor does not dereference its argument, a null element
        /// becomes a wrapper instead of an error.
        /// </summary>
        public static SortableBindingList<ProductCompactForDisplay> CastList(IEnumerable<ProductCompactBusiness> lst)
        {
            SortableBindingList<ProductCompactForDisplay> result = new SortableBindingList<ProductCompactForDisplay>();
            try
            {
                if (lst != null && lst.Any())
                    foreach (var item in lst)
                    {
                        result.Add(new ProductCompactForDisplay(item));
                    }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
            return result;

        }

        /// <summary>
        /// No try/catch here: a synchronous exception reaches the caller directly, and an
        /// asynchronous fault surfaces when the returned task is awaited.
        /// </summary>
        public Task<ProductBusiness> GetProductAsync()
        {
            return _prdComapct.GetFullProductAsync();
        }
        /// <summary>
        /// Read-only pass-through, unlike Type, which also has a setter.
        /// </summary>
        public EnProductKind Kind
        {
            get
            {
                return _prdComapct.Kind;
            }

        }
    }
}
