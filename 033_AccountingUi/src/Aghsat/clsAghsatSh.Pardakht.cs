/*
 * Records a payment against one installment through a modal treasury dialog. It loads the
 * installment and its payment fields, then either builds a new payment prefilled from the
 * installment or reopens the linked one. Only after the dialog returns OK does it hand the payment
 * and installment guids to AghsatShBusiness.CalculatePardakhtAsync. Exceptions are logged and
 * returned inside the result instead of thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Khazane;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Utilities;

namespace AccountingUi.Aghsat;

public partial class clsAghsatSh
{
    #region Async

    /// <summary>
    /// An empty result means the installment was not found or the dialog was cancelled.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> PardakhtAsync(
        string contextGuid,
        Guid installmentGuid,
        IMenuAccess access,
        CacheBaseForm owner,
        CancellationToken token = default)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var cls = await AghsatShBusiness.GetAsync(contextGuid, installmentGuid, token);
            if (cls == null) return res;
            // Must run before the branch below, which reads PardakhtGuid and PardakhtSum.
            await cls.GetPardakhtAsync(token);

            PardakhtBusiness pardakht;
            frmKhazane frm;
            // A linked payment whose sum is zero is treated as absent, so a fresh payment is
            // generated.
            if (cls.PardakhtGuid is null || cls.PardakhtSum == 0)
            {
                pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Khazane, cls.TafsilGuid,
                    GetTranslate("قسط شماره") + GetTranslate($"{cls.ID2}") + "-" + GetTranslate(cls.Description ?? "") + "-" +
                    GetTranslate("مورخه") + ":" + GetTranslate(cls.DateSarresidSh ?? ""));
                pardakht.MoeinGuid = cls.MoeinGuid;
                frm = new frmKhazane(contextGuid, pardakht, access, price: cls.Price, inputFormVisible: true);
            }
            else
            {
                pardakht = await PardakhtBusiness.GetAsync(contextGuid, (Guid)cls.PardakhtGuid);
                // The existing payment opens without a price argument, unlike the new one.
                frm = new frmKhazane(contextGuid, pardakht, access, inputFormVisible: true);
            }

            owner.CheckVisibility();
            if (frm.ShowDialog(owner) != DialogResult.OK) return res;

            res.AddReturnedValue(await AghsatShBusiness.CalculatePardakhtAsync(contextGuid, pardakht.Guid, cls.Guid));
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
            res.AddReturnedValue(exception);
        }

        return res;
    }

    #endregion
}
