/*
 * Edits one installment record and saves it together with the group record it belongs to. The
 * constructors and factory methods set up the installment being edited (`_currentObject`), and
 * most of them also take a snapshot of it (`_originalObject`). Load copies the installment into
 * the controls. The select button and the payer box choose the account and show its name. OK
 * writes the controls back, saves the group, then the installment, then recomputes the group
 * totals. When the dialog closes without OK, Dispose maps the snapshot back onto the installment,
 * so a caller-supplied object gets its earlier values again.
 */
using AccountingDal.Access.Interfaces;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers;
using FormCustom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// ContextGuid comes from the base form and is passed to every business lookup and save in this
    /// class.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class FRMAghsateM : AccountingBaseForm
    {
        /// <summary>
        /// Reads true once this class's Dispose has started, because `_isDisposed` is set before
        /// `base.Dispose` runs.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// The installment being edited. When a caller passes one in, this is that same object, so
        /// edits made here are visible to the caller unless Dispose restores them.
        /// </summary>
        private AghsatMBusiness _currentObject = null!;
        /// <summary>
        /// Snapshot of the installment taken at construction, used by Dispose to undo edits. The
        /// group-Guid constructor leaves it null, and Dispose then skips the restore.
        /// </summary>
        private AghsatMBusiness _originalObject = null!;
        /// <summary>
        /// Group record of the installment. BTNOK_Click replaces it with the stored group or a new
        /// one before saving.
        /// </summary>
        private AghsatM_GroupBusiness _group = null!;
        /// <summary>
        /// Menu access handed on to the pickers opened by BTNSelect_Click. Only the first public
        /// constructor sets it.
        /// </summary>
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Last key event seen by the form's KeyDown. It starts as Keys.None, so Shift reads false
        /// until a key is pressed.
        /// </summary>
        private System.Windows.Forms.KeyEventArgs _key = null!;
        /// <summary>
        /// Lets Dispose run its body once, since it is reached both from FormClosed and from the
        /// normal dispose path.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Copies the installment into the controls. It runs from the Load event, after whichever
        /// constructor or factory prepared `_currentObject`.
        /// </summary>
        private async Task LoadFormDataAsync()
        {
            try
            {
                TXTDate.Text = _currentObject.DateSh;
                // New or existing, the installment shows its stored due date.
                TXTDateSarresid.Text = _currentObject.DateSarResidSh;
                TXTDescription.Text = _currentObject.Description;
                // A stored installment shows its own number. A new one (Id2 is 0) asks
                // NextId2Async for the next free number, for example 15, and shows "15".
                TXTNumber.Text = _currentObject.Id2 != 0 ? _currentObject.Id2.ToString() : (await AghsatMBusiness.NextId2Async(ContextGuid)).ToString();
                TXTPrice.Value = _currentObject.Price;
                // Payment type 2 checks the box; any other value leaves it as the designer set it.
                // BTNOK_Click writes 2 for checked and 1 for unchecked.
                if (_currentObject.TypePardakht == 2)
                    CBType.Checked = true;
                LoadCustomerName();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shows the name of the account in TafsilGuid in the payer box. Both texts are normalized
        /// with FixString and trimmed before comparing. Equal text is left alone, so
        /// TXTPardazande_TextChanged does not fire again and call back here.
        /// </summary>
        private void LoadCustomerName()
        {
            try
            {
                string tafsilName = TafsilBusiness.Get(ContextGuid, _currentObject.TafsilGuid, _token.Token)?.Name;
                tafsilName = PacketParser.Text.FixString(tafsilName).Trim();
                string th = PacketParser.Text.FixString(TXTPardazande.Text).Trim();
                if (tafsilName == th)
                    return;
                TXTPardazande.Text = tafsilName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns a one-element list holding a new AghsatMBusiness built from the current one's
        /// dates, description, account, type, number, price and user. Guid, group, payment type and
        /// month are not copied. Returns null when building it throws.
        /// </summary>
        public List<AghsatMBusiness> GetGhestM()
        {
            try
            {
                List<AghsatMBusiness> list = new List<AghsatMBusiness>();
                AghsatMBusiness ghest = new AghsatMBusiness (ContextGuid)
                {
                    Date = _currentObject.Date,
                    DateSarResid = _currentObject.DateSarResid,
                    Description = _currentObject.Description,
                    TafsilGuid = _currentObject.TafsilGuid,
                    HType = _currentObject.HType,
                    Id2 = _currentObject.Id2,
                    Price = _currentObject.Price,
                    UserGuid = _currentObject.UserGuid
                };
                list.Add(ghest);
                return list;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Restores the snapshot when the dialog did not end with OK, then releases the token and
        /// components. Errors are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                // Cancels work still running on the form's token, then drops it so it is not
                // cancelled or disposed a second time.
                _token?.Cancel();
                _token?.Dispose();
                _token = null;
                // Cancel, the close box, or an error all leave DialogResult other than OK, so the
                // caller's object is mapped back from the snapshot.
                if (DialogResult != DialogResult.OK && _originalObject != null)
                {
                    try
                    {
                        AghsatMMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject, "", default);
                        // The account Guid and type are copied by hand after the mapper, the same
                        // pair the constructor copies by hand into the snapshot.
                        _currentObject.TafsilGuid = _originalObject.TafsilGuid;
                        _currentObject.HType = _originalObject.HType;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }

                if (disposing)
                {
                    // Dispose of components or other disposable objects.
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
            }
        }
        /// <summary>
        /// Cancellation source for lookups and the installment save. BTNOK_Click swaps in one with
        /// a 60,000 ms (one minute) timeout; Dispose cancels it and sets it to null.
        /// </summary>
        private System.Threading.CancellationTokenSource _token = new System.Threading.CancellationTokenSource();
        #region Constructors
        /// <summary>
        /// Edits the given installment, or a new empty one when cls is null. It snapshots the
        /// installment for Dispose and records the menu access.
        /// </summary>
        public FRMAghsateM(string contextGuid,
            EntityCache.Business.Accounting.Aghsat.AghsatMBusiness cls, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = _menu;
                _key = new System.Windows.Forms.KeyEventArgs(Keys.None);
                _currentObject = cls ?? new AghsatMBusiness(ContextGuid);
                _originalObject = new AghsatMBusiness(ContextGuid);
                AghsatMMapper.Instance.MapAsync(contextGuid, _currentObject, _originalObject, "", default);
                _originalObject.TafsilGuid = _currentObject.TafsilGuid;
                _originalObject.HType = _currentObject.HType;
                // `_group` is still null here, so this always creates an empty group.
                // GetFactoryAsync may replace it with the stored group.
                _group ??= new AghsatM_GroupBusiness(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds a form for a new installment in an existing group and takes the account from the
        /// installment that GetByGroupGuidAsync returns. Returns null when any step throws; the
        /// error is logged.
        /// </summary>
        public static async Task<FRMAghsateM> GetFactoryAsync(string contextGuid, Guid guidGroup, bool b)
        {
            try
            {
                FRMAghsateM frm = new FRMAghsateM(contextGuid, guidGroup, b);

                var frm0 = await AghsatMBusiness.GetByGroupGuidAsync(contextGuid, guidGroup);
                frm._currentObject.TafsilGuid = frm0.TafsilGuid;
                return frm;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null!;
            }
        }

        /// <summary>
        /// Prepares an empty installment that already carries the group Guid. No snapshot is taken,
        /// so Dispose does nothing to restore.
        /// </summary>
        private FRMAghsateM(string contextGuid, Guid guidGroup, bool b) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _key = new System.Windows.Forms.KeyEventArgs(Keys.None);
                _currentObject = new AghsatMBusiness(ContextGuid);
                _group = new AghsatM_GroupBusiness(ContextGuid);

                _currentObject.GuidGroup = guidGroup;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Builds the edit form and, for a given installment, loads its stored group and attaches
        /// it with SetGroup. If the group lookup returns null, `_group` becomes null and SetGroup
        /// is skipped.
        /// </summary>
        public static async Task<FRMAghsateM> GetFactoryAsync(string contextGuid, AghsatMBusiness cls, IMenuAccess _menu)
        {
            try
            {
                FRMAghsateM frm = new FRMAghsateM(contextGuid, cls, _menu);
                if (cls != null)
                    frm._group = await AghsatM_GroupBusiness.GetAsync(contextGuid, cls.GuidGroup);
                if (frm._group != null) cls?.SetGroup(frm._group);
                return frm;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null!;
            }
        }



        /// <summary>
        /// Prefills a new installment with amount, description, due date and account, then
        /// snapshots it. Id2 is 0 and Guid is empty, so Load fetches the next number and the save
        /// creates a new Guid and group.
        /// </summary>
        public FRMAghsateM(string contextGuid, decimal price, string description, DateTime dateSarresid, Guid hGuid, PacketParser.Entities.HesabType hType) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _key = new System.Windows.Forms.KeyEventArgs(Keys.None);
                _currentObject = new AghsatMBusiness(ContextGuid);
                _group = new AghsatM_GroupBusiness(ContextGuid);
                _currentObject.Price = price;
                _currentObject.Description = description;
                _currentObject.DateSarResid = dateSarresid;
                _currentObject.TafsilGuid = hGuid;
                _currentObject.HType = hType;
                _originalObject = new AghsatMBusiness(ContextGuid);

                try
                {
                    AghsatMMapper.Instance.MapAsync(contextGuid, _currentObject, _originalObject, "", default);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        /// <summary>
        /// Checks the number, copies the controls into the installment, then saves the group before
        /// the installment. A group save error returns before the installment is written, and the
        /// finally block reports the collected result.
        /// </summary>
        public async void BTNOK_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            var isDuplicate = false;
            try
            {
                // Example: the user types 12, but 12 belongs to a different record and the next
                // free number is 40. The box is set to 40, a warning names both numbers, and the
                // dialog stays open so OK must be pressed again.
                var res1 = await AghsatMBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToInt(TXTNumber.Text));
                if (res1 != null && res1.Guid != _currentObject.Guid)
                {
                    int nextId2 = await AghsatMBusiness.NextId2Async(ContextGuid);
                    await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate($@"شماره قسط {TXTNumber.Text} تکراری می باشد {Environment.NewLine}") + PacketParser.Utilities.GetTranslate(@$"شماره {nextId2} جایگزین شماره قبلی خواهد شد"), "هشدار");
                    TXTNumber.Text = nextId2.ToString();
                    isDuplicate = true;
                    return;
                }
                _currentObject.Date = TXTDate.MiladiDate;
                _currentObject.DateSarResid = TXTDateSarresid.MiladiDate;
                _currentObject.Id2 = PacketParser.Utilities.ParseToInt(TXTNumber.Text);
                _currentObject.Price = TXTPrice.Value;
                _currentObject.Description = TXTDescription.Text;
                // The user Guid comes from the current cashier and is later copied to the group.
                _currentObject.UserGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid;
                _currentObject.TypePardakht = CBType.Checked == true ? 2 : 1;
                // The month name is derived from the date just read from TXTDate.
                _currentObject.Mounth = PacketParser.Calendar.GetMonthName(_currentObject.Date);
                // Only a new record gets a Guid and a Modified time here; an existing one keeps
                // its stored Modified, which the group then copies.
                if (_currentObject.Guid == Guid.Empty)
                {
                    _currentObject.Guid = Guid.NewGuid();
                    _currentObject.Modified = DateTime.Now;
                }
                // A new installment with no group gets a new group Guid, and the new-group branch
                // below uses it.
                if (_currentObject.GuidGroup == Guid.Empty)
                {
                    _currentObject.GuidGroup = Guid.NewGuid();
                }
                // A stored group is read back, so its other installments and accounts are kept; a
                // new group starts with this one installment, so Count is 1 and Sum its price.
                _group = await AghsatM_GroupBusiness.GetAsync(ContextGuid, _currentObject.GuidGroup)
                         ?? new AghsatM_GroupBusiness(ContextGuid) { Count = 1, Sum = _currentObject.Price };
                // The group takes its Guid, time, account and cashier from the installment, so
                // both records point to the same account.
                _group.Guid = _currentObject.GuidGroup;
                _group.Modified = _currentObject.Modified;
                _group.TafsilGuid = _currentObject.TafsilGuid;
                _group.CashierGuid = _currentObject.UserGuid;
                res.AddReturnedValue(await _group!.SaveAsync(default, true), PacketParser.Entities.ReturnedState.None, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\FRMAghsateM.cs", 222);
                // Stopping here keeps the installment unsaved when its group could not be saved.
                if (res.HasError) return;
                _token?.Cancel();
                // The previous token is cancelled before the swap so an older pending call stops.
                _token = new CancellationTokenSource(1 * 60000);
                res.AddReturnedValue(await _currentObject.SaveAsync(PacketParser.Entities.EnSystem.Accounting, _token.Token, PacketParser.Entities.Priority.Low), PacketParser.Entities.ReturnedState.None, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\FRMAghsateM.cs", 226);
                // The group's count and sum are taken again from all its installments, this one
                // included.
                if (!res.HasError) res.AddReturnedValue(await _group.UpdateSumAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception goes into the result, so the finally block shows it instead of
                // closing the form.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The dialog closes with OK only when no step reported an error and the number was
                // not replaced. Otherwise it stays open and shows the collected result.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\FRMAghsateM.cs");
                }
                else if (!isDuplicate)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// KeyPreview is on, so this sees each key before the focused control, and BTNSelect_Click
        /// reads the stored event later.
        /// </summary>
        public async void FRMAghsateM_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                _key = e;
                // Enter moves to the next field; in the description box it also submits the form.
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                    if (TXTDescription.Focused)
                        BTNOK.PerformClick();
                }
                // Keys mapped to Exit or Save press Cancel or OK, Cancel-mapped keys do nothing,
                // and other keys are handed to KeyManagment with this form.
                switch (AccountingUi.Setting.Key.Key.KeyManagment.Action(e))
                {
                    case PacketParser.Entities.ENAction.Exit:
                        BTNCancel.PerformClick();
                        break;

                    case PacketParser.Entities.ENAction.Save:
                        BTNOK.PerformClick();
                        break;

                    case PacketParser.Entities.ENAction.Cancel:
                        break;

                    default:
                        {
                            AccountingUi.Setting.Key.Key.KeyManagment km = new AccountingUi.Setting.Key.Key.KeyManagment(ContextGuid, this, 0);
                            await km.PressAsync(e);
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A Cancel result makes Dispose map the snapshot back onto the installment.
        /// </summary>
        public void BTNCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Chooses the account. If Shift was held in the last key seen, it opens the general
        /// account list and takes that account's type; otherwise it opens the customer list and
        /// sets the type to Customer. Example: Shift+Enter in an empty payer box reaches here
        /// through TXTPardazande_KeyDown with Shift set.
        /// </summary>
        public void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                TXTPardazande.Focus();

                if (_key.Shift)
                {
                    AccountingUi.Hesab.Forms.Tafsil.FRMTafsil_Main frm2 = new AccountingUi.Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, Access);
                    this.CheckVisibility("BTNSelect_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\FRMAghsateM.cs");
                    if (frm2.ShowDialog(this) == DialogResult.OK)
                    {
                        TafsilBusiness ta = TafsilBusiness.Get(ContextGuid, frm2.SelectedGuid);
                        // An account that cannot be found leaves the installment and the shown
                        // name unchanged.
                        if (ta == null)
                            return;
                        _currentObject.TafsilGuid = ta.Guid;
                        _currentObject.HType = ta.HType;
                    }
                }
                else
                {
                    // Select Customer
                    AccountingUi.Customers.Customers.FrmCustomerMainNew frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
                    this.CheckVisibility("BTNSelect_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\FRMAghsateM.cs");
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        _currentObject.TafsilGuid = frm.SelectedGuid;
                        _currentObject.HType = PacketParser.Entities.HesabType.Customer;
                    }
                }
                // Refreshes the payer box from the chosen account. Cancelling a picker reloads the
                // name of the account already set.
                LoadCustomerName();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The Got/LostFocus handlers here and below mark the focused field yellow and turn it
        /// white again on leaving.
        /// </summary>
        public void TXTPardazande_GotFocus(object sender, EventArgs e)
        {
            TXTPardazande.BackColor = System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Enter in an empty payer box opens the picker; with text present it goes to the date
        /// field and marks the key handled. Other keys pass through.
        /// </summary>
        public void TXTPardazande_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                if (TXTPardazande.Text.Trim() == "")
                {
                    BTNSelect.PerformClick();
                }
                else
                {
                    e.Handled = true;
                    TXTDate.Focus();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTPardazande_LostFocus(object sender, EventArgs e)
        {
            TXTPardazande.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Only typing counts, because the handler returns while the box is unfocused. Example:
        /// adding one character makes the text differ from the stored account's name, so the picker
        /// opens, and the name of the chosen or kept account then replaces the typed text.
        /// </summary>
        public void TXTPardazande_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTPardazande.Focused)
                {
                    return;
                }

                string tafzili = PacketParser.Text.FixString(EntityCache.Business.Accounting.TafsilBusiness.Get(ContextGuid, _currentObject.TafsilGuid).Name.Trim());
                string tafziliNew = PacketParser.Text.FixString(TXTPardazande.Text.Trim());
                if (tafzili != tafziliNew)
                {
                    BTNSelect.PerformClick();
                }

                LoadCustomerName();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTDate_GotFocus(object sender, EventArgs e)
        {
            TXTDate.BackColor = System.Drawing.Color.Yellow;
        }

        public void TXTDate_LostFocus(object sender, EventArgs e)
        {
            TXTDate.BackColor = System.Drawing.Color.White;
        }

        public void TXTNumber_GotFocus(object sender, EventArgs e)
        {
            TXTNumber.BackColor = System.Drawing.Color.Yellow;
        }

        public void TXTNumber_LostFocus(object sender, EventArgs e)
        {
            TXTNumber.BackColor = System.Drawing.Color.White;
        }

        public void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = System.Drawing.Color.Yellow;
        }

        public void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = System.Drawing.Color.White;
        }

        public void TXTDateSarresid_GotFocus(object sender, EventArgs e)
        {
            TXTDateSarresid.BackColor = System.Drawing.Color.Yellow;
        }

        public void TXTDateSarresid_LostFocus(object sender, EventArgs e)
        {
            TXTDateSarresid.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Fills the controls once the constructor or factory has set the installment.
        /// </summary>
        private async void FRMAghsateM_Load(object sender, EventArgs e)
        {

            await LoadFormDataAsync();
        }

        /// <summary>
        /// Runs Dispose at close so the snapshot restore happens at once; the guard stops a second
        /// dispose from repeating it.
        /// </summary>
        private void FRMAghsateM_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private System.ComponentModel.Container components;
        internal System.Windows.Forms.Button BTNCancel;
        internal System.Windows.Forms.Button BTNOK;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate;
        /// <summary>
        /// Parsed with ParseToInt for the duplicate check and for Id2.
        /// </summary>
        internal System.Windows.Forms.TextBox TXTNumber;
        internal System.Windows.Forms.Label Label19;
        internal System.Windows.Forms.Label Label15;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice;
        internal System.Windows.Forms.Label Label20;
        /// <summary>
        /// Holds DateSarResid; its MiladiDate is read on save.
        /// </summary>
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDateSarresid;
        internal System.Windows.Forms.Label Label10;
        internal System.Windows.Forms.TextBox TXTDescription;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox TXTPardazande;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.Button BTNSelect;
        /// <summary>
        /// Checked stores payment type 2, unchecked stores 1.
        /// </summary>
        internal System.Windows.Forms.CheckBox CBType;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        /// <summary>
        /// Lays out the controls and wires every handler above. It turns on KeyPreview for the
        /// form-level key handling and gives BTNCancel a Cancel dialog result. The dates and number
        /// set here are replaced at Load.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMAghsateM));
            BTNCancel = new System.Windows.Forms.Button();
            BTNOK = new System.Windows.Forms.Button();
            GroupBox1 = new System.Windows.Forms.GroupBox();
            CBType = new System.Windows.Forms.CheckBox();
            BTNSelect = new System.Windows.Forms.Button();
            TXTDateSarresid = new FormCustom.CurrencyTextBox.DateBoxFa();
            TXTDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            TXTNumber = new System.Windows.Forms.TextBox();
            TXTPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTPardazande = new System.Windows.Forms.TextBox();
            TXTDescription = new System.Windows.Forms.TextBox();
            Label19 = new System.Windows.Forms.Label();
            Label15 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            Label1 = new System.Windows.Forms.Label();
            Label10 = new System.Windows.Forms.Label();
            Label20 = new System.Windows.Forms.Label();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            GroupBox1.SuspendLayout();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            //
            // BTNCancel
            //
            BTNCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BTNCancel.Image = (System.Drawing.Image)resources.GetObject("BTNCancel.Image");
            BTNCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            BTNCancel.Location = new System.Drawing.Point(12, 312);
            BTNCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new System.Drawing.Size(100, 38);
            BTNCancel.TabIndex = 2;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[&لغو]";
            BTNCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            BTNCancel.UseVisualStyleBackColor = true;
            BTNCancel.Click += new System.EventHandler(BTNCancel_Click);
            //
            // BTNOK
            //
            BTNOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            BTNOK.Image = (System.Drawing.Image)resources.GetObject("BTNOK.Image");
            BTNOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            BTNOK.Location = new System.Drawing.Point(118, 312);
            BTNOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new System.Drawing.Size(100, 38);
            BTNOK.TabIndex = 1;
            BTNOK.TabStop = false;
            BTNOK.Text = "[&ثبت ]";
            BTNOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            BTNOK.UseVisualStyleBackColor = true;
            BTNOK.Click += new System.EventHandler(BTNOK_Click);
            //
            // GroupBox1
            //
            GroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            GroupBox1.Controls.Add(CBType);
            GroupBox1.Controls.Add(BTNSelect);
            GroupBox1.Controls.Add(TXTDateSarresid);
            GroupBox1.Controls.Add(TXTDate);
            GroupBox1.Controls.Add(TXTNumber);
            GroupBox1.Controls.Add(TXTPrice);
            GroupBox1.Controls.Add(TXTPardazande);
            GroupBox1.Controls.Add(TXTDescription);
            GroupBox1.Controls.Add(Label19);
            GroupBox1.Controls.Add(Label15);
            GroupBox1.Controls.Add(Label2);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Controls.Add(Label10);
            GroupBox1.Controls.Add(Label20);
            GroupBox1.Location = new System.Drawing.Point(12, 13);
            GroupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            GroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            GroupBox1.Size = new System.Drawing.Size(597, 291);
            GroupBox1.TabIndex = 0;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "[مشخصات طرف حساب]";
            //
            // CBType
            //
            CBType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            CBType.Location = new System.Drawing.Point(169, 247);
            CBType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            CBType.Name = "CBType";
            CBType.Size = new System.Drawing.Size(301, 33);
            CBType.TabIndex = 53;
            CBType.Text = "[نحوه تسویه اقساط کسر از حقوق باشد]";
            CBType.UseVisualStyleBackColor = true;
            //
            // BTNSelect
            //
            BTNSelect.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)178);
            BTNSelect.Location = new System.Drawing.Point(7, 22);
            BTNSelect.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new System.Drawing.Size(44, 32);
            BTNSelect.TabIndex = 2;
            BTNSelect.Text = "...";
            BTNSelect.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            BTNSelect.UseVisualStyleBackColor = true;
            BTNSelect.Click += new System.EventHandler(BTNSelect_Click);
            //
            // TXTDateSarresid
            //
            TXTDateSarresid.AllowNull = false;
            TXTDateSarresid.BackcolorTooltip = System.Drawing.Color.Red;
            TXTDateSarresid.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDateSarresid.EnterToTab = true;
            TXTDateSarresid.EscToClose = true;
            TXTDateSarresid.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            TXTDateSarresid.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDateSarresid.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            TXTDateSarresid.FocusForeColor = System.Drawing.Color.Blue;
            TXTDateSarresid.FocusTextSelect = true;
            TXTDateSarresid.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTDateSarresid.Location = new System.Drawing.Point(288, 98);
            TXTDateSarresid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTDateSarresid.MessageEmptyShowDialog = false;
            TXTDateSarresid.MessegeEmpty = "";
            TXTDateSarresid.MessegeEmptyInFormRight = true;
            TXTDateSarresid.MessegeEmptyShowInForm = false;
            TXTDateSarresid.MiladiDate = new System.DateTime(2023, 4, 3, 19, 31, 33, 209);
            TXTDateSarresid.Name = "TXTDateSarresid";
            TXTDateSarresid.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TXTDateSarresid.ShowNameOfDayOnToolTip = false;
            TXTDateSarresid.ShowToolTipText = false;
            TXTDateSarresid.Size = new System.Drawing.Size(181, 29);
            TXTDateSarresid.TabIndex = 8;
            TXTDateSarresid.Text = "4/3/2023 1";
            TXTDateSarresid.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TXTDateSarresid.TootTipDelay = 500;
            TXTDateSarresid.GotFocus += new System.EventHandler(TXTDateSarresid_GotFocus);
            TXTDateSarresid.LostFocus += new System.EventHandler(TXTDateSarresid_LostFocus);
            //
            // TXTDate
            //
            TXTDate.AllowNull = false;
            TXTDate.BackcolorTooltip = System.Drawing.Color.Red;
            TXTDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDate.EnterToTab = true;
            TXTDate.EscToClose = true;
            TXTDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Normal;
            TXTDate.FocusBackColor = System.Drawing.Color.Yellow;
            TXTDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            TXTDate.FocusForeColor = System.Drawing.Color.Blue;
            TXTDate.FocusTextSelect = true;
            TXTDate.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTDate.Location = new System.Drawing.Point(288, 60);
            TXTDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTDate.MessageEmptyShowDialog = false;
            TXTDate.MessegeEmpty = "";
            TXTDate.MessegeEmptyInFormRight = true;
            TXTDate.MessegeEmptyShowInForm = false;
            TXTDate.MiladiDate = new System.DateTime(2023, 4, 3, 19, 31, 33, 218);
            TXTDate.Name = "TXTDate";
            TXTDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TXTDate.ShowNameOfDayOnToolTip = false;
            TXTDate.ShowToolTipText = false;
            TXTDate.Size = new System.Drawing.Size(181, 29);
            TXTDate.TabIndex = 4;
            TXTDate.Text = "4/3/2023 1";
            TXTDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TXTDate.TootTipDelay = 500;
            TXTDate.GotFocus += new System.EventHandler(TXTDate_GotFocus);
            TXTDate.LostFocus += new System.EventHandler(TXTDate_LostFocus);
            //
            // TXTNumber
            //
            TXTNumber.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTNumber.ForeColor = System.Drawing.Color.Black;
            TXTNumber.Location = new System.Drawing.Point(7, 60);
            TXTNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTNumber.MaxLength = 7;
            TXTNumber.Name = "TXTNumber";
            TXTNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TXTNumber.Size = new System.Drawing.Size(143, 29);
            TXTNumber.TabIndex = 6;
            TXTNumber.Text = "00001";
            TXTNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TXTNumber.GotFocus += new System.EventHandler(TXTNumber_GotFocus);
            TXTNumber.LostFocus += new System.EventHandler(TXTNumber_LostFocus);
            //
            // TXTPrice
            //
            TXTPrice.AllowEmpty = true;
            TXTPrice.BackColor = System.Drawing.Color.White;
            TXTPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(255, 255, 128);
            TXTPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            TXTPrice.BackcolorTooltip = System.Drawing.Color.Red;
            TXTPrice.CurrencyFormat = "N0";
            TXTPrice.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTPrice.ForeColor = System.Drawing.Color.Black;
            TXTPrice.ForeColorTooltip = System.Drawing.Color.Black;
            TXTPrice.GetColoresFromSettingDLL = true;
            TXTPrice.HandleKeydown = false;
            TXTPrice.Location = new System.Drawing.Point(286, 135);
            TXTPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTPrice.MaxLength = 19;
            TXTPrice.Name = "TXTPrice";
            TXTPrice.SendShiftTabAfterDown = true;
            TXTPrice.SendShiftTabAfterEnter = false;
            TXTPrice.SendTabAfterEnter = false;
            TXTPrice.SendTabAfterUP = true;
            TXTPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            TXTPrice.ShowToolTipText = true;
            TXTPrice.Size = new System.Drawing.Size(184, 29);
            TXTPrice.TabIndex = 10;
            TXTPrice.Text = "0";
            TXTPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTPrice.ToolTipPostFix = "";
            TXTPrice.TootTipDelay = 10000;
            TXTPrice.Value = 0m;
            //
            // TXTPardazande
            //
            TXTPardazande.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTPardazande.Location = new System.Drawing.Point(35, 23);
            TXTPardazande.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTPardazande.MaxLength = 11;
            TXTPardazande.Name = "TXTPardazande";
            TXTPardazande.Size = new System.Drawing.Size(434, 29);
            TXTPardazande.TabIndex = 1;
            TXTPardazande.TextChanged += new System.EventHandler(TXTPardazande_TextChanged);
            TXTPardazande.GotFocus += new System.EventHandler(TXTPardazande_GotFocus);
            TXTPardazande.KeyDown += new System.Windows.Forms.KeyEventHandler(TXTPardazande_KeyDown);
            TXTPardazande.LostFocus += new System.EventHandler(TXTPardazande_LostFocus);
            //
            // TXTDescription
            //
            TXTDescription.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            TXTDescription.Location = new System.Drawing.Point(7, 172);
            TXTDescription.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            TXTDescription.MaxLength = 250;
            TXTDescription.Multiline = true;
            TXTDescription.Name = "TXTDescription";
            TXTDescription.Size = new System.Drawing.Size(462, 67);
            TXTDescription.TabIndex = 12;
            TXTDescription.GotFocus += new System.EventHandler(TXTDescription_GotFocus);
            TXTDescription.LostFocus += new System.EventHandler(TXTDescription_LostFocus);
            //
            // Label19
            //
            Label19.BackColor = System.Drawing.Color.Transparent;
            Label19.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label19.Location = new System.Drawing.Point(160, 60);
            Label19.Name = "Label19";
            Label19.Size = new System.Drawing.Size(125, 32);
            Label19.TabIndex = 5;
            Label19.Text = "[&شماره :]";
            Label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // Label15
            //
            Label15.BackColor = System.Drawing.Color.Transparent;
            Label15.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label15.Location = new System.Drawing.Point(477, 135);
            Label15.Name = "Label15";
            Label15.Size = new System.Drawing.Size(125, 32);
            Label15.TabIndex = 9;
            Label15.Text = "[&مبلغ :]";
            Label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // Label2
            //
            Label2.BackColor = System.Drawing.Color.Transparent;
            Label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label2.Location = new System.Drawing.Point(477, 23);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(125, 32);
            Label2.TabIndex = 0;
            Label2.Text = "[&پردازنده :]";
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // Label1
            //
            Label1.BackColor = System.Drawing.Color.Transparent;
            Label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label1.Location = new System.Drawing.Point(477, 172);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(125, 32);
            Label1.TabIndex = 11;
            Label1.Text = "[ش&رح :]";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // Label10
            //
            Label10.BackColor = System.Drawing.Color.Transparent;
            Label10.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label10.Location = new System.Drawing.Point(477, 98);
            Label10.Name = "Label10";
            Label10.Size = new System.Drawing.Size(125, 32);
            Label10.TabIndex = 7;
            Label10.Text = "[تاریخ &سررسید :]";
            Label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // Label20
            //
            Label20.BackColor = System.Drawing.Color.Transparent;
            Label20.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)178);
            Label20.Location = new System.Drawing.Point(477, 60);
            Label20.Name = "Label20";
            Label20.Size = new System.Drawing.Size(125, 32);
            Label20.TabIndex = 3;
            Label20.Text = "[تاریخ &صدور :]";
            Label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // PanelEx1
            //
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(621, 363);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 36;
            //
            // FRMAghsateM
            //
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(621, 363);
            Controls.Add(PanelEx1);
            Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMAghsateM";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[اقساط مشتریان]";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMAghsateM_FormClosed);
            Load += new System.EventHandler(FRMAghsateM_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(FRMAghsateM_KeyDown);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
