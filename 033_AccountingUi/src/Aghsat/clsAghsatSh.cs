/*
 * Lets the user pay an installment through a modal treasury form and then recalculates that
 * installment's payment. It loads the installment, then either builds a new payment from the
 * installment's fields or reopens the one already linked to it. The recalculation runs only if the
 * form closes with OK. Errors are not thrown; they are logged and recorded in the returned result.
 */
using System;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using AccountingUi.Khazane;
using FormCustom;
using FormCustom.Cache;
using Serilog;
using PacketParser.Entities;

namespace AccountingUi.Aghsat
{
    public partial class clsAghsatSh
    {
        public static async Task<ReturnedSaveFuncInfo> PardakhtAsync(string contextGuid, Guid installmentGuid
            ,IMenuAccess access
            ,CacheBaseForm owner)
        {
            // The same result object is returned on every path, so a missing installment or a
            // cancelled form yields a result with nothing added.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var installment = await AghsatShBusiness.GetAsync(contextGuid,installmentGuid);
                if (installment == null)
                {
                    return res;
                }
                // This runs before the PardakhtGuid and PardakhtSum checks below, which read the
                // installment's payment state.
                await installment.GetPardakhtAsync();
                PardakhtBusiness pardakht = null;
                frmKhazane frmKhazane;
                // A new payment is built when no payment is linked or the linked sum is zero;
                // otherwise the existing payment is reopened.
                if (installment.PardakhtGuid == null
                    || installment.PardakhtSum == 0)
                {
                    pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(contextGuid, PacketParser.Entities.EnSystem.Accounting
                        , installment.TafsilGuid,
                        $"قسط شماره {installment.ID2} - {installment.Description} - مورخه:{installment.DateSarresidSh}"
                            .GetTranslate());
                    // Only this branch passes installment.Price to the form; the branch for an
                    // existing payment passes null instead.
                    pardakht.MoeinGuid = installment.MoeinGuid;
                    frmKhazane = new frmKhazane(contextGuid, pardakht, access
                        ,false,installment.Price,true);
                }
                else
                {
                    pardakht = await PardakhtBusiness
                        .GetAsync(contextGuid, installment.PardakhtGuid.Value)
                        ;
                    frmKhazane = new frmKhazane(contextGuid, pardakht, access
                        , false, null, true);
                }

                owner.CheckVisibility();
                if (frmKhazane.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                {
                    return res;
                }
                
                // For a new payment, pardakht.Guid is the generated one.
                res.AddReturnedValue(await AghsatShBusiness.CalculatePardakhtAsync(contextGuid, pardakht.Guid, installment.Guid));
            }
            catch (Exception exception)
            {
                // Callers must inspect the returned result to see this failure.
                Log.Error(exception, "");
                res.AddReturnedValue(exception, "", "PardakhtAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Aghsat\\AghsatSh\\clsAghsatSh.cs",
                    52);
            }
            return res;
        }
    }
}
