/*
 * Shows one settlement row: a caption, a list of active accounts filtered by the given account
 * type, an amount box and a card-terminal button. InitAsync loads the accounts and, for a bank
 * row, the default bank off the UI thread. It then waits until the hosting form has a window
 * handle and applies all UI changes through BeginInvoke. Amount edits raise OnPriceChanged.
 * Clicking the terminal image runs SendToPossAsync, which sends TafsilGuid and Price and keeps the
 * result in Response. TafsilGuid follows the binding source's current item.
 */
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.PosToPc;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Sell_.Forms.Billing
{
    public partial class UcSettlement : UserControl
    {
        /// <summary>
        /// Raised by SetPrice, by the Space shortcut and by typed edits; the returned task is never
        /// awaited here.
        /// </summary>
        public event Func<Task> OnPriceChanged;

        public decimal Price => this.txtPrice.Value;

        /// <summary>
        /// Set from InitAsync's price argument; pressing Space in the amount box copies it into the
        /// box.
        /// </summary>
        public decimal PriceToSuggest { get; set; }
        
        public string ContextGuid { get; private set; }
        
        /// <summary>
        /// Kept in step by TafsilBindingSource_CurrentChanged; it becomes Guid.Empty when the list
        /// has no current item.
        /// </summary>
        public Guid TafsilGuid { get; private set; }
        /// <summary>
        /// Set only in the BANK branch of InitAsync, so a DAM row keeps false and SendToPossAsync
        /// then returns with a null Response.
        /// </summary>
        public bool HasPoss { get; private set; }
        public PcPossGenericResponseModel Response { get; private set; }
        
        /// <summary>
        /// Only DAM and BANK are accepted; any other type throws inside the try, so it is logged
        /// and the control is left unconfigured instead of the caller seeing the error.
        /// </summary>
        public async Task InitAsync(string contextGuid, HesabType hType, Guid? defTafsilGuid, bool hasAccessToChange,
            decimal price, bool isResotOfMoney, CancellationToken token = default)
        {
            try
            {
                if (hType != HesabType.DAM && hType != HesabType.BANK)
                    throw new ArgumentException("Htype is:" + hType.GetDisplay());

                PriceToSuggest = price;
                
                ContextGuid = contextGuid;

                var filter = new TafsilFilter
                {
                    Status = true
                };

                // The guard above admits only these two values, so the filter always ends up with
                // hType.
                switch (hType)
                {
                    case HesabType.DAM:
                        filter.HesabType = HesabType.DAM;
                        break;
                    case HesabType.BANK:
                        filter.HesabType = HesabType.BANK;
                        break;
                }

                var list = await EntityCache.Business.Accounting.TafsilBusiness.GetAllAsync(contextGuid,
                    EnSystem.Accounting, filter, token);

                EntityCache.Business.Accounting.BankBusiness bank = null;

                // The bank is looked up only for a BANK row with a non-empty default; without one,
                // bank stays null and the list is later cleared.
                if (defTafsilGuid != null && defTafsilGuid != Guid.Empty && hType == HesabType.BANK)
                {
                    bank = await EntityCache.Business.Accounting.BankBusiness.GetAsync(contextGuid, defTafsilGuid.Value,
                        EnSystem.Accounting, token);
                }

                // The form may close while the awaits run, so each resume re-checks disposal and
                // cancellation before touching controls.
                if (FindForm().IsDisposed || token.IsCancellationRequested) return;

                //waiting for handle creation
                while (!FindForm().IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (FindForm().IsDisposed || token.IsCancellationRequested) return;
                }

                if (FindForm().IsDisposed || token.IsCancellationRequested) return;
                // The UI work is queued, not awaited, so InitAsync can complete before the list
                // and captions are filled.
                BeginInvoke(new Action(() =>
                {
                    if (FindForm().IsDisposed || token.IsCancellationRequested) return;
                    
                    try
                    {
                        new ToolTip().SetToolTip(this.picPoss, "ارسال به کارتخوان".GetTranslate());

                        // Assigning the list moves the binding source to its first item, which
                        // sets TafsilGuid; the SelectedValue assignment below then moves it to the
                        // default.
                        this.TafsilBindingSource.DataSource = list?.ToSortableBindingList(token);
                        this.cmbTafsil.Enabled = hasAccessToChange;
                        switch (hType)
                        {
                            case HesabType.DAM:

                                #region پول نقد

                                // Refund mode locks the amount so the suggested value cannot be
                                // edited.
                                if (isResotOfMoney)
                                {
                                    this.lblText.Text = "برگشت وجه".GetTranslate() + ":";
                                    this.txtPrice.Enabled = false;
                                }
                                else
                                {
                                    this.lblText.Text = "نقدی".GetTranslate() + ":";
                                }


                                this.picPoss.Visible = false;

                                if (defTafsilGuid != null && defTafsilGuid.Value != Guid.Empty)
                                {
                                    this.cmbTafsil.SelectedValue = defTafsilGuid.Value;
                                }

                                #endregion

                                break;
                            case HesabType.BANK:

                                #region بانک

                                this.lblText.Text = "کارتخوان".GetTranslate() + ":";
                                this.picPoss.Visible = true;

                                if (defTafsilGuid != null && defTafsilGuid.Value != Guid.Empty)
                                {
                                    this.cmbTafsil.SelectedValue = defTafsilGuid.Value;
                                }

                                // Example: a bank with an empty PortName keeps the list and
                                // default selection but locks all inputs with the off image. A
                                // null bank also clears the list, so TafsilGuid becomes
                                // Guid.Empty.
                                HasPoss = !string.IsNullOrEmpty(bank?.PortName);
                                if (bank == null || string.IsNullOrEmpty(bank?.PortName))
                                {
                                    if (bank == null)
                                        this.TafsilBindingSource.DataSource = null;

                                    this.txtPrice.Enabled = this.cmbTafsil.Enabled = this.picPoss.Enabled = false;
                                    this.picPoss.Image = Properties.Resources.POSoff;
                                }


                                #endregion

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Sets The price
        /// </summary>
        public void SetPrice(decimal price) 
        {
            try
            {
                // Unlike the TextChanged handler, this raises OnPriceChanged even when the box is
                // not focused.
                this.txtPrice.Value = price;
                OnPriceChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        
        /// <summary>
        /// Sends The Request To Pos
        /// </summary>
        public async Task SendToPossAsync()
        {
            // The current enabled states are saved so the finally block can put them back.
            var priceEnabled = this.txtPrice.Enabled;
            var tafsilEnabled = this.cmbTafsil.Enabled;
            var possEnabled = this.picPoss.Enabled;
            this.txtPrice.Enabled = this.cmbTafsil.Enabled = this.picPoss.Enabled = false;

            try
            {
                // Without a terminal port nothing is sent; the null Response makes the finally
                // block restore the inputs.
                if (!HasPoss)
                {
                    this.Response = null;
                    return;
                }

                // If this throws, Response keeps its earlier value, and the finally block decides
                // from that value.
                this.Response = await factor.clsOrder.SendToPosAsync(ContextGuid, FindForm(), TafsilGuid, Price);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // Inputs are restored to their earlier state only when no response came back, so a
                // completed terminal response leaves the panel locked with the sent amount.
                if (this.Response == null)
                {
                    this.txtPrice.Enabled = priceEnabled;
                    this.cmbTafsil.Enabled = tafsilEnabled;
                    this.picPoss.Enabled = possEnabled;
                }
            }
        }

        public UcSettlement()
        {
            try
            {
                InitializeComponent();
                this.Transelate();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        
        private void txtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Space is a shortcut that fills in PriceToSuggest.
                if (e.KeyCode != Keys.Space)
                    return;

                this.txtPrice.Value = PriceToSuggest;
                OnPriceChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Value changes made in code while the box is unfocused or disabled, such as
                // SetPrice or loading, are skipped here.
                if (!this.txtPrice.Focused || !this.txtPrice.Enabled) return;

                OnPriceChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Errors from the send are caught and logged inside SendToPossAsync, so none escape this
        /// async void handler.
        /// </summary>
        private async void picPoss_Click(object sender, EventArgs e)
        {
            await this.SendToPossAsync();
        }

        private void TafsilBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null for an empty or cleared list, which maps to Guid.Empty.
                var tafsil = (EntityCache.Business.Accounting.TafsilBusiness)this.TafsilBindingSource.Current;
                this.TafsilGuid = tafsil?.Guid ?? Guid.Empty;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
