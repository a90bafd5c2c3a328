using AccountingDal.Settings;
using AccountingDal.Settings.ApllicationSettings.Sanad;
using AccountingUi.Products.Product;
using AccountingUi.Selection.ProductGroup;
using EntityCache.Business;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting
{
    public partial class FrmSettings
    {
#if false // the window's Part is FRMSettings.ConstructorAndEvents.cs (same members and two more)
        public enum Part : short
        {
            OnvaneSaleMali = 1,
            Coding_Sanad = 2
        }
#endif

        /// <summary>
        /// Writes the form's values into the caller's settings object; it does not persist them.
        /// The opening date is stored first, so if that call throws, none of the fields below are
        /// set and the error is only logged.
        /// </summary>
        private async Task Save_(AccGlobalSettings localSetting)
        {
            try
            {
                await new CLSSanad(base.ContextGuid).SetEftetahieDate(TXTEftetahie.MiladiDate);

                #region sanads

                localSetting.Sanads.GroupLen = (short)NDGroupHesab.Value;
                // ParseToShort with fallback 0 means an unparsable length is stored as 0 rather
                // than raising an error.
                localSetting.Sanads.KolLen = Utilities.ParseToShort(NDKol.Value.ToString(), 0);
                localSetting.Sanads.MoeinLen = Utilities.ParseToShort(NDMoein.Value.ToString(), 0);
                localSetting.Sanads.TafsilLen = Utilities.ParseToShort(NDTafsil.Value.ToString(), 0);
                localSetting.Sanads.MoeinNotGroupTafsil = CBMoeinNotGroupTafsil.Checked;

                #endregion sanads

                #region staus

                localSetting.MaliYearSettings.MaliyearStart = TXTStartDore.MiladiDate;
                localSetting.MaliYearSettings.MaliyearEnd = TXTEndDore.MiladiDate;
                // Trimmed so stray spaces around the previous-year connection string are not
                // saved.
                localSetting.MaliYearSettings.MaliyearSqlcnOld = TXT_SQLCN_OLD.Text.Trim();

                #endregion staus

                // Tax and levy accounts come from fields filled elsewhere on the form, not from
                // controls read here.
                localSetting.Sells.TaxMoeinGuid = _TaxMoeinGuid;
                localSetting.Sells.TaxTafsilGuid = _TaxTafsilGuid;

                localSetting.Sells.AvarezMoeinGuid = _AvarezMoeinGuid;
                localSetting.Sells.AvarezTafsilGuid = _AvarezTafsilGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Async void handler: exceptions must be caught here, since nothing awaits it.
        /// </summary>
        private async void btnExcessService_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmProductMain(ContextGuid, EnProductType.Service, Access, null, null, "", "", false, true, null);

                if (frm.ShowDialog() != DialogResult.OK)
                    return;

                _excessServiceProductGuid = frm.SelectedGuid;

                // The lookup runs only after a confirmed pick; if it finds nothing, the box is
                // cleared but the chosen guid is still kept.
                var selectItemInfo = await ProductCompactBusiness.GetAsync(ContextGuid, guid: _excessServiceProductGuid, system: EnSystem.Acc);

                txtExcessService.Text = selectItemInfo?.Name ?? "";

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnKiosk_ProductGroup_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmProductGroupSelectionMain(ContextGuid, isForSelect: true);

                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _kioskSelectedGroupGuid = frm.SelectedGuid;

                // Guid.Empty means no group was chosen, so the lookup is skipped and the label
                // keeps its previous text even though the field is now empty.
                if (_kioskSelectedGroupGuid != Guid.Empty)
                {
                    var info =
                      await PrdGroupSelectedListBusiness.GetAsync(ContextGuid, guid: _kioskSelectedGroupGuid);

                    lblKiosk_ProductGroupName.Text = info?.Title ?? "";
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
