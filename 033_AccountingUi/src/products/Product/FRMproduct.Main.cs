/*
 * Backs a product edit form: the constructor and factory seed the edited product and any first
 * barcode, the load handler decides add mode and re-points pending barcodes at the product, and
 * the control handlers keep units, group, technical values, barcodes and files in step with the
 * shared state in _currentProduct, _barcodeList, FileInfoList and the _v2Guid.._v4Guid fields.
 * Handlers check _inload so that controls filled in code do not write back or trigger refreshes.
 * SetMultiVahed and SetTechnicalInfo copy the edited values onto _currentProduct, and
 * SetMultiVahed returns its errors in a ReturnedSaveFuncInfo without touching the product when any
 * are found. Background loads take _closeToken and test IsDisposed, and the close handler cancels
 * every token so that late results do not reach disposed controls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Assistance;
using AccountingUi.Products.Product.ProductsVahed;
using AccountingUi.Products.products_group;
using AccountingUi.Tolid;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product
{
    /// <summary>
    /// The product form's main piece: its constructor and the handlers its designer hooks
    /// (units, groups, barcodes, the eight technical-info lists, images, the production formula).
    /// Loading is Frmproduct.FormLoad.cs, filling FRMProduct.ShowInfo.cs, saving FRMProduct.OkButton.cs.
    /// </summary>
    public partial class FRMproduct
    {
        /// <summary>
        /// barcode: a barcode that no product has yet (the sale form offers to define it); it becomes
        /// the new product's first barcode.
        /// </summary>
        public FRMproduct(string contextGuid, ProductBusiness prd, string barcode = "", IMenuAccess menu = null) : base(contextGuid)
        {
            _formLoaded = new TaskCompletionSource<bool>();
            InitializeComponent();
            Access = menu;
            _currentProduct = prd;
            // The list starts empty so that both the barcode argument and BTNBarcode_Add_Click can
            // append to it. When prd is null, the seeded barcode gets Guid.Empty as PrdGuid, and
            // FRMproduct_Load re-points it once a product exists.
            _barcodeList = new List<BarcodeBusiness>();
            FileInfoList = new List<FileInfoBusiness>();
            ucprdName1.ContextGuid = contextGuid;
            ucTaxStuff1.OnStuffSelected += UcTaxStuff1_OnStuffSelected;
            // Whitespace-only input adds nothing, and the stored code is trimmed, so " 123 " is
            // saved as "123". The barcode is a single New row with a quantity of 1.
            if (!string.IsNullOrWhiteSpace(barcode))
                _barcodeList.Add(new BarcodeBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(), BarCode = barcode.Trim(), PrdGuid = prd?.Guid ?? Guid.Empty, Quantity = 1,
                    CreateDate = DateTime.Now, ChangeStatus = EntityChangeSt.New
                });
        }

        /// <summary>
        /// The form of a variation (prd) of masterProduct, opened from the variation manager; barcode
        /// as in the constructor.
        /// </summary>
        public static async Task<FRMproduct> GetFactoryAsync(string contextGuid, ProductBusiness prd, IMenuAccess menu,
            string barcode, ProductBusiness masterProduct)
        {
            // The three-argument overload builds the form. A null result means no form could be
            // made, and that null is passed straight back to the caller.
            var frm = await GetFactoryAsync(contextGuid, prd, menu);
            if (frm == null) return null;
            frm._masterProduct = masterProduct;
            // Unlike the constructor, PrdGuid is read from the built form's current product rather
            // than from the prd argument.
            if (!string.IsNullOrWhiteSpace(barcode))
                frm._barcodeList.Add(new BarcodeBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(), BarCode = barcode.Trim(), PrdGuid = frm._currentProduct.Guid, Quantity = 1,
                    CreateDate = DateTime.Now, ChangeStatus = EntityChangeSt.New
                });
            return frm;
        }

        /// <summary>The product's tax code and tax name as metadata rows, which the variation manager saves with the master.</summary>
        public Dictionary<Guid, List<Tuple<string, string, EnDataType>>> ChildMetaDataDictionary =>
            _currentProduct == null ? null : new Dictionary<Guid, List<Tuple<string, string, EnDataType>>>
            {
                { _currentProduct.Guid, _currentProduct.GetTaxMetaDataList() }
            };

        /// <summary>True while one of the technical-info lists has the focus (the arrow keys stay with it).</summary>
        private bool TFocused { get; set; }

        /// <summary>
        /// Cancelled in FRMproduct_FormClosed. Barcode reloads, unit and label refreshes, and
        /// group-change work all receive this token so they stop once the form is gone.
        /// </summary>
        private readonly CancellationTokenSource _closeToken = new CancellationTokenSource();

        #region Load / close

        private void FRMproduct_Load(object sender, EventArgs e)
        {
            // Add mode covers both a missing product and one still marked New. It decides where
            // focus lands first and whether a group change suggests a new code.
            _isAdd = _currentProduct == null || _currentProduct.ChangeStatus == EntityChangeSt.New;
            // Barcodes seeded before the product existed may carry Guid.Empty, so every pending
            // barcode is pointed at the current product before the grid shows them.
            if (_barcodeList.Count > 0 && _currentProduct != null)
                _barcodeList.ForEach(b => b.PrdGuid = _currentProduct.Guid);
            FRMProduct_Load(sender, e);
            // The barcode grid fill is started without awaiting; the discard keeps the load
            // handler synchronous.
            _ = ReloadBarcodeAsync(_closeToken.Token);
        }

        private void FRMproduct_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Every pending async operation is cancelled. The null-conditional calls cover tokens
            // that were never created because their operation never ran.
            _closeToken.Cancel();
            _displayRelatedProductNameToken?.Cancel();
            _updateTechnicalInfoToken?.Cancel();
            _loadTechnicalInfoToken?.Cancel();
            // The timer is stopped so that a pending tick cannot move focus on a closed form.
            Timer1.Stop();
        }

        private void BTNCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that the caller of ShowDialog receives Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SetCurrectFocus()
        {
            // A new product with an empty name starts in the name box; any other case starts in
            // the code box.
            if (_isAdd && string.IsNullOrEmpty(TXTName.Text)) TXTName.Focus();
            else TXTCode.Focus();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            // The timer fires once: it stops itself and then focuses the name box.
            Timer1.Stop();
            TXTName.Focus();
        }

        private Task UpdateProductsVahedAsync(Guid vahedGuid, CancellationToken token = default) => FillVahed(token, vahedGuid);

        private Task UpdateGroupAsync() => REagGroupsEntryProducts();

        private Task UpdateTecknicalInfoLabelsAsync(CancellationToken token = default) => FillVariableLable(token);

        private async void TabControl1_SelectedTabChanged(object sender, DevComponents.DotNetBar.SuperTabStripSelectedTabChangedEventArgs e)
        {
            // Images load only when tab TP6 is opened and FileInfoList is empty. A product with no
            // stored files therefore queries again on every visit, because LoadImageFileAsync
            // replaces the list with another empty one.
            if (TabControl1.SelectedTab == TP6 && _currentProduct != null && !FileInfoList.Any())
                await LoadImageFileAsync();
        }

        #endregion

        #region Code / name

        private void pictureBox2_Click(object sender, EventArgs e) => _ = SuggestCodeAsync();

        private async Task SuggestCodeAsync()
        {
            try
            {
                // The group chosen in the combo wins, then the product's own group, then
                // Guid.Empty when neither exists.
                var group = CMBGP.SelectedValue is Guid g ? g : _currentProduct?.GuidGroup ?? Guid.Empty;
                TXTCode.Text = (await ProductBusiness.GetNextCodeAsync(ContextGuid, group)).ToString();
            }
            catch (Exception ex)
            {
                // On failure the exception is only logged, and the code box keeps its previous
                // text.
                Log.Error(ex, "");
            }
        }

        private void TXTCode_GotFocus(object sender, EventArgs e)
        {
            // This handler is shared by several text boxes: the name and description boxes switch
            // to a Persian keyboard, and every other box switches to English.
            SetInputLanguage(sender == TXTName || sender == TXTDescription ? "fa" : "en");
            // Selecting all the text lets the first keystroke replace the old value.
            if (sender is TextBox txt) txt.SelectAll();
        }

        private void TXTCode_lostfocus(object sender, EventArgs e)
        {
            // Although the handler is shared, only leaving the code box refreshes the product
            // entry check.
            if (sender == TXTCode) REagProductsEntry();
        }

        private void TXTCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Suppressing the key press keeps the Enter key from reaching the text box; focus then
            // moves on to the name.
            e.SuppressKeyPress = true;
            TXTName.Focus();
        }

        /// <summary>Persian and Arabic digits typed in the code box are stored as Latin digits.</summary>
        private void TXTCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each digit keeps its offset within its range. For example, Persian '۵' minus '۰'
            // gives 5, and '0' plus 5 gives '5'. The second range does the same for Arabic-Indic
            // digits.
            if (e.KeyChar >= '۰' && e.KeyChar <= '۹') e.KeyChar = (char)('0' + (e.KeyChar - '۰'));
            else if (e.KeyChar >= '٠' && e.KeyChar <= '٩') e.KeyChar = (char)('0' + (e.KeyChar - '٠'));
        }

        private void TXTCode_TextChanged(object sender, EventArgs e)
        {
            // While the form is filling its controls, text changes do not trigger the product
            // entry check.
            if (!_inload) REagProductsEntry();
        }

        private async void TXTName_TextChanged(object sender, EventArgs e)
        {
            // Similar names are looked up only while the user is typing in the box; text set
            // during load or from code is ignored.
            if (_inload || !TXTName.Focused) return;
            await ucprdName1.ShowSimilarAsync(TXTName.Text);
        }

        private void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter closes the suggestion list and moves on to the group combo.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                ucprdName1.Visible = false;
                CMBGP.Focus();
            }
            else if (e.KeyCode == Keys.Escape && ucprdName1.Visible)
            {
                // Escape is consumed only when the suggestion list is open. Otherwise it is left
                // unhandled for the rest of the form.
                e.Handled = true;
                ucprdName1.Visible = false;
            }
        }

        #endregion

        #region Group / unit

        private async void BTNGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // The new group dialog starts at the root level, with the product's type, or
                // Product when there is no current product yet.
                var frm = new FRMProductsGroup(new PrdGroupBusiness(ContextGuid)
                {
                    ParentGuid = Guid.Empty, Type = _currentProduct?.Type ?? EnProductType.Product
                });
                this.CheckVisibility(nameof(BTNGroup_Click));
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                // The group list is refreshed before the new guid is selected so that the combo
                // already contains that value. The selection then fires
                // CMBGP_SelectedValueChanged.
                await UpdateGroupAsync();
                CMBGP.SelectedValue = frm.PrdGroupGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMBGP_SelectedValueChanged(object sender, EventArgs e)
        {
            // Changes are ignored during load, without a product, or while the selected value is
            // not a Guid.
            if (_inload || _currentProduct == null || !(CMBGP.SelectedValue is Guid group)) return;
            _currentProduct.GuidGroup = group;
            // The technical-info labels depend on the product's group, so they are refilled after
            // each group change.
            await FillVariableLable(_closeToken.Token);
            // Only new products receive a suggested code, so editing an existing product never
            // replaces its code.
            if (_isAdd) await SuggestCodeAsync();
        }

        private async void BTNVahed_Click(object sender, EventArgs e)
        {
            var guid = await SelectVahedAsync();
            // Guid.Empty from the selector means the dialog was cancelled or failed, and the unit
            // combo is left as it was.
            if (guid != Guid.Empty) await UpdateProductsVahedAsync(guid, _closeToken.Token);
        }

        /// <summary>
        /// The multi-unit button opens the same unit selection as the main unit button.
        /// </summary>
        private void BTNMultiVahed_Click(object sender, EventArgs e) => BTNVahed_Click(sender, e);

        /// <summary>Opens the unit list in select mode; Guid.Empty when nothing was chosen.</summary>
        private async Task<Guid> SelectVahedAsync()
        {
            try
            {
                var frm = new FRMProductsVahedMain(ContextGuid, true);
                this.CheckVisibility(nameof(SelectVahedAsync));
                if (frm.ShowDialog(this) != DialogResult.OK) return Guid.Empty;
                // The cached unit list is reloaded after the dialog returns OK, so the form works
                // from the list as it is after the dialog.
                _lstPrdVahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, true);
                return frm.SelectedGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Errors are logged and reported as no choice, the same as a cancel.
                return Guid.Empty;
            }
        }

        private void CMBVahed_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts as Tab, and Insert opens the unit selector.
            if (e.KeyCode == Keys.Enter) SendKeys.Send("{Tab}");
            else if (e.KeyCode == Keys.Insert) BTNVahed.PerformClick();
        }

        private void CMBVahed_SelectedValueChanged_1(object sender, EventArgs e)
        {
            if (_inload || _currentProduct == null || !(CMBVahed.SelectedValue is Guid vahed)) return;
            _currentProduct.GuidVahed = vahed;
            // The base unit follows the main unit. The Equals check skips setting a value the
            // combo already holds, and nothing happens while the base combo has no items.
            if (CMBVahedBase.Items.Count > 0 && !Equals(CMBVahedBase.SelectedValue, vahed)) CMBVahedBase.SelectedValue = vahed;
        }

        private void CMBVahedBase_SelectedValueChanged(object sender, EventArgs e)
        {
            // The labels beside the second to fourth units all show the base unit, since each
            // ratio is measured against it.
            LB_VahedPaye2.Text = LB_VahedPaye3.Text = LB_VahedPaye4.Text = CMBVahedBase.Text;
        }

        /// <summary>
        /// Levels 2, 3 and 4 map to the second, third and fourth unit rows. The delete links clear
        /// a row with Guid.Empty and empty texts.
        /// </summary>
        private async void Btn_SelectV2_Click(object sender, EventArgs e) => await SelectOtherVahedAsync(2);
        private async void Btn_SelectV3_Click(object sender, EventArgs e) => await SelectOtherVahedAsync(3);
        private async void Btn_SelectV4_Click(object sender, EventArgs e) => await SelectOtherVahedAsync(4);
        private void LLb_DelV2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => SetOtherVahed(2, Guid.Empty, "", "");
        private void LLb_DelV3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => SetOtherVahed(3, Guid.Empty, "", "");
        private void LLb_DelV4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => SetOtherVahed(4, Guid.Empty, "", "");

        private async Task SelectOtherVahedAsync(int level)
        {
            var guid = await SelectVahedAsync();
            if (guid == Guid.Empty) return;
            var vahed = await PrdVahedBusiness.GetAsync(ContextGuid, guid);
            // A newly chosen unit starts with a ratio of "1". If the unit cannot be found, its
            // name is left blank.
            SetOtherVahed(level, guid, vahed?.Name ?? "", "1");
        }

        /// <summary>
        /// Any level other than 2 to 4 falls through the switch and changes nothing.
        /// </summary>
        private void SetOtherVahed(int level, Guid guid, string name, string qt)
        {
            switch (level)
            {
                case 2: _v2Guid = guid; TxtBox_V2name.Text = name; TxtBox_VQt2.Text = qt; break;
                case 3: _v3Guid = guid; TxtBox_V3name.Text = name; TxtBox_VQt3.Text = qt; break;
                case 4: _v4Guid = guid; TxtBox_V4name.Text = name; TxtBox_VQt4.Text = qt; break;
            }
        }

        /// <summary>
        /// Copies the second to fourth units and their ratios to the product. A unit with a ratio of
        /// zero or less, or the base unit again, is an error.
        /// </summary>
        private ReturnedSaveFuncInfo SetMultiVahed()
        {
            // All three levels are read first, so every error is collected before the method
            // decides whether to proceed.
            var ret = new ReturnedSaveFuncInfo();
            // With no base unit selected, this is Guid.Empty, and the same-as-base check can then
            // never match a chosen unit.
            var baseVahed = CMBVahed.SelectedValue is Guid g ? g : Guid.Empty;
            (Guid guid, decimal qt) Read(Guid guid, TextBox txtQt, string title)
            {
                // An empty level yields (Guid.Empty, 0) and raises no error, so unused rows are
                // allowed.
                if (guid == Guid.Empty) return (Guid.Empty, 0);
                var qt = Utilities.ParseToDecimal(txtQt.Text, 0, 3);
                // Both checks can fail for one level. For example, a second unit equal to the base
                // with a ratio of "0" adds two errors.
                if (qt <= 0) ret.AddError(EnSystem.Accounting, Utilities.GetTranslate("ضریب " + title + " باید بیشتر از صفر باشد ."), "", nameof(SetMultiVahed));
                if (guid == baseVahed) ret.AddError(EnSystem.Accounting, Utilities.GetTranslate(title + " با واحد پایه یکسان است ."), "", nameof(SetMultiVahed));
                return (guid, qt);
            }
            var v2 = Read(_v2Guid, TxtBox_VQt2, "واحد دوم");
            var v3 = Read(_v3Guid, TxtBox_VQt3, "واحد سوم");
            var v4 = Read(_v4Guid, TxtBox_VQt4, "واحد چهارم");
            // If any error was found, the product is left exactly as it was.
            if (ret.HasError) return ret;
            // An empty unit is stored as null, and its ratio is stored as it was read, which is 0
            // for an empty level.
            _currentProduct.V2Guid = v2.guid == Guid.Empty ? null : v2.guid;
            _currentProduct.V2Qt = v2.qt;
            _currentProduct.V3Guid = v3.guid == Guid.Empty ? null : v3.guid;
            _currentProduct.V3Qt = v3.qt;
            _currentProduct.V4Guid = v4.guid == Guid.Empty ? null : v4.guid;
            _currentProduct.V4Qt = v4.qt;
            return ret;
        }

        #endregion

        #region Technical info (eight lists)

        /// <summary>
        /// Numbers 1 to 7 map to their own combo, and every other value, including 8, maps to CMT8.
        /// </summary>
        private ComboBox TechnicalCombo(int n) => n switch
        {
            1 => CMT1, 2 => CMT2, 3 => CMT3, 4 => CMT4, 5 => CMT5, 6 => CMT6, 7 => CMT7, _ => CMT8
        };

        /// <summary>The list number (1..8) of a technical-info button: the digit at the end of its panel's name (PNLT1..PNLT8).</summary>
        private static short TechnicalIndex(object sender) =>
            (short)((sender as Control)?.Parent?.Name is { Length: > 0 } name && char.IsDigit(name[name.Length - 1]) ? name[name.Length - 1] - '0' : 1);

        /// <summary>
        /// Fills list cmtno with the values of that technical type stored for any product (an empty
        /// first row means none) and selects the product's own value t, then enables its buttons.
        /// </summary>
        private async Task LoadTechnicalInfoAsync(short cmtno, PrdTechnicalBusiness t, CancellationToken token = default)
        {
            try
            {
                // Stored names are trimmed, blanks are dropped, duplicates are removed and the
                // rest are sorted. A null result becomes an empty list.
                var names = (await PrdTechnicalBusiness.GetAllAsync(ContextGuid, cmtno, true, token))?
                                .Select(q => q.Name?.Trim()).Where(q => !string.IsNullOrEmpty(q)).Distinct().OrderBy(q => q).ToList()
                            ?? new List<string>();
                // The product's own value is appended after sorting if it is not among the stored
                // names, so it can still be selected.
                if (!string.IsNullOrWhiteSpace(t?.Name) && !names.Contains(t.Name.Trim())) names.Add(t.Name.Trim());
                // The blank first row stands for "no value" and is what the delete button selects.
                names.Insert(0, "");
                // Nothing is touched once the form has been closed or the load has been cancelled.
                if (IsDisposed || token.IsCancellationRequested) return;
                void Fill()
                {
                    var cmb = TechnicalCombo(cmtno);
                    cmb.DataSource = names;
                    cmb.SelectedItem = t?.Name?.Trim() ?? "";
                    TechnicalPanel(cmtno).Enabled = true;
                }
                while (!IsHandleCreated && !IsDisposed) await Task.Delay(100, token);
                // Fill runs on the UI thread because this continuation may not be on it.
                if (!IsDisposed) Invoke(new MethodInvoker(Fill));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// As with TechnicalCombo, any number outside 1 to 7 maps to PNLT8.
        /// </summary>
        private Control TechnicalPanel(int n) => n switch
        {
            1 => PNLT1, 2 => PNLT2, 3 => PNLT3, 4 => PNLT4, 5 => PNLT5, 6 => PNLT6, 7 => PNLT7, _ => PNLT8
        };

        /// <summary>
        /// Copies the eight chosen technical values to the product: its technical list (saved with
        /// it) and the T1..T8 texts; an empty choice drops that value.
        /// </summary>
        private void SetTechnicalInfo()
        {
            // Text is read rather than SelectedItem, so a value typed into the combo is also
            // taken.
            string Value(int n) => TechnicalCombo(n).Text?.Trim() ?? "";
            // All eight lists are passed to the product, empty values included.
            for (short n = 1; n <= 8; n++)
                _currentProduct.AddToTechnicalList(Value(n), n);
            _currentProduct.T1 = Value(1);
            _currentProduct.T2 = Value(2);
            _currentProduct.T3 = Value(3);
            _currentProduct.T4 = Value(4);
            _currentProduct.T5 = Value(5);
            _currentProduct.T6 = Value(6);
            _currentProduct.T7 = Value(7);
            _currentProduct.T8 = Value(8);
        }

        /// <summary>A new value for this list, chosen for the product.</summary>
        private void BTNAddT1_Click(object sender, EventArgs e)
        {
            // The list number comes from the name of the button's panel, so one handler serves all
            // eight lists.
            var n = TechnicalIndex(sender);
            var name = "";
            // Cancelling the dialog or entering a blank title leaves the list unchanged.
            if (InputBoxCSharp.ShowInputDialog(ref name, Utilities.GetTranslate("عنوان جدید")) != DialogResult.OK ||
                string.IsNullOrWhiteSpace(name)) return;
            SetTechnicalChoice(n, null, name.Trim());
        }

        /// <summary>Corrects the text of the product's value in this list.</summary>
        private void BTNEditT1_Click(object sender, EventArgs e)
        {
            var n = TechnicalIndex(sender);
            var old = TechnicalCombo(n).Text?.Trim() ?? "";
            // With no value selected, there is nothing to rename.
            if (old.Length == 0) return;
            var name = old;
            if (InputBoxCSharp.ShowInputDialog(ref name, Utilities.GetTranslate("ویرایش عنوان")) != DialogResult.OK ||
                string.IsNullOrWhiteSpace(name)) return;
            // The old text is replaced in the list only; the renamed value reaches the product
            // through SetTechnicalInfo.
            SetTechnicalChoice(n, old, name.Trim());
        }

        /// <summary>The product has no value in this list any more.</summary>
        private void BTNDeleteT1_Click(object sender, EventArgs e) => TechnicalCombo(TechnicalIndex(sender)).SelectedItem = "";

        /// <summary>Puts name in list n (in place of replaced when given) and selects it.</summary>
        private void SetTechnicalChoice(short n, string replaced, string name)
        {
            var cmb = TechnicalCombo(n);
            // A copy of the bound list is edited and then bound again, so the combo picks up the
            // new items. A combo with no list starts from the blank row alone.
            var names = (cmb.DataSource as List<string>)?.ToList() ?? new List<string> { "" };
            // If the replaced text is not in the list, Remove does nothing and the new name is
            // simply added.
            if (replaced != null) names.Remove(replaced);
            // Existing names are not duplicated, and a new name goes to the end rather than into
            // sorted order.
            if (!names.Contains(name)) names.Add(name);
            cmb.DataSource = names;
            cmb.SelectedItem = name;
        }

        private void Cmt_GotFocus(object sender, EventArgs e)
        {
            // TFocused marks that a technical list has focus; technical values are typed with a
            // Persian keyboard.
            TFocused = true;
            SetInputLanguage("fa");
        }

        private void Cmt_LostFocus(object sender, EventArgs e) => TFocused = false;

        private void CMT1_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT2_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT3_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT4_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT5_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT6_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT7_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT8_GotFocus(object sender, EventArgs e) => Cmt_GotFocus(sender, e);
        private void CMT1_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT2_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT3_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT4_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT5_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT6_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT7_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        private void CMT8_LostFocus(object sender, EventArgs e) => Cmt_LostFocus(sender, e);
        /// <summary>
        /// Each combo passes its own list number to the shared key handler.
        /// </summary>
        private void CMT1_KeyDown(object sender, KeyEventArgs e) => CmtKey(1, e);
        private void CMT2_KeyDown(object sender, KeyEventArgs e) => CmtKey(2, e);
        private void CMT3_KeyDown(object sender, KeyEventArgs e) => CmtKey(3, e);
        private void CMT4_KeyDown(object sender, KeyEventArgs e) => CmtKey(4, e);
        private void CMT5_KeyDown(object sender, KeyEventArgs e) => CmtKey(5, e);
        private void CMT6_KeyDown(object sender, KeyEventArgs e) => CmtKey(6, e);
        private void CMT7_KeyDown(object sender, KeyEventArgs e) => CmtKey(7, e);
        private void CMT8_KeyDown(object sender, KeyEventArgs e) => CmtKey(8, e);

        /// <summary>Enter moves on; Insert, F7 and Delete add, edit and delete a value of list n.</summary>
        private void CmtKey(int n, KeyEventArgs e)
        {
            // The key handler finds its buttons by name prefix inside list n's panel. A missing
            // button makes the key do nothing, because of the null-conditional call.
            var buttons = TechnicalPanel(n).Controls.OfType<Button>().ToList();
            switch (e.KeyCode)
            {
                case Keys.Enter: SendKeys.Send("{Tab}"); break;
                // The Add prefix is matched ignoring case, while the Edit and Delete prefixes use
                // the default comparison.
                case Keys.Insert: buttons.FirstOrDefault(b => b.Name.StartsWith("BTNAdd", StringComparison.OrdinalIgnoreCase))?.PerformClick(); break;
                case Keys.F7: buttons.FirstOrDefault(b => b.Name.StartsWith("BTNEdit"))?.PerformClick(); break;
                case Keys.Delete: buttons.FirstOrDefault(b => b.Name.StartsWith("BTNDelete"))?.PerformClick(); break;
            }
        }

        #endregion

        #region Number boxes

        private void NumberBox_GotFocus(object sender, EventArgs e)
        {
            // Number boxes use an English keyboard and select all their text so the first
            // keystroke replaces it.
            SetInputLanguage("en");
            if (sender is TextBox txt) txt.SelectAll();
        }

        /// <summary>Leaves a plain number in the box (0 when it is not one).</summary>
        private void NumberBox_LostFocus(object sender, EventArgs e)
        {
            // Text that does not parse becomes "0". The invariant culture always writes '.' as the
            // decimal point, so 12.5 shows as "12.5".
            if (sender is TextBox txt) txt.Text = Utilities.ParseToDecimal(txt.Text, 0, 3).ToString(CultureInfo.InvariantCulture);
        }

        private void NumberBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Enter acts as Tab, and the key press is suppressed so the box does not receive it.
            e.SuppressKeyPress = true;
            SendKeys.Send("{Tab}");
        }

        /// <summary>A percent of 100 or more shows in red (the save stores it as 0).</summary>
        private void Percent_TextChanged(object sender, EventArgs e)
        {
            // For example, "150" turns red and "99.5" stays in the normal color.
            if (sender is TextBox txt)
                txt.ForeColor = Utilities.ParseToDecimal(txt.Text, 0, 3) >= 100 ? System.Drawing.Color.Red : System.Drawing.SystemColors.WindowText;
        }

        private void TXTVisitorPercent_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTVisitorPercent2_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTVisitorPercent3_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTVisitorPercent4_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTDiscountPercent_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTHeight_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTWidth_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTWeight_GotFocus(object sender, EventArgs e) => NumberBox_GotFocus(sender, e);
        private void TXTVisitorPercent_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTVisitorPercent2_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTVisitorPercent3_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTVisitorPercent4_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTDiscountPercent_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTHeight_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTWidth_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTWeight_LostFocus(object sender, EventArgs e) => NumberBox_LostFocus(sender, e);
        private void TXTVisitorPercent_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTVisitorPercent2_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTVisitorPercent3_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTVisitorPercent4_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTDiscountPercent_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTHeight_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTWidth_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        private void TXTWeight_KeyDown(object sender, KeyEventArgs e) => NumberBox_KeyDown(sender, e);
        /// <summary>
        /// Only the first visitor percent box and the discount percent box are wired to the
        /// red-color check.
        /// </summary>
        private void TXTVisitorPercent_TextChanged(object sender, EventArgs e) => Percent_TextChanged(sender, e);
        private void TXTDiscountPercent_TextChanged(object sender, EventArgs e) => Percent_TextChanged(sender, e);

        /// <summary>Switches the keyboard to the first installed language of the culture prefix ("fa", "en").</summary>
        private static void SetInputLanguage(string prefix)
        {
            try
            {
                // The first installed language whose culture name starts with the prefix wins; for
                // example "fa-IR" matches "fa". If none matches, the keyboard is left unchanged.
                var lang = InputLanguage.InstalledInputLanguages.Cast<InputLanguage>()
                    .FirstOrDefault(l => l.Culture.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
                if (lang != null) InputLanguage.CurrentInputLanguage = lang;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Kind / tax / formula

        private void CHBMaliat_CheckedChanged(object sender, EventArgs e)
        {
            // Both the tax and duty percent boxes are enabled only while the tax checkbox is
            // ticked.
            TXTMaliatPercent.Enabled = TXTAvarezPercent.Enabled = CHBMaliat.Checked;
        }

        private async void rbtnAttribute_CheckedChanged(object sender, EventArgs e)
        {
            // The variations panel follows the attribute radio button, and it is loaded again with
            // the product's attribute guids each time the button becomes checked.
            ucAllVariations.Visible = rbtnAttribute.Checked;
            if (rbtnAttribute.Checked && _currentProduct != null)
                await ucAllVariations.InitAsync(ContextGuid, await _currentProduct.GetAttributeGuidListAsync());
        }

        private void rbtnCompositeProduct_CheckedChanged(object sender, EventArgs e)
        {
            // The composite-product group is editable only while the composite radio button is
            // checked.
            grpCompositProduct.Enabled = rbtnCompositeProduct.Checked;
        }

        private async void btnAddTolidFormula_Click(object sender, EventArgs e)
        {
            var frm = new FRMFormulaMain(ContextGuid, true, Access);
            // In select mode, a cancel or an empty selection keeps the current formula.
            if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty) return;
            TolidFormulaGuid = frm.SelectedGuid;
            await LoadTolidFormulaAsync();
        }

        private async void btnRemoveTolidFormula_Click(object sender, EventArgs e)
        {
            // Clearing the formula guid and reloading removes the formula from the product's
            // display.
            TolidFormulaGuid = null;
            await LoadTolidFormulaAsync();
        }

        #endregion

        #region Barcodes

        private Task ReloadBarcodeAsync(CancellationToken token)
        {
            // Nothing is drawn after the form has closed or the token has been cancelled.
            if (IsDisposed || token.IsCancellationRequested) return Task.CompletedTask;
            void Fill()
            {
                // The grid is rebuilt from _barcodeList each time, so row i always shows list item
                // i; SelectedBarcode depends on this.
                DGBarcode.Rows.Clear();
                foreach (var b in _barcodeList ?? new List<BarcodeBusiness>())
                    DGBarcode.Rows.Add(b.BarCode, b.Name, b.Quantity);
            }
            // Invoke is used only when a handle exists and the call is off the UI thread.
            // Otherwise the grid is filled directly.
            if (IsHandleCreated && InvokeRequired) Invoke(new MethodInvoker(Fill)); else Fill();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The selected row's index picks the list item. No current row, or an index beyond the
        /// list, yields null.
        /// </summary>
        private BarcodeBusiness SelectedBarcode =>
            DGBarcode.CurrentRow != null && DGBarcode.CurrentRow.Index < (_barcodeList?.Count ?? 0) ? _barcodeList[DGBarcode.CurrentRow.Index] : null;

        private async void BTNBarcode_Add_Click(object sender, EventArgs e)
        {
            var code = "";
            if (InputBoxCSharp.ShowInputDialog(ref code, Utilities.GetTranslate("بارکد")) != DialogResult.OK) return;
            // The code is trimmed and passed through CheckBarcode, and an empty result aborts the
            // add.
            code = BarcodeBusiness.CheckBarcode(code?.Trim() ?? "");
            if (string.IsNullOrEmpty(code)) return;
            // A code already in this form's list is rejected. A stored code is rejected only if it
            // belongs to another product: an unknown code falls back to the current guid and
            // passes.
            if (_barcodeList.Any(b => b.BarCode == code) ||
                ((await BarcodeBusiness.GetAsync(ContextGuid, code))?.PrdGuid ?? _currentProduct.Guid) != _currentProduct.Guid)
            {
                MessageBox.Show(Utilities.GetTranslate("این بارکد قبلا ثبت شده است ."), Utilities.GetTranslate("پیغام سیستم"));
                return;
            }
            // Ordinal is the count before the add, so the first barcode gets 0 and the second gets
            // 1.
            _barcodeList.Add(new BarcodeBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(), BarCode = code, PrdGuid = _currentProduct.Guid, Quantity = 1, CreateDate = DateTime.Now,
                Ordinal = (short)_barcodeList.Count, ChangeStatus = EntityChangeSt.New
            });
            await ReloadBarcodeAsync(_closeToken.Token);
        }

        private async void BTNBarcode_Edit_Click(object sender, EventArgs e)
        {
            var item = SelectedBarcode;
            if (item == null) return;
            // The quantity is shown in the invariant format so it parses back the same way.
            var qt = item.Quantity.ToString(CultureInfo.InvariantCulture);
            if (InputBoxCSharp.ShowInputDialog(ref qt, Utilities.GetTranslate("مقدار") + " " + item.BarCode) != DialogResult.OK) return;
            var value = Utilities.ParseToDecimal(qt, 0, 3);
            // A zero, negative or unparseable quantity leaves the barcode unchanged.
            if (value <= 0) return;
            item.Quantity = value;
            // A barcode that has not been saved keeps New, and any other barcode becomes Edited.
            if (item.ChangeStatus != EntityChangeSt.New) item.ChangeStatus = EntityChangeSt.Edited;
            await ReloadBarcodeAsync(_closeToken.Token);
        }

        private async void BTNBarcode_Delete_Click(object sender, EventArgs e)
        {
            var item = SelectedBarcode;
            if (item == null) return;
            // The barcode is removed from the in-memory list only, and the grid is rebuilt from
            // what remains.
            _barcodeList.Remove(item);
            await ReloadBarcodeAsync(_closeToken.Token);
        }

        #endregion

        #region Images and content

        /// <summary>Loads the product's files; the first active picture goes to PIC, the others to the image grid.</summary>
        private async Task LoadImageFileAsync()
        {
            try
            {
                // A product still marked New has no stored files, so nothing is fetched.
                if (_currentProduct == null || _currentProduct.ChangeStatus == EntityChangeSt.New) return;
                FileInfoList = await FileInfoBusiness.GetAsync(ContextGuid, _currentProduct.Guid, FileManagement_Parts.PicPrd);
                // The first active file becomes the main picture, and a product with none shows an
                // empty PIC.
                var main = FileInfoList.FirstOrDefault(p => p.Status);
                PIC.Image = main != null ? await FileInfoCreator.GetImageFromFileInfo(main) : null;
                // The grid lists every file except the main one, inactive files included.
                fileInfoBusinessBindingSource.DataSource = FileInfoList.Where(p => p != main).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void LLAddPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => await LoadFromFileAsync();

        private void LLDelPic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only active product pictures are switched off; files attached under other parts are
            // left alone.
            foreach (var file in FileInfoList.Where(p => p.Part == FileManagement_Parts.PicPrd && p.Status))
                file.Status = false;
            PIC.Image = null;
        }

        /// <summary>
        /// Clicking the picture opens the picture menu at the mouse position.
        /// </summary>
        private void PIC_Click(object sender, EventArgs e) => CMAPic.Show(Cursor.Position);

        private async void CMASearchPic_Click(object sender, EventArgs e) => await LoadFromFileAsync();

        /// <summary>Opens the picture dialog on the first removable drive (a camera or flash memory).</summary>
        private async void CMARemovableDrive_Click(object sender, EventArgs e)
        {
            // Only the first removable drive that is ready is used. Its root becomes the starting
            // folder of the picture dialog.
            var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.DriveType == DriveType.Removable && d.IsReady);
            if (drive == null)
            {
                MessageBox.Show(Utilities.GetTranslate("حافظه جانبی یافت نشد ."), Utilities.GetTranslate("پیغام سیستم"));
                return;
            }
            FD.InitialDirectory = drive.RootDirectory.FullName;
            await LoadFromFileAsync();
        }

        /// <summary>Takes the newest picture on the first removable drive without a dialog.</summary>
        private async void CMARemovableDriveLast_Click(object sender, EventArgs e)
        {
            try
            {
                var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.DriveType == DriveType.Removable && d.IsReady);
                // The drive's whole folder tree is searched for the listed picture types, compared
                // in lower case, and the file with the latest write time is taken. No drive or no
                // picture leads to the message below.
                var last = drive?.RootDirectory.EnumerateFiles("*.*", SearchOption.AllDirectories)
                    .Where(f => new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp" }.Contains(f.Extension.ToLowerInvariant()))
                    .OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                if (last == null)
                {
                    MessageBox.Show(Utilities.GetTranslate("تصویری در حافظه جانبی یافت نشد ."), Utilities.GetTranslate("پیغام سیستم"));
                    return;
                }
                await AddImageFileAsync(last.FullName, true);
            }
            catch (Exception ex)
            {
                // Errors such as unreadable folders during the search are only logged.
                Log.Error(ex, "");
            }
        }

        /// <summary>Adds a picture file to the product: the main picture (PIC) or one of the others (the grid).</summary>
        private async Task AddImageFileAsync(string path, bool isMain)
        {
            var file = new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };
            var res = await FileInfoCreator.CreateFileInfo(ContextGuid, file, path, ENCompressedMode.Normal,
                _currentProduct.Guid, FileManagement_Parts.PicPrd);
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
                return;
            }
            if (isMain)
            {
                // The earlier active pictures are switched off, so the new file is the only active
                // one; the first-active rule in LoadImageFileAsync then picks it as main.
                foreach (var old in FileInfoList.Where(p => p.Status)) old.Status = false;
                PIC.Image = await FileInfoCreator.GetImageFromFileInfo(file);
            }
            FileInfoList.Add(file);
            // Here isMain is false, so the filter passes every file and the grid is rebound to the
            // whole FileInfoList.
            if (!isMain) fileInfoBusinessBindingSource.DataSource = FileInfoList.Where(p => p.Status && p.Guid != file.Guid || !isMain).ToList();
        }

        private async void BTNAdd_Image_Click(object sender, EventArgs e)
        {
            FD.Multiselect = true;
            // The dialog filter offers the common picture types and WebP.
            FD.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG;|WebP|*.WebP;";
            if (FD.ShowDialog(this) != DialogResult.OK) return;
            // Each chosen file is added as a secondary picture, one after another in the order the
            // dialog returns them.
            foreach (var path in FD.FileNames) await AddImageFileAsync(path, false);
        }

        private void BTNDelete_Image_Click(object sender, EventArgs e)
        {
            // Nothing is selected in the image grid, so there is nothing to delete.
            if (!(fileInfoBusinessBindingSource.Current is FileInfoBusiness file)) return;
            // The file is switched off and removed from the grid, but it stays in FileInfoList
            // with Status false.
            file.Status = false;
            fileInfoBusinessBindingSource.Remove(file);
            Pic_Others.Image = null;
        }

        private async Task ShowOtherImageAsync()
        {
            // With no current row, the preview is cleared.
            Pic_Others.Image = fileInfoBusinessBindingSource.Current is FileInfoBusiness file
                ? await FileInfoCreator.GetImageFromFileInfo(file)
                : null;
        }

        /// <summary>
        /// Clicks, row entry and selection changes all refresh the preview of the current secondary
        /// picture.
        /// </summary>
        private async void DG_Images_CellClick(object sender, DataGridViewCellEventArgs e) => await ShowOtherImageAsync();
        private async void DG_Images_RowEnter(object sender, DataGridViewCellEventArgs e) => await ShowOtherImageAsync();
        /// <summary>
        /// The delete button is enabled only while a grid row is selected.
        /// </summary>
        private void DG_Images_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e) => BTNDelete_Image.Enabled = DG_Images.SelectedRows.Count > 0;
        private async void DG_Images_SelectionChanged(object sender, EventArgs e) => await ShowOtherImageAsync();
        private void DG_Images_Enter(object sender, EventArgs e) => SetInputLanguage("en");

        /// <summary>Attaches any file (a catalogue, a data sheet) to the product.</summary>
        private async void picAppendFile_Click(object sender, EventArgs e)
        {
            using var dlg = new OpenFileDialog();
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
            // The attachment is titled with its file name and stored under the Other part, so it
            // never appears in PIC or the picture grid.
            var file = new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid(), Title = Path.GetFileName(dlg.FileName) };
            var res = await FileInfoCreator.CreateFileInfo(ContextGuid, file, dlg.FileName, ENCompressedMode.Normal,
                _currentProduct.Guid, FileManagement_Parts.Other);
            // On error, the message is shown and the file is not added to FileInfoList.
            if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res);
            else FileInfoList.Add(file);
        }

        private void BTNQuckText_Click(object sender, EventArgs e)
        {
            var text = _currentProduct.QuickText;
            // The text is kept only when the dialog returns OK; the full content button below
            // follows the same pattern.
            if (InputBoxCSharp.ShowInputDialog(ref text, BTNQuckText.Text) == DialogResult.OK) _currentProduct.QuickText = text;
        }

        private void BTNFullContent_Click(object sender, EventArgs e)
        {
            var text = _currentProduct.FullContent;
            if (InputBoxCSharp.ShowInputDialog(ref text, BTNFullContent.Text) == DialogResult.OK) _currentProduct.FullContent = text;
        }

        #endregion

        #region Reports and scale

        /// <summary>The product's turnover (kardex) report.</summary>
        private void mnuGozareshGardesh_Click(object sender, EventArgs e)
        {
            // The report is opened with the kardex type set to Both.
            var frm = new Report.FRMProductsReport(ContextGuid, Report.FRMProductsReport.KardexType.Both, Access);
            this.CheckVisibility(nameof(mnuGozareshGardesh_Click));
            frm.ShowDialog(this);
        }

        private void LBLOrderPoint_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The order point report is opened as a modal dialog over this form.
            var frm = new Report.PointOrder.FRMProductOrderPoint(ContextGuid, Access);
            this.CheckVisibility(nameof(LBLOrderPoint_LinkClicked));
            frm.ShowDialog(this);
        }

        /// <summary>
        /// A scale product (ScaleSt) needs a numeric code, which is what the scale's PLU holds; the
        /// scale itself is loaded from the product list's "send to scale".
        /// </summary>
        private Task<ReturnedSaveFuncInfo> SaveScaleAsync(ProductBusiness product)
        {
            var ret = new ReturnedSaveFuncInfo();
            // The result is only a warning, so saving can still go ahead. For example, a scale
            // product with code 0 gets the warning.
            if (product.ScaleSt && product.Code <= 0)
                ret.AddWarning(Utilities.GetTranslate("کد کالای ترازو باید عددی باشد ."), nameof(SaveScaleAsync));
            // The check is synchronous, and its result is wrapped in a completed task.
            return Task.FromResult(ret);
        }

        #endregion
    }
}
