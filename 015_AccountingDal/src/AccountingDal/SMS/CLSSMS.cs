/*
 * Starts CLSBazsazi.BazsaziAsync for a context on the thread pool without waiting for it, and
 * returns a completed task that holds a ReturnedSaveFuncInfo.
 */
using System;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using PayamakDAL.Database;

namespace AccountingDal.SMS
{
    class CLSSMS
    {
        public static Task<ReturnedSaveFuncInfo> BazsaziAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo objReturn = new ReturnedSaveFuncInfo();
            try
            {
                // The started task is never awaited, so the returned info only carries an
                // exception thrown while starting it. Failures inside BazsaziAsync reach neither
                // it nor the catch.
                System.Threading.Tasks.Task.Run(
                           () => { return CLSBazsazi.BazsaziAsync(contextGuid); });
            }
            catch (Exception ex) { objReturn.AddReturnedValue(ex); WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
            return Task.FromResult(objReturn);
        }
    }
}
