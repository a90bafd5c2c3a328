/*
 * Validates a request to copy contracts into a new period. The validator holds the copy request
 * and a context id. ValidateAsync reads the starting number, the list of existing contracts and
 * the new start and finish dates, and it calls the contract store only to get the next contract
 * number. Every check adds to one shared result, so a request can come back with the numbering
 * warning and both date errors together.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.View.Gharardad;

namespace TimeAttendance.ValidatorAttribute.DALNENORGharardad
{
    public class CopyGharardadValidator : IHasContext
    {
        /// <summary>
        /// The copy request; when it is null, ValidateAsync skips every check and returns an empty
        /// result.
        /// </summary>
        public ClsCopyGharardad _obj;
        /// <summary>
        /// Passed on to the next-number lookup.
        /// </summary>
        public string ContextGuid { get; set; }

        public CopyGharardadValidator(string contextGuid, ClsCopyGharardad obj)
        {
            ContextGuid = contextGuid;
            _obj = obj;
        }

        /// <summary>
        /// Checks the starting number against the next stored contract number, then the open
        /// contracts' end dates, then the new period's length. Date problems are errors, the
        /// numbering problem a warning. Any exception is logged and returned as an error together
        /// with whatever has been collected so far.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ValidateAsync(CancellationToken token = default)
        {
            var errorsInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (_obj != null)
                {
                    if (string.IsNullOrEmpty(_obj.No.ToString()))
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Warning, "[لطفا شماره شروع قرارداد ها را وارد کنید]");
                    }
                    else
                    {
                        int lastGharardadNo = _obj.No;
                        // Example: if the next stored number is 120, a starting number of 115 adds
                        // the warning, while 120 or more does not.
                        if (lastGharardadNo < await GharardadNew.NextGharardadAsync(ContextGuid,token))
                            errorsInfo.AddReturnedValue(ReturnedState.Warning,"[شماره شروع قرارداد ها از آخرین شماره قرارداد کوچکتر است]");
                    }

                    var result = CheckGharardadsDate();
                    // An empty string means no listed contract ends on or after the new start
                    // date.
                    if ((result) != "")
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Error,"[تاریخ پایان قرارداد(های) ]" + result + " [از تاریخ شروع قرارداد جهت کپی بزرگتر است.لذا ابتدا آن قراردادها را ببندید]");

                    }

                    if (IsValidGharardadLength() == false)
                    {
                        errorsInfo.AddReturnedValue(ReturnedState.Error, "[تاریخ پایان قراردادها حداقل باید یک ماه از تاریخ شروع بزرگتر باشد]");
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // The exception text is added as an error, so the caller's form shows the failure
                // alongside any messages gathered earlier.
                errorsInfo.AddReturnedValue(ReturnedState.Error, exception.Message);
            }
            
            return errorsInfo;
        }
        private bool BeValidGharardad(ClsCopyGharardad pgh)
        {
            bool result = true;
            string no = "";
            foreach (GharardadNew add in pgh.LstGharardads)
            {
                if (add.DateFinishM >= pgh.DateStartM)
                {
                    no += add.No + ";";
                }


            }
            if (no != "")
                result = false;
            return result;
        }
        private bool BeVallidBetweenDate(ClsCopyGharardad pgh)
        {
            DateTime dateStartM = pgh.DateStartM;
            if (pgh.DateFinishM < dateStartM.AddDays(29.0))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists the numbers of the request's contracts that still end on or after the new start
        /// date, separated by commas. An empty contract list gives an empty string.
        /// </summary>
        private string CheckGharardadsDate()
        {
            string no = "";


            foreach (GharardadNew add in _obj.LstGharardads)
            {
                {
                    // Equal dates count as overlapping, so a contract ending on the very start
                    // date is listed.
                    if (add.DateFinishM >= _obj.DateStartM)
                    {
                        no += add.No + ",";

                    }

                }

            }
            // Example: if contracts 7 and 9 both overlap, the loop builds "7,9," and the trim
            // leaves "7,9".
            return no.TrimEnd(',');

        }
        private bool IsValidGharardadLength()
        {

            DateTime dateStartM = _obj.DateStartM;
            // The finish must be at least 29 days after the start: for a start on day 0, a finish
            // on day 29 passes and a finish on day 28 fails.
            if (_obj.DateFinishM < dateStartM.AddDays(29.0))
            {
                return false;
            }
            return true;
        }
    }
}
