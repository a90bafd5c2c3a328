/*
 * Checks a batch of Fish records before they are processed together. All records must fall in the
 * same year and month, no PersonId may appear twice, and the default accounting codes must be set
 * in TimeAttendanceSettings. All three checks run in turn, and each failure adds its own error; a
 * null list yields an empty result. Any exception, cancellation included, is logged and its
 * message added as an error rather than thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendance.ValidatorAttribute.Salary
{
    class ListFishValidator : IHasContext
    {
        private List<Fish> _obj;
        public string ContextGuid { get; set; }

        public ListFishValidator(string contextGuid, List<Fish> pObj)
        {
            ContextGuid = contextGuid;
            _obj = pObj;
        }
        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo errorsInfo = new ReturnedSaveFuncInfo();
            try
            {

                if (_obj != null && BeValidDate(_obj) == false)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Error, "فیش های حقوقی انتخاب شده در یک ماه نیستند");
                }
                if (_obj != null && BePersonValid(_obj) == false)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Error, "از یک شخص 2 تا فیش حقوقی انتخاب شده است");
                }
                if (_obj != null && await BeAccountingValidAsync(_obj, token) == false)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Error, "کدینگ حسابهای پیش فرض مقداردهی نشده است.(امکانات - تنظیمات نرم افزار - سند اتوامات حقوق)");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                errorsInfo.AddReturnedValue(ReturnedState.Error, ex.Message);
            }
            return errorsInfo;
        }
        /// <summary>
        /// Takes the first seven characters of each record's date, converted to the culture
        /// calendar, as its year-and-month key. It fails at the first record whose key differs from
        /// the first record's. An empty list passes. A converted date shorter than seven characters
        /// throws, which ValidateAsync reports as an error.
        /// </summary>
        private bool BeValidDate(List<Fish> objFishs)
        {
            string yearAndMonth = "";
            bool result = true;
            foreach (Fish item in objFishs)
            {
                if (string.IsNullOrEmpty(yearAndMonth))
                {
                    yearAndMonth = item.DateM.MiladiToCalture().Substring(0, 7);
                }
                else if (yearAndMonth != item.DateM.MiladiToCalture().Substring(0, 7))
                {
                    result = false;
                    break;
                }

            }
            return result;
        }
        private bool BePersonValid(List<Fish> objFishs)
        {
            // Groups by PersonId and fails if any group holds more than one record. PersonIds 3,
            // 4, 3 give a group of two for 3 and return false.
            return !(from l in objFishs
                     group l by l.PersonId into cl
                     select new
                     {
                         PersonId = cl.First().PersonId,
                         xCount = cl.Count()
                     })
                             .ToList()
                             .Any(q => q.xCount > 1);
        }
        private async Task<bool> BeAccountingValidAsync(List<Fish> objFishs, CancellationToken token = default)
        {
            try
            {
                TimeAttendanceSettings tms = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
                // Fails only when IsEmptyAccountingCodeing reports the configured codes empty.
                // Lookup errors are logged and rethrown, so ValidateAsync logs them again and adds
                // their message.
                return tms.CodeingAccounting.IsEmptyAccountingCodeing()? false: true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
