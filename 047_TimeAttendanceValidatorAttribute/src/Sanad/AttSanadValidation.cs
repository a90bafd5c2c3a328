/*
 * Awaits the whole-voucher validation and turns its result into a DialogResult. When display is
 * requested and any entry came back, a modal error form is shown and its DialogResult is returned;
 * otherwise the result is Yes. An exception escaping the validator or the form is logged and gives
 * No.
 */
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TimeAttendance.ValidatorAttribute.Sanad
{
    public class AttSanadValidation
    {
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid, AttSanad pObj, bool isShowMessage, CancellationToken token = default)
        {
            try
            {
                AttSanadValidator action = new AttSanadValidator(pObj);

                var errorsInfo = await action.ValidateAsync(token);

                if (isShowMessage && (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning))
                {
                    using Form frm = new FrmShowErrorMessage(contextGuid, errorsInfo);
                    frm.ShowDialog();
                    // The user's choice in the form, not the entries themselves, becomes the
                    // result.
                    return frm.DialogResult;
                }

                return DialogResult.Yes;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return DialogResult.No;
        }
    }
}
