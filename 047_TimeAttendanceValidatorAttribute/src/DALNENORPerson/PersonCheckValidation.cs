/*
 * Validates a Person through PersonValidator and turns the collected entries into a DialogResult
 * the caller can act on. The form is shown modally, so the method does not complete until the user
 * closes it.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORPerson;

#endregion

namespace TimeAttendance.ValidatorAttribute.DALNENORPerson;

public class PersonCheckValidation
{
    public static async Task<DialogResult> CheckValidationAsync(string contextGuid, Person pObj, bool isShowMessage, CancellationToken token)
    {
        try
        {
            DialogResult res = DialogResult.No;
            PersonValidator pv = new PersonValidator(contextGuid, pObj);
            ReturnedSaveFuncInfo retValues = await pv.ValidateAsync(token);

            // Any error, warning or information entry opens the Farsi message form with Yes, No
            // and Cancel, and the button pressed becomes the result. A result with no entries
            // counts as Yes.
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

        // Reached only after an exception has been logged, so any failure reads as No.
        return DialogResult.No;
    }
}
