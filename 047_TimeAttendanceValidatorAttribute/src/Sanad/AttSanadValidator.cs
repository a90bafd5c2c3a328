using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendance.ValidatorAttribute.Sanad
{
    /// <summary>
    /// Checks the voucher as a whole and every line in it; exceptions are logged and returned as a
    /// Forbidden entry together with whatever was collected up to that point.
    /// </summary>
    class AttSanadValidator
    {
        private readonly AttSanad? _obj;
        public AttSanadValidator(AttSanad pObj)
        {
            _obj = pObj;
        }

        public async Task<ReturnedSaveFuncInfo> ValidateAsync(System.Threading.CancellationToken token)
        {
            ReturnedSaveFuncInfo errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                // A null voucher makes the awaited task null, which throws, is logged and returns
                // a Forbidden entry.
                var detList = await _obj?.GetLstSanadDetsAsync(token);
                if (detList.Count <= 0)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "هیچ داده ای برای ثبت وجود ندارد.");
                }

                // Each line's messages are merged into the voucher's result, so one dialog lists
                // the problems of all lines.
                foreach (var det in detList)
                {
                    var detValidator = new AttSanadDetValidator(det);
                    errorsInfo.AddReturnedValue(detValidator.Validate());
                }

                var sumDebit = await _obj?.GetSumDebitAsync(token);
                var sumCredit = await _obj?.GetSumCreditAsync(token);
                // The voucher must balance: for example debits 1500 and credits 1000 give a
                // Forbidden entry until both totals are equal.
                if (sumDebit != sumCredit)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "سند حسابداری تراز نیست لطفا ابتدا سند را تراز نمایید.");
                }

                if (_obj?.No <= 0)
                {
                    errorsInfo.AddReturnedValue(ReturnedState.Forbidden, "شماره سند باید بزرگتر از صفر باشد.");
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                errorsInfo.AddReturnedValue(ReturnedState.Forbidden, e.Message);
            }

            return errorsInfo;
        }
    }
}
