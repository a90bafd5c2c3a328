/*
 * Runs AgreedDeductionValidator and turns its entries into a DialogResult. Here isShowMessage
 * decides whether the Farsi Yes/No/Cancel form is shown at all.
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
using TimeAttendanceDAL.Dal.Salary;

#endregion

namespace TimeAttendance.ValidatorAttribute.Salary;

public class AgreedDeductionValidation
{
    public static async Task<DialogResult> CheckValidationAsync(string contextGuid, AgreedDeduction pObj, bool isShowMessage,
        CancellationToken token = default)
    {
        try
        {
            AgreedDeductionValidator pv = new AgreedDeductionValidator(contextGuid, pObj);
            ReturnedSaveFuncInfo retValues = await pv.ValidateAsync(token);

            // When isShowMessage is false, the entries are dropped and Yes is returned even if
            // errors were found.
            if ((retValues.HasError || retValues.HasInformation || retValues.HasWarning) && isShowMessage)
            {
                Form frm = new FrmShowErrorMessage(contextGuid, retValues, "",
                    MessageBoxButtons.YesNoCancel, false, LanguageTypes.Farsi);
                frm.ShowDialog();

                return frm.DialogResult;
            }

            return DialogResult.Yes;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        // Reached only after a logged exception, which reads as No.
        return DialogResult.No;
    }
}
