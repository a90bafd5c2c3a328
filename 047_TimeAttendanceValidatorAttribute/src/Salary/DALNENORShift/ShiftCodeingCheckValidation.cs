using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendance.ValidatorAttribute.Salary.DALNENORShift
{
    /// <summary>
    /// Validates a shift code's timings and turns the result into a dialog answer, with the same
    /// rules as the shift schedule check.
    /// </summary>
    public class ShiftCodeingCheckValidation
    {
        /// <param name="contextGuid"></param>
        /// <param name="pObj"></param>
        /// <param name="isShowMessage"></param>
        public static DialogResult CheckValidation(string contextGuid, ShiftCodeing pObj, bool isShowMessage)
        {
            try
            {
                DialogResult dr = DialogResult.No;
                var objChek = new ShiftCodeingValidator(pObj);
                ReturnedSaveFuncInfo rsfi = objChek.Validate();
                // Warnings and information also open the dialog; with isShowMessage false the
                // answer is always Yes.
                if ((rsfi.HasError || rsfi.HasInformation || rsfi.HasWarning) && isShowMessage)
                {
                    Form frm = new FrmShowErrorMessage(contextGuid, rsfi);
                    frm.ShowDialog();
                    dr = frm.DialogResult;
                }
                else
                {
                    dr = DialogResult.Yes;
                }
                return dr;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A failure is treated as No so that saving is blocked.
                return DialogResult.No;
            }
        }
    }

    public class ShiftCodeingValidator
    {
        readonly ShiftCodeing _obj;
        /// <summary>
        /// کلاس شیفت ها
        /// </summary>
        /// <param name="pObj"></param>
        public ShiftCodeingValidator(ShiftCodeing pObj)
        {
            _obj = pObj;
        }

        public ReturnedSaveFuncInfo Validate()
        {
            ReturnedSaveFuncInfo rsfi = new ReturnedSaveFuncInfo();
            try
            {
                // A null Description passes; only an empty string is reported.
                if (_obj?.Description != null && string.IsNullOrEmpty(_obj.Description))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[شرح نوع تردد نمیتواند خالی باشد.]");
                }

                #region شیفت عادی

                // Each rule is guarded by the null test because a null object skips every check
                // and returns no errors.
                if (_obj != null && !BeValidTimeOnShiftNormal(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error,
                        "[در صورتیکه شیفت انتقال به روز بعد ندارد زمان خروج نباید کوچکتر از ورود باشد]");
                }

                if (_obj != null && !BeValidTimeOnShiftNormal2(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[زمان شروع و پایان شیفت نباید یک زمان باشند]");
                }

                if (_obj != null && !BeValidTimeOnShiftNormal3(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error,
                        "[در حالت عادی زمان خروج بایستی بزرگتر از ورود باشد در صورتیکه خروج در روز بعد است زمان خروج بایستی حداقل یک دقیقه کمتر از ورود باشد]");
                }

                #endregion

                #region شیفت شناور

                //وقت شروع شیفت شناور
                if (_obj != null && !BeValidTimeOnShiftShenavar(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[مدت زمان کاری شیفت شناور نامعتبر است.]");
                }

                #endregion

                #region حداکثر زمان خروج

                if (_obj != null && !BeValidMaxTimeCanExit(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[حداکثر زمان خروج نامعتبر است.]");
                }


                #endregion

                #region سقف اضافه کاری

                if (_obj != null && !BeValidpeakOverTime(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[سقف اضافه کاری نامعتبر است.]");
                }

                //سقف اضافه کاری نباید از ساعت 24 تجاوز کند
                if (_obj != null && !BeValidpeakOverTime2(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "[سقف اضافه کاری نباید از ساعت 24 تجاوز کند]");
                }

                #endregion

                #region سایر موارد

                if (_obj != null && !BeValidLastExitTime(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error,
                        "[چون این شیفت انتقال به روز بعد دارد، حداکثر زمان خروج نباید صفر باشد]");
                }

                if (_obj != null && !BeValidLastExitTime2(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error,
                        "[در شیفت شناور حداکثر زمان خروج باید بزرگتر از مدت موظفی باشد]");
                }

                #endregion
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return rsfi;
        }

        /// <summary>
        /// A shift that crosses into the next day needs a MaxTimeCanExit above zero.
        /// </summary>
        private bool BeValidLastExitTime(ShiftCodeing arg) => !arg.NextDay || arg.MaxTimeCanExit > 0;

        private bool BeValidLastExitTime2(ShiftCodeing arg)
        {
            // Applies only to next-day floating (Shenavar) shifts. For example, H2=17,
            // M2=30 gives 1050, so MaxTimeCanExit must be at least 1051.
            return (!arg.NextDay || arg.TypeShift != TypeShiftEnumType.Shenavar || arg.MaxTimeCanExit >
                   arg.H2 * 60 + arg.M2);
        }

        private bool BeValidTimeOnShiftNormal(ShiftCodeing sc)
        {
            var flag = true;
            // Times are compared in minutes from midnight, e.g. 8:30 gives 510.
            var fromMinute = sc.H1 * 60 + sc.M1;
            var toMinute = sc.H2 * 60 + sc.M2;
            // Without NextDay the exit can't come before the entry, e.g. 22:00 to 06:00 fails.
            // Equal times are left to the next check.
            if (!sc.NextDay && fromMinute > toMinute)
            {
                flag = false;
            }

            return flag;
        }

        private bool BeValidTimeOnShiftNormal2(ShiftCodeing sc)
        {
            var flag = true;
            var fromMinute = sc.H1 * 60 + sc.M1;
            var toMinute = sc.H2 * 60 + sc.M2;
            // Equal start and end are allowed only for the rest (Surcease) type, which has no hours.
            if (fromMinute == toMinute && sc.TypeShift != TypeShiftEnumType.Surcease)
            {
                flag = false;
            }
            return flag;
        }

        private bool BeValidTimeOnShiftNormal3(ShiftCodeing sc)
        {
            var flag = true;
            var fromMinute = sc.H1 * 60 + sc.M1;
            var toMinute = sc.H2 * 60 + sc.M2;
            // A next-day normal shift with equal start and end would be a full 24 hours, which is
            // rejected.
            if (sc.TypeShift == TypeShiftEnumType.Normal && sc.NextDay && toMinute == fromMinute)
            {
                flag = false;
            }

            return flag;
        }




        /// <summary>
        /// شروع شیفت عادی نباید صفر باشد.
        /// </summary>
        /// <param name="sc"></param>
        private bool BeValidStartOnShiftNormal(ShiftCodeing sc)
        {
            return (sc.TypeShift != TypeShiftEnumType.Normal || sc.H1 != 0 || sc.M1 != 0);
        }

        /// <summary>
        /// ناهار در شیفت عادی
        /// </summary>
        /// <param name="sc"></param>
        private bool BrValidLunch(ShiftCodeing sc)
        {
            return !(sc.LunchTime > 0 && sc.StartLunchTime < 720);
        }

        /// <summary>
        /// شروع شیفت و پایان شیفت بایستی در شیفت شناور ها متفاوت باشد.
        /// </summary>
        /// <param name="sc"></param>
        /// <returns>پایان شیفت بایستی بزرگتر از شروع آن باشد.  </returns>
        private bool BeValidTimeOnShiftShenavar(ShiftCodeing sc)
        {
            var flag = true;
            var fromMinute = sc.H1 * 60 + sc.M1;
            var toMinute = sc.H2 * 60 + sc.M2;
            // For a floating shift the end may not fall before the start, even when NextDay is
            // set.
            if (sc.TypeShift == TypeShiftEnumType.Shenavar && fromMinute > toMinute)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Check Valid Max Time Can Exit
        /// </summary>
        /// <param name="sc"></param>
        private bool BeValidMaxTimeCanExit(ShiftCodeing sc)
        {
            return true;
        }

        private bool BeValidpeakOverTime(ShiftCodeing sc)
        {
            return true;
        }

        /// <summary>
        /// سقف اضافه کاری نباید از ساعت 24 تجاوز کند
        /// </summary>
        /// <param name="sc"></param>
        private bool BeValidpeakOverTime2(ShiftCodeing sc)
        {
            // PeakOvertime is compared in minutes, and 1439 is 23:59, the last minute of the day.
            var shiftendtime = sc.H2 * 60 + sc.M2;
            var maximumtime = 1439;
            // A normal shift allows up to 1439 minutes. For a floating shift, overtime plus the end
            // time must stay within the day, e.g. an end of 1050 allows at most 389.
            return (sc.TypeShift != TypeShiftEnumType.Normal ||
                    sc.PeakOvertime <= maximumtime) && (sc.TypeShift != TypeShiftEnumType.Shenavar ||
                                                        !(sc.PeakOvertime > maximumtime - shiftendtime));
        }
    }
}
