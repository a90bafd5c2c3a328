/*
 * Edits one gift package held in a GiftBusiness object. The constructor stores the object and
 * starts a background task that waits for the window handle, then fills the title, description,
 * radio choice and gift grid on the UI thread. The two radio buttons decide which TypeClass
 * wrapper holds the gift list, and switching between them moves the same list into a new wrapper.
 * Adding, editing and deleting rows work directly on that list and rebind the grid each time. OK
 * copies the text fields and the chosen type into the object and saves it.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Classes.Report.Sale.ReportSaleProduct;
using AccountingDal.Settings;
using AccountingUi.Code.Classes;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.Accounting.Customer;
using EntityCache.Business.Accounting.Gift;
using EntityCache.Business.Accounting.Gift.TypeClasses;
using EntityCache.Business.Accounting.Void.Certification;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.DiscountCoupon.Gift
{
    public partial class frmGiftMain : AccountingBaseForm
    {
        #region Field

        /// <summary>
        /// Cancels the pending load. It is created in the constructor with a 60-second timeout and
        /// is cancelled and disposed in Dispose.
        /// </summary>
        private CancellationTokenSource _loadtoken;
        /// <summary>
        /// Set on the first Dispose so that later calls return at once. It is also folded into
        /// IsDisposed.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region property
        /// <summary>
        /// Reports disposed when either the base form or this class's own flag says so, so the
        /// loader stops as soon as Dispose starts.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// The gift object being edited. Every handler reads and writes it directly, so list
        /// changes take effect on it before saving.
        /// </summary>
        GiftBusiness _cls;
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Follows the binding source's current row through bindTypeGift_CurrentChanged. The grid
        /// click handler uses it for edit and delete.
        /// </summary>
        public GiftForProduct Current { get; private set; }
        #endregion

        #region Destractor

        /// <summary>
        /// Performs all the Dispose functionality needed to free any resources used by this form.
        /// </summary>
        /// <param name="disposing">True if the form should dispose of its managed code references as well as unmanaged ones</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose is reached from Cancel, from FormClosed and from the framework, so the
                // flag turns repeat calls into no-ops.
                if (_isDisposed) return;
                _isDisposed = true;
                // Cancelling first makes a pending SetDataAsync stop at its next token check.
                _loadtoken?.Cancel();
                _loadtoken?.Dispose();
                _loadtoken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }

            catch (Exception e)
            {
                // Teardown errors are logged and swallowed so that closing the form never throws.
                Log.Error(e, "");
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Runs off the UI thread and polls every 100 ms until the handle exists, because
        /// BeginInvoke needs one. It then queues the control updates onto the UI thread. Each stage
        /// rechecks disposal and the token, which also trips after 60 seconds.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
              
                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke does not wait, so this method returns before the controls are
                // filled.
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may close between queuing and running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        List<GiftForProduct> col=null;
                      

                        txtTitel.Text = _cls.Titel;
                        txtDiscription.Text = _cls.Discription;
                        // Type selects the wrapper that TypeClass is cast to. Any other value
                        // leaves col null, and the grid's data source becomes null.
                        switch (_cls.Type)
                        {
                            case EnTypeChose.GiftForProduct:
                                // Setting Checked raises rbGiftForProduct_CheckedChanged, but Type
                                // already matches, so that handler changes nothing.
                                rbGiftForProduct.Checked = true;
                                col = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift;
                                break;
                            case EnTypeChose.SelectGiftByCustomer:
                                rbSelectByCustomer.Checked = true;
                                col = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift;
                                break;
                            default:
                                break;
                        }

                        bindTypeGift.DataSource = col?.ToSortableBindingList(token);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Stores the object to edit, prepares the grid with the application font, and starts the
        /// asynchronous fill.
        /// </summary>
        public frmGiftMain(string contextGuid, GiftBusiness cls) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                dgTypeGift.Initialize( ApllicationSettings.APPSettings.Font);
                this._cls = cls;
                _loadtoken?.Cancel();
                // The 60000 ms timeout cancels the token by itself, so a load that has not run
                // within a minute is abandoned.
                _loadtoken = new CancellationTokenSource(60000);
                var Token = _loadtoken.Token;
                Task.Run(() => SetDataAsync(Token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        #endregion

        #region Event

        /// <summary>
        /// KeyPreview is set, so the form sees keys before its controls. Esc, Insert and F5 match
        /// the button captions, and every other key goes to KeyManagment.
        /// </summary>
        private async void frmGiftMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;

                    case Keys.Insert:
                        btnSelectGift.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                    default:
                        await new KeyManagment(this.ContextGuid,this,0).PressAsync(e);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            // Cancel disposes the form directly without setting a DialogResult.
            this.Dispose(true);
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // An empty Guid marks a new gift, which gets a fresh Guid, a modification time and
                // an active status. Existing gifts keep theirs.
                if (_cls.Guid == Guid.Empty)
                {
                    _cls.Guid = Guid.NewGuid();
                    _cls.Modified = DateTime.Now;
                    _cls.Status = true;
                }
                _cls.Titel = this.txtTitel.Text;
                _cls.Discription = this.txtDiscription.Text;

                // Only the radio state sets the type. The list was already moved into the matching
                // wrapper when the radio changed.
                if (rbGiftForProduct.Checked)
                {
                    _cls.Type = EnTypeChose.GiftForProduct;
                }
                else
                {
                    _cls.Type = EnTypeChose.SelectGiftByCustomer;
                }
                // SaveAsync's result goes into res, as does any exception below, so the finally
                // block sees either one.
                res.AddReturnedValue(await _cls.SaveAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // On error the message is shown and the form stays open for correction. On success
                // the caller gets DialogResult OK and the form closes.
                if (res.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
        }

        private void frmGiftMain_FormClosed_1(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        private void btnSelectGift_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The detail dialog edits a fresh GiftForProduct. Cancelling it leaves the list
                // untouched.
                var frm = new frmGiftDetail(this.ContextGuid,new GiftForProduct(this.ContextGuid));
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    switch (_cls.Type)
                    {
                        // A new item is built from the dialog's product Guid and count, appended
                        // to the current wrapper's list, and the grid is rebound to a new sortable
                        // list.
                        case EnTypeChose.GiftForProduct:
                            ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.Add(new GiftForProduct(this.ContextGuid){ProductGuid=frm.Cls.ProductGuid,Count = frm.Cls.Count});
                            bindTypeGift.DataSource = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.ToSortableBindingList();
                            break;
                        case EnTypeChose.SelectGiftByCustomer:
                            ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.Add(new GiftForProduct(this.ContextGuid) { ProductGuid = frm.Cls.ProductGuid, Count = frm.Cls.Count });
                            bindTypeGift.DataSource = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.ToSortableBindingList();
                            break;
                        default:
                            break;
                    }
                }
                frm.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void bindTypeGift_CurrentChanged(object sender, EventArgs e)
        {
            // The cast requires every bound item to be a GiftForProduct, which the designer's
            // DataSource type and both list types give.
            Current = (GiftForProduct)bindTypeGift.Current;
        }

        private void dgTypeGift_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Right clicks are ignored.
                if (e.Button == MouseButtons.Right)
                {
                    return;
                }

                // && binds tighter than ||, so this returns when the binding source has no current
                // item or the grid has no current row.
                if (bindTypeGift != null && bindTypeGift.Current == null ||
                    dgTypeGift?.CurrentRow == null) return;
                if (Current == null) return;

                // A click in the delete image column removes Current from the list of whichever
                // wrapper Type selects.
                if (dgTypeGift?.CurrentCell.ColumnIndex == this.dgDelete.Index)
                {
                    switch (_cls.Type)
                    {
                        case EnTypeChose.GiftForProduct:
                            ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.Remove(Current);
                            break;
                        case EnTypeChose.SelectGiftByCustomer:
                            ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.Remove(Current);
                            break;
                        default:
                            break;
                    }
                }

                if (dgTypeGift?.CurrentCell.ColumnIndex == this.dgEdite.Index)
                {
                    // The detail dialog receives Current itself, so edits change the list item in
                    // place. The dialog is closed here only when the result is not OK.
                    var frm = new frmGiftDetail(this.ContextGuid, Current);
                    if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        frm.Close();
                    }
                }

                // The grid is rebound after every left click, whatever the column, so removals and
                // edits appear at once.
                switch (_cls.Type)
                {
                    case EnTypeChose.GiftForProduct:
                        bindTypeGift.DataSource = ((GiftPackageForProduct)_cls?.TypeClass)?.ListGift.ToSortableBindingList();
                        break;
                    case EnTypeChose.SelectGiftByCustomer:
                        bindTypeGift.DataSource = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift.ToSortableBindingList();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Shared by both radio buttons and raised for the one being unchecked too, but only the
        /// checked button whose type differs from _cls.Type acts. For example, moving from
        /// SelectGiftByCustomer to GiftForProduct sets Type, takes the old wrapper's ListGift,
        /// creates a GiftPackageForProduct and assigns it the same list, so the gifts carry over.
        /// </summary>
        private void rbGiftForProduct_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbGiftForProduct.Checked&&_cls.Type!=EnTypeChose.GiftForProduct)
                {
                    _cls.Type = EnTypeChose.GiftForProduct;
                    var list = ((SelectGiftByCustomer)_cls?.TypeClass)?.ListGift;
                    _cls.TypeClass=new GiftPackageForProduct();
                    ((GiftPackageForProduct) _cls.TypeClass).ListGift = list;
                    
                }
                if (rbSelectByCustomer.Checked&&_cls.Type!=EnTypeChose.SelectGiftByCustomer)
                {
                    _cls.Type = EnTypeChose.SelectGiftByCustomer;
                    var list = ((GiftPackageForProduct) _cls?.TypeClass)?.ListGift;
                    _cls.TypeClass = new SelectGiftByCustomer();
                    ((SelectGiftByCustomer) _cls.TypeClass).ListGift = list;
                    
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmGiftMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Aligns the radio buttons with the stored type at load. SetDataAsync sets them
                // again later on the UI thread.
                switch (_cls.Type)
                {
                    case EnTypeChose.GiftForProduct:
                        rbGiftForProduct.Checked = true;
                        break;
                    case EnTypeChose.SelectGiftByCustomer:
                        rbSelectByCustomer.Checked = true;
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion
    }
}
