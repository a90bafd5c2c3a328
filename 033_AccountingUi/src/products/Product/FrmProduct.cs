using AccountingUi.Products.Product.UC;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers;
using FormCustom.CurrencyTextBox;
using JALLEDEX;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Access;
using Serilog;
using AccountingUi.Products.Variation;

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : FormCustom.AccountingBaseForm
    {

        #region Variables

        public ProductBusiness _currentProduct;
        /// <summary>
        /// Compared against _currentProduct. GetFactoryAsync always builds it from defaults and
        /// never from the passed product.
        /// </summary>
        public ProductBusiness _originalProductOnFormInitialization;
        public ProductBusiness _masterProduct;

        /// <summary>
        /// Completed by the Load handler so code waiting for the UI can proceed. It must be created
        /// before the form loads.
        /// </summary>
        private TaskCompletionSource<bool> _formLoaded;

        private IEnumerable<PrdVahedBusiness> _lstPrdVahed;
        private IEnumerable<PrdGroupBusiness> LstGroup;
        private List<PrdAnbarRelationBusiness> _LStPrdAnbarRelation;

        #endregion
        private Guid _v2Guid;
        private Guid _v3Guid;
        private Guid _v4Guid;
        private List<BarcodeBusiness> _barcodeList;

        private bool _inload;
        private bool _isAdd;

        private List<FileInfoBusiness> _fileInfoList;
        public List<ProductAttributeRelationModel> ProductAttributeRelations { get; private set; }

        public List<FileInfoBusiness> FileInfoList
        {
            get { return _fileInfoList; }
            // Assigning null stores an empty list, so readers of FileInfoList never get null once
            // it has been set.
            set { _fileInfoList = value ?? new List<FileInfoBusiness>(); }
        }

        private PrdTechnicalBusiness T1 { get; set; }
        private PrdTechnicalBusiness T2 { get; set; }
        private PrdTechnicalBusiness T3 { get; set; }
        private PrdTechnicalBusiness T4 { get; set; }
        private PrdTechnicalBusiness T5 { get; set; }
        private PrdTechnicalBusiness T6 { get; set; }
        private PrdTechnicalBusiness T7 { get; set; }
        private PrdTechnicalBusiness T8 { get; set; }

        #region Controls

        internal DevComponents.DotNetBar.ButtonX BTNCancel;
        internal DevComponents.DotNetBar.ButtonX BTNOK;
        internal OpenFileDialog FD;
        internal BindingSource ProductsgroupBindingSource;
        internal BindingSource ProductsvahedBindingSource;
        internal ContextMenuStrip CM;
        internal ToolStripMenuItem mnuGozareshGardesh;
        internal ToolTip ToolTip1;
        internal ContextMenuStrip CMAPic;
        internal ToolStripMenuItem CMASearchPic;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem CMARemovableDrive;
        internal ToolStripMenuItem CMARemovableDriveLast;
        internal ToolStripSeparator ToolStripSeparator2;
        internal System.Windows.Forms.Timer Timer1;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.SuperTabControl TabControl1;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel1;
        internal DevComponents.DotNetBar.PanelEx PanelEx6;
        internal GroupBox GroupBox1;
        internal Label LBLCode;
        internal DevComponents.DotNetBar.ButtonX BTNVahed;
        internal DevComponents.DotNetBar.ButtonX BTNGroup;
        internal ComboBox CMBGP;
        internal ComboBox CMBVahed;
        internal TextBox TXTCode;
        internal TextBox TXTName;
        internal Label Label4;
        internal Label Label3;
        internal Label Label2;
        internal Label Label1;
        internal Label Label20;
        internal DateBoxFa TXTDateCreate;
        internal GroupBox GroupBox4;
        internal LinkLabel LLAddPic;
        internal LinkLabel LLDelPic;
        internal PictureBox PIC;
        internal TextBox TXTDescription;
        internal Label Label9;
        internal GroupBox grpSellPrice;
        internal TextBoxFa TXTSell8;
        internal TextBoxFa TXTSell7;
        internal TextBoxFa TXTSell6;
        internal TextBoxFa TXTSell5;
        internal TextBoxFa TXTSell4;
        internal TextBoxFa TXTSell2;
        internal TextBoxFa TXTSell3;
        internal TextBoxFa TXTSell1;
        internal Label LBLSell8;
        internal Label LBLSell7;
        internal Label LBLSell6;
        internal Label LBLSell5;
        internal Label LBLSell4;
        internal Label LBLSell3;
        internal Label LBLSell2;
        internal Label LBLSell1;
        internal DevComponents.DotNetBar.SuperTabItem TP1;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel5;
        internal DevComponents.DotNetBar.PanelEx Panel_Barcode;
        internal PictureBox PictureBox1;
        internal DevComponents.DotNetBar.ButtonX BTNBarcode_Delete;
        internal DevComponents.DotNetBar.ButtonX BTNBarcode_Edit;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGBarcode;
        internal DevComponents.DotNetBar.ButtonX BTNBarcode_Add;
        internal DevComponents.DotNetBar.SuperTabItem TP5;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel4;
        internal DevComponents.DotNetBar.PanelEx PanelEx4;
        internal GroupBox GroupBox8;
        internal CheckBox CHBAutoSell;
        internal CheckBox CHBTarazo;
        internal CheckBox CHBSerial;
        internal Label Label12;
        internal RadioButton RBVEnable;
        internal RadioButton RBVDisable;
        internal RadioButton RBVDepotDefault;
        internal Label Label11;
        internal DevComponents.DotNetBar.SuperTabItem TP4;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel3;
        internal DevComponents.DotNetBar.PanelEx PanelEx3;
        internal Label Label13;
        internal DevComponents.DotNetBar.ButtonX BTNMultiVahed;
        internal ComboBox CMBVahedBase;
        internal Label Label8;
        internal Label Label10;
        internal DevComponents.DotNetBar.SuperTabItem TP3;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel2;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal GroupBox GroupBox6;
        internal ComboBox CMT8;
        internal ComboBox CMT7;
        internal ComboBox CMT6;
        internal ComboBox CMT5;
        internal ComboBox CMT4;
        internal ComboBox CMT3;
        internal ComboBox CMT2;
        internal ComboBox CMT1;
        internal Label LBLTec8;
        internal Label LBLTec6;
        internal Label LBLTec7;
        internal Label LBLTec5;
        internal Label LBLTec4;
        internal Label LBLTec2;
        internal Label LBLTec3;
        internal Label LBLTec1;
        internal GroupBox GroupBox5;
        internal TextBox TXTVisitorPercent3;
        internal TextBox TXTHeight;
        internal TextBox TXTVisitorPercent4;
        internal Label Label17;
        internal TextBox TXTWeight;
        internal TextBox TXTVisitorPercent2;
        internal TextBox TXTWidth;
        internal TextBox TXTVisitorPercent;
        internal Label Label5;
        internal Label Label21;
        internal TextBox TXTDiscountPercent;
        internal Label Label18;
        internal Label Label14;
        internal Label Label16;
        internal Label Label6;
        internal Label Label7;
        internal GroupBox GroupBox2;
        internal TextBoxFa TXTLastBuy;
        internal Label Label15;
        internal TextBoxFa TXTBuy3;
        internal TextBoxFa TXTBuy1;
        internal TextBoxFa TXTBuy2;
        internal Label LBLBuy3;
        internal Label LBLBuy2;
        internal Label LBLBuy1;
        internal DevComponents.DotNetBar.SuperTabItem TP2;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel6;
        internal DevComponents.DotNetBar.SuperTabItem TP6;
        internal DevComponents.DotNetBar.PanelEx PanelEx7;
        internal DevComponents.DotNetBar.ButtonX BTNQuckText;
        internal DevComponents.DotNetBar.ButtonX BTNFullContent;
        internal Label Label19;
        internal PictureBox Pic_Others;
        internal DevComponents.DotNetBar.ButtonX BTNDelete_Image;
        internal DevComponents.DotNetBar.ButtonX BTNAdd_Image;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DG_Images;
        internal DataGridViewTextBoxColumn DGBarcode_Barcode;
        internal DataGridViewTextBoxColumn DGBarcode_Title;
        internal DataGridViewTextBoxColumn DGBarcode_QT;
        internal DevComponents.DotNetBar.PanelEx PNLT1;
        internal Button BTNAddT1;
        internal Button BTNEditT1;
        internal Button BTNDeleteT1;
        internal DevComponents.DotNetBar.PanelEx PNLT8;
        internal Button BTNADDT8;
        internal Button BTNEditT8;
        internal Button BTNDeleteT8;
        internal DevComponents.DotNetBar.PanelEx PNLT7;
        internal Button BTNADDT7;
        internal Button BTNEditT7;
        internal Button BTNDeleteT7;
        internal DevComponents.DotNetBar.PanelEx PNLT6;
        internal Button BTNADDT6;
        internal Button BTNEditT6;
        internal Button BTNDeleteT6;
        internal DevComponents.DotNetBar.PanelEx PNLT5;
        internal Button BTNADDT5;
        internal Button BTNEditT5;
        internal Button BTNDeleteT5;
        internal DevComponents.DotNetBar.PanelEx PNLT4;
        internal Button BTNADDT4;
        internal Button BTNEditT4;
        internal Button BTNDeleteT4;
        internal DevComponents.DotNetBar.PanelEx PNLT3;
        internal Button BTNADDT3;
        internal Button BTNEditT3;
        internal Button BTNDeleteT3;
        internal DevComponents.DotNetBar.PanelEx PNLT2;
        internal Button BTNADDT2;
        internal Button BTNEditT2;
        internal Button BTNDeleteT2;
        internal CheckBox CHBSpecial;
        internal Label LB_VahedPaye4;
        internal Label Label29;
        internal DevComponents.DotNetBar.ButtonX Btn_SelectV4;
        internal Label Label30;
        internal Label LB_VahedPaye3;
        internal Label Label26;
        internal DevComponents.DotNetBar.ButtonX Btn_SelectV3;
        internal Label Label27;
        internal Label LB_VahedPaye2;
        internal Label Label23;
        internal DevComponents.DotNetBar.ButtonX Btn_SelectV2;
        internal Label Label22;
        internal LinkLabel LLb_DelV3;
        internal LinkLabel LLb_DelV4;
        internal LinkLabel LLb_DelV2;
        internal TextBox TxtBox_VQt2;
        internal TextBox TxtBox_VQt4;
        internal TextBox TxtBox_VQt3;
        internal TextBox TxtBox_V4name;
        internal TextBox TxtBox_V3name;
        internal TextBox TxtBox_V2name;
        private DevComponents.DotNetBar.SuperTabItem TP7;
        private BindingSource modelBindingSource;
        private BindingSource fileInfoBusinessBindingSource;
        private DataGridViewTextBoxColumn DG_Other_Images_Name;
        private DataGridViewTextBoxColumn DG_Others_ImageGuid;
        private DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn AttributeKeyValue;
        private DataGridViewTextBoxColumn productPriceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn productDiscountPercentDataGridViewTextBoxColumn;
        private UCPRDName ucprdName1;
        internal PictureBox pictureBox2;
        internal TextBox txtSlog;
        internal Label label25;
        internal TextBox txtSku;
        internal Label label24;
        internal GroupBox grpCompositProduct;
        internal Label lblTolidFormulaTitle;
        internal Button btnAddTolidFormula;
        internal Button btnRemoveTolidFormula;
        internal TextBoxFa txtRegularPrice;
        internal Label label28;
        internal TextBox txtLenght;
        internal Label label31;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel8;
        internal DevComponents.DotNetBar.PanelEx panelEx8;
        internal TextBox TXTAvarezPercent;
        internal TextBox TXTMaliatPercent;
        internal Label Label243;
        internal Label Label251;
        internal CheckBox CHBMaliat;
        private DevComponents.DotNetBar.SuperTabItem superTabItem1;
        internal TextBox txtTaxCode;
        internal TextBox txtTaxName;
        internal Label label32;
        internal Label label33;
        private LinkLabel LBLOrderPoint;
        private PictureBox picAppendFile;
        internal Label label34;
        internal RadioButton rbtnSimpleProduct;
        internal RadioButton rbtnService;
        internal RadioButton rbtnCompositeProduct;
        internal RadioButton rbtnAttribute;
        private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel7;
        internal DevComponents.DotNetBar.PanelEx panelEx5;
        private DevComponents.DotNetBar.SuperTabItem tpVariation;
        private AccountingUi.Products.Variation.UserControls.UcAllVariationSelect ucAllVariations;
        private AccountingUi.Products.Variation.UserControls.UcVariationSelect ucVariationSelect;
        private AccountingUi.Products.Tax.UcTaxStuff ucTaxStuff1;

        #endregion Controls



        #region Start

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Creates the form and fills its product fields before it is shown. When prd is null, a
        /// product with default values is generated. The comparison copy is always a freshly
        /// generated default product, never prd itself. Any exception is logged and null is
        /// returned, so callers must check for null before showing the form.
        /// </summary>
        public static async Task<FRMproduct> GetFactoryAsync(string contextGuid,
            ProductBusiness prd, IMenuAccess menu)
        {
            try
            {
                var frm = new FRMproduct(contextGuid, prd, "", menu)
                {
                    _currentProduct = prd ??
                                      await ProductBusiness.GenerateNewWithDefaultsAsync(contextGuid,
                                          EnSystem.Hesabdari),
                    _originalProductOnFormInitialization = await ProductBusiness.GenerateNewWithDefaultsAsync(
                        contextGuid,
                        EnSystem.Hesabdari)
                };

                // The mapping task is discarded, not awaited. The form is therefore returned
                // before the mapping is known to have finished. Exceptions from that task do not
                // reach the catch below.
                _ = ProductMapper.Instance.MapAsync(contextGuid, frm._currentProduct,
                    frm._originalProductOnFormInitialization);


                return frm;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return null;//error
        }

        private bool _isDisposed;

        private bool _isFullLoad;

        #endregion

        public Dictionary<Guid, List<PrdTechnicalBusiness>> TechnicalDictionary { get; private set; }
        public Dictionary<Guid, List<PrdAnbarRelationBusiness>> AnbarRelationDictionary { get; private set; }
        public Dictionary<Guid, List<FileInfoBusiness>> FileInfoDictionary { get; private set; }
        public Dictionary<Guid, List<BarcodeBusiness>> BarcodeDictionary { get; private set; }

        CancellationTokenSource _displayRelatedProductNameToken;
        CancellationTokenSource _updateTechnicalInfoToken;
        CancellationTokenSource _loadTechnicalInfoToken;
        private Guid? TolidFormulaGuid { get; set; }


        #region sharedmethods

        /// <summary>
        /// Copies the selected tax item into the tax code and name boxes. Confirmation is asked
        /// only when a box already holds a different, non-empty value. Empty boxes are overwritten
        /// without a prompt. Answering anything but Yes leaves every tax field unchanged.
        /// </summary>
        private void UcTaxStuff1_OnStuffSelected()
        {
            try
            {
                // Nothing happens when no item is selected, so the current values stay as they
                // are.
                if (ucTaxStuff1.CurrentStuff == null)
                    return;

                if ((!string.IsNullOrEmpty(txtTaxCode.Text) &&
                     txtTaxCode.Text != ucTaxStuff1.CurrentStuff.ID.ToString()) ||
                    (!string.IsNullOrEmpty(txtTaxName.Text) &&
                     txtTaxName.Text != ucTaxStuff1.CurrentStuff.DescriptionOfID))
                {
                    if (MessageBox.Show("اطلاعات مالیاتی کالا تغییر خواهد کرد.  \r\n آیا ادامه می دهید؟",
                            "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                        DialogResult.Yes)
                        return;
                }

                txtTaxCode.Text = ucTaxStuff1.CurrentStuff.ID.ToString();
                txtTaxName.Text = ucTaxStuff1.CurrentStuff.DescriptionOfID;

                // Only the AvarezPercent type carries a rate here. It copies Vat into the tax
                // percent and turns the tax box on. Every other type sets the percent to 0 and
                // turns the box off.
                if (ucTaxStuff1.CurrentStuff.TaxType == EnTaxType.Contains)
                {
                    TXTMaliatPercent.Text = ucTaxStuff1.CurrentStuff.Vat.ToString();
                    if (!CHBMaliat.Checked)
                        CHBMaliat.Checked = true;
                }
                else
                {
                    TXTMaliatPercent.Text = 0.ToString();
                    CHBMaliat.Checked = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        /// <summary>
        /// Enables the barcode panel from the licence check. BeginInvoke needs a window handle, so
        /// the loop polls every 100 ms until the handle exists. It then posts exactly one UI update
        /// and stops. Disposal or cancellation ends the wait without touching the panel.
        /// </summary>
        private async Task CheckEnablePnlBarcodeAsync(CancellationToken token = default)
        {
            try
            {
                var activationBarcodeResult =
                    await CheckActivation.CheckActivation_BarcodeAsync(ContextGuid, this, true);


                while (!IsDisposed)
                {
                    if (((Control)this).IsHandleCreated)
                    {
                        ((Control)this).BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // The form can be closed between queueing this delegate and
                                // running it, so disposal is checked again on the UI thread.
                                if (IsDisposed) return;
                                Panel_Barcode.Enabled = activationBarcodeResult.value;
                            }
                            catch (Exception exception)
                            {
                                Log.Error(exception, $"FrmProduct.{nameof(CheckEnablePnlBarcodeAsync)}");
                            }
                        }));
                        break;
                    }
                    else
                        await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"");
            }
        }


#if false // another version's technical-package labels (PrdTechnical MinNo/Active/VisitorPercent, ucFreight); this designer's captions are FRMproduct.EntryAndUnits.cs FillVariableLable
        #region Update/Load Technical Info
        /// <summary>
        /// Refreshes every packaging label and visitor percent box at once. Each helper catches and
        /// logs its own exceptions, so one failing lookup does not stop the others from updating.
        /// The product id is read once up front, so every lookup in this pass uses the same
        /// product.
        /// </summary>
        private async Task UpdateTecknicalInfoLabelsAsync(CancellationToken token = default)
        {
            try
            {
                var pId = _currentProduct.ProductId;

                // Index 4's visitor percent is shown next to LBLSell1, and indexes 5 to 8 pass no
                // text box. For those, only the star on the matching sell label changes.
                await Task.WhenAll(new List<Task>
                {
                    DisplayTechnicalPackageText(1, () => LBLTec1, () => T1, () => CMT1,
                        PNLT1,token,"پک عدد"),
                    DisplayTechnicalPackageText(2, () => LBLTec2, () => T2, () => CMT2,
                        PNLT2, token,"پک عدد"),
                    DisplayTechnicalPackageText(3, () => LBLTec3, () => T3, () => CMT3,
                        PNLT3,token, "پک جعبه"),
                    DisplayTechnicalPackageText(4, () => LBLTec4, () => T4, () => CMT4,
                        PNLT4,token, "عدد در پک جعبه"),
                    DisplayTechnicalPackageText(5, () => LBLTec5, () => T5, () => CMT5,
                        PNLT5,token, "عدد در هر جعبه"),
                    DisplayTechnicalPackageText(6, () => LBLTec6, () => T6, () => CMT6,
                        PNLT6,token, "یک ..... بسته حامل است.برای مثال در یک کارتن 25 بسته است."),
                    DisplayTechnicalPackageText(7, () => LBLTec7, () => T7, () => CMT7,
                        PNLT7,token, "یک کارتن حامل ..... بسته است. برای مثال در یک کارتن 25 بسته است"),
                    DisplayTechnicalPackageText(8, () => LBLTec8, () => T8, () => CMT8,
                        PNLT8, token,"یک پالت حامل ..... کارتن است برای مثال در یک پالت 45 کارتن است"),
                    DisplayVisitorPercentText(1, () => T1, () => TXTVisitorPercent, LBLBuy1),
                    DisplayVisitorPercentText(2, () => T2, () => TXTVisitorPercent2, LBLBuy2),
                    DisplayVisitorPercentText(3, () => T3, () => TXTVisitorPercent3, LBLBuy3),
                    DisplayVisitorPercentText(4, () => T4, () => TXTVisitorPercent4, LBLSell1),
                    DisplayVisitorPercentText(5, () => T5, null, LBLSell2),
                    DisplayVisitorPercentText(6, () => T6, null, LBLSell3),
                    DisplayVisitorPercentText(7, () => T7, null, LBLSell4),
                    DisplayVisitorPercentText(8, () => T8, null, LBLSell5),
                    // freight & gerohbandi & number of goods:
                    DisplayTechnicalPackageText(2,
                        () => ucFreight.LBLTec2,
                        () => ucFreight.TechnicalPackageBusiness,
                        () => ucFreight.cmtFreight,
                        ucFreight.PNLFreight_TechnicalPackage,
                        token, "کیلوگرم"),
                });


                // Shows the visitor percent for one technical index. A missing model or a percent
                // of zero both count as unset, and the last stored record for this product and
                // index is used instead. The getters are called only when needed, so they see the
                // current model and text box, not the ones present when the list was built.
                async Task DisplayVisitorPercentText(int technicalIndex, Func<PrdTechnicalBusiness> getTechnicalModel,
                    Func<TextBox> getTxtVisitorPercent, Label lblBuy)
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;

                        var prdTechnicalModel = getTechnicalModel();

                        string vp;

                        if (prdTechnicalModel == null || prdTechnicalModel.VisitorPercent == 0)
                        {
                            var mn = await PrdTechnicalBusiness.GetLastAsync(ContextGuid, pId, technicalIndex,
                                cancellationToken: token);
                            mn.ProductId = pId;
                            mn.TechnicalIndex = technicalIndex;
                            vp = mn.VisitorPercent.ToString();
                        }
                        else
                            vp = prdTechnicalModel.VisitorPercent.ToString();

                        // Control updates must run on the UI thread, so the result is posted with
                        // BeginInvoke. Nothing is posted once the form is disposed or the token is
                        // cancelled.
                        if (!IsDisposed && !token.IsCancellationRequested) ((Control)this).BeginInvoke(new Action(() =>
                        {
                            var txtVisitorPercent = getTxtVisitorPercent?.Invoke();
                            if (txtVisitorPercent != null)
                                txtVisitorPercent.Text = vp;
                            // The star is set whether the percent came from the model or from the
                            // stored record.
                            lblBuy.Text = "*";
                        }));
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, $"");
                    }
                }

                // Writes one packaging label and enables its panel only when the model is active.
                // A missing model falls back to the last stored record for this index. Inactive or
                // missing data shows the fixed hint text in black.
                async Task DisplayTechnicalPackageText(int technicalIndex, Func<Label> getLabel,
                    Func<PrdTechnicalBusiness> getTechnicalModel, Func<ComboBox> getComboMeasuringUnit,
                    Control pnlActive, CancellationToken token, string displayIfModelIsNull)
                {

                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;

                        // The label is captured before the await, so a control swapped in later is
                        // not updated by this call.
                        var lbl = getLabel();

                        //User have selected to use a product can be purchased by purchase unit
                        var prdTechnicalModel = getTechnicalModel() ??
                                                await PrdTechnicalBusiness.GetLastAsync(ContextGuid, pId,
                                                    technicalIndex,
                                                    cancellationToken: token);

                        var isActive = prdTechnicalModel is { Active: true };

                        if (!IsDisposed && !token.IsCancellationRequested) ((Control)this).BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (token.IsCancellationRequested || IsDisposed) return;
                                pnlActive.Enabled = isActive;
                                // Example: MinNo 12, unit combo text "عدد" and panel Tag "کارتن"
                                // give "12 عدد در یک کارتن". The invariant culture always prints
                                // the number with '.' as the decimal separator, whatever the
                                // current culture.
                                lbl.Text = isActive
                                    ? prdTechnicalModel.MinNo.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                                      " " +
                                      getComboMeasuringUnit().Text + " در یک " + pnlActive.Tag
                                    : displayIfModelIsNull;
                                lbl.ForeColor = isActive ? Color.Blue : Color.Black;
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
#endif

        private bool Shift { get; set; }

        /// <summary>
        /// Only this form can read the value; other code can only set it.
        /// </summary>
        public Guid DefGroupId { private get; set; }


        /// <summary>
        /// Keyboard handling for the whole form. iline records which branch was running, so a
        /// logged exception shows which key caused it.
        /// </summary>
        private void FRMproduct_KeyDown(object sender, KeyEventArgs e)
        {
            var iline = 0;
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            iline = 5;
                            // The first Escape only hides the name suggestion list. A second
                            // Escape cancels and closes the form.
                            if (ucprdName1.Visible)
                            {
                                ucprdName1.Visible = false;
                                return;
                            }

                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        break;
                    case Keys.Up:
                        {
                            iline = 10;
                            // Up and Down act as Shift+Tab and Tab. This is skipped for the combo
                            // boxes, the date box, the image grid and whenever TFocused is true,
                            // because those keep the arrow keys for their own use.
                            if (!CMBGP.Focused && !CMBVahed.Focused && !TFocused &&
                                !TXTDateCreate.Focused && !DG_Images.Focused)
                                SendKeys.Send("+{tab}");
                        }
                        break;
                    case Keys.Down:
                        {
                            iline = 15;
                            if (!CMBGP.Focused && !CMBVahed.Focused && !TFocused &&
                                !TXTDateCreate.Focused && !DG_Images.Focused)
                                SendKeys.Send("{tab}");
                        }
                        break;
                    case Keys.F5:
                        {
                            iline = 20;
                            BTNOK.PerformClick();
                        }
                        break;


                    // Long Land:
                    case Keys.Right:
                        {
                            iline = 25;
                            if (e.Control)
                            {
                                e.Handled = true;
                                if (TabControl1.SelectedTabIndex == 0)
                                {
                                    TabControl1.SelectedTabIndex = 5;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 1)
                                {
                                    TabControl1.SelectedTabIndex = 0;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 2)
                                {
                                    TabControl1.SelectedTabIndex = 1;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 3)
                                {
                                    TabControl1.SelectedTabIndex = 2;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 4)
                                {
                                    TabControl1.SelectedTabIndex = 3;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 5)
                                {
                                    TabControl1.SelectedTabIndex = 4;
                                    SendKeys.Send("{tab}");
                                }

                            }
                        }
                        break;
                    case Keys.Left:
                        {
                            iline = 50;
                            if (e.Control)
                            {
                                e.Handled = true;
                                if (TabControl1.SelectedTabIndex == 0)
                                {
                                    TabControl1.SelectedTabIndex = 1;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 1)
                                {
                                    TabControl1.SelectedTabIndex = 2;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 2)
                                {
                                    TabControl1.SelectedTabIndex = 3;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 3)
                                {
                                    TabControl1.SelectedTabIndex = 4;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 4)
                                {
                                    TabControl1.SelectedTabIndex = 5;
                                    SendKeys.Send("{tab}");
                                }
                                else if (TabControl1.SelectedTabIndex == 5)
                                {
                                    TabControl1.SelectedTabIndex = 0;
                                    SendKeys.Send("{tab}");
                                }

                            }

                        }
                        break;

                    case Keys.F12:
                        {
                            iline = 70;
                            AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $@"Line:{iline}");
            }
        }

        #region SelectedVahe

#if false // another version's load and fill (the newer form's controls UCPrdGrp1, ucCategory, CHBAzMaliat); this designer's are Frmproduct.FormLoad.cs FRMProduct_Load (hooked through FRMproduct.Main.cs) and FRMProduct.ShowInfo.cs FillUiAsync
        /// <summary>
        /// Runs when the form first loads. FillUiAsync catches its own exceptions, so the load
        /// signal below is set even when filling failed. Because of ConfigureAwait(false), code
        /// after the await may run off the UI thread. _formLoaded must already exist before Load
        /// fires, otherwise SetResult fails.
        /// </summary>
        private async void FRMproduct_Load(object sender, EventArgs e)
        {
            try
            {
                await FillUiAsync(ExitCancellationToken).ConfigureAwait(false);

                _formLoaded.SetResult(true); // let FillRelationUcAsync know UI is ready
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Resets the form to a new, empty product. Steps that post to the UI are guarded against a
        /// closed form, and the database-backed steps are awaited in order.
        /// </summary>
        private async Task FillUiAsync(CancellationToken token)
        {
            try
            {
                Utilities.SetDateBoxValues(TXTDateCreate, DateTime.Now.ToPersianDateTextify(), ContextGuid);
                _isAdd = true;
                TXTName.Focus();

                // ---- SYNC setup that yields no awaits ----
                _inload = true;
                TabControl1.SelectedTab = TP1;
                Timer1.Start();

                await UCPrdGrp1.ClearThis();
                await ResetUCT1Async();
                await ReloadTechnicalControlsAsync();
                await ucCategory.ClearThis();

                // UI-only vars
                DefTaxTypeEveryProduct = CHBMaliat.Checked;
                DefAzTypeEveryProduct = CHBAzMaliat.Checked;

                // ---- Async setup: guard before BeginInvoke / use CTS for cancellation ----
                if (!IsDisposed && ((Control)this).IsHandleCreated)
                {
                    ((Control)this).BeginInvoke(new Action(async () =>
                    {
                        try
                        {
                            if (IsDisposed || ((Control)this).IsDisposed || ((Control)this).Disposing ||
                                ((Control)this).Disposing || !((Control)this).IsHandleCreated) return;


                            await CheckEnablePnlBarcodeAsync(token);

                            await EventHelper.FireAsync(this, ucTaxStuff1.OnStuffSelected);
                        }
                        catch (OperationCanceledException) { }
                        catch (ObjectDisposedException) { }
                        catch (Exception ex1)
                        {
                            Log.Error(ex1, "");
                        }
                    }
                            ));
                }

                // If these need cold DB loads, they're awaited—so no need for CTS here:
                await UpdateTecknicalInfoLabelsAsync(token);
                await LoadPrdRelated();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
#endif

        /// <summary>
        /// Shows the production formula title. An empty or null id, or an id with no stored
        /// formula, both show the translated placeholder text instead.
        /// </summary>
        private async Task LoadTolidFormulaAsync()
        {
            try
            {
                if (TolidFormulaGuid == Guid.Empty || TolidFormulaGuid == null)
                {
                    lblTolidFormulaTitle.Text = PacketParser.Utilities.GetTranslate("عنوان فرمول تولید ...");
                    return;
                }

                var tolidFormula =
                    await TolidFormulaBusiness.GetAsync(ContextGuid, TolidFormulaGuid.Value);

                if (tolidFormula == null)
                {
                    lblTolidFormulaTitle.Text = PacketParser.Utilities.GetTranslate("عنوان فرمول تولید ...");
                    return;
                }

                lblTolidFormulaTitle.Text = tolidFormula.Title;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion
    }
}
