/*
 * Holds small state objects that the product main form fills with itself, a cancellation token and
 * precomputed values, and then calls a single method on to update its controls or start a load.
 * All display methods except the depot one check IsDisposed and the token before writing to
 * controls. Every display method catches exceptions and logs them through Serilog instead of
 * letting them escape. Summary, tax, group-list, depot and filter-chip updates read form fields
 * such as _orderBusiness, _lstProducts, LstGroup and filter, and write labels, panels, grids and
 * the picture box. The numbered load-state classes and LoaderState only forward their token to the
 * form's async loaders, and CachedLambdas groups a shared instance, static delegate fields and
 * TechnicalType predicates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.EntitiesForDisplay;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using FormCustom.UC;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Settings.Accounting;
using Serilog;
using Serilog.Events;
using Calendar = PacketParser.Calendar;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product;

public partial class FrmProductMain : AccountingBaseForm
{
    /// <summary>
    /// True when the row's ProductGuid is in the list returned by GetSelectedGuidList; the list is
    /// fetched again on every call and searched with Contains.
    /// </summary>
    private bool IsSelectedOrderPoint(ProductOrderPointModel q)
    {
        return GetSelectedGuidList().Contains(q.ProductGuid);
    }

    /// <summary>
    /// Stateless holder: Instance is one shared object whose instance methods can serve as
    /// selectors and predicates, and the static fields are typed to hold delegates over the
    /// business types used by this form.
    /// </summary>
    [Serializable]
    private sealed class CachedLambdas
    {
        /// <summary>
        /// Single shared instance, so the instance methods below can be bound to delegates without
        /// creating a new object each time.
        /// </summary>
        public static readonly CachedLambdas Instance = new CachedLambdas();

        public static Func<OrderDetailBusiness, decimal> QuantitySelector;

        public static Func<PrdGroupBusiness, string> GroupNameSelector;

        public static Func<PrdGroupBusiness, bool> GroupHasGuidPredicate;

        public static Func<PrdAnbarRelationBusiness, bool> AnbarRelationPredicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType1Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType2Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType3Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType4Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType5Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType6Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType7Predicate;

        public static Func<PrdTechnicalBusiness, bool> TechnicalType8Predicate;

        public static Func<OrderDetailBusiness, bool> OrderDetailPredicate;

        public static Func<ProductCompactForDisplay, Guid> DisplayGuidSelector;

        public static Func<PriceTypes, string> PriceTypeNameSelector;

        public static Func<PrdSelectedDetListBusiness, Guid> SelectedDetGuidSelector;

        public static Func<DepotBusiness, bool> DepotPredicate;

        public static Func<PrdGroupBusiness, Guid> GroupGuidSelector;

        public static Func<ProductCompactForDisplay, Guid> DisplayGuidSelector2;

        public static Func<ProductCompactForDisplay, Guid> DisplayGuidSelector3;

        /// <summary>
        /// Selector that returns an order line's Quantity unchanged.
        /// </summary>
        internal decimal GetQuantity(OrderDetailBusiness p)
        {
            return p.Quantity;
        }

        internal string GetGroupName(PrdGroupBusiness q)
        {
            return q.Name;
        }

        /// <summary>
        /// A group counts as real only when its Guid is not Guid.Empty; BindGroups applies the same
        /// rule when counting groups.
        /// </summary>
        internal bool GroupHasGuid(PrdGroupBusiness p)
        {
            return p.Guid != Guid.Empty;
        }

        /// <summary>
        /// Each IsTechnicalTypeN predicate matches exactly one TechnicalType value, 1 through 8, so
        /// an item passes exactly one of them or none.
        /// </summary>
        internal bool IsTechnicalType1(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 1;
        }

        internal bool IsTechnicalType2(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 2;
        }

        internal bool IsTechnicalType3(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 3;
        }

        internal bool IsTechnicalType4(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 4;
        }

        internal bool IsTechnicalType5(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 5;
        }

        internal bool IsTechnicalType6(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 6;
        }

        internal bool IsTechnicalType7(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 7;
        }

        internal bool IsTechnicalType8(PrdTechnicalBusiness q)
        {
            return q.TechnicalType == 8;
        }
    }

    /// <summary>
    /// Decides whether the depot grid or the cardex link is shown, based on the number of depots in
    /// dptCount and on the user's access flags.
    /// </summary>
    private sealed class DepotVisibilityState
    {
        public FrmProductMain form;

        public int dptCount;

        public UserAccBusiness user;

        /// <summary>
        /// With dptCount of 0 or 1 the grid is hidden and the link shown; with 2 or more the grid
        /// is shown and the link hidden, and then the grid stays visible only if Product_Cardex is
        /// exactly true. Example: dptCount 3 and a null user leave both the grid and the link
        /// hidden.
        /// </summary>
        internal void UpdateDepotVisibility()
        {
            try
            {
                if (dptCount <= 1)
                {
                    form.DGDepot.Visible = false;
                    form.LLCardex.Visible = true;
                }
                else
                {
                    form.DGDepot.Visible = true;
                    form.LLCardex.Visible = false;
                }
                // Null-conditional access means a missing user, UserAccess or Product object reads
                // as no access and hides the grid.
                if (form.DGDepot.Visible)
                    form.DGDepot.Visible = user?.UserAccess?.Product?.Product_Cardex == true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// Carries values computed before the call (last sale price, compact product, average buy
    /// price, group name, v2 text, image) so UpdateSummary only has to copy them into the form's
    /// labels and picture box.
    /// </summary>
    private sealed class SummaryState
    {
        public FrmProductMain form;

        public CancellationToken token;

        public decimal lastPrice;

        public ProductCompactBusiness prdtemp;

        public decimal avg;

        public string gName;

        public string v2;

        public Image prdImage;

        /// <summary>
        /// Cancellation and disposal are checked again before each block, so a stale update, for
        /// example after the selection has changed, stops partway and leaves the remaining labels
        /// as they were.
        /// </summary>
        internal void UpdateSummary()
        {
            try
            {
                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                // The summary panel is shown only while an order is attached; the last-sell label
                // is filled only in that case.
                form.PNLSum.Visible = form._orderBusiness != null;
                if (form._orderBusiness != null)
                {
                    form.LBLLastSell.Visible = true;
                    form.LBLLastSell.Text = lastPrice.ToString("N0");
                }

                Label lBLCount = form.LBLCount;
                // A null product list counts as 0; the label shows the count formatted with N0
                // followed by the text NumberManager.AdadToHoroof returns for the same count.
                int num = form._lstProducts?.Count ?? 0;
                lBLCount.Text = num.ToString("N0") + " - " + NumberManager.AdadToHoroof(form._lstProducts?.Count ?? 0) + " فقره کالا";
                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                form.LBLRows.Visible = true;
                // Line count comes from the order's ListKala; a null order or list shows 0.
                form.LBLRows.Text = Utilities.GetTranslate(string.Format("جمع اقلام : {0}",
                    form._orderBusiness?.ListKala?.Count ?? 0));
                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                form.LBLSumQT.Visible = true;
                Label lBLSumQT = form.LBLSumQT;
                string str = "تعداد : ";
                OrderBusiness orderBusiness = form._orderBusiness;
                string text;
                if (orderBusiness == null)
                {
                    text = null;
                }
                else
                {
                    IReadOnlyList<OrderDetailBusiness> listKala = orderBusiness.ListKala;
                    // Total quantity is the sum of Quantity over all order lines, formatted by
                    // Utilities.ToString with 3; a null order or null list leaves text null, which
                    // falls back to "0" below.
                    text = ((listKala != null) ? Utilities.ToString(listKala.Sum((OrderDetailBusiness p) => p.Quantity), 3) : null);
                }

                lBLSumQT.Text = Utilities.GetTranslate(str + (text ?? "0"));
                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                form.LBLSumPrice.Visible = true;
                Label lBLSumPrice = form.LBLSumPrice;
                string translate = Utilities.GetTranslate("مبلغ : ");
                OrderBusiness orderBusiness2 = form._orderBusiness;
                // With no order, the null-conditional yields null and string concatenation leaves
                // only the translated prefix.
                lBLSumPrice.Text = translate + orderBusiness2?.Sum.ToString("N0");
                // Product-specific labels are written only when a compact product was supplied;
                // otherwise they keep their earlier text.
                if (prdtemp != null)
                {
                    if (form.IsDisposed || token.IsCancellationRequested)
                        return;
                    form.LBLLastBuy.Text = prdtemp.BuyLast.ToString("N0");
                    form.LBLLastBuy_AVG.Text = avg.ToString("N0");
                    // A null description leaves the description label empty.
                    form.LBLDesc.Text = prdtemp.Description?.Replace("\r\n", " ");
                    form.LBLGroup.Text = gName;
                    // The average label appears only when the average differs from the last buy
                    // price and the last-buy label is visible; for example BuyLast 1000 and avg
                    // 1000 hide it.
                    form.LBLLastBuy_AVG.Visible = prdtemp.BuyLast != avg && form.LBLLastBuy.Visible;
                    form.LBLV2.Visible = true;
                    form.LBLV2.Text = v2;
                }

                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                Image prdImage2;
                // A hidden picture box is cleared instead of being given the prepared image.
                if (!form.PIC.Visible)
                {
                    prdImage2 = null;
                }
                else
                {
                    _ = form.SelectedGuid;
                    if (form.IsDisposed || token.IsCancellationRequested)
                        return;
                    // PictureBox.CancelAsync stops any pending asynchronous image load so it
                    // cannot overwrite the image assigned just below.
                    form.PIC.CancelAsync();
                    if (form.IsDisposed || token.IsCancellationRequested)
                        return;
                    prdImage2 = prdImage;
                }

                // Both branches end here, so the picture box always receives either null or the
                // prepared image unless cancellation returned earlier.
                form.PIC.Image = prdImage2;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// Rebinds the group grid from the form's LstGroup and refreshes the group count label.
    /// </summary>
    private sealed class GroupListState
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal void BindGroups()
        {
            try
            {
                if (form.IsDisposed || token.IsCancellationRequested)
                    return;
                // Groups are sorted by Name and converted with ToSortableBindingList using the
                // token; a null LstGroup sets the data source to null.
                form.ProductGroupBindingSource.DataSource = form.LstGroup?.OrderBy((PrdGroupBusiness q) => q.Name)
                    .ToSortableBindingList(token);
                // Groups whose Guid is Guid.Empty are left out of the count; for example five
                // groups, one with an empty Guid, show "4", and a null list shows "0".
                form.LBLCount_GRP.Text = (form.LstGroup?.Count((PrdGroupBusiness p) => p.Guid != Guid.Empty) ?? 0).ToString();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// Each numbered LoadDataState class carries the form and a token and forwards to
    /// LoadDataAsync; the eight classes behave identically and differ only in field order.
    /// </summary>
    private sealed class LoadDataState1
    {
        public FrmProductMain form;

        public CancellationToken token;

        /// <summary>
        /// Returns the loader's task without awaiting it, so the caller observes completion and
        /// exceptions.
        /// </summary>
        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState2
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState3
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    /// <summary>
    /// Resets the three tax labels to the dash placeholder, skipping the reset entirely when the
    /// token is cancelled or the form is disposed.
    /// </summary>
    private sealed class TaxResetState
    {
        public CancellationToken token;

        public FrmProductMain form;

        internal void ResetTaxLabels()
        {
            if (token.IsCancellationRequested || form.IsDisposed)
                return;
            try
            {
                // Each label is written only when it does not already show the placeholder, so
                // unchanged labels are not reassigned.
                if (form.LBLTaxCode.Text != "-------")
                    form.LBLTaxCode.Text = "-------";
                if (form.LBLTaxName.Text != "-------")
                    form.LBLTaxName.Text = "-------";
                if (form.LBLTaxPercent.Text != "-------")
                    form.LBLTaxPercent.Text = "-------";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// Shows tax percent, name and code, taking the form and token from taxState, which therefore
    /// must be set before ShowTax is called.
    /// </summary>
    private sealed class TaxDisplayState
    {
        public string taxPercent;

        public string taxName;

        public string taxCode;

        public TaxResetState taxState;

        internal void ShowTax()
        {
            if (taxState.token.IsCancellationRequested || taxState.form.IsDisposed)
                return;
            try
            {
                // Null or empty values fall back to the same dash placeholder that TaxResetState
                // writes, so both paths display an identical blank state.
                taxState.form.LBLTaxPercent.Text = (string.IsNullOrEmpty(taxPercent) ? "-------" : taxPercent);
                taxState.form.LBLTaxName.Text = (string.IsNullOrEmpty(taxName) ? "-------" : taxName);
                taxState.form.LBLTaxCode.Text = (string.IsNullOrEmpty(taxCode) ? "-------" : taxCode);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    private sealed class LoadDataState4
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState5
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState6
    {
        public CancellationToken token;

        public FrmProductMain form;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState7
    {
        public CancellationToken token;

        public FrmProductMain form;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    private sealed class LoadDataState8
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal Task LoadData()
        {
            return form.LoadDataAsync(token);
        }
    }

    /// <summary>
    /// Rebuilds the row of filter chips in pnlContent from the form's filter and sets the delete
    /// button caption to match the status filter.
    /// </summary>
    private sealed class FilterDisplayState
    {
        public FrmProductMain form;

        public CancellationToken token;

        internal void ShowFilterDetails()
        {
            if (form.IsDisposed || token.IsCancellationRequested)
                return;
            try
            {
                // _status starts as true each time and turns false only when a false Status chip
                // is added, which later picks the button caption.
                form._status = true;
                // Old chips are removed first so repeated calls do not stack duplicates.
                form.pnlContent.Controls.Clear();
                if (form.filter.Status.HasValue)
                {
                    ProductCompactFilter obj = form.filter;
                    if (obj.Status.Value)
                    {
                        // Every chip is AutoSize with height 30 and raises Uc_OnClick; its Name
                        // identifies which filter it stands for, so both Status chips share the
                        // name Uc_Status.
                        UcFilterDetails ucFilterDetails = new UcFilterDetails
                        {
                            DisplayText = ((form._prdType == EnProductType.Product)
                                ? Utilities.GetTranslate("کالاهای فعال")
                                : Utilities.GetTranslate("خدمات فعال")),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_Status"
                        };

                        ucFilterDetails.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                        form.pnlContent.Controls.Add(ucFilterDetails);
                    }
                }

                if (form.filter.Status.HasValue)
                {
                    ProductCompactFilter obj2 = form.filter;
                    if (!obj2.Status.Value)
                    {
                        UcFilterDetails ucFilterDetails2 = new UcFilterDetails
                        {
                            DisplayText = ((form._prdType == EnProductType.Product)
                                ? Utilities.GetTranslate("کالاهای مسدود")
                                : Utilities.GetTranslate("خدمات مسدود")),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_Status"
                        };

                        ucFilterDetails2.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                        form.pnlContent.Controls.Add(ucFilterDetails2);
                        form._status = false;
                    }
                }

                // The creation-date chip text is built from Calendar.MiladiToShamsi applied to the
                // stored date.
                if (form.filter.CreationDate.HasValue)
                {
                    UcFilterDetails ucFilterDetails3 = new UcFilterDetails
                    {
                        DisplayText = Utilities.GetTranslate("تاریخ ایجاد: " +
                            Calendar.MiladiToShamsi(form.filter.CreationDate)),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_CreationDate"
                    };

                    ucFilterDetails3.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                    form.pnlContent.Controls.Add(ucFilterDetails3);
                }

                // Unlike the status and stock chips, this one appears whenever HasMultiVahed has a
                // value, whether true or false.
                if (form.filter.HasMultiVahed.HasValue)
                {
                    UcFilterDetails ucFilterDetails4 = new UcFilterDetails
                    {
                        DisplayText = PacketParser.Text.FixForTelegram("چندواحدی", "_"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_HasMultiVahed"
                    };

                    ucFilterDetails4.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                    form.pnlContent.Controls.Add(ucFilterDetails4);
                }

                if (form.filter.HasAmount.HasValue)
                {
                    ProductCompactFilter obj3 = form.filter;
                    // Stock chips appear only for goods (EnProductType.Product), never for
                    // services; both share the name Uc_HasAmount.
                    if (obj3.HasAmount.Value && form._prdType == EnProductType.Product)
                    {
                        UcFilterDetails ucFilterDetails5 = new UcFilterDetails
                        {
                            DisplayText = Utilities.GetTranslate("کالاهای دارای موجودی"),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_HasAmount"
                        };

                        ucFilterDetails5.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                        form.pnlContent.Controls.Add(ucFilterDetails5);
                    }
                }

                if (form.filter.HasAmount.HasValue)
                {
                    ProductCompactFilter obj4 = form.filter;
                    if (!obj4.HasAmount.Value && form._prdType == EnProductType.Product)
                    {
                        UcFilterDetails ucFilterDetails6 = new UcFilterDetails
                        {
                            DisplayText = Utilities.GetTranslate("کالاهای فاقد موجودی"),
                            AutoSize = true,
                            Height = 30,
                            Name = "Uc_HasAmount"
                        };

                        ucFilterDetails6.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                        form.pnlContent.Controls.Add(ucFilterDetails6);
                    }
                }

                // GetValueOrDefault makes null and false equivalent, so the order-point and tax
                // chips appear only for an explicit true.
                bool? underOrderPoint = form.filter.UnderOrderPoint;
                if (underOrderPoint.GetValueOrDefault())
                {
                    UcFilterDetails ucFilterDetails7 = new UcFilterDetails
                    {
                        DisplayText = Utilities.GetTranslate("کالاهای زیرنقطه سفارش"),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_UnderOrderPoint"
                    };

                    ucFilterDetails7.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                    form.pnlContent.Controls.Add(ucFilterDetails7);
                }

                bool? isTax = form.filter.IsTax;
                if (isTax.GetValueOrDefault())
                {
                    UcFilterDetails ucFilterDetails8 = new UcFilterDetails
                    {
                        DisplayText = ((form._prdType == EnProductType.Product)
                            ? Utilities.GetTranslate("کالاهای مشمول مالیات")
                            : Utilities.GetTranslate("خدمات مشمول مالیات")),
                        AutoSize = true,
                        Height = 30,
                        Name = "Uc_IsTax"
                    };

                    ucFilterDetails8.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                    form.pnlContent.Controls.Add(ucFilterDetails8);
                }

                // A null filter, a null KindList or an empty KindList all resolve to null or false
                // here, so no kind chips are added.
                ProductCompactFilter obj5 = form.filter;
                bool? num;
                if (obj5 == null)
                {
                    isTax = null;
                    num = isTax;
                }
                else
                {
                    List<EnProductKind> kindList = obj5.KindList;
                    if (kindList == null)
                    {
                        isTax = null;
                        num = isTax;
                    }
                    else
                    {
                        num = kindList.Any();
                    }
                }

                isTax = num;
                if (isTax.GetValueOrDefault())
                    foreach (EnProductKind item in form.filter.KindList)
                    {
                        // Each kind chip is named from the kind's numeric value; a kind with value
                        // 3 gets the name Uc_3.
                        UcFilterDetails ucFilterDetails9 = new UcFilterDetails
                        {
                            DisplayText = Utilities.GetDisplay(item),
                            AutoSize = true,
                            Height = 30,
                            Name = $"Uc_{(short)item}"
                        };

                        ucFilterDetails9.OnClick += new UcFilterDetails.OnClickEventHandler(form.Uc_OnClick);
                        form.pnlContent.Controls.Add(ucFilterDetails9);
                    }

                // The delete button reads as delete unless a false Status chip was added, in which
                // case it reads as the activate action.
                if (form._status)
                    form.BTNDelete.Text = Utilities.GetTranslate("حذف");
                else
                    form.BTNDelete.Text = Utilities.GetTranslate("فعال کردن");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }

    /// <summary>
    /// Bundles the form and token with two task factories; its methods forward to the form's
    /// technical, group and selected-list loaders.
    /// </summary>
    private sealed class LoaderState
    {
        public FrmProductMain form;

        public Func<Task> firstLoader;

        public Func<Task> secondLoader;

        public CancellationToken token;

        internal Task LoadByTechnical()
        {
            return form.LoadDataByTechnicalAsync(token);
        }

        internal Task LoadGroups()
        {
            // Passes Guid.Empty as the group argument to LoadGroupsAsync together with the token.
            return form.LoadGroupsAsync(Guid.Empty, token);
        }

        internal Task LoadSelectedList()
        {
            return form.LoadSelectedListAsync(token);
        }
    }

    private sealed partial class InitState
    {
        /// <summary>
        /// User whose access flags are carried into initialisation.
        /// </summary>
        public EntityCache.Business.Accounting.UserAccBusiness user;

        public PacketParser.Settings.Accounting.AccGlobalSettings setting;

        public EntityCache.Business.Accounting.CashierBusiness currentCashier;

        /// <summary>
        /// Loader state shared with initialisation so its factories and token can start the loads.
        /// </summary>
        public LoaderState loaders;
    }
}
