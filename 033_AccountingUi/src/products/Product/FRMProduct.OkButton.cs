/*
 * Handles the OK button of the product form. It checks that a unit is selected and warns when
 * another product has the same name, then copies the input controls into _currentProduct. It
 * validates the product, asks for confirmation when editing, and saves the product with its
 * technical, warehouse-relation, file and barcode lists, each keyed by the product Guid. For
 * variation products it may then generate a master product and open an attribute-management form.
 * The locals err, isIgnore and needCancel carry the outcome to the finally block, which decides
 * whether to show errors, close with OK, close without OK, or keep the form open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : AccountingBaseForm
    {

        /// <summary>
        /// Being an async void event handler, exceptions cannot reach the caller, so every failure
        /// is caught below and routed into err.
        /// </summary>
        public async void BTNOK_Click(object sender, EventArgs e)
        {
            // Collects errors, warnings and information from each step; the finally block reads
            // HasError to choose between showing an error and closing the form.
            ReturnedSaveFuncInfo err = new ReturnedSaveFuncInfo();
            // Progress marker written into the log on an exception; the values are not in order
            // (350 to 355 come between 30 and 40), so they identify sub-steps rather than
            // position.
            int line = 0;
            // Set only when the user answers No to the edit prompt: the form then closes without
            // DialogResult.OK.
            bool isIgnore = false;
            // Set when the user backs out; the finally block then leaves the form open and shows
            // nothing.
            bool needCancel = false;
            // The button is disabled at the start of the handler, so a second click during the
            // awaits below does nothing until the finally block re-enables it.
            if (BTNOK.Enabled)
            {
                // The outer try/finally makes the cleanup run after every early return as well as
                // after exceptions.
                try
                {
                    try
                    {

                        BTNOK.Enabled = false;
                        line = 5;

                        //chek khali bodan vahed variatione aval
                        if (CMBVahed.SelectedIndex == -1 || (Guid)CMBVahed.SelectedValue == Guid.Empty)
                        {
                            line = 6;
                            // TP1 receives focus before CMBVahed, so that CMBVahed can take focus.
                            TP1.Focus();
                            CMBVahed.Focus();
                            // No dialog here: returning with an error in err lets the finally
                            // block display it.
                            err.AddError(EnSystem.Accounting, PacketParser.Utilities.GetTranslate("واحد کالا انتخاب نشده است ."), "", "BTNOK_Click");
                            return;
                        }
                        line = 20;

                        // Asks for products matching the entered name, using a default-generated
                        // Order for the filter.
                        ProductCompactFilter productCompactFilter = new ProductCompactFilter()
                        {
                            SearchText = TXTName.Text.FixString(),
                            Order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting,
                                Document.CommercialDetail,
                                EntityCache.ClsCache.GetCache(ContextGuid).Source)

                        };

                        IEnumerable<ProductCompactBusiness> pb =
                            await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, productCompactFilter);

                        // Only products without a MasterGuid are checked; the product itself is
                        // excluded by Guid, and an exact name comparison narrows the search
                        // results to equal names.
                        if (_currentProduct.MasterGuid == null && pb != null && pb.Any(q => q.Guid != _currentProduct.Guid && q.Name == TXTName.Text.FixString()))
                        {
                            line = 25;
                            TXTName.Focus();
                            // The default button is the second one (No), so pressing Enter keeps
                            // the form open via needCancel without any error.
                            if (MessageBox.Show(
                                    PacketParser.Utilities.GetTranslate(
                                        "کالایی با همین نام در حال حاضر در سیستم وجود دارد ، مایل به ثبت مجدد کالا هستید ؟ "),
                                    PacketParser.Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                                    MessageBoxOptions.RightAlign) == DialogResult.No)
                            {
                                TXTName.Focus();
                                needCancel = true;
                                return;
                            }
                        }

                        line = 30;
                        // Merges the result of SetMultiVahed into err; on error it is shown
                        // immediately and the handler stops before any product field is changed.
                        err.AddReturnedValue(SetMultiVahed());
                        if (err.HasError)
                        {
                            await this.ShowReturnedSavedFuncInfoAsync(err, "پیغام سیستم");
                            return;
                        }

                        // Falls back to EnableAtThisMoment when neither RBVDisable nor RBVEnable
                        // is checked.
                        if (RBVDisable.Checked)
                            _currentProduct.Mojodi = ProductMojodiSt.Disable;
                        else if (RBVEnable.Checked)
                            _currentProduct.Mojodi = ProductMojodiSt.Enable;
                        else
                            _currentProduct.Mojodi = ProductMojodiSt.EnableAtThisMoment;

                        line = 350;
                        // The same text feeds both fields: Code gets ParseToLong's result with 0
                        // passed as the second argument, while IdProduct keeps the text itself.
                        _currentProduct.Code = Utilities.ParseToLong(TXTCode.Text.FixString(), 0);
                        line = 351;
                        _currentProduct.IdProduct = TXTCode.Text.FixString();
                        line = 352;
                        _currentProduct.Name = TXTName.Text.FixString();
                        line = 353;
                        _currentProduct.GuidGroup = (Guid)CMBGP.SelectedValue;
                        line = 354;
                        // The unit is only filled in when the product has none yet, so an existing
                        // product keeps its unit even if CMBVahed was changed.
                        if (_currentProduct.GuidVahed == Guid.Empty && CMBVahed.SelectedValue != null)
                        {
                            line = 355;
                            _currentProduct.GuidVahed = (Guid)CMBVahed.SelectedValue;
                        }

                        line = 40;


                        _currentProduct.Buy1 = TXTBuy1.Value;
                        _currentProduct.Buy2 = TXTBuy2.Value;
                        _currentProduct.Buy3 = TXTBuy3.Value;
                        _currentProduct.Sell1 = TXTSell1.Value;
                        _currentProduct.Sell2 = TXTSell2.Value;
                        _currentProduct.Sell3 = TXTSell3.Value;
                        _currentProduct.Sell4 = TXTSell4.Value;
                        _currentProduct.Sell5 = TXTSell5.Value;
                        _currentProduct.Sell6 = TXTSell6.Value;
                        _currentProduct.Sell7 = TXTSell7.Value;
                        _currentProduct.Sell8 = TXTSell8.Value;
                        _currentProduct.RegularPrice = txtRegularPrice.Value;
                        _currentProduct.Length = Utilities.ParseToDecimal(txtLenght.Text, 0, 0);
                        _currentProduct.Description = TXTDescription.Text.FixString();

                        line = 50;


                        _currentProduct.BPercent1 = Utilities.ParseToDecimal(TXTVisitorPercent.Text, 0, 3);
                        // Percentages of 100 or more are reset to 0: 120 becomes 0, while 99.5 is
                        // kept. The same rule is applied to each of the four BPercent values and
                        // to the discount below.
                        _currentProduct.BPercent1 = _currentProduct.BPercent1 >= 100 ? 0 : _currentProduct.BPercent1;
                        _currentProduct.BPercent2 = Utilities.ParseToDecimal(TXTVisitorPercent2.Text, 0, 3);
                        _currentProduct.BPercent2 = _currentProduct.BPercent2 >= 100 ? 0 : _currentProduct.BPercent2;
                        _currentProduct.BPercent3 = Utilities.ParseToDecimal(TXTVisitorPercent3.Text, 0, 3);
                        _currentProduct.BPercent3 = _currentProduct.BPercent3 >= 100 ? 0 : _currentProduct.BPercent3;
                        _currentProduct.BPercent4 = Utilities.ParseToDecimal(TXTVisitorPercent4.Text, 0, 3);
                        _currentProduct.BPercent4 = _currentProduct.BPercent4 >= 100 ? 0 : _currentProduct.BPercent4;

                        _currentProduct.DiscountPercent =
                            Utilities.ParseToDecimal(TXTDiscountPercent.Text, 0, 3);
                        _currentProduct.DiscountPercent = _currentProduct.DiscountPercent >= 100 ? 0 : _currentProduct.DiscountPercent;

                        line = 60;
                        // Must run before GetPrdTechnicalListAsync further down, which reads the
                        // technical list that is then saved with the product.
                        SetTechnicalInfo();
                        line = 70;


                        _currentProduct.Height = Utilities.ParseToDecimal(TXTHeight.Text, 0, 3);
                        _currentProduct.Width = Utilities.ParseToDecimal(TXTWidth.Text, 0, 3);
                        _currentProduct.Weight = Utilities.ParseToDecimal(TXTWeight.Text, 0, 3);
                        _currentProduct.IsSerial = CHBSerial.Checked;
                        _currentProduct.ScaleSt = CHBTarazo.Checked;

                        _currentProduct.CreateDate = TXTDateCreate.MiladiDate;

                        _currentProduct.BuyLast =
                            PacketParser.Utilities.ParseToDecimal(TXTLastBuy.Text, 0, 0);

                        // The local AutoSellAfterBuy setting forces AutoSellSt to true, whatever
                        // CHBAutoSell shows.
                        _currentProduct.AutoSellSt =
                            LocalSettingBusiness.GetSetting(ContextGuid).Products.AutoSellAfterBuy ||
                            CHBAutoSell.Checked;

                        line = 80;
                        _currentProduct.IsTax = CHBMaliat.Checked;
                        _currentProduct.Special = CHBSpecial.Checked;



                        _currentProduct.Name = TXTName.Text.FixString();
                        _currentProduct.Sku = txtSku.Text;
                        _currentProduct.Slug = txtSlog.Text;

                        // Clears the form's own TolidFormulaGuid too, not just the product's, so a
                        // non-composite product is saved with no formula.
                        if (!rbtnCompositeProduct.Checked)
                        {
                            this.TolidFormulaGuid = null;
                        }

                        _currentProduct.TolidFormulaGuid = TolidFormulaGuid;



                        _currentProduct.SetTaxPercent(Utilities.ParseToDecimal(TXTMaliatPercent.Text, 0, 3));
                        _currentProduct.SetAvarezPercent(Utilities.ParseToDecimal(TXTAvarezPercent.Text, 0, 3));
                        _currentProduct.SetTaxCode(txtTaxCode.Text);
                        _currentProduct.SetTaxName(txtTaxName.Text);
                        // Type starts as Product and only the service option changes it; if no
                        // kind option is checked, Kind keeps its previous value.
                        _currentProduct.Type = EnProductType.Product;
                        if (rbtnSimpleProduct.Checked)
                            _currentProduct.Kind = EnProductKind.SimpleProduct;
                        else if (rbtnService.Checked)
                        {
                            _currentProduct.Kind = EnProductKind.Service;
                            _currentProduct.Type = EnProductType.Service;
                        }
                        else if (rbtnCompositeProduct.Checked)
                            _currentProduct.Kind = EnProductKind.CompositeProduct;
                        else if (rbtnAttribute.Checked)
                            _currentProduct.Kind = EnProductKind.Variation;

                        // Only variations keep an attribute list; every other kind has it cleared
                        // to null.
                        if (_currentProduct.Kind != EnProductKind.Variation)
                            _currentProduct.SetAttributeGuidList(null);
                        else
                        {
                            _currentProduct.SetAttributeGuidList(ucAllVariations.SelectedGuidList);
                        }


                        // The master product's attribute relations are updated before validation,
                        // so this happens even if validation then stops the save.
                        if (_masterProduct != null)
                        {
                            var d = _masterProduct.AddAttributeRelationGuidListAsync(
                                ucVariationSelect.GetValueList(),
                                _currentProduct.Guid, true);
                            await d;
                        }
                        line = 90;
                        // structErrorInfo refers to the same object as err, so the HasError check
                        // below sees the validation result.
                        var structErrorInfo = err;
                        var checkVAl = await _currentProduct.CheckValidationAsync(system);
                        structErrorInfo.AddReturnedValue(checkVAl);

                        if (err.HasError)
                        {
                            return;
                        }




                        // Warnings and information are shown in a dialog where only Ignore
                        // continues the save; any other result keeps the form open.
                        if (err.HasWarning || err.HasInformation)
                        {
                            if (new FormCustom.FrmShowErrorMessage(ContextGuid, err,
                                PacketParser.Utilities.GetTranslate("ثبت کالا"))
                                .ShowDialog() != DialogResult.Ignore)
                            {
                                needCancel = true;
                                return;
                            }
                        }

                        // The edit confirmation is skipped when the warning dialog was already
                        // shown. Yes continues, No marks isIgnore so the form closes with
                        // DialogResult.No, and Cancel keeps the form open.
                        if (!_isAdd && !err.HasWarning && !err.HasInformation)
                        {
                            line = 91;
                            DialogResult aa = MessageBox.Show(
                                PacketParser.Utilities.GetTranslate(
                                    "مایل به اعمال تغییرات هستید ؟"),
                                PacketParser.Utilities.GetTranslate("توجه"), MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.RightAlign);
                            if (aa == DialogResult.No)
                            {
                                isIgnore = true;
                                DialogResult = aa;
                                return;
                            }
                            else if (aa == DialogResult.Cancel)
                            {
                                needCancel = true;
                                return;
                            }

                        }



                        line = 110;
                        _currentProduct.Modified = DateTime.Now;
                        _currentProduct.DeliveryDate = DateTime.Now;
                        line = 115;
                        // Amount becomes the sum of the warehouse-relation amounts only when that
                        // list has entries; otherwise the existing Amount is left unchanged.
                        if (_LStPrdAnbarRelation is { } &&
                            _LStPrdAnbarRelation.Any())
                            _currentProduct.Amount = _LStPrdAnbarRelation.Sum(p => p.Amount);
                        _currentProduct.ServerStatus = ServerStatusForClient.None;

                        var technicalList = await _currentProduct.GetPrdTechnicalListAsync(system);
                        // Each dictionary holds one entry keyed by the product Guid; a null
                        // technical list is stored as null, not as an empty list.
                        TechnicalDictionary = new Dictionary<Guid, List<PrdTechnicalBusiness>>() { { _currentProduct.Guid, technicalList != null ? technicalList.ToList() : null } };
                        AnbarRelationDictionary = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>()
                            { { _currentProduct.Guid, _LStPrdAnbarRelation } };
                        FileInfoDictionary = new Dictionary<Guid, List<FileInfoBusiness>>()
                            { { _currentProduct.Guid, FileInfoList } };

                        BarcodeDictionary = new Dictionary<Guid, List<BarcodeBusiness>>()
                            { { _currentProduct.Guid, _barcodeList }};

                        // Only products without a MasterGuid are saved here; a product with a
                        // master skips this save.
                        if ((_currentProduct?.MasterGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            var result = await _currentProduct.SaveAsync(true, 0, CancellationToken.None, system, true,
                                false, "", "", 60000, TechnicalDictionary, AnbarRelationDictionary, 10, "",
                                FileInfoDictionary, false, BarcodeDictionary);

                            err.AddReturnedValue(result);
                            if (err.HasError)
                            {
                                return;
                            }

                            // The scale result is merged only after a successful product save; an
                            // error here is reported but the saved product stays saved.
                            err.AddReturnedValue(await this.SaveScaleAsync(_currentProduct));
                        }


                        if (_currentProduct.Kind == EnProductKind.Variation && !err.HasError)
                        {
                            frmProductAttributeManage frm = null;
                            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<ProductBusiness> result2 = null;
                            // The last kardex entry for the product decides the path. If one
                            // exists, a master product is generated from the selected attributes,
                            // and a new product returns before any form is opened. Otherwise only
                            // a new product opens the attribute form for itself.
                            var kardexBusiness = await KardexBusiness.GetLastAsync(ContextGuid, prdGuid: _currentProduct.Guid);
                            if (kardexBusiness != null)
                            {
                                result2 = await
                                    _currentProduct.GenerateAndSaveMasterProductAsync(
                                        ucAllVariations
                                            .SelectedGuidList);

                                err.AddReturnedValue(result2);
                                if (err.HasError || _currentProduct.ChangeStatus == EntityChangeSt.New)
                                    return;

                                frm = new frmProductAttributeManage(ContextGuid, result2.value, Access);
                            }
                            else
                            {
                                if (_currentProduct.ChangeStatus == EntityChangeSt.New)
                                    frm = new frmProductAttributeManage(ContextGuid, _currentProduct, Access);
                            }

                            // Awaited so the finally block, which may close this form, runs only
                            // after the attribute form has finished.
                            if (frm != null)
                                await frm.ShowAsync(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The line marker shows how far the handler got; the exception is then
                        // added to err so the finally block displays it.
                        Log.Error(ex, $"Line:{line}");

                        err.AddReturnedValue(ex);
                    }
                }
                finally
                {
                    // The form may already be disposed after the awaits, and touching its controls
                    // or closing it again would fail.
                    if (!IsDisposed)
                    {
                        BTNOK.Enabled = true;
                        if (err.HasError)
                        {
                            await this.ShowReturnedSavedFuncInfoAsync(err,
                                PacketParser.Utilities.GetTranslate("خطا در ثبت کالا"));

                        }
                        else
                        {
                            if (isIgnore)
                            {
                                // DialogResult was already set to No when isIgnore was set, so the
                                // form closes without reporting OK.
                                Close();
                            }
                            else if (!needCancel)
                            {
                                // Reached on success and after an error-free run that did not set
                                // needCancel, including the variation path.
                                DialogResult = DialogResult.OK;
                                Close();
                            }
                        }
                    }
                }


            }
        }
    }
}
