/*
 * Runs the copy-contract checks asynchronously and lets the user see any message before
 * continuing. The validator's result drives a modal message form whose DialogResult becomes the
 * answer. A failure during validation or display is logged and turned into No.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.View.Gharardad;
using TimeAttendanceDAL.View.Salary;

namespace TimeAttendance.ValidatorAttribute.DALNENORGharardad
{
    public class CopyGharardadCheckValidation
    {
        /// <summary>
        /// Like the other checkers, a clean result leaves the answer at Yes, so callers get No
        /// only on failure.
        /// </summary>
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid,ClsCopyGharardad pObj,CancellationToken token)
        {
            DialogResult dialogResult = DialogResult.Yes;
            try
            {
                CopyGharardadValidator validator = new CopyGharardadValidator(contextGuid,pObj);
                // The cancellation token goes to the validator, which passes it to the lookup of
                // the next stored contract number.
                var errorsInfo = await validator.ValidateAsync(token);
                if (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning)
                {
                    var showErrorMessage = new FrmShowErrorMessage(contextGuid,errorsInfo);
                    showErrorMessage.ShowDialog();
                    dialogResult = showErrorMessage.DialogResult;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // ValidateAsync catches its own exceptions and returns them as error messages, so
                // this branch handles failures outside it, such as building or showing the form.
                dialogResult = DialogResult.No;
            }

            return dialogResult;
        }
    }
}
