/*
 * Copies saved settings from an AccGlobalSettings object into the settings form's controls and
 * private fields. One method loads the coding lengths, the fiscal-year range and the Guids of the
 * tax and Avarez accounts. The other loads the customer display, search, default group and title,
 * suggestion type and the Motafareghe customer grid. Both methods await business-layer GetAsync
 * lookups to turn stored Guids into names for labels and grid cells. Customer search flags come
 * from _currentCashier rather than from localSetting, and any exception is logged and rethrown to
 * the caller.
 */
using Accounting.Enum;
using AccountingCore.Models;
using AccountingDal;
using AccountingDal.Settings.ApllicationSettings.Sanad;
using AccountingUi.Tools;
using CheckRPT;
using EntityCache.AddOn;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using FormCustom.Tool;
using Microsoft.VisualBasic;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Payamak_Hesabdari.Core.StaticBase;
using Payamak_Hesabdari.Model;
using Serilog;
using Stimulsoft.Report;
using Stimulsoft.Report.Menu;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CLSAccount = Payamak_Hesabdari.Model.CLSAccount;
using CLSAccountGroup = Payamak_Hesabdari.Model.CLSAccountGroup;
using CLSHesab = Payamak_Hesabdari.Model.CLSHesab;
using CLSMoein = Payamak_Hesabdari.Model.CLSMoein;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : FormCustom.AccountingBaseForm
    {
        private async Task GetCodingSettingAsync(AccGlobalSettings localSetting)
        {
            try
            {
                // The opening date is read from CLSSanad for the current ContextGuid, not from
                // localSetting.
                this.TXTEftetahie.MiladiDate = new CLSSanad(ContextGuid).GetEftetahieDate();

                // When Sanads or localSetting is null, each length control falls back to 0.
                NDGroupHesab.Value = localSetting?.Sanads?.GroupLen ?? 0;
                NDKol.Value = localSetting?.Sanads?.KolLen ?? 0;
                NDMoein.Value = localSetting?.Sanads?.MoeinLen ?? 0;
                NDTafsil.Value = localSetting?.Sanads?.TafsilLen ?? 0;

                CBMoeinNotGroupTafsil.Checked = localSetting.Sanads.MoeinNotGroupTafsil;

                TXTStartDore.MiladiDate = localSetting.MaliYearSettings.MaliyearStart;
                TXTEndDore.MiladiDate = localSetting.MaliYearSettings.MaliyearEnd;
                TXT_SQLCN_OLD.Text = localSetting.MaliYearSettings.MaliyearSqlcnOld;
                // A missing Sells section leaves Guid.Empty here, and the checks below then
                // replace it with a default.
                _TaxTafsilGuid = localSetting?.Sells?.TaxTafsilGuid ?? Guid.Empty;
                _TaxMoeinGuid = localSetting?.Sells?.TaxMoeinGuid ?? Guid.Empty;
                _AvarezTafsilGuid = localSetting?.Sells?.AvarezTafsilGuid ?? Guid.Empty;
                _AvarezMoeinGuid = localSetting?.Sells?.AvarezMoeinGuid ?? Guid.Empty;

                chbCustomerTax.Checked = localSetting?.Sells?.CustomerTaxEnable ?? false;

                // Guid.Empty counts as unset, so each of the four account fields gets a fixed
                // ParentDefaults coding Guid and the label lookups below always query a concrete
                // Guid.
                if (_TaxTafsilGuid == Guid.Empty)
                {
                    _TaxTafsilGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29773;
                }

                if (_TaxMoeinGuid == Guid.Empty)
                {
                    _TaxMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein49;
                }

                if (_AvarezTafsilGuid == Guid.Empty)
                {
                    _AvarezTafsilGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29772;
                }

                if (_AvarezMoeinGuid == Guid.Empty)
                {
                    _AvarezMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein29843;
                }

                // The lookups run one after another once the defaults are settled; a Guid with no
                // matching record yields an empty label instead of null.
                lblAvarezMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, _AvarezMoeinGuid))?.Name ?? "";
                lblAvarezTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _AvarezTafsilGuid))?.Name ?? "";
                lblTaxMoeinName.Text = (await MoeinBusiness.GetAsync(ContextGuid, _TaxMoeinGuid))?.Name ?? "";
                lblTaxTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _TaxTafsilGuid))?.Name ?? "";

                // Called last, after the length controls hold the loaded values.
                SetLenght();
            }
            catch (Exception e)
            {
                // Logged with an empty message and rethrown, so the caller still sees the failure.
                Log.Error(e, "");
                throw;
            }
        }

        private async Task GetCustomerSetting(AccGlobalSettings localSetting)
        {
            try
            {
                CustomersFullScreen.Checked = localSetting.Customers.IsFullScreen;
                CustomersMainW.Value = localSetting?.Customers?.DisplayWidth ?? 0;
                CustomersMainH.Value = localSetting?.Customers?.DisplayHeight ?? 0;
                // The width and height panel is editable only when full screen is off.
                PNLCustomersFullScreen.Enabled = !localSetting.Customers.IsFullScreen;
                // The search flags are per-cashier values taken from
                // _currentCashier.Settings.CustomerS.
                Chbox_CusSearchByAdd2.Checked = _currentCashier.Settings.CustomerS.SrchByAdd2;
                Chbox_CusSearchByCode.Checked = _currentCashier.Settings.CustomerS.SrchByCode;
                Chbox_CusSearchByAdd1.Checked = _currentCashier.Settings.CustomerS.SrchByAdd1;
                Chbox_CusSearchByfamily.Checked = _currentCashier.Settings.CustomerS.SrchByFamily;
                Chbox_CusSearchByname.Checked = _currentCashier.Settings.CustomerS.SrchByName;
                Chbox_CusSearchByDesc.Checked = _currentCashier.Settings.CustomerS.SrchByDecription;
                Chbox_CusSearchByTelMob.Checked = _currentCashier.Settings.CustomerS.SrchByTelMob;
                Chbox_CusSearchByZip.Checked = _currentCashier.Settings.CustomerS.SrchByZip;

                _customerDefaultGroupGuid = localSetting.Customers.DefaultGroupGuid;
                _customerDefaultTitleGuid = localSetting.Customers.DefaultTitleGuid;


                // The pattern matches only a non-null Guid that is not Empty; otherwise the label
                // keeps whatever text it already had.
                if (_customerDefaultGroupGuid is { } wg && wg != Guid.Empty)
                {
                    var _group = await CusGroupBusiness.GetAsync(ContextGuid, _customerDefaultGroupGuid.Value);
                    lblCustomerGroupDefault.Text = _group?.Name ?? "";
                }

                if (_customerDefaultTitleGuid is { } wt && wt != Guid.Empty)
                {
                    var _title = await CusTitleBusiness.GetAsync(ContextGuid, _customerDefaultTitleGuid.Value);
                    lblCustomerTitleDefault.Text = _title?.Name ?? "";
                }

                // Any other suggestion type leaves both radio buttons as they were.
                if (localSetting.Customers.SuggestionType == EnSuggestionType.GapCode)
                {
                    rbSuggestGapCode.Checked = true;
                }
                else if (localSetting.Customers.SuggestionType == EnSuggestionType.MaxCode)
                {
                    rbSuggestMaxCode.Checked = true;
                }

                // Clearing first keeps a repeated load from adding the same rows twice.
                DGCustomerMotafareghe.Rows.Clear();

                // The list is stored as one comma-separated string; a null at any level gives a
                // null list and an empty grid.
                var _motefaregheList = localSetting?.Customers?.CustomerMotefaregheGuidList?.Split(',')?.ToList();

                if (_motefaregheList != null && _motefaregheList.Count > 0)
                {
                    // Each piece may carry JSON-style wrapping, so for example the piece ["<guid>"
                    // is stripped down to <guid> before parsing.
                    string[] removeChars = { "@", "[", "]", "\\", "\\ ", " \\", "\"" };
                    foreach (var _Item in _motefaregheList)
                    {
                        var _onlyGuid = _Item;
                        foreach (var c in removeChars)
                        {
                            _onlyGuid = _onlyGuid.Replace(c, string.Empty);
                        }

                        // Pieces that still do not parse as a Guid are skipped without notice.
                        if (Guid.TryParse(_onlyGuid, out Guid _guid))
                        {
                            // A row is added even when no customer is found, and it then shows the
                            // Guid with an empty name.
                            var _entity = await EntityCache.Business.CusCompactBusiness.GetAsync(ContextGuid, system, _guid);

                            DGCustomerMotafareghe.Rows.Add();
                            // Rows.Count - 1 addresses the row just added by Rows.Add.
                            DGCustomerMotafareghe[DGMotafaregheID.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = _guid;
                            DGCustomerMotafareghe[DGMotafaregheName.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = _entity?.FullName ?? "";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
