/*
 * Checks one Fish record before it is saved and gathers all findings in a ReturnedSaveFuncInfo.
 * The slip number must be non-zero and accepted by Fish.CheckFishNoAsync, the net total and each
 * minute, day and amount field must not be negative, and a tax table must exist for the slip's
 * year when a detail row uses HesabId 6. A positive CountNaghes adds a Question instead of an
 * Error, so the user can choose to save anyway. The two async helpers log and rethrow, leaving
 * ValidateAsync to turn their failures into an error entry.
 */
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendance.ValidatorAttribute.Salary
{
    public class PayRollValidator : IHasContext
    {
        private Fish _obj;
        public string ContextGuid { get; set; }

        public PayRollValidator(string contextGuid, Fish pObj)
        {
            ContextGuid = contextGuid;
            _obj = pObj;
        }

        /// <summary>
        /// A null slip yields an empty result. Any exception is logged and added to the result as an
        /// error, so the caller never treats an incomplete check as a pass.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();

            try
            {
                // With a null slip, _obj?.FishNo is null and null == 0 is false, so no error is
                // added; the later checks guard on _obj != null the same way.
                if (_obj?.FishNo == 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "وارد کردن شماره فیش الزامی است.");
                }
                // Both FishNo and Id are sent to the lookup, and a false result is reported as a
                // duplicate number. A failed lookup throws into the catch below and ends the
                // remaining checks.
                if (_obj != null && !await CheckFishNoAsync(_obj, token))
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "شماره فیش وارد شده تکراری می باشد");
                }
                // A Question marks a finding the user may accept; counts of 0 or less add nothing.
                if (_obj != null && _obj?.CountNaghes > 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Question, "برای این شخص در این بازه زمانی تردد ناقص وجود دارد، آیا مایل به ثبت فیش هستید؟");
                }
                // This check and the field checks below reject only strictly negative values, so
                // zero passes. Each failing field adds its own error, and all the checks still
                // run.
                if (_obj != null && _obj?.SumKhales < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ فیش حقوقی نباید کمتر از صفر باشد");
                }
                // Like CheckFishNoAsync, a failure in this lookup jumps to the catch and skips
                // every check that follows.
                if (_obj != null && !await BeVallidMaliatAsync(_obj, token))
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "گزینه مالیات را انتخاب کرده اید ولی جدول مالیاتی برای این سال تهیه نشده است");
                }
                // From here the fields come in pairs, a minute or day count followed by its
                // amount, and each field is checked on its own.
                if (_obj != null && _obj?.KasrMin < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "یکی از روزها کسر کار نامعتبر است (احتمالاً ) مثبت شده است");
                }
                if (_obj != null && _obj?.KasrPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ کسر کار نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.CountKarKerd < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "تعداد روزهای کارکرد نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.KarkerdPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ کارکرد نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.EzafeMin < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع اضافه کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.EzafePrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ اضافه کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.ShabMin < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع شب کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.ShabPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ شب کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatMin1 < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع نوبت کاری صبح نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatPrice1 < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ نوبت کاری صبح نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatMin2 < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع نوبت کاری عصر نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatPrice2 < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ نوبت کاری عصر نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatMin3 < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع نوبت کاری شب نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.NobatPrice3 < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ نوبت کاری شب نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.JomeMin < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع جمعه کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.JomePrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ جمعه کاری نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.VacationMin < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع مرخصی نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.VacationPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ مرخصی نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.GheybatRoze < 0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع غیبت روزانه نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.GheybatPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ غیبت روزانه نباید کمتر از صفر باشد");
                }
                // MissionRoz is compared with the double 0.0, unlike the decimal amount fields.
                if (_obj != null && _obj?.MissionRoz < 0.0)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "جمع ماموریت روزانه نباید کمتر از صفر باشد");
                }
                if (_obj != null && _obj?.MissionPrice < 0.0m)
                {
                    returnedInfo.AddReturnedValue(ReturnedState.Error, "مبلغ ماموریت روزانه نباید کمتر از صفر باشد");
                }
            }
            catch (Exception ex)
            {
                // Cancellation is caught here too, so a cancelled run returns a result with its
                // message as an error rather than throwing.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                returnedInfo.AddReturnedValue(ReturnedState.Error, ex.Message);
            }
            return returnedInfo;
        }
        /// <summary>
        /// Logs and rethrows, so ValidateAsync both records the error again and reports it in the
        /// result.
        /// </summary>
        private async Task<bool> CheckFishNoAsync(Fish pFish, CancellationToken token = default)
        {
            try
            {
                return await Fish.CheckFishNoAsync(ContextGuid, pFish.FishNo, pFish.Id, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns true unless some detail row has HesabId 6 and the tax table has no records for
        /// the year of DateStartM in the culture calendar. For a slip with such a row and zero tax
        /// rows for its year, the result is false and the tax error is added.
        /// </summary>
        private async Task<bool> BeVallidMaliatAsync(Fish pgh, CancellationToken token)
        {
            try
            {
                bool result = true;
                // A null ListFishDet makes Any throw; the exception is logged, rethrown and
                // reported by ValidateAsync.
                if (pgh.ListFishDet.Any(q => q.HesabId == 6))
                {
                    // The year is taken from the culture-calendar conversion of DateStartM, not
                    // DateM, and narrowed to short for the table lookup.
                    int yearCulture = LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(pgh.DateStartM.MiladiToCalture());
                    int countTax = await TaxTable.RecordCountAsync(ContextGuid, (short)yearCulture, token);

                    if (countTax <= 0)
                    {
                        result = false;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
