/*
 * Lets the user pick warehouse receipt or Hawala items in a filter dialog and link them to one
 * detail row of a Sanad, writing that row's description and, when several items are picked, adding
 * more detail rows. The constructor stores the Sanad and the target detail Guid. Each button runs
 * CalculateAsync with its own type, which edits the Sanad in place and records one
 * SanadAttchmentModel per picked item in AttachmentList. On success the form closes with
 * DialogResult.OK so the caller can read AttachmentList, and Escape closes it with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Threading.Tasks;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Microsoft.VisualBasic;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using Serilog;
using FormCustom.UC;
using EntityCache.Business;
using EntityCache.Models.Accounting;
using AccountingUi.DepotReceipt;

namespace AccountingUi.SanadUi.Forms
{
    public partial class frmSanadLink : CacheBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls, such as the one from FormClosed,
        /// return before disposing components or the base form a second time.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// True once either this form's own flag or the base form's flag is set.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public Guid SanadDetailGuid { get; private set; }
        public SanadBusiness Sanad { get; private set; }
        /// <summary>
        /// Stays null until a link succeeds; it is replaced with a new list only after the picker
        /// returns OK, the selection is non-empty and the target detail row is found, so earlier
        /// exits keep any previous list.
        /// </summary>
        public List<SanadAttchmentModel> AttachmentList { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Exceptions thrown while disposing are logged and swallowed, so closing the form
                // never throws from here.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Any exception, including a duplicate Guid in ListSanad_Det making SingleOrDefault throw,
        /// is logged and leaves the form open without setting DialogResult.
        /// </summary>
        private async Task CalculateAsync(EnDepotReceiptType type)
        {
            try
            {
                // An empty Guid also results when the constructor failed before assigning it, so
                // the buttons then do nothing.
                if (SanadDetailGuid == Guid.Empty) return;

                // isSelectedAny lets the picker return several items; the Receipt or Hawala type
                // is passed through its filter.
                frmDepotReceiptFilter frm = new(ContextGuid, new DepotReceiptFilter() { Type = type },
                    isSelectedAny: true);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;

                var list = frm.SelectedItems;
                if (!(list?.Any() ?? false)) return;

                var sanadDetail = Sanad?.ListSanad_Det?.SingleOrDefault(q => q.Guid == SanadDetailGuid);
                if (sanadDetail == default(Sanad_DetBusiness)) return;

                AttachmentList = new List<SanadAttchmentModel>();

                Document documentType = type == EnDepotReceiptType.Hawala
                    ? Document.SanadDetailHawala
                    : Document.SanadDetailReceipt;

                // A row that already has a Debit or Credit amount can carry only one item, because
                // that amount cannot be split across items.
                if (sanadDetail.Debit != 0 || sanadDetail.Credit != 0)
                {
                    if (list.Count > 1)
                    {
                        await this.ShowErrorAsync(
                            $"با توجه به مشخص نمودن مبلغ سطر سند، فقط باید یک ردیف از {type.GetDisplay()} انتخاب شود");
                        return;
                    }

                    // A non-empty ReferenceGuid means the item is already tied to another Sanad,
                    // whose number is looked up and shown in the error before returning.
                    if (list.Single()?.ReferenceGuid != null && list.Single()?.ReferenceGuid != Guid.Empty)
                    {
                        var sanadNo =
                            await ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid,
                                list.Single()?.ReferenceGuid ?? Guid.Empty);
                        await this.ShowErrorAsync(
                            $"کالای {list.Single().ProductName} سابقا در سند {sanadNo} ریالی شده و امکان ریالی شدن مجدد را ندارد");
                        return;
                    }

                    switch (type)
                    {
                        case EnDepotReceiptType.Receipt:
                            sanadDetail.RowDesc =
                                $"بابت رسید انبار کالای {list.Single().ProductName}({list.Single().QuantityString} {list.Single().ProductVahed}) در تاریخ {list.Single().MasterItem.DateSh} به انبار {list.Single().DepotName} ** شرح رسید: {list.Single().Description}";
                            break;
                        case EnDepotReceiptType.Hawala:
                            sanadDetail.RowDesc =
                                $"بابت حواله انبار کالای {list.Single().ProductName}({list.Single().QuantityString} {list.Single().ProductVahed}) در تاریخ {list.Single().MasterItem.DateSh} از انبار {list.Single().DepotName} ** شرح حواله: {list.Single().Description}";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(type));
                    }

                    // The attachment links the picked item's Guid to the existing detail row.
                    AttachmentList.Add(new SanadAttchmentModel
                    {
                        AsGuid = list.Single().Guid,
                        AsType = documentType,
                        SanadDetailGuid = sanadDetail.Guid
                    });
                }
                else
                {
                    // With no amount on the row, the picked items are ordered by Ordinal and the
                    // first one reuses the existing detail row. For example, items with Ordinal 2,
                    // 5 and 7 give item 2 to the existing row and new rows to items 5 and 7, so
                    // AttachmentList ends with three entries.
                    var row = list.OrderBy(q => q.Ordinal).FirstOrDefault();
                    // If any picked item already has a ReferenceGuid, the whole selection is
                    // rejected. This runs before any row is changed, so a rejection leaves the
                    // Sanad untouched.
                    var referenced = list.OrderBy(q => q.Ordinal)
                        .FirstOrDefault(q => q?.ReferenceGuid != null && q?.ReferenceGuid != Guid.Empty);
                    if (referenced != null)
                    {
                        var sanadNo =
                            await ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid,
                                referenced.ReferenceGuid ?? Guid.Empty);
                        await this.ShowErrorAsync(
                            $"کالای {referenced.ProductName} سابقا در سند {sanadNo} ریالی شده و امکان ریالی شدن مجدد را ندارد");
                        return;
                    }

                    // Only this branch copies the item quantity into Qt; the branch for a row with
                    // an amount keeps its Qt as it was.
                    sanadDetail.Qt = row.Quantity;

                    switch (type)
                    {
                        case EnDepotReceiptType.Receipt:
                            sanadDetail.RowDesc =
                                $"بابت رسید انبار کالای {row.ProductName}({row.QuantityString} {row.ProductVahed}) در تاریخ {row.MasterItem.DateSh} به انبار {row.DepotName} ** شرح رسید: {row.Description}";
                            break;
                        case EnDepotReceiptType.Hawala:
                            sanadDetail.RowDesc =
                                $"بابت حواله انبار کالای {row.ProductName}({row.QuantityString} {row.ProductVahed}) در تاریخ {row.MasterItem.DateSh} از انبار {row.DepotName} ** شرح حواله: {row.Description}";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(type));
                    }

                    AttachmentList.Add(new SanadAttchmentModel() { AsGuid = row.Guid, AsType = documentType, SanadDetailGuid = sanadDetail.Guid });

                    foreach (var item in list)
                    {
                        // Skips the item already placed on the existing row. The comparison is by
                        // Guid, so any item sharing that Guid is skipped too.
                        if (item.Guid == row.Guid) continue;

                        // Each further item gets its own manual detail row, placed after the
                        // existing rows by Sanad.NextOrdinal and given a fresh Guid so its
                        // attachment can point at it.
                        var newRow = new Sanad_DetBusiness(ContextGuid, system, Sanad.Guid, Document.SanadManual,
                            Sanad.NextOrdinal());
                        newRow.Guid = Guid.NewGuid();
                        newRow.DateM = DateTime.Now;
                        newRow.MasterGuid = Sanad.Guid;
                        newRow.MasterSanadItem = Sanad;
                        newRow.Modified = DateTime.Now;
                        newRow.Qt = item.Quantity;

                        switch (type)
                        {
                            case EnDepotReceiptType.Receipt:
                                newRow.RowDesc =
                                    $"بابت رسید انبار کالای {item.ProductName}({item.QuantityString} {item.ProductVahed}) در تاریخ {item.MasterItem.DateSh} به انبار {item.DepotName} ** شرح رسید: {item.Description}";
                                break;
                            case EnDepotReceiptType.Hawala:
                                newRow.RowDesc =
                                    $"بابت حواله انبار کالای {item.ProductName}({item.QuantityString} {item.ProductVahed}) در تاریخ {item.MasterItem.DateSh} از انبار {item.DepotName} ** شرح حواله: {item.Description}";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(type));
                        }

                        // The new row is added to the Sanad's list here; nothing is saved in this
                        // form.
                        await Sanad.AddToListSanadAsync(newRow, system);

                        AttachmentList.Add(new SanadAttchmentModel()
                        {
                            AsGuid = item.Guid,
                            AsType = documentType,
                            SanadDetailGuid = newRow.Guid
                        });
                    }
                }

                // The OK result tells the caller that the Sanad was changed and that
                // AttachmentList holds one entry per picked item.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmSanadLink(string contextGuid, SanadBusiness sanad, Guid sanadDetailGuid) : base(contextGuid)
        {
            try
            {
                // If InitializeComponent throws, the error is logged and Sanad and SanadDetailGuid
                // keep their defaults.
                InitializeComponent();
                Sanad = sanad;
                SanadDetailGuid = sanadDetailGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The async void handler returns to the UI loop at its first await; CalculateAsync catches
        /// its own exceptions so none escape here.
        /// </summary>
        private async void btnLinkReceipt_OnClick(object sender, EventArgs e)
        {
            await CalculateAsync(EnDepotReceiptType.Receipt);
        }

        private async void btnLinkHavale_OnClick(object sender, EventArgs e)
        {
            await CalculateAsync(EnDepotReceiptType.Hawala);
        }

        private void frmSanadLink_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The _isDisposed guard in Dispose keeps a second call from disposing again.
            Dispose(true);
        }

        private void frmSanadLink_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The designer sets KeyPreview, so Escape reaches this handler even while a button
                // has focus.
                if (e.KeyCode != Keys.Escape) return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
