using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Limit on how many work years the licence tier allows.
    /// </summary>
    public class WorkYear
    {
        /// <summary>
        /// Asks whether a work year numbered count may exist under the shared Instance's tier.
        /// Limits: up to Level2 at most 1, Level3 at most 2, Level4 at most 5; higher tiers are
        /// unlimited. A failure to read the tier is reported as an error with value false.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<bool> CanInsert(int count)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                var level = AccessLevelClass.Instance.LevelHozor;
                var rt = true;
                if (level <= Level_Hozor.Level2 && count > 1)
                {
                    rt = false;
                }
                else if (level == Level_Hozor.Level3 && count > 2)
                {
                    rt = false;
                }
                else if (level == Level_Hozor.Level4 && count > 5)
                {
                    rt = false;
                }
                ret.value = rt;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                ret.AddReturnedValue(ex, "");
                ret.value = false;
            }
            return ret;
        }
    }
}
