/*
 * Checks SMS settings for message texts that are switched on but empty. ValidateAsync runs four
 * per-event checks, for manager entry and exit and for staff or parent entry and exit. It then
 * checks that at least one of six texts is non-blank, and each failed check adds one Forbidden
 * entry to a single ReturnedSaveFuncInfo. Every check catches its own exceptions, logs them and
 * reports failure, so a null settings object yields all five entries rather than an exception.
 */
using ClientHub.AccountingHubs;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using TimeAttendanceDAL.Settings;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Utility = TimeAttendanceDAL.Utility.Utility;
using Settings = TimeAttendanceDAL.Settings;

namespace TimeAttendance.ValidatorAttribute.Payamak
{
    public class PayamakValidator : IHasContext
    {
        public string ContextGuid { get; private set; }
        private Settings.Payamak _obj;
        private bool _checkPayamakWeb;
        private PayamakClientHubInstances _payamakService;

        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token = default)
        {
            // Entries accumulate and nothing stops early, so the caller sees every failed rule at
            // once.
            ReturnedSaveFuncInfo errorsInfo = new();
            try
            {
                // The per-event checks test the text without trimming, so a flag whose text is "
                // " passes here yet still counts as empty in the trimmed check below.
                if (!CheckContentManageEnter(_obj))
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "بااینکه گزینه پیامک ورود برای مدیران فعال است. ولی متن آن خالی است.");
                }
                if (!CheckContentManageExit(_obj))
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "بااینکه گزینه پیامک خروج برای مدیران فعال است. ولی متن آن خالی است.");
                }
                if (!CheckContentPersonelEnter(_obj))
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "بااینکه گزینه پیامک ورود کارکنان / والدین فعال است. ولی متن آن خالی است.");
                }
                if (!CheckContentPersonelExit(_obj))
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "بااینکه گزینه پیامک خروج کارکنان / والدین فعال است. ولی متن آن خالی است.");
                }

                // Each text is trimmed before the check, and a null text counts as empty.
                if (!CheckContent(_obj))
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "متن پیامک برای تمامی گزینه ها خالی است.");
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return errorsInfo;
        }

        /// <summary>
        /// Treats a null or empty connection string as unreachable and otherwise reports whether a
        /// connection opens; any failure, including cancellation through the token, returns false
        /// instead of throwing.
        /// </summary>
        private async Task<bool> CheckConnectionStringAsync(string pconnstr, CancellationToken token = default)
        {
            bool result = true;
            try
            {
                if (string.IsNullOrEmpty(pconnstr))
                {
                    return false;
                }

                using SqlConnection cn = new SqlConnection(pconnstr);

                await cn.OpenAsync(token);
                // The using declaration also disposes the connection when OpenAsync throws.
                cn.Close();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        private bool CheckContent(Settings.Payamak payamak)
        {
            try
            {
                // Short-circuits at the first non-blank text; the two absence texts count here
                // even though no per-event check covers them.
                return !string.IsNullOrEmpty(payamak.PayamakManageVorod?.Trim()) ||
                       !string.IsNullOrEmpty(payamak.PayamakManageKhoroj?.Trim()) ||
                       !string.IsNullOrEmpty(payamak.PayamakValedVorod?.Trim()) ||
                       !string.IsNullOrEmpty(payamak.PayamakValedKhoroj?.Trim()) ||
                       !string.IsNullOrEmpty(payamak.SmsAbsentManager?.Trim()) ||
                       !string.IsNullOrEmpty(payamak.SmsAbsentPerson?.Trim());
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            // Reached only after an exception, such as one from a null settings object.
            return false;
        }

        private bool CheckContentManageEnter(Settings.Payamak payamak)
        {
            // Starting at false makes an exception count as a failed check, so the caller adds the
            // entry.
            bool result = false;
            try
            {
                // Fails only when sending is on and the text is null or empty: with the flag false
                // any text passes, and with the flag true the text "Hi" passes.
                result = !payamak.SendVorodManage ||
                         !string.IsNullOrEmpty(payamak.PayamakManageVorod);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return result;
        }

        private bool CheckContentManageExit(Settings.Payamak payamak)
        {
            bool result = false;
            try
            {
                result = !payamak.SendKhorojManage ||
                         !string.IsNullOrEmpty(payamak.PayamakManageKhoroj);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return result;
        }

        private bool CheckContentPersonelEnter(Settings.Payamak payamak)
        {
            bool result = false;
            try
            {
                // Same rule as the manager checks, applied to the staff/parent entry flag and its
                // text.
                result = !payamak.SendVorodValed || !string.IsNullOrEmpty(payamak.PayamakValedVorod);
            }

            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return result;
        }

        private bool CheckContentPersonelExit(Settings.Payamak payamak)
        {
            bool result = false;
            try
            {
                result = !payamak.SendKhorojValed || !string.IsNullOrEmpty(payamak.PayamakValedKhoroj);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return result;
        }

        public PayamakValidator(string contextGuid, Settings.Payamak pObj, bool checkPayamakWeb)
        {
            ContextGuid = contextGuid;
            // The hub instance is looked up once from the context guid and kept for the
            // validator's lifetime.
            _payamakService = PayamakClientHubInstances.GetInstance(contextGuid);
            _obj = pObj;
            _checkPayamakWeb = checkPayamakWeb;
        }
    }
}
