/*
 * Validates a list of Fish records through ListFishValidator and maps the outcome to a
 * DialogResult. When messages are on and any error, information or warning exists,
 * FrmShowErrorMessage is shown modally and its DialogResult is returned; otherwise the result is
 * Yes.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using FormCustom;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendance.ValidatorAttribute.Salary
{
    public class ListFishCheckValidation
    {
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid, List<Fish> pObj, bool isShowMessage, CancellationToken token)
        {
            try
            {
                // The initial No is overwritten on every path that reaches the return below.
                DialogResult result = DialogResult.No;
                ListFishValidator objFishValidator = new ListFishValidator(contextGuid, pObj);
                ReturnedSaveFuncInfo returnedInfo = await objFishValidator.ValidateAsync(token);
                if (isShowMessage)
                {
                    if (returnedInfo.HasError || returnedInfo.HasInformation || returnedInfo.HasWarning)
                    {
                        using (var frmErrors = new FrmShowErrorMessage(contextGuid, returnedInfo))
                        {
                            frmErrors.ShowDialog();
                            result = frmErrors.DialogResult;
                        }
                    }
                    else
                    {
                        result = DialogResult.Yes;
                    }
                }
                else
                {
                    result = DialogResult.Yes;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Unlike the shift check, this handler takes every exception, cancellation
                // included, so a cancelled run is logged and returns No instead of throwing.
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return DialogResult.No;
            }
        }
    }
}
