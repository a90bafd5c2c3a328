/*
 * Validates a daily leave record before it is saved. The leave type and person must be set, and no
 * other leave may already exist for that person on the same start date, with each failure adding a
 * Forbidden entry. The day's attendance status can add one Important notice for a rest day, no
 * shift or incomplete attendance. ValidateAsync logs and rethrows its exceptions, while the
 * duplicate lookup swallows its own.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using TimeAttendanceDAL.Dal.Taradod;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance;

namespace TimeAttendance.ValidatorAttribute.Vacation
{
    public class VacationValidator : IHasContext
    {
        public string ContextGuid { get; set; }

        private TaradodFullDet _getTaradodFullDet;
        private Morakhasidaily _obj;
        private StatuseTaradodEnumType _statuseTaradod;
        // Constructor
        public VacationValidator(string contextGuid, Morakhasidaily pObj, StatuseTaradodEnumType statuseTaradod)
        {
            ContextGuid = contextGuid;
            _obj = pObj;
            _statuseTaradod = statuseTaradod;
        }

        public async Task<ReturnedSaveFuncInfo> ValidateAsync(System.Threading.CancellationToken token)
        {

            try
            {
                ReturnedSaveFuncInfo errorInfo = new ReturnedSaveFuncInfo();

                // A null record is rejected up front so the checks below can dereference it, and
                // the exception reaches the caller.
                if (_obj is null)
                {
                    throw new ArgumentNullException(nameof(_obj));
                }

                if (_obj.TypeId <= 0)
                {
                    errorInfo.AddReturnedValue(ReturnedState.Forbidden, $"[نوع مرخصی مشخص نشده است]");
                }

                // This lookup runs before the person check, so it also runs when PersonId is 0.
                if (await IsExistAsync(_obj, token))
                {
                    errorInfo.AddReturnedValue(ReturnedState.Forbidden, $"[قبلا در این روز برای این شخص مرخصی ثبت شده است]");
                }

                if (_obj?.PersonId <= 0)
                {
                    errorInfo.AddReturnedValue(ReturnedState.Forbidden, $"[نام شخص انتخاب نشده است]");
                }

                // The status is a single value, so at most one of these three notices is added.
                if (_statuseTaradod == StatuseTaradodEnumType.Surcease)
                {
                    errorInfo.AddReturnedValue(ReturnedState.Important, $"[این شخص در این روز استراحت دارد]");
                }

                if (_statuseTaradod == StatuseTaradodEnumType.AdamShift)
                {
                    errorInfo.AddReturnedValue(ReturnedState.Important, $"[این شخص در این روز شیفت ندارد]");
                }

                if (_statuseTaradod == StatuseTaradodEnumType.VOKHNaghes)
                {
                    errorInfo.AddReturnedValue(ReturnedState.Important, $"[این شخص در این روز تردد ناقص دارد]");
                }

                return errorInfo;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                throw;
            }
        }

        /// <summary>
        /// Reports a duplicate only for a new record (Id 0) when a stored leave with Id above 0 has
        /// the same person and start date. For example, new leave for person 12 plus a stored Id 7
        /// for person 12 on that date gives true. Editing an existing record never counts as a
        /// duplicate. A failed lookup is logged and returns false, so it adds no entry.
        /// </summary>
        private async Task<bool> IsExistAsync(Morakhasidaily morakhasi, CancellationToken token)
        {
            bool result = false;
            try
            {
                var morakhasiLocal = await Morakhasidaily.GetAsync(ContextGuid, morakhasi.DateFrom, morakhasi.PersonId, token);
                if (morakhasiLocal != null && morakhasi.Id == 0 && morakhasiLocal.Id > 0 && morakhasiLocal.PersonId == morakhasi.PersonId &&
                    morakhasiLocal.DateFrom == morakhasi.DateFrom)
                {
                    result = true;

                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return result;
        }
    }
}
