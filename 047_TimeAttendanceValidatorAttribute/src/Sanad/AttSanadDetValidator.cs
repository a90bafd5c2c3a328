/*
 * Checks one voucher line: both account codes must be nonzero, and debit and credit may not both
 * be zero, with each failed rule adding one Forbidden entry.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using System;

namespace TimeAttendance.ValidatorAttribute.Sanad
{
    class AttSanadDetValidator
    {
        private readonly ATT_SanadDet _obj;
        public AttSanadDetValidator(ATT_SanadDet pObj)
        {
            _obj = pObj;
        }
        public ReturnedSaveFuncInfo Validate()
        {
            ReturnedSaveFuncInfo errorsInfo = new ReturnedSaveFuncInfo();

            try
            {
                // With a null line every ?. comparison is false, so a null line produces no
                // entries.
                if (_obj?.CodeMoein == 0)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "کد معین نمیتواند خالی باشد.");
                }
                if (_obj?.CodeTafsil == 0)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "کد تفصیل نمیتواند خالی باشد.");
                }
                // Debit 0 with Credit 500 passes; only a line where both are zero fails.
                if (_obj?.Credit == 0 && _obj?.Debit == 0)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "مبلغ بدهکار و بستانکار نمیتوانند تواماً صفر باشند.");
                }

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return errorsInfo;
        }
    }
}
