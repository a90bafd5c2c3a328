namespace AccountingUi.Cashier
{
    using AccountingUi.Customers.Customers;
    using EntityCache.Business;
    using EntityCache.Business.Accounting;
    using FormCustom;
    using PacketParser.Entities;
    using PacketParser.Settings.Accounting.UserSettings;
    using ScaleUi_CSharp.Entities;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class frmCashierNew : AccountingBaseForm
    {
#if false // another version of the handler kept in frmCashierNew.cs
        /// <summary>
        /// This is an `async void` event handler, so every failure must be caught and logged here.
        /// An exception that escaped would reach the UI thread unhandled.
        /// </summary>
        private async void BTNCustomerMotefareghe_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Focus moves off the edit fields before the modal dialog opens.
                btnSabt.Focus();
                FrmCustomerMainNew frm = new FrmCustomerMainNew(this.ContextGuid, this.Access, openDirectSearch: true, Guid.Empty, null);
                Utilities.CheckVisibility(this, "BTNCustomerMotefareghe_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen customer is stored first, then read back through the cashier, so
                    // the label shows the customer the cashier actually holds rather than the raw
                    // dialog result.
                    this._cashier.SetCusGuid(frm.SelectedGuid);
                    Guid? customerGuid = await this._cashier.GetCusGuidAsync(this.system);
                    CusCompactBusiness customer = await CusCompactBusiness.GetAsync(this.ContextGuid, this.system, customerGuid ?? Guid.Empty);
                    this.LBLCustomerMotefareghe.Text = customer?.FullName ?? "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

#endif
        private async Task Cashier_Load(CancellationToken token)
        {
            try
            {
                List<DepotBusiness> lstDepot = (await DepotBusiness.GetAllAsync(ContextGuid, system)).ToList();
                List<SandoghBusiness> lstSandogh = (await SandoghBusiness.GetAllAsync(ContextGuid, system)).ToList();
                List<BankBusiness> lstBank = (await BankBusiness.GetAllAsync(ContextGuid, system)).ToList();
                CusCompactBusiness cusCompactByVisitorGuid = await CusCompactBusiness.GetAsync(ContextGuid,system, _cashier.VisitorGuid ?? Guid.Empty, null);
                CusCompactBusiness cusCompactByReceptionGuid = await CusCompactBusiness.GetAsync(ContextGuid,system, _cashier.ReceptionSmsCustomerGuid ?? Guid.Empty);
                CusCompactBusiness cusCompactByPardakhtGuid = await CusCompactBusiness.GetAsync(ContextGuid,system, _cashier.PardakhtSmsCustomerGuid ?? Guid.Empty);
                // An unset customer id is passed as `Guid.Empty`. The label and text boxes below
                // fall back to an empty string when no customer comes back, except the
                // linked-customer label, which receives the name or null as is.
                CusCompactBusiness cusCompactByUserGuid = await CusCompactBusiness.GetAsync(ContextGuid,system, await _cashier.GetCusGuidAsync(system) ?? Guid.Empty);

                // The combo boxes and text boxes are touched only inside `BeginInvoke`, so they
                // are always set on the UI thread. All data is fetched before this point so the
                // queued delegate does no awaiting. Its own catch is needed because an exception
                // inside the delegate would not reach the outer try.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        txtName.Text = _cashier.Name;
                        txtUserName.Text = _cashier.UserName;
                        txtDescription.Text = _cashier.Description;
                        ProductsanbarBindingSource.DataSource = lstDepot.ToSortableBindingList(token);
                        SandoghBindingSource.DataSource = lstSandogh.ToSortableBindingList(token);
                        BankhesabBindingSource_1.DataSource = lstBank.ToSortableBindingList(token);
                        // Each bank combo box gets its own binding list over the same bank data.
                        // Sharing one binding source would tie the four selections to one
                        // position, so changing one bank would change them all.
                        BankhesabBindingSource_2.DataSource = lstBank.ToSortableBindingList(token);
                        BankhesabBindingSource_3.DataSource = lstBank.ToSortableBindingList(token);
                        BankhesabBindingSource_4.DataSource = lstBank.ToSortableBindingList(token);

                        if (_cashier.SandoghGuid != null)
                        {
                            CMBSandogh.SelectedValue = _cashier.SandoghGuid;
                        }
                        if (_cashier.DepotGuid != null)
                        {
                            CMBDepot.SelectedValue = _cashier.DepotGuid;
                        }
                        // Each `SelectedValue` is assigned only when the cashier has a value, so a
                        // cashier with no bank, box or depot set keeps whatever the combo box
                        // shows after binding.
                        if (_cashier.BankGuid1 != null)
                        {
                            CMBBank1.SelectedValue = _cashier.BankGuid1;
                        }
                        if (_cashier.BankGuid2 != null)
                        {
                            CMBBank2.SelectedValue = _cashier.BankGuid2;
                        }
                        if (_cashier.BankGuid3 != null)
                        {
                            CMBBank3.SelectedValue = _cashier.BankGuid3;
                        }
                        if (_cashier.BankGuid4 != null)
                        {
                            CMBBank4.SelectedValue = _cashier.BankGuid4;
                        }

                        if (_cashier.DefaultCusGroup != null)
                        {
                            cmbCustGroup.SelectedValue = _cashier.DefaultCusGroup;
                        }

                        this.TXTVisitor.Text = cusCompactByVisitorGuid?.FullName ?? "";
                        this.txtReceptionSmsCustomer.Text = cusCompactByReceptionGuid?.FullName ?? "";
                        this.txtPardakhtSmsCustomer.Text = cusCompactByPardakhtGuid?.FullName ?? "";
                        this.CHBDastrasi_ALLVisitors.Checked = _cashier.AllVisitorAccess;
                        this.CHBDastrasi_ALLDepots.Checked = _cashier.AllDepotsAccess;
                        this.CHBDastrasi_ALLSandoghs.Checked = _cashier.AllSandoghsAccess;
                        this.CHBDastrasi_ALLBanks.Checked = _cashier.AllBanksAccess;
                        this.LBLCustomerMotefareghe.Text = cusCompactByUserGuid?.FullName;

                        this.ScaleInfoBindingSource.DataSource = _scales?.OrderBy(q => q.Name);
                        // A missing settings branch or an id of zero means no scale is chosen, and
                        // the scale combo keeps its default entry. Zero is treated the same as no
                        // scale.
                        if ((_cashier?.Settings?.Sell?.ScaleInfoForReadWeight?.Id ?? 0) != 0)
                            this.cbSelectScale.SelectedValue = _cashier.Settings.Sell.ScaleInfoForReadWeight.Value.Id;

                        this.CB_WaitForUserAccept.Checked = _cashier.Settings.Sell.WaitForUserAccept;
                        this.bindListNumber.DataSource = _cashier.Settings.NumberList?.ToList();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

                // This starts only after the UI update has been queued, so the fare-order credit
                // name fills in after the main fields. Its failures are logged inside the method
                // and do not stop the load.
                await Task.Run(() => LoadFareOrderCreditAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task SAZAndUpdateLogin()
        {
            try
            {
                List<UserLevel> level = new List<UserLevel>();
                if (this.CHBHesabdari.Checked)
                    level.Add(PacketParser.Entities.UserLevel.Hesabdari);
                if (this.CHBAndroid.Checked)
                    level.Add(PacketParser.Entities.UserLevel.Advanced);
                if (this.CHBBaje.Checked)
                    level.Add(PacketParser.Entities.UserLevel.PointOfSale);
                // With no box ticked, the login access is stored as 0 and `GenerateLevel` is not
                // called. Otherwise the ticked levels are combined by `GenerateLevel` into one
                // short value.
                await this._cashier.SetLoginAccessAsync(level.Count > 0 ? EntityCache.Business.Accounting.UserAccBusiness.GenerateLevel(level) : (short)0);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task SetFareOrderCreditAsync(Guid? guid, TextBox txt)
        {
            try
            {
                // A null or empty id clears the text box without any lookup.
                if ((guid ?? Guid.Empty) == Guid.Empty)
                {
                    txt.Text = "";
                    return;
                }

                CusCompactBusiness cus = await CusCompactBusiness.GetAsync(this.ContextGuid, this.system, guid.Value);
                txt.Text = cus?.FullName ?? "";
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

#if false // another version of the loader kept in frmCashierNew.cs
        private async Task LoadFareOrderCreditAsync(CancellationToken token)
        {
            try
            {
                var tafsil = await TafsilBusiness.GetTafsilKharidAsync(this.ContextGuid, token);

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The form may have closed, or the load may have been cancelled, while the
                        // purchase tafsil was being fetched. The delegate then does nothing
                        // instead of writing to a disposed control.
                        if (this.IsDisposed || token.IsCancellationRequested) return;

                        this.txtFareOrderCredit.Text = tafsil.Name;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
#endif
    }
}
