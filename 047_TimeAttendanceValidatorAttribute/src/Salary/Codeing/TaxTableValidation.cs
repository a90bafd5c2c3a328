/*
 * Checks a TaxTable row's date range, price bounds and initial value, collecting error messages,
 * and shows them in FrmShowErrorMessage when asked. When isShowMessage is false the dialog is
 * skipped and the method returns Yes, even if errors were found.
 */
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendance.ValidatorAttribute.Salary.Codeing
{
    public class TaxTableValidation
    {
        public static DialogResult CheckValidation(string contextGuid, TaxTable pObj, bool isShowMessage)
        {
            try
            {
                DialogResult dr = DialogResult.No;
                var objChek = new TaxTableValidator(pObj);
                ReturnedSaveFuncInfo rsfi = objChek.Validate();
                // Both conditions are needed for the dialog, so collected messages with
                // isShowMessage false still fall through to Yes.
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
            }

            // Reached only after an exception has been logged.
            return DialogResult.No;
        }
    }

    class TaxTableValidator
    {
        TaxTable _obj;
        /// <param name="pObj"></param>
        public TaxTableValidator(TaxTable pObj)
        {
            _obj = pObj;
        }

        public ReturnedSaveFuncInfo Validate()
        {
            ReturnedSaveFuncInfo rsfi = new ReturnedSaveFuncInfo();
            try
            {
                // The null-conditional comparisons are false when either side is null, so a null
                // record or a missing bound adds no message.
                if (_obj?.StartDateM > _obj?.EndDateM)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "تاریخ پایان باید از تاریخ شرئع بیشتر باشد.");
                }

                // E.g. FromPrice 500 with ToPrice 100 fails, while equal prices pass.
                if (_obj?.FromPrice > _obj?.ToPrice && _obj?.FromPrice != null && _obj?.ToPrice != null)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "مبلغ اول باید کوچکتر از مبلغ دوم باشد");
                }

                // Zero fails here as well as negatives, whereas the InitialValue check below
                // allows zero: 0 passes and -1 fails.
                if (_obj?.FromPrice <= 0)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "مبالغ نباید کمتر یا مساوی صفر باشد.");
                }

                if (_obj?.InitialValue < 0)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "مبلغ مقدار اولیه باید بزرگتر یا مساوی صفر باشد.");
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return rsfi;
        }
    }
}
