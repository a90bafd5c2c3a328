/*
 * Runs one settlement row for a Bank or Sandogh hesab type. InitAsync loads active Tafsil records
 * off the UI thread, then sets up the combo, label and enabled states through BeginInvoke once the
 * host form has a handle. Picking a record updates TafsilGuid through the binding source's
 * CurrentChanged event. Typed amounts, the Space key suggestion and SetPrice all raise
 * OnPriceChanged. For Bank rows whose record has a PortName, SendToPossAsync passes TafsilGuid and
 * Price to clsOrder and keeps the answer in Response, so InitAsync must finish first.
 */
using AccountingUi.factor;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;

using System;
using System.Drawing;

using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Sell_.Forms.Billing
{
    public partial class UcSettlement : UserControl
    {
        /// <summary>
        /// Raised with no arguments after each price change the row reports; the returned task is
        /// not awaited here, so the caller carries on at once.
        /// </summary>
        public event Func<Task> OnPriceChanged;

        public decimal Price
        { get
            {
                return txtPrice.Value;
            } 
        }
        /// <summary>
        /// Amount written into the box when the user presses Space; InitAsync seeds it from its
        /// price argument, which is not put into the box itself.
        /// </summary>
        public decimal PriceToSuggest { get; set; }
        public string ContextGuid { get; private set; }

        /// <summary>
        /// Follows the binding source's current item and is Guid.Empty when the list is cleared or
        /// empty.
        /// </summary>
        public Guid TafsilGuid { get; private set; }

        /// <summary>
        /// True only for Bank rows whose default record was found and has a PortName; false for
        /// Sandogh rows and until InitAsync's UI step runs.
        /// </summary>
        public bool HasPoss { get; private set; }

        public PacketParser.PosToPc.PcPossGenericResponseModel Response { get; private set; }

        public async Task InitAsync(string contextGuid, HesabType hType, Guid? defTafsilGuid,bool hasAccessToChange, decimal price, bool isResotOfMoney, CancellationToken token=default)
        {
            try
            {
                // Any other type throws into the outer catch, where it is only logged and the row
                // stays unfilled.
                if (hType != HesabType.Bank && hType != HesabType.Sandogh)
                    throw new ArgumentException("Htype is:" + hType.GetDisplay());
                this.PriceToSuggest = price;
                ContextGuid = contextGuid;
                TafsilFilter filter = new TafsilFilter();

                filter.Status = true;
                switch (hType)
                {
                    case HesabType.Sandogh: filter.HesabType = HesabType.Sandogh; break;
                    case HesabType.Bank: filter.HesabType = HesabType.Bank; break;
                }

                var list = await TafsilBusiness.GetAllAsync(contextGuid, EnSystem.Accounting, filter, token);
                BankBusiness bank = default;
                // The bank record is fetched only for Bank rows with a non-empty default; without
                // it the UI step below clears the list and locks the row.
                if (defTafsilGuid != default && defTafsilGuid != Guid.Empty && hType == HesabType.Bank) 
                {
                    bank = await BankBusiness.GetAsync(contextGuid, defTafsilGuid.Value, token);
                }
                if (this.FindForm().IsDisposed || token.IsCancellationRequested)
                    return;
                // Polls every 100 ms until the form has a handle, because BeginInvoke needs one;
                // disposal or cancellation between polls ends the wait.
                while (this.FindForm().IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (this.FindForm().IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (this.FindForm().IsDisposed || token.IsCancellationRequested)
                    return;
                // The token is checked again inside the action because the queued work may run
                // after cancellation.
                this.BeginInvoke(new Action(() =>
                {
                    if (this.FindForm().IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        new ToolTip().SetToolTip(picPoss, "ارسال به کارتخوان".GetTranslate());
                        // Assigning the list raises CurrentChanged, so TafsilGuid first takes the
                        // first record's Guid before any default is selected below.
                        TafsilBindingSource.DataSource = list?.ToSortableBindingList(token);
                        cmbTafsil.Enabled = hasAccessToChange;
                        switch (hType)
                        {
                            case HesabType.Sandogh:
                                if (isResotOfMoney)
                                {
                                    lblText.Text = "برگشت وجه:".GetTranslate();
                                    txtPrice.Enabled = false;

                                }
                                else
                                {
                                    lblText.Text = "نقدی:".GetTranslate();
                                }
                                picPoss.Visible = false;
                                // Selecting by value moves the binding source's current item,
                                // which sets TafsilGuid to the default.
                                if (defTafsilGuid != default && defTafsilGuid != Guid.Empty)
                                    cmbTafsil.SelectedValue = defTafsilGuid.Value;
                                break;
                            case HesabType.Bank:
                                lblText.Text = "کارتخوان:".GetTranslate();
                                picPoss.Visible = true;
                                if (defTafsilGuid != default && defTafsilGuid != Guid.Empty)
                                    cmbTafsil.SelectedValue = defTafsilGuid.Value;
                                HasPoss = !string.IsNullOrEmpty(bank?.PortName);
                                // Example: a Bank row whose default record has an empty PortName
                                // keeps its list but gets HasPoss false, all three inputs disabled
                                // and the off image; if no record came back, the list is also
                                // emptied, leaving TafsilGuid as Guid.Empty.
                                if(bank is null|| string.IsNullOrEmpty(bank?.PortName))
                                {
                                    if (bank is null)
                                    {
                                        TafsilBindingSource.DataSource = default;
                                    }
                                    this.picPoss.Enabled = this.txtPrice.Enabled = this.cmbTafsil.Enabled = false;
                                    picPoss.Image = Properties.Resources.POSoff;
                                }
                                break;
                        }
                    }
                    catch (Exception c)
                    {
                        Log.Error(c, "");
                    }
                }));
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }

        }

        /// <summary>
        /// Raises OnPriceChanged directly because TextChanged forwards only edits made in a
        /// focused, enabled box.
        /// </summary>
        public void SetPrice(decimal price)
        {
            try
            {
                txtPrice.Value = price;
                OnPriceChanged?.Invoke();
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
        }

        /// <summary>
        /// Locks the three inputs while the send runs, saving their earlier states so the finally
        /// block can restore them.
        /// </summary>
        public async Task SendToPossAsync()
        {
            var priceEnabled = this.txtPrice.Enabled;
            var tafsilEnabled = this.cmbTafsil.Enabled;
            var possEnabled = this.picPoss.Enabled;
            this.txtPrice.Enabled = this.cmbTafsil.Enabled = this.picPoss.Enabled = false;
            try
            {
                // Clearing Response here makes the finally block restore the saved states.
                if (HasPoss == false)
                {
                    Response = default;
                    return;
                }
                // If this throws, the error is logged and Response keeps whatever an earlier send
                // stored.
                this.Response = await clsOrder.SendToPosAsync(ContextGuid,this.FindForm(),TafsilGuid, Price);

            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
            finally
            {
                // A non-null terminal answer leaves the amount, account and terminal button locked
                // for good. They return to their earlier state only when no answer arrived: no
                // terminal, a failed send or a null result.
                if (Response == default)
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
                // Translation runs after InitializeComponent so that the child controls already
                // exist.
                ControlUtilities.Transelate(this);
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
        }

        private void txtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Space replaces the typed amount with PriceToSuggest; for example, a suggestion
                // of 150000 fills the box with 150000 and notifies listeners.
                if (e.KeyCode != Keys.Space)
                    return;
                this.txtPrice.Value = PriceToSuggest;
                OnPriceChanged?.Invoke();
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }

        }

        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips changes made from code or while the box is locked, so SetPrice and the
                // Space key raise the event themselves.
                if (txtPrice.Focused == false || txtPrice.Enabled == false)
                    return;
                OnPriceChanged?.Invoke();
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
        } 
        private async void picPoss_Click(object sender, EventArgs e)
        {
            // SendToPossAsync logs errors from the send itself, so this async void handler does
            // not surface them.
            await SendToPossAsync();
        }

        private void TafsilBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // A null current item, as after the data source is cleared, maps to Guid.Empty.
                TafsilBusiness business = TafsilBindingSource.Current as TafsilBusiness;
                this.TafsilGuid = business?.Guid ?? Guid.Empty;
            }
            catch (Exception c)
            {
                Log.Error(c, "");
            }
        }
    }
}
