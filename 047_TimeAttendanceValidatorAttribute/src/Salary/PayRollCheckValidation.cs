/*
 * Validates a Fish through PayRollValidator after a short pause and maps the outcome to a
 * DialogResult. A cancellation seen after the pause returns Cancel before any validation runs. An
 * exception is logged and returns No.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Salary;

#endregion

namespace TimeAttendance.ValidatorAttribute.Salary;

public class PayRollCheckValidation
{
    public static async Task<DialogResult> CheckValidationAsync(string contextGuid, Fish pObj, 
        bool isShowMessage, bool isShowButtons, CancellationToken token = default)
    {
        try
        {
            // The delay is not given the token, so a cancelled token is noticed only after the
            // full 100 ms.
            await Task.Delay(100);
            if (token.IsCancellationRequested)
                return DialogResult.Cancel;

            DialogResult res = DialogResult.No;
            PayRollValidator pv = new PayRollValidator(contextGuid, pObj);
            ReturnedSaveFuncInfo retValues = await pv.ValidateAsync(token);

            // When isShowMessage is false, the entries are not shown and the result is Yes,
            // whatever they contain.
            if (isShowMessage)
                if (retValues.HasError || retValues.HasInformation || retValues.HasWarning)
                {
                    MessageBoxButtons mbb = MessageBoxButtons.AbortRetryIgnore;

                    // Without buttons the form offers only OK, so the caller receives whatever
                    // result the form sets for OK instead of Abort, Retry or Ignore.
                    if (!isShowButtons)
                        mbb = MessageBoxButtons.OK;

                    Form frm = new FrmShowErrorMessage(contextGuid, retValues, "",
                        mbb, false, LanguageTypes.Farsi);
                    frm.ShowDialog();

                    res = frm.DialogResult;
                    return res;
                }

            res = DialogResult.Yes;

            return res;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return DialogResult.No;
    }
}
