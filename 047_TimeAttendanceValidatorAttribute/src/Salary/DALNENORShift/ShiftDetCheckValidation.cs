/*
 * Validates a ShiftDet shift assignment before saving. When isShowMessage is true, the collected
 * messages are shown in FrmShowErrorMessage and the dialog's result is returned; otherwise, or
 * when nothing was collected, the result is Yes. ShiftDetValidator checks that a record exists,
 * that its start date is not after its finish date, that it has a description and a linked shift
 * coding, and that at least one weekday is selected. Exceptions are logged and yield No.
 */
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendance.ValidatorAttribute.Salary.DALNENORShift
{
    public class ShiftDetCheckValidation
    {
        /// <param name="contextGuid"></param>
        /// <param name="pObj"></param>
        /// <param name="isShowMessage"></param>
        public static DialogResult CheckValidation(string contextGuid, ShiftDet pObj, bool isShowMessage)
        {
            try
            {
                DialogResult dr = DialogResult.No;
                var objChek = new ShiftDetValidator(pObj);
                ReturnedSaveFuncInfo rsfi = objChek.Validate();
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
                return DialogResult.No;
            }
        }
    }

    /// <summary>
    /// Holds the record passed in; the checks read it and none change it.
    /// </summary>
    class ShiftDetValidator
    {
        private readonly ShiftDet _obj;
        /// <summary>
        /// کلاس شیفت ها
        /// </summary>
        /// <param name="pObj"></param>
        public ShiftDetValidator(ShiftDet pObj)
        {
            _obj = pObj;
        }

        public ReturnedSaveFuncInfo Validate()
        {
            ReturnedSaveFuncInfo rsfi = new ReturnedSaveFuncInfo();
            try
            {
                // A missing record returns at once with this single error, so the later checks can
                // use _obj without null guards.
                if (_obj == null)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "شیفت انتخاب نشده است", "");
                    return rsfi;
                }
                // Equal start and finish dates are accepted; only a start strictly after the
                // finish is reported.
                if (_obj.DateStartM > _obj.DateFinishM)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "تاریخ پایان قبل از تاریخ شروع تعیین شده است", "");
                }

                if (string.IsNullOrEmpty(_obj?.Description))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "برای این نوع شیفت یک عنوان و شرحی انتخاب نمائید.", "");
                }

                // This check and the navigation check below add the same message, so a record
                // failing both gets two identical entries.
                if (string.IsNullOrEmpty(_obj?.ShiftCodingId.ToString()))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "نوع تردد شیفت را انتخاب نمائید.", "");

                }

                if (_obj.ShiftCodeing == null)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "نوع تردد شیفت را انتخاب نمائید.", "");
                }

                // Needs at least one of the seven day flags set; a record with all of them false
                // fails.
                if (!BeValidWeek(_obj))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, ". لطفا حداقل یکی از روزهای هفته را انتخاب کنید", "");
                }
            }
            catch (Exception ex)
            {
                // After an exception, the messages gathered before it are still returned.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return rsfi;
        }

        /// <summary>
        /// بررسی اینکه آیا انتخاب روزهای هفته درست است یا خیر
        /// </summary>
        /// <param name="objShiftDet"></param>
        /// <returns></returns>
        private bool BeValidWeek(ShiftDet objShiftDet)
        {
            return  objShiftDet.Sat ||
                   objShiftDet.Sun ||
                   objShiftDet.Mon ||
                   objShiftDet.Tue ||
                   objShiftDet.Wed ||
                   objShiftDet.Tur ||
                   objShiftDet.Fri;

        }
    }
}
