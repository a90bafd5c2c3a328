/*
 * Validates an agreed deduction before saving and records each failed rule as an error entry in
 * one ReturnedSaveFuncInfo. The field checks on person, account, amounts and installment run
 * first. Next, CheckFishNoAsync loads the person's contract for the creation date to see whether
 * the chosen account already appears in it, and the date check runs last. ContextGuid, set in the
 * constructor, is what the data layer receives. An exception stops the remaining checks and adds
 * an error entry carrying its message.
 */
#region

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;

#endregion

namespace TimeAttendance.ValidatorAttribute.Salary;

internal class AgreedDeductionValidator : IHasContext
{
    public string ContextGuid { get; set; }

    private readonly AgreedDeduction _obj;

    public AgreedDeductionValidator(string contextGuid, AgreedDeduction pObj)
    {
        ContextGuid = contextGuid;
        _obj = pObj;
    }

    public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
    {
        ReturnedSaveFuncInfo retValue = new ReturnedSaveFuncInfo();

        try
        {
            // Each field check is skipped when _obj is null; otherwise a zero or negative id is
            // rejected.
            if (_obj?.PersonId != null && _obj.PersonId <= 0)
                retValue.AddReturnedValue(ReturnedState.Error, "لطفا کد شخص را وارد کنید.", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    32);
            if (_obj?.HesabId != null && _obj.HesabId <= 0)
                retValue.AddReturnedValue(ReturnedState.Error, "لطفا نام حساب را وارد کنید.", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    34);
            // Amounts must be strictly positive, so zero fails just as a negative value does.
            if (_obj?.AmountPayable != null && _obj.AmountPayable <= 0)
                retValue.AddReturnedValue(ReturnedState.Error, "مبلغ قابل پرداخت باید بزرگتر از صفر باشد.", "",
                    "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    36);
            if (_obj?.MonthlyInstallment != null && _obj.MonthlyInstallment <= 0)
                retValue.AddReturnedValue(ReturnedState.Error, "مبلغ قسط ماهیانه باید بزرگتر از صفر باشد.", "",
                    "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    38);
            // An installment larger than the payable amount is an error, for example 500 against
            // 400. Entries accumulate, so one bad value can produce several messages.
            if (_obj?.MonthlyInstallment != null && _obj.MonthlyInstallment > _obj.AmountPayable)
                retValue.AddReturnedValue(ReturnedState.Error,
                    "مبلغ قسط ماهیانه نباید بیشتر از مبلغ قابل پرداخت باشد.", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    40);

            // This check hits the data layer; if it throws, the date check below is skipped and
            // the earlier errors are returned together with the failure.
            if (_obj is not null)
                if (await CheckFishNoAsync(_obj, token) == false)
                    retValue.AddReturnedValue(ReturnedState.Error,
                        @"حساب انتخاب شده در قرارداد شخص وجود دارد و شما نمیتوانید از آن استفاده نمائید.", "",
                        "ValidateAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                        42);
            if (_obj?.DateCreatedM != null && _obj.DateCreatedM <= new DateTime(2010))
                retValue.AddReturnedValue(ReturnedState.Error, "تاریخ نامعتبر است.", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                    44);
        }
        catch (Exception ex)
        {
            // The exception text becomes the last entry, so the user sees both the earlier
            // findings and the failure.
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            retValue.AddReturnedValue(ReturnedState.Error, ex.Message, "", "ValidateAsync",
                "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Salary\\AgreedDeductionValidator.cs",
                46);
        }

        return retValue;
    }

    /// <summary>
    /// Returns true when no contract exists for the person at DateCreatedM, or when none of its
    /// detail lines uses pagd.HesabId. For example, a contract whose lines hold accounts 3 and 8
    /// makes HesabId 8 invalid and HesabId 5 valid.
    /// </summary>
    private async Task<bool> CheckFishNoAsync(AgreedDeduction pagd, CancellationToken token)
    {
        try
        {
            GharardadNew ct = await GharardadNew.GetAsync(ContextGuid, pagd.PersonId, pagd.DateCreatedM, token);
            if (ct is null)
                return true;

            return !ct.ListGharardadDet.Any(q => q.HesabId == pagd.HesabId);
        }
        catch (Exception ex)
        {
            // Logged with Serilog and then rethrown, so the caller's catch adds the message as an
            // error entry.
            Log.Error(ex, "");
            throw;
        }
    }
}
