/*
 * Validates one voucher line. When display is requested and the validator returned any entry, it
 * shows the entries in a modal error form and returns whatever DialogResult the user closes it
 * with. Otherwise it returns Yes, even with entries when display is off, and an exception is
 * logged and gives No.
 */
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using System;
using System.Windows.Forms;

namespace TimeAttendance.ValidatorAttribute.Sanad
{
    public class AttSanadDetValidation
    {
        public static DialogResult CheckValidation(string contextGuid, ATT_SanadDet pObj, bool isShowMessage)
        {

            try
            {
                AttSanadDetValidator action = new AttSanadDetValidator(pObj);

                var errorsInfo = action.Validate();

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

            return DialogResult.No;
        }
    }
}
