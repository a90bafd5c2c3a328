/*
 * Loads one product's stored values into the product form's controls and lets the user attach a
 * picture file to that product. FillUiAsync reads the shared _currentProduct field, awaits name
 * lookups for its base unit and up to three extra units, copies the product's values into the
 * controls, then awaits the barcode, formula, image and tax loads. It ends by choosing the kind
 * radio button and, for a product with a MasterGuid, locking the group, unit and kind controls.
 * LoadFromFileAsync replaces the active PicPrd entry in FileInfoList with a newly created file and
 * shows it in PIC, reporting errors through ReturnedSaveFuncInfo.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;

using System.Threading.Tasks;
using FormCustom;
using Stimulsoft.Report;
using EntityCache.Business;
using System.Threading;
using PacketParser.BusinessLayer;

using AccountingUi.Assistance;

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : AccountingBaseForm
    {
        #region Private

        #region Show Info

        /// <summary>
        /// Any exception is logged and swallowed, so a failure partway through leaves the controls
        /// partly filled and the user sees no message.
        /// </summary>
        private async Task FillUiAsync(CancellationToken token)
        {
            // The using declaration keeps jm alive until FillUiAsync returns, including after the
            // catch block.
            using var jm = new PacketParser.Entities.JaegerMonitor();


            try
            {
                // Every Mojodi value other than Disable and Enable selects RBVDepotDefault.
                switch (_currentProduct.Mojodi)
                {
                    case ProductMojodiSt.Disable:
                        RBVDisable.Checked = true;
                        break;
                    case ProductMojodiSt.Enable:
                        RBVEnable.Checked = true;
                        break;
                    default:
                        RBVDepotDefault.Checked = true;
                        break;
                }

                // Names start empty, so a unit slot with no Guid shows a blank text box.
                var v2Name = "";
                var v3Name = "";
                var v4Name = "";
                string vahedBaseNm = "";

                var v = await _currentProduct.GetVahedAsync(token);
                vahedBaseNm = v.Name;

                // Null and Guid.Empty both mean no unit here, so the cast cannot meet null. For
                // example, V2Guid null skips the lookup, leaves v2Name as "" and stores Guid.Empty
                // in _v2Guid.
                if ((_currentProduct.V2Guid ?? Guid.Empty) != Guid.Empty)
                {
                    var v2 = await PrdVahedBusiness.GetAsync(ContextGuid, (Guid)_currentProduct.V2Guid, token);
                    v2Name = v2.Name;
                }

                if ((_currentProduct.V3Guid ?? Guid.Empty) != Guid.Empty)
                {
                    var v3 = await PrdVahedBusiness.GetAsync(ContextGuid, (Guid)_currentProduct.V3Guid, token);
                    v3Name = v3.Name;
                }

                if ((_currentProduct.V4Guid ?? Guid.Empty) != Guid.Empty)
                {
                    var v4 = await PrdVahedBusiness.GetAsync(ContextGuid, (Guid)_currentProduct.V4Guid, token);
                    v4Name = v4.Name;
                }

                TXTCode.Text = _currentProduct.IdProduct;
                TXTName.Text = _currentProduct.Name;
                CMBGP.SelectedValue = _currentProduct.GuidGroup;
                CMBVahed.SelectedValue = _currentProduct.GuidVahed;
                TXTBuy1.Text = _currentProduct.Buy1.ToString();
                TXTBuy2.Text = _currentProduct.Buy2.ToString();
                TXTBuy3.Text = _currentProduct.Buy3.ToString();
                TXTSell1.Text = _currentProduct.Sell1.ToString();
                TXTSell2.Text = _currentProduct.Sell2.ToString();
                TXTSell3.Text = _currentProduct.Sell3.ToString();
                TXTSell4.Text = _currentProduct.Sell4.ToString();
                TXTSell5.Text = _currentProduct.Sell5.ToString();
                TXTSell6.Text = _currentProduct.Sell6.ToString();
                TXTSell7.Text = _currentProduct.Sell7.ToString();
                TXTSell8.Text = _currentProduct.Sell8.ToString();
                txtRegularPrice.Text = _currentProduct.RegularPrice.ToString();
                txtLenght.Text = _currentProduct.Length.ToString();
                TXTDescription.Text = _currentProduct.Description;
                txtSku.Text = _currentProduct?.Sku ?? "";
                txtSlog.Text = _currentProduct?.Slug ?? "";
                TXTVisitorPercent.Text = _currentProduct.BPercent1.ToString();
                TXTVisitorPercent2.Text = _currentProduct.BPercent2.ToString();
                TXTVisitorPercent3.Text = _currentProduct.BPercent3.ToString();
                TXTVisitorPercent4.Text = _currentProduct.BPercent4.ToString();
                TXTDiscountPercent.Text = _currentProduct.DiscountPercent.ToString();
                CHBSerial.Checked = _currentProduct.IsSerial;
                CHBTarazo.Checked = _currentProduct.ScaleSt;
                CHBMaliat.Checked = _currentProduct.IsTax;
                CHBSpecial.Checked = _currentProduct.Special;
                // The unit Guid fields hold Guid.Empty rather than null when the product has no
                // such unit.
                _v2Guid = _currentProduct.V2Guid ?? Guid.Empty;
                TxtBox_V2name.Text = v2Name;
                TxtBox_VQt2.Text = _currentProduct.V2Qt.ToString();
                _v3Guid = _currentProduct.V3Guid ?? Guid.Empty;
                TxtBox_V3name.Text = v3Name;
                TxtBox_VQt3.Text = _currentProduct.V3Qt.ToString();
                _v4Guid = _currentProduct.V4Guid ?? Guid.Empty;
                TxtBox_V4name.Text = v4Name;
                TxtBox_VQt4.Text = _currentProduct.V4Qt.ToString();
                TXTHeight.Text = _currentProduct.Height.ToString();
                TXTWidth.Text = _currentProduct.Width.ToString();
                TXTWeight.Text = _currentProduct.Weight.ToString();
                TXTDateCreate.MiladiDate = _currentProduct.CreateDate;
                TXTLastBuy.Text = _currentProduct.BuyLast.ToString();
                CHBAutoSell.Checked = _currentProduct.AutoSellSt;

                // Barcodes are requested with a one-element list holding this product's Guid and
                // stored before ReloadBarcodeAsync is awaited.
                _barcodeList = await BarcodeBusiness.GetByPrdGuidAsync(ContextGuid, new List<Guid> { _currentProduct.Guid }, token);

                await ReloadBarcodeAsync(token);
                // FindStringExact returns -1 when no item matches the base unit name, which leaves
                // no item selected. When the combo is empty, all four assignments are skipped and
                // the labels keep their previous text.
                if (CMBVahedBase.Items.Count > 0)
                {
                    CMBVahedBase.SelectedIndex = CMBVahedBase.FindStringExact(vahedBaseNm);
                    LB_VahedPaye2.Text = vahedBaseNm;
                    LB_VahedPaye3.Text = vahedBaseNm;
                    LB_VahedPaye4.Text = vahedBaseNm;
                }
                // The formula Guid is set before LoadTolidFormulaAsync is awaited.
                TolidFormulaGuid = _currentProduct.TolidFormulaGuid;
                await LoadTolidFormulaAsync();
                await LoadImageFileAsync();

                // "N0" formats with no decimals and culture group separators, e.g. 1234 shows as
                // "1,234" under an English culture.
                TXTMaliatPercent.Text = (await _currentProduct.GetTaxPercentAsync()).ToString("N0");
                TXTAvarezPercent.Text = (await _currentProduct.GetAvarezPercentAsync()).ToString("N0");
                txtTaxCode.Text = await _currentProduct.GetTaxCodeAsync();
                txtTaxName.Text = await _currentProduct.GetNameAsync(EnProductNameType.Tax);

                // The composite group starts disabled, and only the two composite branches below
                // enable it again.
                grpCompositProduct.Enabled = false;
                switch (_currentProduct.Kind)
                {
                    case EnProductKind.SimpleProduct:
                        // A simple product counts as composite only when it has a
                        // production formula; without one it is shown as a simple product and the
                        // composite group stays disabled.
                        if ((_currentProduct?.TolidFormulaGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            rbtnCompositeProduct.Checked = true;
                            grpCompositProduct.Enabled = true;
                        }
                        else
                        {
                            rbtnSimpleProduct.Checked = true;
                        }
                        break;
                    case EnProductKind.Service:
                        rbtnService.Checked = true;
                        break;
                    case EnProductKind.CompositeProduct:
                        rbtnCompositeProduct.Checked = true;
                        grpCompositProduct.Enabled = true;
                        break;
                    case EnProductKind.Variation:
                        rbtnAttribute.Checked = true;
                        break;
                    default:
                        // A Kind outside these four values throws, which the catch only logs, so
                        // the master-product locking below is not applied.
                        throw new ArgumentOutOfRangeException();
                }

                // These controls are disabled for a product with a MasterGuid, and this method
                // never enables them again.
                if ((_currentProduct?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                {
                    CMBGP.Enabled = BTNGroup.Enabled = false;
                    CMBVahed.Enabled = BTNVahed.Enabled = false;
                    rbtnAttribute.Enabled = rbtnCompositeProduct.Enabled = rbtnService.Enabled = rbtnSimpleProduct.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // The empty message template records only the exception.
                Serilog.Log.Error(ex, "");
            }

        }

        #endregion

        private async Task LoadFromFileAsync()
        {
            // Created before the try so the finally block can read its errors even after an
            // exception.
            ReturnedSaveFuncInfo returnedData = new ReturnedSaveFuncInfo();

            try
            {
                FD.Multiselect = true;
                FD.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG;|WebP|*.WebP;";

                // Cancelling returns before any list or picture changes. The finally block still
                // runs, but it finds no errors.
                if (FD.ShowDialog(this) != DialogResult.OK) return;

                var url = FD.FileName;

                // SingleOrDefault throws if more than one active PicPrd entry exists, and that
                // exception is only logged. The old picture is cleared before the new file is
                // created, so a later failure leaves it cleared.
                FileInfoList?.SingleOrDefault(p => p.Part == FileManagement_Parts.PicPrd && p.Status)?.ClearFile();

                FileInfoBusiness file = new FileInfoBusiness(ContextGuid);
                // The new Guid is set before CreateFileInfo, which receives this object along with
                // the product's Guid and the PicPrd part.
                file.Guid = Guid.NewGuid();

                // Errors from file creation are merged into returnedData, so they reach the
                // finally block instead of throwing.
                returnedData.AddReturnedValue(await FileInfoCreator.CreateFileInfo(ContextGuid, file, url, ENCompressedMode.Normal,
                    _currentProduct.Guid, FileManagement_Parts.PicPrd));

                // The file is added to FileInfoList and shown only when creation reported no
                // error.
                if (!returnedData.HasError)
                {
                    if (file != null)
                    {
                        FileInfoList.Add(file);
                        PIC.Image = await FileInfoCreator.GetImageFromFileInfo(file);
                    }
                    else
                        returnedData.AddError(PacketParser.Utilities.GetTranslate("خطا در ایجاد فایل تصویر"));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // Only errors recorded in returnedData produce the message box and clear PIC.
                // Exceptions caught above add nothing to it, so they are logged without any
                // message to the user.
                if (returnedData.HasError)
                {
                    MessageBox.Show(returnedData.GetErrorMessage(), "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                    PIC.Image = null;
                }
            }
        }

        #endregion
    }
}
