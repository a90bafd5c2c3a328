/*
 * Runs the shift validator and turns its findings into a DialogResult the caller can branch on.
 * With isShowMessage true and any error, information or warning present, the findings are shown in
 * FrmShowErrorMessage as a modal dialog, and the button the user closed it with is returned. In
 * every other successful case the result is Yes.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;
using System.Threading;
using FormCustom;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendance.ValidatorAttribute.Salary.DALNENORShift
{
    public class ShiftsCheckValidation
    {
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid, Shifts pObj, bool isShowMessage, CancellationToken token = default)
        {
            try
            {
                ShiftsValidator objShiftsValidator = new ShiftsValidator(contextGuid, pObj);
                ReturnedSaveFuncInfo returnedInfo = await objShiftsValidator.ValidateAsync(token);
                DialogResult result;
                // With messages off, the findings are not looked at, and Yes is returned even if
                // the validator found errors.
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
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return DialogResult.No;
            }
        }
    }
}
