/*
 * Decides whether the SMS settings may be accepted and reports the outcome as a DialogResult. With
 * SMS disabled it returns Yes without validating. Otherwise it awaits
 * PayamakValidator.ValidateAsync and returns Retry after a notification when any entry came back,
 * or Yes when none did. An exception is logged and gives No, including the one a null settings
 * object causes at the first check.
 */
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Settings = TimeAttendanceDAL.Settings;

namespace TimeAttendance.ValidatorAttribute.Payamak
{
    public class PayamakValidation
    {
        public static async Task<DialogResult> CheckValidationAsync(string contextGuid, Settings.Payamak pObj,
            bool checkPayamakWeb,
            CancellationToken token = default)
        {
            try
            {
                if (!pObj.EnablePayamak)
                {
                    return DialogResult.Yes;
                }
                PayamakValidator action = new PayamakValidator(contextGuid, pObj, checkPayamakWeb);

                var errorsInfo = await action.ValidateAsync(token);

                // Information and warning entries block acceptance just like errors do.
                if (errorsInfo.HasError || errorsInfo.HasInformation || errorsInfo.HasWarning)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Exclamtion,
                        "بعضی از تنظیمات ارسال پیامک نادرست است");

                    return DialogResult.Retry;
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
