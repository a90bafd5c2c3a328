/*
 * Records payment of one or more installments by opening a receipt dialog and linking the
 * confirmed receipt to them. For several installments, all must share one TafsilGuid; a grouped
 * receipt is generated and shown in frmKhazane with the total price, and on OK each installment is
 * passed to ElamPardakhtGuidAsync with its own price. For a single installment it is reloaded, its
 * stored receipt is reused or a new one is generated, and after OK CalculateReceptionAsync runs.
 * Exceptions are logged and returned in the result.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Khazane;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static EntityCache.Business.Accounting.Aghsat.AghsatMBusiness;

namespace AccountingUi.Aghsat
{
    public partial class clsAghsatM
    {
        public static async Task<ReturnedSaveFuncInfo> PardakhtAsync(string contextGuid, List<AghsatMBusiness> list, IMenuAccess access,CacheBaseForm owner)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Builds a comma-prefixed list of Id2 values for the receipt description; Id2
                // values 5 and 7 give ",5,7".
                string strid2 = "";
                list.ForEach(ghest => strid2 += "," + ghest.Id2.ToString());

                var bill = list.Sum(item => item.Price);
                ReceptionBusiness p = null;
                AccountingUi.Khazane.frmKhazane frmM = null;
                // With more than one installment a single grouped receipt covers them all; if that
                // dialog is not confirmed, nothing is recorded.
                if (list.Count > 1)
                {

                    // Any installment whose TafsilGuid differs from the first stops the group
                    // payment before a receipt is generated.
                    if (list.Where(q => q.TafsilGuid != list[0].TafsilGuid).Any())
                    {
                        res.AddError("برای اعلام پرداخت کردن گروهی اقساط باید طرف حساب تمامی اقساط یک شخص باشد ");
                        return res;
                    }
                    p = await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Accounting,
                        list.FirstOrDefault().TafsilGuid, "اعلام پرداخت گروهی اقساط شماره ی " + strid2);
                    // The dialog receives the summed price, so installments of 100 and 250 open it
                    // with 350.
                    frmM = new frmKhazane(contextGuid, p, access, false, list.Sum(q => q.Price));
                    owner.CheckVisibility(nameof(PardakhtAsync));
                    if (frmM.ShowDialog(owner) == DialogResult.OK)
                    {
                        foreach (AghsatMBusiness ghest in list)
                        {

                            // Every installment is linked to the same receipt Guid with its own
                            // price, and each result is merged into res.
                            var r2 = await AghsatMBusiness.ElamPardakhtGuidAsync(contextGuid, ghest.Guid, p.Guid, ghest.Price);
                            res.AddReturnedValue(r2);
                        }
                        return res;
                    }
                    return res;

 
                }
                if (list?.Any() == true)
                {
                    // Reloading gives the current ReceptionGuid and price rather than the
                    // passed-in copy; an unknown Guid returns an empty result.
                    var ghest = await AghsatMBusiness.GetAsync(contextGuid, list[0].Guid);
                    if ((ghest?.Guid ?? Guid.Empty) == Guid.Empty)
                    {
                        return res;
                    }
                    var Price = ghest.Price;
                    // Without a stored receipt a new one is generated with the installment price;
                    // otherwise the existing receipt opens without a preset amount.
                    if (ghest.ReceptionGuid == null)
                    {
                        p = await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Accounting,
                       ghest.TafsilGuid, String.Format("قسط({0}) - {1} - سررسید:{2}", ghest.Id2, ghest.Description,
                        ghest.DateSarResidSh));
                        frmM = new frmKhazane(contextGuid, p, access, false, Price);

                    }
                    else
                    {

                        p = await ReceptionBusiness.GetAsync(contextGuid, ghest.ReceptionGuid.Value, EnSystem.Accounting);
                        if (p != null)
                        {
                            frmM = new frmKhazane(contextGuid, p, access);
                        }
                    }


                    owner.CheckVisibility(nameof(PardakhtAsync));
                    if (frmM.ShowDialog(owner) != DialogResult.OK)
                        return res;
                    // The installment is recalculated against the receipt only after the dialog is
                    // confirmed.
                    var r2 = await AghsatMBusiness.CalculateReceptionAsync(contextGuid, p.Guid, ghest.Guid);
                    res.AddReturnedValue(r2);

                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the caller sees them only through res.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
