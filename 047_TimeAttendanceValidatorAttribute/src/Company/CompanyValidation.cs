/*
 * Runs the company checks and turns their outcome into a dialog answer for the caller. Any
 * collected message, even an informational one, opens a modal message form, and that form's
 * DialogResult is returned. A clean result gives Yes, and an exception is logged and answers No.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendance.ValidatorAttribute.Company
{
    public class CompanyValidation
    {
        public static DialogResult CheckValidation(string contextGuid, TimeAttendanceDAL.Dal.Other.Company pObj,bool isShowMessage)
        {
            try
            {
                DialogResult xdialogResult = DialogResult.No;

                CompanyValidator validator = new CompanyValidator(pObj);
                var errorsInfo = validator.Validate();
    
                // Warnings and information also go to the form, so the user decides whether to
                // proceed even when nothing is an error.
                if (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning)
                {
                    var showErrorMessage = new FrmShowErrorMessage(contextGuid,errorsInfo);
                    showErrorMessage.ShowDialog();
                    xdialogResult = showErrorMessage.DialogResult;
                }
                else
                    xdialogResult = DialogResult.Yes;

                return xdialogResult;
            }
            catch (Exception exception)
            {
                     WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

            return DialogResult.No;
        }
    }
}
