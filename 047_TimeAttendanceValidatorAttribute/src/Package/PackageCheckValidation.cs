/*
 * Validates a ShiftViewModel synchronously with PackageValidator and maps the outcome to a
 * DialogResult. The result is Yes when nothing was reported; otherwise it is the button chosen in
 * a modal Farsi form with Yes, No and Cancel. An exception is logged and yields No.
 */
#region

using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.View.Shift;

#endregion

namespace TimeAttendance.ValidatorAttribute.Package;

public class PackageCheckValidation
{
    public static DialogResult CheckValidation(string contextGuid, ShiftViewModel pObj, bool isShowMessage)
    {
        try
        {
            DialogResult res = DialogResult.No;
            PackageValidator pv = new PackageValidator(pObj);
            ReturnedSaveFuncInfo retValues = pv.Validate();

            // Information and warning entries open the form just as errors do, leaving the user to
            // decide whether to continue.
            if (retValues.HasError || retValues.HasInformation || retValues.HasWarning)
            {
                Form frm = new FrmShowErrorMessage(contextGuid, retValues, "",
                    MessageBoxButtons.YesNoCancel, false, LanguageTypes.Farsi);
                frm.ShowDialog();

                res = frm.DialogResult;
            }
            else
            {
                res = DialogResult.Yes;
            }

            return res;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return DialogResult.No;
    }
}
