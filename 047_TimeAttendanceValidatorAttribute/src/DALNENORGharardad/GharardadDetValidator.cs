/*
 * Checks one contract detail item: its name, its privilege level against the level passed in, its
 * type code and its formula. Every problem is reported as a warning, never as an error. Each check
 * runs only when its field is non-null, so a null item produces no messages.
 */
using System;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendance.ValidatorAttribute.DALNENORGharardad
{
    class GharardadDetValidator
    {
        private GharardadDetNew _obj;
        private int _pLastPrivilage;
        private string _messageError = string.Empty;
        public GharardadDetValidator(GharardadDetNew pObj, int pLastPrivilage)
        {
            _obj = pObj;
            _pLastPrivilage = pLastPrivilage;
        }

        /// <summary>
        /// Parses the formula with ExpressionClass and returns that object's Result, keeping its
        /// error text in _messageError.
        /// </summary>
        private bool BeAValidFormula(string formula)
        {
            var result = new ExpressionClass(formula);
            _messageError = result.ErrorMsg;
            return result.Result;
        }
        public ReturnedSaveFuncInfo Validate()
        {
            var errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (_obj?.Name != null)
                    if (string.IsNullOrEmpty(_obj.Name))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Warning, $"لطفا نام حساب را وارد کنید.");
                    }

                if (_obj?.Privilege != null)
                    if ((_pLastPrivilage > _obj?.Privilege))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Warning, $"فرمول جاری نمیتواند از فرمول های هم سطح خود استفاده کند.");
                    }

                if (_obj?.TypeAccount != null)
                {
                        // Any type code other than 1 or 2 adds the warning.
                        if (_obj?.TypeAccount != 1 && _obj?.TypeAccount != 2)
                            errorsInfo.AddReturnedValue(ReturnedState.Warning, $"مزایا یا کسورات را انتخاب کنید.");
                }
               
                if(_obj?.Formula != null)
                    if (!BeAValidFormula(_obj?.Formula))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Warning, $"فرمول نامعتبر است");
                    }


            }
            catch (Exception exception)
            {
                // The exception is logged, and the messages gathered so far are still returned.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return errorsInfo;
        }
    }
}
