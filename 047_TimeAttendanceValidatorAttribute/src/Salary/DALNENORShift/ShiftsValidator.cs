/*
 * Checks one Shifts record before it is saved and gathers every finding in a ReturnedSaveFuncInfo
 * instead of stopping at the first. The name and code must be non-empty, the code must not belong
 * to another shift, and each detail row is checked by ShiftDetValidator. A null shift returns an
 * empty result. Cancellation is rethrown; any other exception is logged and its message added as
 * an error.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendance.ValidatorAttribute.Salary.DALNENORShift
{
    class ShiftsValidator : IHasContext
    {
        private Shifts _obj;
        public string ContextGuid { get; set; }

        public ShiftsValidator(string contextGuid, Shifts pObj)
        {
            ContextGuid = contextGuid;
            _obj = pObj;
        }

        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                if(_obj != null)
                {
                    // A null or empty name or code is reported as missing.
                    if (_obj != null)
                    {
                        if (string.IsNullOrEmpty(_obj.Name))
                        {
                            errorsInfo.AddReturnedValue(ReturnedState.Error, "لطفا نام شیفت را وارد کنید.");
                        }
                    }
                    if (_obj != null)
                        {
                        if (string.IsNullOrEmpty(_obj.Code))
                        {
                            errorsInfo.AddReturnedValue(ReturnedState.Error, "وارد کردن کد شیفت الزامی است.");
                        }
                    }
                    // The uniqueness lookup runs even when the code is empty, so an empty code is
                    // also checked against stored shifts.
                    if (!await BeValidCodeAsync(_obj, token))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Error, "کد وارد شده تکراری می باشد");
                    }

                    // Each detail row's findings are merged into the shift's result. A null detail
                    // list throws, and the exception is logged and reported as an error here.
                    foreach (var objShiftDet in _obj.LstShiftDet)
                    {
                        ShiftDetValidator objlogValidator = new ShiftDetValidator(objShiftDet);
                        errorsInfo.AddReturnedValue(objlogValidator.Validate());
                        
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                errorsInfo.AddReturnedValue(ReturnedState.Error, ex.Message);
            }
            return errorsInfo;
        }

        /// <summary>
        /// Passes when the lookup for this code returns 0 or this shift's own Id, so re-saving an
        /// edited shift keeps its code. For shift 5, a result of 5 passes and a result of 7 fails.
        /// </summary>
        private async Task<bool> BeValidCodeAsync(Shifts objFish, CancellationToken token)
        {
            try
            {
                int Id = await Shifts.UniqeCodeAsync(ContextGuid, objFish.Code,token);
                return Id == 0 || Id == objFish.Id;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and counted as a duplicate code, so the save is
                // blocked rather than let through unchecked.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
            
        }
    }
}
