/*
 * Validates a list of insurance rows and maps the outcome to a dialog answer. Any message opens a
 * modal form whose DialogResult is returned, and a clean list gives Yes. An exception is logged
 * and gives No.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.View.Salary;

namespace TimeAttendance.ValidatorAttribute.Insurance
{
    public class InsuranceCheckValidation
    {
        public static DialogResult CheckValidation(string contextGuid, List<TimeAttendanceDAL.View.Salary.Insurance> pObj, bool isShowMessage)
        {
            DialogResult dialogResult = DialogResult.No;
            try
            {

                InsuranceValidator validator = new InsuranceValidator(pObj);
                var errorsInfo = validator.Validate();
                // The insurance checks add only warnings, so whenever the form opens, the user
                // chooses whether to continue.
                if (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning)
                {
                    var showErrorMessage = new FrmShowErrorMessage(contextGuid, errorsInfo);
                    showErrorMessage.ShowDialog();
                    dialogResult = showErrorMessage.DialogResult;
                }
                else
                    dialogResult = DialogResult.Yes;

                return dialogResult;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

            return DialogResult.No;
        }
    }
}
