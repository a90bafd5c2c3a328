using BackUpDLL;
using DevComponents.Editors;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using FormCustom;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Customers.Customers.BankInfo;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        /// <summary>
        /// Appends one empty bank editor to the panel; the delete request is wired so the editor
        /// can be removed later. Errors are logged and no editor is added.
        /// </summary>
        private async Task AddBankInfo()
        {
            try
            {
                UcCustomerBankInfo ucCustomerBankInfo = new UcCustomerBankInfo
                {
                    Width = 520,
                };

                await ucCustomerBankInfo.InitAsync(ContextGuid, null);

                ucCustomerBankInfo.OnDeleteRequest += Uc_OnDeleteRequest;
                this.pnlBankInfo.Controls.Add(ucCustomerBankInfo);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Loads settings and lookup data, then fills the form from Str. Failures in the filling
        /// stage are logged and leave the form partly filled, while errors before the try block
        /// propagate to the caller.
        /// </summary>
        public async Task InitAsync(CancellationToken token)
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);

            Guid groupGuid = setting.Customers?.DefaultGroupGuid ?? Guid.Empty;
            Guid titleGuid = setting.Customers?.DefaultTitleGuid ?? Guid.Empty;
            // The person's customer group (the default group for a new person) gives its tafsil group.
            Guid tafsilGroupGuid = (await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid != Guid.Empty ? Str.GroupGuid : groupGuid, token))?.TafsilGroupGuid ?? Guid.Empty;

            MoeinBusiness moein = null;
            // The tafsil group's Moein account holds the Tedadi option that CHTedadi shows (and
            // btn_sabt_OnClick saves back); without a group moein stays null and CHTedadi unchecked.
            TafsilGroupBusiness tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilGroupGuid, token);
            if (tafsilGroup != null)
                moein = await MoeinBusiness.GetAsync(ContextGuid, await tafsilGroup.GetMoeinGuidAsync(token), token);

            // The person's own detail account (a new person has none yet).
            TafsilBusiness tafsil = _isAdd ? null : await Str.GetTafsilAsync(system, token);

            // A saved person shows its own code, a new one the next free code of its tafsil group;
            // zero means "no group" and makes the code box fall back to the customer-group
            // numbering below.
            var codeTafsili = !_isAdd ? await Str.GetCodeAsync(system, "", token) : tafsilGroup == null ? 0 : (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, system, tafsilGroup.Guid, token))?.value ?? 0;

            _setting = setting;
            // The controllers get CancellationToken.None, so closing the form does not cancel
            // their loading; only the later steps observe the token.
            await _ctController.InitAsync(ContextGuid, CancellationToken.None);
            await _supController.InitAsync(ContextGuid, CancellationToken.None);
            await _areaController.InitAsync(ContextGuid, CancellationToken.None);
            await _bazaryabController.InitAsync(ContextGuid, CancellationToken.None);
            await _titleController.InitAsync(ContextGuid, CancellationToken.None);
            await _customersGroupController.InitAsync(ContextGuid, CancellationToken.None);
            await _roleController.InitAsync(ContextGuid, CancellationToken.None);
            await ucNumbers.InitAsync(ContextGuid, Str.Guid, token);
#if false // the other version's loaders (frmCustomerNewMaster.cs, left out of the build); the list controllers above load the same lists
            await UpdateVisitorArea(Str.AreaGuid, token);
#endif
            await LoadBazaryabAsync(token);
#if false // as above
            await LoadSupAsync(token);
            await LoadTafsilLevelAsync(token);
            await LoadImage(token);
            await UpdateCustomerGroupAsync(token);
            await UpdateCustomerTitleAsync(token);
            await UpdateCustomerRoleAsync(token);
#endif
            await AddMetaList(token);

            try
            {
                // Every await above may finish after the form was closed or the load cancelled;
                // these repeated checks stop writing to disposed controls.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The group combo is bound here, after the controllers and
                // UpdateCustomerGroupAsync have run, so SelectedValue assignments below find items
                // to match.
                cmb_group.DataSource = CoustomersgroupBindingSource;

                // The "&" makes the following character of the configured caption the label's
                // mnemonic key.
                lblAdd1.Text = "&" + setting.Customers.HomeAddress + " : ";
                lblAdd2.Text = "&" + setting.Customers.WorkAddress + " : ";

                Text = _isAdd ? "افزودن اشخاص".GetTranslate() : "ویرایش اشخاص".GetTranslate();

                CHEtebari.Checked = Str?.IsEtebari ?? false;
                CHTedadi.Checked = moein?.Tedadi ?? false;
                CHBSpecial.Checked = tafsil?.IsSpecial ?? false;

                if ((Str?.RoleGuid ?? Guid.Empty) != Guid.Empty)
                    cmbRole.SelectedValue = Str.RoleGuid.Value;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                New_EtebarCheck.Value = Str.EtebarCheck;

                TXTUserName.Text = Str.User;
                TXTPass.Text = Str.Password;

                txt_name.Text = Str.Name;

                TXTFamily.Text = Str.Family;

                if (Str.AreaGuid != null && Str.AreaGuid != Guid.Empty)
                    CmbArea.SelectedValue = Str.AreaGuid.Value;

                txt_desciption.Text = Str.Description;

                txt_address_work.Text = Str.Address1;

                txt_address_house.Text = Str.Address2;

                txt_zip.Text = Str.Zip;

                FarsiDate1.MiladiDate = Str.Date;

                // An unset group on the record falls back to the default group from customer
                // settings; a record that has a group keeps it even when a default exists. The
                // title below follows the same rule.
                if (Str.GroupGuid == Guid.Empty && (setting?.Customers?.DefaultGroupGuid ?? Guid.Empty) != Guid.Empty)
                    cmb_group.SelectedValue = setting.Customers.DefaultGroupGuid;
                else
                    cmb_group.SelectedValue = Str.GroupGuid;

                // Code source order: group tafsil code first, then the next customer code for the
                // selected group, otherwise empty. The cast assumes SelectedValue holds a Guid
                // once the group combo is bound.
                if (codeTafsili != 0 && cmb_group.SelectedValue != null && (Guid)cmb_group.SelectedValue != Guid.Empty)
                    TxtCode.Text = codeTafsili.ToString();
                else if (cmb_group.SelectedValue != null && (Guid)cmb_group.SelectedValue != Guid.Empty)
                    TxtCode.Text = (await CusBusiness.GetNextCodeAsync(ContextGuid, (Guid)cmb_group.SelectedValue)).ToString();
                else
                    TxtCode.Text = "";

                if (Str.TitleGuid == Guid.Empty && (setting?.Customers?.DefaultTitleGuid ?? Guid.Empty) != Guid.Empty)
                    CMBTitle.SelectedValue = setting.Customers.DefaultTitleGuid;
                else
                    CMBTitle.SelectedValue = Str.TitleGuid;


                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The user name and password are written a second time here; both assignments take
                // the same values from Str.
                TXTUserName.Text = Str.User;
                TXTPass.Text = Str.Password;
                TXTJob.Text = Str.Job;
                TXTCompany.Text = Str.Company;
                TXTCodeMeli.Text = Str.CodeMeli;
                TXTEghtesadiNO.Text = Str.EghtesadiNo;
                TXTVisitorPercent.Text = PacketParser.Utilities.ToString(Str.BPercent, 3);
                New_EtebarCheck.Text = PacketParser.Utilities.ToString(Str.EtebarCheck, 3);
                New_Etebar.Value = Str.Etebar;
                RBVisitor.Checked = Str.IsBazaryab;
                RBSUP.Checked = Str.IsSupervisor;
                // Customer is the fallback role when the record is neither visitor nor supervisor,
                // and ChangeCustType must run after the radio buttons are set so the dependent
                // controls match them before the visitor or supervisor combos are filled.
                RBCust.Checked = !Str.IsSupervisor && !Str.IsBazaryab;
                ChangeCustType();

                New_RSTR9.Text = Str.Email;

                // Only plain customers get a visitor link and only visitors get a supervisor link;
                // supervisors get neither.
                if (RBCust.Checked)
                    ucCustomerVisitor1.VisitorGuid = await Str.GetVisitorGuidAsync(null, token);

                if (RBVisitor.Checked)
                    CMBSuperViser.SelectedValue = Str.SupervisorGuid;

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                switch (Str.CustType)
                {
                    case CustomerType.Haghighi:
                        RBHaghighi.Checked = true;
                        break;
                    case CustomerType.HoghoghiNodolati:
                        RBHoghoghi_NODolati.Checked = true;
                        break;
                    case CustomerType.HoghoghiDolati:
                        RBHoghoghi_Dolati.Checked = true;
                        break;
                }

                // The combo indexes assume the item order DefaultByCustomerGroup, Disable, Enable;
                // any other tax value clears the selection.
                switch (Str.TaxType)
                {
                    case 0:
                        CmbTax.SelectedIndex = 0;
                        break;
                    case EnTaxType.NotContains:
                        CmbTax.SelectedIndex = 1;
                        break;
                    case EnTaxType.Contains:
                        CmbTax.SelectedIndex = 2;
                        break;
                    default:
                        CmbTax.SelectedIndex = -1;
                        break;
                }

                // Unknown or unset validation states show as None, for both returned cheques and
                // order settlement time.
                switch (Str.ChequeBargashtiValidation)
                {
                    case ReturnedState.Error:
                        rbtChequeBargashti_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtChequeBargashti_Warning.Checked = true;
                        break;
                    default:
                        rbtChequeBargashti_None.Checked = true;
                        break;
                }

                switch (Str.OrderTasvieTimeValidation)
                {
                    case ReturnedState.Error:
                        rbtOrderTime_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtOrderTime_Warning.Checked = true;
                        break;
                    default:
                        rbtOrderTime_None.Checked = true;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }

        /// <summary>
        /// Feeds loaded groups to the binding source unless the form has gone or loading was
        /// cancelled.
        /// </summary>
        private async Task OnGroupLoaded(IEnumerable<CusGroupBusiness> groups, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                CoustomersgroupBindingSource.DataSource = groups;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Shows stored extra data for the customer. Each date key checks its box and enables its
        /// picker so the stored date stays editable; the visit period amount and its label are
        /// shown only when a value exists.
        /// </summary>
        private async Task AddMetaList(CancellationToken token)
        {
            try
            {
                IEnumerable<CustomerMetaDataBusiness> metaDataList = await CusBusiness.GetMetaDataListAsync(ContextGuid, Str.Guid, token);
                // When the customer has no BankInfo entry at all, one empty bank editor is added
                // so the panel is never blank; the BankInfo case below covers customers that do
                // have the entry.
                if (!metaDataList.Select(q => q.MetaKey).Contains(CustomerMetaKey.BankInfo))
                {
                    UcCustomerBankInfo ucCustomerBankInfo = new UcCustomerBankInfo
                    {
                        Width = 520,
                    };

                    await ucCustomerBankInfo.InitAsync(ContextGuid, null);
                    ucCustomerBankInfo.OnDeleteRequest += Uc_OnDeleteRequest;
                    this.pnlBankInfo.Controls.Add(ucCustomerBankInfo);
                }

                foreach (var meta in metaDataList)
                {
                    switch (meta.MetaKey)
                    {
                        case CustomerMetaKey.Deserve://کیفیت
                            New_RSTR1.Text = meta.Value;
                            break;
                        case CustomerMetaKey.Macroeconomics://اقتصاد کلان
                            New_RSTR6.Text = meta.Value;
                            break;
                        case CustomerMetaKey.Province://استان
                            New_RSTR7.Text = meta.Value;
                            break;
                        case CustomerMetaKey.City://شهر
                            New_RSTR8.Text = meta.Value;
                            break;
                        case CustomerMetaKey.Tasis://سال تاسیس
                            New_Rstr10.Text = meta.Value;
                            break;
                        case CustomerMetaKey.LimitFiscal://تاریخ سقف اعتبار
                            CBDate1.Checked = true;
                            // ParseToDate result goes straight into the picker; what it returns
                            // for an unparsable value decides what the picker shows.
                            New_RDate1.MiladiDate = meta.Value.ParseToDate();
                            New_RDate1.Enabled = true;
                            break;
                        case CustomerMetaKey.LicenseDate://تاریخ مجوز
                            CBDate2.Checked = true;
                            New_RDate2.MiladiDate = meta.Value.ParseToDate();
                            New_RDate2.Enabled = true;
                            break;
                        case CustomerMetaKey.Preferential://تاریخ برند برتر
                            CBDate3.Checked = true;
                            New_RDate3.MiladiDate = meta.Value.ParseToDate();
                            New_RDate3.Enabled = true;
                            break;
                        case CustomerMetaKey.VIP://تاریخ ویژه
                            CBDate4.Checked = true;
                            New_RDate4.MiladiDate = meta.Value.ParseToDate();
                            New_RDate4.Enabled = true;
                            break;
                        case CustomerMetaKey.NationalId:
                            CBDate5.Checked = true;
                            New_RDate5.MiladiDate = meta.Value.ParseToDate();
                            New_RDate5.Enabled = true;
                            break;
                        case CustomerMetaKey.VisitPeriod://نوع دوره ویزیت
                            // Zero is treated as "no period chosen" and clears the selection,
                            // because casting zero to EnVisitPeriod would select whatever that
                            // value maps to.
                            if (meta.Value.ParseToShort() != 0)
                                cmbVisitPeriod.SelectedValue = (EnVisitPeriod)meta.Value.ParseToShort();
                            else
                                cmbVisitPeriod.SelectedIndex = -1;
                            break;
                        case CustomerMetaKey.VisitPriod://دوره ویزیت
                            // An empty VisitPriod value returns from the whole method, so any
                            // metadata entries after it in the list are not applied to the form.
                            if (string.IsNullOrEmpty(meta.Value))
                                return;
                            txtVisitPriod.Value = meta.Value.ParseToDecimal();
                            lblVisitPriodTitle.Visible = true;
                            txtVisitPriod.Visible = true;
                            break;
                        case CustomerMetaKey.BankInfo:
                            // An empty BankInfo value also returns from the whole method, skipping
                            // later entries; the panel then has only the blank editor added
                            // earlier when no BankInfo key exists, or none at all if the key
                            // exists with an empty value.
                            if (string.IsNullOrEmpty(meta.Value))
                                return;

                            List<CustomerBankInfo> lstBankInfo = Json.FromJson<List<CustomerBankInfo>>(meta.Value);

                            // A stored list that parses to null or to no items still gets one
                            // placeholder entry of type addBank, so the panel always shows at
                            // least one bank editor for this customer.
                            if (lstBankInfo == null || !lstBankInfo.Any())
                            {
                                if (lstBankInfo == null)
                                    lstBankInfo = new List<CustomerBankInfo>();
                                lstBankInfo.Add(new CustomerBankInfo { BankType = EnBank.None });
                            }

                            foreach (CustomerBankInfo bankInfo in lstBankInfo)
                            {
                                UcCustomerBankInfo ucCustomerBankInfo = new UcCustomerBankInfo
                                {
                                    Width = 520,
                                };

                                await ucCustomerBankInfo.InitAsync(ContextGuid, bankInfo);
                                ucCustomerBankInfo.OnDeleteRequest += Uc_OnDeleteRequest;
                                this.pnlBankInfo.Controls.Add(ucCustomerBankInfo);
                            }
                            break;
                        default:
                            break;
                    }


                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

    }
}
