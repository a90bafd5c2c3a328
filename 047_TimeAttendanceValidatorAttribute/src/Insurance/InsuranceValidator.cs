/*
 * Checks a list of insurance rows for two gaps: a workshop code of zero and a missing insurance
 * number. Each gap is reported as a warning that names the person, one message per row per gap, so
 * a row with both gaps gets two messages. The two filter helpers each return a new list and fall
 * back to an empty one if filtering throws. A null list yields no messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.View.Salary;

namespace TimeAttendance.ValidatorAttribute.Insurance
{
    class InsuranceValidator
    {
        private List<TimeAttendanceDAL.View.Salary.Insurance> _obj;

        /// <summary>
        /// Selects the rows whose WorkShopCode is 0. A null row makes the query throw, which is
        /// logged and gives an empty list.
        /// </summary>
        private List<TimeAttendanceDAL.View.Salary.Insurance> EmptyWorkShopCodeList(List<TimeAttendanceDAL.View.Salary.Insurance> insurance)
        {
            List<TimeAttendanceDAL.View.Salary.Insurance> obj = new List<TimeAttendanceDAL.View.Salary.Insurance>();
            try
            {
                obj = insurance.Where(p => p.WorkShopCode == 0).ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return obj;
        }
        private List<TimeAttendanceDAL.View.Salary.Insurance> EmptyInsuranceNoList(List<TimeAttendanceDAL.View.Salary.Insurance> insurance)
        {
            List<TimeAttendanceDAL.View.Salary.Insurance> obj = new List<TimeAttendanceDAL.View.Salary.Insurance>();
            try
            {
                // Null and empty insurance numbers both count as missing; a number made only of
                // whitespace does not.
                obj = insurance.Where(p => string.IsNullOrEmpty(p.InsuranceNo)).ToList();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return obj;
        }

        public InsuranceValidator(List<TimeAttendanceDAL.View.Salary.Insurance> pObj)
        {
            _obj = pObj;
        }

        public ReturnedSaveFuncInfo Validate()
        {
            var errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (_obj != null)
                {
                    List<TimeAttendanceDAL.View.Salary.Insurance> emptyWorkShopList = EmptyWorkShopCodeList(_obj);
                    // Example: three rows, two of them with workshop code 0, give two warnings
                    // before the insurance number check runs.
                    if (emptyWorkShopList.Count > 0)
                    {
                        foreach (var item in emptyWorkShopList)
                        {
                            errorsInfo.AddReturnedValue(ReturnedState.Warning,
                                $"آقا/خانم  {item.FullName} برای ماه مورد نظر، کارکرد موظفی ندارد");
                        }

                    }

                    List<TimeAttendanceDAL.View.Salary.Insurance> emptyInsuranceList = EmptyInsuranceNoList(_obj);
                    if (emptyInsuranceList.Count > 0)
                    {
                        foreach (var item in emptyInsuranceList)
                        {
                            errorsInfo.AddReturnedValue(ReturnedState.Warning,
                                $"شماره بیمه {item.FullName} در قرارداد وی ثبت نشده است");
                        }

                    }

                }
            }
            catch (Exception exception)
            {
                // An exception here is logged, and the warnings already collected are still
                // returned.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return errorsInfo;
        }
    }
}
