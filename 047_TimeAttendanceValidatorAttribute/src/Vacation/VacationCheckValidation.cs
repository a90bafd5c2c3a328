/*
 * Runs the leave validation for a day and maps it to a DialogResult. When display is requested and
 * any entry exists, it shows a modal error form with the entries and returns that form's result;
 * otherwise it returns Yes.
 */
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Taradod;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Attendance;

namespace TimeAttendance.ValidatorAttribute.Vacation
{
    public class VacationCheckValidation
    {
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid, Morakhasidaily pObj,
            StatuseTaradodEnumType statuseTaradod,
            bool isShowMessage, CancellationToken token)
        {
            try
            {
                VacationValidator action = new VacationValidator(contextGuid, pObj, statuseTaradod);

                var errorsInfo = await action.ValidateAsync(token);

                if (isShowMessage && (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning))
                {
                    using Form frm = new FrmShowErrorMessage(contextGuid,errorsInfo);
                    frm.ShowDialog();
                    return frm.DialogResult;
                }

                return DialogResult.Yes;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            // VacationValidator rethrows its exceptions, so a null leave record ends here as a
            // logged No.
            return DialogResult.No;
        }
    }
}
