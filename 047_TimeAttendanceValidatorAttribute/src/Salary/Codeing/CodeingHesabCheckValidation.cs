/*
 * Validates a FishHesab account record before saving and lets the user decide whether to continue.
 * CheckValidationAsync builds a CodeingHesabValidator bound to the context GUID, awaits its
 * checks, and shows FrmShowErrorMessage whenever any message was collected, returning the dialog's
 * result. With no messages it returns Yes. The validator checks the name, codes and type, then
 * asks the data layer how many accounts match the same code pair and type. Exceptions are logged
 * and become a No result or a partial message list.
 */
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendance.ValidatorAttribute.Salary.Codeing
{
    public class CodeingHesabCheckValidation
    {
        /// <param name="contextGuid"></param>
        /// <param name="pObj"></param>
        /// <param name="isShowMessage"></param>
        /// <param name="token"></param>
        public async static Task<DialogResult> CheckValidationAsync(string contextGuid, FishHesab pObj, bool isShowMessage, CancellationToken token = default)
        {
            try
            {
                DialogResult dr = DialogResult.No;
                var objChek = new CodeingHesabValidator(contextGuid, pObj);
                ReturnedSaveFuncInfo rsfi = await objChek.ValidateAsync(token);
                if (rsfi.HasError || rsfi.HasInformation || rsfi.HasWarning)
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

            return DialogResult.No;
        }
    }

    /// <summary>
    /// Holds the record being checked and the context GUID, which the duplicate lookup passes to
    /// the data layer.
    /// </summary>
    class CodeingHesabValidator : IHasContext
    {
        FishHesab _obj;
        public string ContextGuid { get; set; }
        /// <param name="contextGuid"></param>
        /// <param name="pObj"></param>
        public CodeingHesabValidator(string contextGuid, FishHesab pObj)
        {
            ContextGuid = contextGuid;
            _obj = pObj;
        }

        /// <param name="token"></param>
        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo rsfi = new ReturnedSaveFuncInfo();
            try
            {
                // A null Name adds nothing; only an empty string is reported. The checks below
                // follow the same pattern: a null code or Type is skipped, a present code of zero
                // is flagged, and a Type other than 1 or 2 is flagged.
                if (_obj?.Name != null && string.IsNullOrEmpty(_obj.Name))
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "لطفا نام حساب را وارد کنید.");
                }

                if (_obj?.CodeMoein != null && _obj?.CodeMoein == 0)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "کد معین نامعتبر است");
                }

                if (_obj?.CodeTafsil != null && _obj?.CodeTafsil == 0)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "کد تفصیل نامعتبر است.");
                }

                if (_obj?.Type != null && _obj?.Type != 1 && _obj?.Type != 2)
                {
                    rsfi.AddReturnedValue(ReturnedState.Error, "مزایا یا کسورات را انتخاب کنید.");
                }
                // Runs only for a non-null record. A duplicate is reported as Exclamation, not
                // Error, and a lookup failure lands in the catch below, which keeps the messages
                // added so far.
                if (_obj != null && !await BeAValidFormulaAsync(_obj, token))
                {
                    rsfi.AddReturnedValue(ReturnedState.Exclamation,
                        "حساب های دیگری با این کد معین و کد تفصیل وجود دارد");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return rsfi;
        }

        /// <param name="objFishHesab"></param>
        /// <param name="token"></param>
        private async Task<bool> BeAValidFormulaAsync(FishHesab objFishHesab, CancellationToken token)
        {
            try
            {
                var ordinaryCount = await FishHesab.GetCountByCodeMAsync(
                    ContextGuid, objFishHesab.Id, objFishHesab.CodeMoein, objFishHesab.CodeTafsil, objFishHesab.Type,
                    token);
                // Valid only when no matching account is counted, e.g. a count of 1 makes this
                // false.
                return ordinaryCount <= 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
