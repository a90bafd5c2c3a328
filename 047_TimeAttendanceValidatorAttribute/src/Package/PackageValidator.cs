/*
 * Checks that a shift's finish date is not earlier than its start date and reports a violation as
 * a single error entry in a ReturnedSaveFuncInfo.
 */
#region

using System;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.View.Shift;

#endregion

namespace TimeAttendance.ValidatorAttribute.Package;

public class PackageValidator
{
    private readonly ShiftViewModel _obj;

    private bool BeValidDate(ShiftViewModel pcls)
    {
        // Ordinal comparison matches calendar order only when both strings share one fixed-width,
        // year-first layout. For example, finish "1402/01/10" against start "1402/01/05" gives a
        // positive value and passes, and equal dates also pass.
        return string.Compare(pcls.DateFinishSh, pcls.DateStartSh, StringComparison.Ordinal) >= 0;
    }

    public PackageValidator(ShiftViewModel pObj)
    {
        _obj = pObj;
    }

    public ReturnedSaveFuncInfo Validate()
    {
        ReturnedSaveFuncInfo retValue = new ReturnedSaveFuncInfo();

        try
        {
            if (_obj != null && !BeValidDate(_obj))
                retValue.AddReturnedValue(ReturnedState.Error, @"تاریخ شروع از تاریخ خاتمه بزرگتر است.", "",
                    "Validate", "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\Package\\PackageValidator.cs",
                    28);
        }
        catch (Exception ex)
        {
            // The exception is only logged and adds no entry, so the caller receives an empty
            // result and treats it as valid.
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return retValue;
    }
}
