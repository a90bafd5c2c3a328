/*
 * Caches the application's accounting level for the process. While the cached value is NotSet,
 * Code asks CLSActivation.ApplicationType and stores the answer; after that it returns the cached
 * value without asking again. Any exception is logged and becomes a NotSet result that carries the
 * exception.
 */
using System;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using JALLEDEX.SystemVariable;

namespace JALLEDEX
{
    public class VersionManagment
    {
        /// <summary>
        /// Process-wide cache shared by all callers; while it equals NotSet, every call queries
        /// again, so a NotSet answer is asked for once more on the next call.
        /// </summary>
        private static Level_Accounting _Code;
        public static ReturnedSaveFuncInfoWithValue<Level_Accounting> Code(ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            ReturnedSaveFuncInfoWithValue<Level_Accounting> returnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            try
            {
                if (VersionManagment._Code == Level_Accounting.NotSet)
                {
                    ReturnedSaveFuncInfoWithValue<Level_Accounting> returnedSaveFuncInfoWithValue2 = CLSActivation.ApplicationType(owner, ignoreHttpExceptions);
                    returnedSaveFuncInfoWithValue.AddReturnedValue(returnedSaveFuncInfoWithValue2);
                    VersionManagment._Code = returnedSaveFuncInfoWithValue2.value;
                }
                returnedSaveFuncInfoWithValue.value = VersionManagment._Code;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                // Only the returned value is reset here; the cache keeps whatever it held before
                // the exception.
                returnedSaveFuncInfoWithValue.value = Level_Accounting.NotSet;
                returnedSaveFuncInfoWithValue.AddReturnedValue(exception);
            }
            return returnedSaveFuncInfoWithValue;
        }
    }
}
