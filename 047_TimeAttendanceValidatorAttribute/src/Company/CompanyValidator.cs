/*
 * Checks a company object and gathers any problems into one result object; the only check is the
 * company name, reported as a warning.
 */
using System;
using TimeAttendanceDAL.Dal.Other;
using PacketParser.BusinessLayer;
using PacketParser.Entities;


namespace TimeAttendance.ValidatorAttribute.Company
{
    class CompanyValidator
    {
        public TimeAttendanceDAL.Dal.Other.Company _ObjCompany;
        public CompanyValidator(TimeAttendanceDAL.Dal.Other.Company objCompany)
        {
            _ObjCompany = objCompany;
        }

        public ReturnedSaveFuncInfo Validate()
        {
            var errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                // Only an empty-string name adds the warning: a null company or a null name fails
                // this outer test and adds nothing.
                if (_ObjCompany?.Name != null)
                    if (string.IsNullOrEmpty(_ObjCompany?.Name))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Warning, "وارد کردن نام شرکت الزامی است");
                    }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return errorsInfo;
        }
    }
}
