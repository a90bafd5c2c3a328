/*
 * Lets the user link stock receipts or havale documents, chosen in a filter dialog, to one detail
 * row of a sanad. Each button calls CalculateAsync with its type. It opens frmDepotReceiptFilter,
 * rejects items that already carry a ReferenceGuid, rewrites the target row's RowDesc, and records
 * each link in AttachmentList. When the row has no amount, it also sets Qt and adds a new sanad
 * row for every extra item. On success the form closes with OK, so the caller can read Sanad and
 * AttachmentList; Escape closes it with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.DepotReceipt;
using AccountingUi.Properties;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Interfaces;
using EntityCache.Models.Accounting;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.SanadUi.Forms
{
    public class frmSanadLink : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call, so the FormClosed handler's Dispose(true) and any later
        /// framework call run the cleanup only once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// True once either this guard or the base form's own flag is set.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        private System.ComponentModel.IContainer components;

        private UcButtons btnLinkReceipt;
        private UcButtons btnLinkHavale;

        public EntityCache.Business.SanadBusiness Sanad { get; private set; }
        /// <summary>
        /// Null until CalculateAsync gets past its early checks; each attempt then replaces it with
        /// a fresh list, so links never pile up across attempts.
        /// </summary>
        public List<EntityCache.Models.Accounting.SanadAttchmentModel> AttachmentList { get; private set; }
        public Guid SanadDetailGuid { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns here and never reaches base.Dispose again.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// InitializeComponent failures are only logged, so the form can open with missing
        /// controls.
        /// </summary>
        public frmSanadLink(string contextGuid, EntityCache.Business.SanadBusiness sanad, Guid sanadDetailGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Sanad = sanad;
                SanadDetailGuid = sanadDetailGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// async void is needed for the event signature; CalculateAsync catches its own exceptions,
        /// so none escape to the message loop.
        /// </summary>
        private async void btnLinkReceipt_OnClick(object sender, EventArgs e)
        {
            await CalculateAsync(EnDepotReceiptType.Receipt);
        }

        private async void btnLinkHavale_OnClick(object sender, EventArgs e)
        {
            await CalculateAsync(EnDepotReceiptType.Havale);
        }

        private async Task CalculateAsync(EnDepotReceiptType type)
        {
            try
            {
                // With no target row there is nothing to link; the method returns quietly and the
                // form stays open.
                if (SanadDetailGuid == Guid.Empty)
                    return;

                var frm = new frmDepotReceiptFilter(ContextGuid, new DepotReceiptFilter { Type = type }, true);

                var dialogResult = await frm.ShowAsync(this);
                if (dialogResult != DialogResult.OK)
                    return;

                var selectedItems = frm.SelectedItems;
                // A null or empty selection returns without changing the sanad.
                if (selectedItems?.Any() != true)
                    return;

                // SingleOrDefault throws if two rows share this Guid; the catch logs it and the
                // form stays open.
                var detail = Sanad?.ListSanad_Det?.SingleOrDefault(q => q.Guid == SanadDetailGuid);
                if (detail == null)
                    return;

                // If a later check returns early, this list stays empty and DialogResult is not
                // set to OK.
                AttachmentList = new List<SanadAttchmentModel>();
                var docType = type == EnDepotReceiptType.Havale ? Document.Havaaeh : Document.Rasid;

                // A row that already has a debit or credit accepts exactly one item. A row with
                // zero amounts accepts several, spread over the existing row and new rows.
                if (detail.Debit != 0 || detail.Credit != 0)
                {
                    if (selectedItems.Count > 1)
                    {
                        await this.ShowErrorAsync(Utilities.GetTranslate($"با توجه به مشخص نمودن مبلغ سطر سند، فقط باید یک ردیف از {type.GetDisplay()} انتخاب شود"), "خطا");
                        return;
                    }

                    // A non-empty ReferenceGuid means the item is already tied to a sanad; that
                    // sanad's number is looked up only for the error message.
                    if ((selectedItems.Single()?.ReferenceGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var sanadNo = await ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid, selectedItems.Single()?.ReferenceGuid ?? Guid.Empty);
                        await this.ShowErrorAsync(Utilities.GetTranslate($"کالای {selectedItems.Single().ProductName} سابقا در سند {sanadNo} ریالی شده و امکان ریالی شدن مجدد را ندارد"), "خطا");
                        return;
                    }

                    switch (type)
                    {
                        case EnDepotReceiptType.Receipt:
                            // The receipt and havale templates take the same six values; only
                            // their wording differs.
                            detail.RowDesc = Utilities.GetTranslate(string.Format("بابت رسید انبار کالای {0}({1} {2}) در تاریخ {3} به انبار {4} ** شرح رسید: {5}", selectedItems.Single().ProductName, selectedItems.Single().QuantityString, selectedItems.Single().ProductVahed, selectedItems.Single().MasterItem.DateSh, selectedItems.Single().DepotName, selectedItems.Single().Description));
                            break;
                        case EnDepotReceiptType.Havale:
                            detail.RowDesc = Utilities.GetTranslate(string.Format("بابت حواله انبار کالای {0}({1} {2}) در تاریخ {3} از انبار {4} ** شرح حواله: {5}", selectedItems.Single().ProductName, selectedItems.Single().QuantityString, selectedItems.Single().ProductVahed, selectedItems.Single().MasterItem.DateSh, selectedItems.Single().DepotName, selectedItems.Single().Description));
                            break;
                        default:
                            // Any other type value throws. The catch logs it, and the form stays
                            // open with RowDesc unchanged.
                            throw new ArgumentOutOfRangeException(nameof(type));
                    }

                    AttachmentList.Add(new SanadAttchmentModel()
                    {
                        AsGuid = selectedItems.Single().Guid,
                        AsType = docType,
                        SanadDetailGuid = detail.Guid
                    });
                }
                else
                {
                    // The item with the lowest Ordinal fills the existing row. For example, with
                    // ordinals 3, 1 and 2, item 1 goes here and items 3 and 2 each get a new row.
                    var singledetails = selectedItems.OrderBy(q => q.Ordinal).FirstOrDefault();

                    // The whole selection is checked before anything changes, so one item that is
                    // already linked stops the operation with Qt and RowDesc untouched.
                    var linkedItem = selectedItems.OrderBy(q => q.Ordinal).FirstOrDefault(q => (q?.ReferenceGuid ?? Guid.Empty) != Guid.Empty);
                    if (linkedItem != null)
                    {
                        var sanadNo = await ViewSanadDetailBusiness.GetSanadNoAsync(ContextGuid, linkedItem.ReferenceGuid ?? Guid.Empty);
                        await this.ShowErrorAsync(Utilities.GetTranslate($"کالای {linkedItem.ProductName} سابقا در سند {sanadNo} ریالی شده و امکان ریالی شدن مجدد را ندارد"), "خطا");
                        return;
                    }

                    // Only the quantity is copied; Debit and Credit stay zero on this row.
                    detail.Qt = singledetails.Quantity;
                    switch (type)
                    {
                        case EnDepotReceiptType.Receipt:
                            detail.RowDesc = Utilities.GetTranslate(string.Format("بابت رسید انبار کالای {0}({1} {2}) در تاریخ {3} به انبار {4} ** شرح رسید: {5}", singledetails.ProductName, singledetails.QuantityString, singledetails.ProductVahed, singledetails.MasterItem.DateSh, singledetails.DepotName, singledetails.Description));
                            break;
                        case EnDepotReceiptType.Havale:
                            detail.RowDesc = Utilities.GetTranslate(string.Format("بابت حواله انبار کالای {0}({1} {2}) در تاریخ {3} از انبار {4} ** شرح حواله: {5}", singledetails.ProductName, singledetails.QuantityString, singledetails.ProductVahed, singledetails.MasterItem.DateSh, singledetails.DepotName, singledetails.Description));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(type));
                    }

                    AttachmentList.Add(new SanadAttchmentModel()
                    {
                        AsGuid = singledetails.Guid,
                        AsType = docType,
                        SanadDetailGuid = detail.Guid
                    });

                    // The Guid comparison skips the item already placed on the existing row; every
                    // other item gets its own row.
                    foreach (var depotReceiptDetail in selectedItems)
                    {
                        if (depotReceiptDetail.Guid == singledetails.Guid)
                            continue;

                        // Each extra row takes the sanad's next ordinal, a fresh Guid and the
                        // current time, with its quantity taken from the item.
                        var detailitem = new Sanad_DetBusiness(ContextGuid, system, Sanad.Guid, Document.AccTafsili, Sanad.NextOrdinal())
                        {
                            Guid = Guid.NewGuid(),
                            DateM = DateTime.Now,
                            MasterGuid = Sanad.Guid,
                            MasterSanadItem = Sanad,
                            Modified = DateTime.Now,
                            Qt = depotReceiptDetail.Quantity
                        };
                        switch (type)
                        {
                            case EnDepotReceiptType.Receipt:
                                detailitem.RowDesc = Utilities.GetTranslate(string.Format("بابت رسید انبار کالای {0}({1} {2}) در تاریخ {3} به انبار {4} ** شرح رسید: {5}", depotReceiptDetail.ProductName, depotReceiptDetail.QuantityString, depotReceiptDetail.ProductVahed, depotReceiptDetail.MasterItem.DateSh, depotReceiptDetail.DepotName, depotReceiptDetail.Description));
                                break;
                            case EnDepotReceiptType.Havale:
                                detailitem.RowDesc = Utilities.GetTranslate(string.Format("بابت حواله انبار کالای {0}({1} {2}) در تاریخ {3} از انبار {4} ** شرح حواله: {5}", depotReceiptDetail.ProductName, depotReceiptDetail.QuantityString, depotReceiptDetail.ProductVahed, depotReceiptDetail.MasterItem.DateSh, depotReceiptDetail.DepotName, depotReceiptDetail.Description));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(type));
                        }

                        // The row joins the sanad before its attachment is recorded, so every
                        // SanadDetailGuid in AttachmentList refers to a row in Sanad. If a later
                        // item throws, rows already added stay in Sanad.
                        await Sanad.AddToListSanadAsync(detailitem, system);

                        AttachmentList.Add(new SanadAttchmentModel()
                        {
                            AsGuid = depotReceiptDetail.Guid,
                            AsType = docType,
                            SanadDetailGuid = detailitem.Guid
                        });
                    }
                }

                // Reached only after every check has passed and all rows and attachments are
                // built.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The form disposes itself as soon as it closes. Sanad and AttachmentList are plain
        /// properties, so the caller can still read them afterwards.
        /// </summary>
        private void frmSanadLink_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape arrives here even while a button has
        /// focus.
        /// </summary>
        private void frmSanadLink_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Escape)
                    return;

                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Stacks the two buttons and fixes the window size by making MinimumSize equal
        /// MaximumSize, with maximize and minimize turned off.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSanadLink));
            this.btnLinkReceipt = new FormCustom.UC.UcButtons();
            this.btnLinkHavale = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // btnLinkReceipt
            // 
            this.btnLinkReceipt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLinkReceipt.BackColor = System.Drawing.Color.Transparent;
            this.btnLinkReceipt.CornerType = FormCustom.UC.EnButtonCornerType.StraightCorner;
            this.btnLinkReceipt.DisplayText = "[پیوست رسید ورود کالا به انبار به سند]";
            this.btnLinkReceipt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkReceipt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnLinkReceipt.IsShowMoreDetails = false;
            this.btnLinkReceipt.Location = new System.Drawing.Point(13, 14);
            this.btnLinkReceipt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnLinkReceipt.Name = "btnLinkReceipt";
            this.btnLinkReceipt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnLinkReceipt.Size = new System.Drawing.Size(285, 46);
            this.btnLinkReceipt.TabIndex = 0;
            this.btnLinkReceipt.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnLinkReceipt.Type = FormCustom.UC.EnButtonType.DescriptionLabelTextBox;
            this.btnLinkReceipt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnLinkReceipt_OnClick);
            // 
            // btnLinkHavale
            // 
            this.btnLinkHavale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLinkHavale.BackColor = System.Drawing.Color.Transparent;
            this.btnLinkHavale.CornerType = FormCustom.UC.EnButtonCornerType.StraightCorner;
            this.btnLinkHavale.DisplayText = "[پیوست حواله خروج کالا از انبار به سند]";
            this.btnLinkHavale.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkHavale.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnLinkHavale.IsShowMoreDetails = false;
            this.btnLinkHavale.Location = new System.Drawing.Point(13, 62);
            this.btnLinkHavale.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnLinkHavale.Name = "btnLinkHavale";
            this.btnLinkHavale.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnLinkHavale.Size = new System.Drawing.Size(285, 46);
            this.btnLinkHavale.TabIndex = 1;
            this.btnLinkHavale.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnLinkHavale.Type = FormCustom.UC.EnButtonType.DescriptionLabelTextBox;
            this.btnLinkHavale.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnLinkHavale_OnClick);
            // 
            // frmSanadLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 257);
            this.Controls.Add(this.btnLinkHavale);
            this.Controls.Add(this.btnLinkReceipt);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(327, 296);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(327, 296);
            this.Name = "frmSanadLink";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[پیوست سند]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadLink_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadLink_KeyDown);
            this.ResumeLayout(false);

        }
    }
}
