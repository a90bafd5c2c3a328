/*
 * Checks a Person before it is saved and gathers every problem as an entry in one
 * ReturnedSaveFuncInfo rather than stopping at the first. The checks run in order on the same
 * result object: the surname, then the moein and tafsil codes as a pair through a data-layer
 * count, then each code on its own. An exception ends the remaining checks and becomes one more
 * error entry holding its message.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;

#endregion

namespace TimeAttendance.ValidatorAttribute.DALNENORPerson;

public class PersonValidator : IHasContext
{
    private readonly Person _obj;
    public string ContextGuid { get; set; }

    /// <summary>
    /// Expects "id:moein:tafsil", and the id part goes through int.Parse, so a non-numeric id
    /// throws. Returns true when the count is zero or less. For example, "5:101:7" is valid only if
    /// GetCountByCodeMAsync reports no match for id 5 with "101" and "7".
    /// </summary>
    private async Task<bool> BeAValidMoeinTafsilAsync(string postcode, CancellationToken token)
    {
        try
        {
            string[] moeintafsil = postcode.Split(':');

            return await Person.GetCountByCodeMAsync(ContextGuid, int.Parse(moeintafsil[0]),
                moeintafsil[1], moeintafsil[2], token) <= 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // Rethrown so that ValidateAsync logs it and returns the entries collected before the
            // failure together with an error entry.
            throw;
        }
    }

    public PersonValidator(string contextGuid, Person pObj)
    {
        ContextGuid = contextGuid;
        _obj = pObj;
    }

    public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
    {
        ReturnedSaveFuncInfo retValue = new ReturnedSaveFuncInfo();

        try
        {
            // Only an empty Family string is flagged; a null Family, or a null _obj, skips this
            // check.
            if (_obj?.Family != null && string.IsNullOrEmpty(_obj.Family))
                retValue.AddReturnedValue(ReturnedState.Error, @"وارد کردن نام خانوادگی الزامی است.", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\DALNENORPerson\\PersonValidator.cs",
                    44);

            // The three values are joined with ':' here and split again in
            // BeAValidMoeinTafsilAsync. A null code becomes an empty segment.
            if (_obj is not null)
                if (await BeAValidMoeinTafsilAsync($"{_obj.Id}:{_obj.CodeMoein}:{_obj.CodeTafsil}", token) == false)
                    retValue.AddReturnedValue(ReturnedState.Error,
                        "کارمند دیگری با این کد معین و تفصیل وجود دارد", "", "ValidateAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\DALNENORPerson\\PersonValidator.cs",
                        46);

            // A zero code adds an error. This check and the next are skipped when _obj is null.
            if (_obj?.CodeMoein != null && _obj.CodeMoein == 0)
                retValue.AddReturnedValue(ReturnedState.Error, "کد معین نامعتبر است", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\DALNENORPerson\\PersonValidator.cs",
                    49);

            if (_obj?.CodeTafsil != null && _obj.CodeTafsil == 0)
                retValue.AddReturnedValue(ReturnedState.Error, "کد تفضیل نامعتبر است", "", "ValidateAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\DALNENORPerson\\PersonValidator.cs",
                    52);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            retValue.AddReturnedValue(ReturnedState.Error, ex.Message, "", "ValidateAsync",
                "D:\\Projects\\IXRIVAN\\WebService_Team\\TimeAttendance\\TimeAttendance.ValidatorAttribute\\DALNENORPerson\\PersonValidator.cs",
                0);
        }

        return retValue;
    }
}
