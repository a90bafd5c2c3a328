/*
 * Moves a SarResid or SarNakh document to a new workflow status and checks sheet numbers against
 * the range of a status. ChangeStatusAsync loads the current status and offers its next nodes in a
 * selection dialog. It then loads the entity, writes the chosen StatusId and saves it. Errors
 * collect in one ReturnedSaveFuncInfo, which the finally block shows on the owner form.
 * CheckId2InRangeAsync asks the user whether an out-of-range number should be replaced by the next
 * number for the data's current status.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport;

public static partial class clsSanadStatusReport
{
    #region ChangeStatusAsync

    /// <summary>
    /// Returns OK when the user confirms and result holds no error; bad ids, an unknown status, a
    /// dismissed dialog, a recorded error or an exception give Cancel.
    /// </summary>
    public static async Task<DialogResult> ChangeStatusAsync(string contextGuid, int? statusId, Guid asGuid,
        Document document,
        CacheBaseForm owner)
    {
        var result = new ReturnedSaveFuncInfo();

        try
        {
            // Exits before result is touched, so nothing is shown to the user.
            if (statusId.GetValueOrDefault() <= 0 || asGuid == Guid.Empty)
                return DialogResult.Cancel;

            //اگر وضعیت فعلی رسید معتبر نباشد
            var sanadStatus =
                await SanadStatusReportBusiness.GetAsync(contextGuid, statusId!.Value);
            if (sanadStatus == null)
            {
                // Only recorded here; the finally block displays it after the Cancel return.
                result.AddError("وضعیت فعلی رسید معتبر نمی باشد");
                return DialogResult.Cancel;
            }

            //فرم انتخاب نوع تغییر وضعیت رسید
            var frm = new frmSanadStatusReportMain(contextGuid, true, document, sanadStatus.MetaData?.NextNodes);
            if (frm.ShowDialog(owner) != DialogResult.OK) return DialogResult.Cancel;

            switch (document)
            {
                case Document.SarResid:
                    var resid = await ResidBusiness.GetAsync(contextGuid, asGuid);
                    // The chosen id is narrowed to short before saving, and the save outcome is
                    // merged into result.
                    resid.StatusId = (short)frm.Current.Id;
                    result.AddReturnedValue(await resid.SaveAsync(owner as PacketParser.BusinessLayer.Interfaces.IMessageSender));
                    break;
                case Document.SarNakh:
                    var sarnakh = await SarNakhBusiness.GetAsync(contextGuid, asGuid);
                    sarnakh.StatusId = (short)frm.Current.Id;
                    result.AddReturnedValue(await sarnakh.SaveAsync());
                    break;
            }

            if (result.HasError) return DialogResult.Cancel;

            owner.ShowMessage("تغییر وضعیت با موفقیت انجام شد");
            return DialogResult.OK;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            result.AddReturnedValue(ex);
            return DialogResult.Cancel;
        }
        finally
        {
            // Runs on every exit path, so validation, save and exception errors are shown once,
            // here.
            if (result.HasError) await owner.ShowReturnedSavedFuncInfoAsync(result);
        }
    }

    #endregion

    #region CheckId2InRangeAsync

    public static async Task<DialogResult> CheckId2InRangeAsync(string contextGuid,
        IHasSanadStatusReport? data,
        int id2,
        CacheBaseForm owner,
        CancellationToken token = default)
    {
        try
        {
            // No data, or a status id of zero or less, leaves no range to enforce.
            if ((data?.StatusId ?? 0) <= 0) return DialogResult.OK;

            var isValid = await SanadStatusReportBusiness.IsId2InRangeAsync(contextGuid, data!.StatusId, id2, token);
            if (isValid) return DialogResult.OK;

            var message = GetTranslate(
                "کاربر گرامی، شماره برگه وارد شده در بازه وضعیت جاری قرار ندارد. آیا مایلید به صورت خودکار شماره برگه تغییر کند؟");

            var frmQuestion = new FrmShowErrorMessage(contextGuid, message,
                GetTranslate("هشدار در ثبت برگه " + GetDisplay(data!.AsType)),
                MessageBoxButtons.YesNoCancel);

            if (frmQuestion.ShowDialog(owner) == DialogResult.Yes)
            {
                // On Yes the number becomes whatever NextId2Async returns for the same status id;
                // the status itself is not changed.
                var nextId2 = await data.NextId2Async(data.StatusId, token);
                data.SetId2(nextId2, token);
            }

            // Passes the question's own result back, so callers see Yes, No or Cancel rather than
            // OK.
            return frmQuestion.DialogResult;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return DialogResult.Cancel;
        }
    }

    #endregion
}
