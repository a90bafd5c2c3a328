/*
 * Validates one contract detail item and maps the outcome to a dialog answer. The previous
 * privilege level is passed through to the validator. Any message opens a modal form whose
 * DialogResult is returned, and a clean result gives Yes. An exception is logged and gives No.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;


namespace TimeAttendance.ValidatorAttribute.DALNENORGharardad
{
    public class GharardadDetCheckValidation
    {
        public static DialogResult CheckValidation(string contextGuid, GharardadDetNew pObj, int pLastPrivilage)
        {
            DialogResult dialogResult = DialogResult.No;
            try
            {

                GharardadDetValidator validator = new GharardadDetValidator(pObj, pLastPrivilage);
                var errorsInfo = validator.Validate();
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
