/*
 * Runs six voucher transfers in a fixed order: Sandoq to Sandoq, bank to bank, VarizSood,
 * KasrKarmozd, NaghdToBank and bank to Sandoq. Each is a helper that creates the matching sanad
 * class with the shared context and database, and calls SaveOnAccounting5 with the aggregator, the
 * settings and aggregator.Sanad.PercentageAction. Each helper turns its own exceptions into errors
 * inside a ReturnedSaveFuncInfo. TransferSanadAsync merges these results and stops at the first
 * one that reports an error. On every exit it records success in the settings and the aggregator.
 */
using JallaLio;
using EntityCache;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace SolraTix.Sanad
{
    public class clsSanadTransfer
    {
        /// <summary>
        /// Returns the merged result of every step that ran; the same result is also merged into
        /// aggregator.ReturnedResult.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferSanadAsync(string contextGuid, ContextHolder db, TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                //انتقال سند صندوق به صندوق
                res.AddReturnedValue(await TransferSandoqSandoqEnteghalAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
                // Each check stops the chain once any error has been merged; for example a failure
                // in the bank-to-bank step means the last four steps never run.
                if (res.HasError)
                    return res;

                //انتقال سند بانک به بانک
                res.AddReturnedValue(await TransferBankBankEnteghalAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
                if (res.HasError)
                    return res;
                //انتقال سند واریز سود
                res.AddReturnedValue(await TransferVarizSoodAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
                if (res.HasError)
                    return res;
                //انتقال سند کسر کارمزد
                res.AddReturnedValue(await TransferKasrKarmozdAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
                if (res.HasError)
                    return res;
                //انتقال سند واریز وجه نقد
                res.AddReturnedValue(await TransferNaghdToBankAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
                if (res.HasError)
                    return res;
                //انتقال سند بانک به صندوق
                res.AddReturnedValue(await TransferBankToSandoqAsync(contextGuid, db, aggregator, sett), ReturnedState.Both);
            }
            catch (Exception es)
            {
                // The helpers catch their own exceptions, so this only sees failures raised here
                // in the method itself, such as while merging results.
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }
            finally
            {
                // The finally block also runs on the early returns above, so the success flag, the
                // task status and the aggregator result are set on every path, including the error
                // paths.
                sett.Sanad = !res.HasError;
                // Reports the same success value as sett.Sanad: true only when no step left an
                // error.
                aggregator.Sanad.TaskStatus.TrySetResult(!res.HasError);

                aggregator.ReturnedResult.AddReturnedValue(res, ReturnedState.Both);
            }

            return res;
        }

        /// <summary>
        /// Same shape as every helper below: a new instance per call, its SaveOnAccounting5 result
        /// merged, and any exception logged and stored as an error instead of thrown.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferSandoqSandoqEnteghalAsync(string contextGuid, ContextHolder db, TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsSandouqSandouqEnteghal A5 = new clsSandouqSandouqEnteghal(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }

        private static async Task<ReturnedSaveFuncInfo> TransferBankBankEnteghalAsync(string contextGuid, ContextHolder db,TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsBankBankEnteghal A5 = new clsBankBankEnteghal(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }

        /// <summary>
        /// The VarizSood step, run only after both transfer steps finished without error.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferVarizSoodAsync(string contextGuid, ContextHolder db,TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsVarizSood A5 = new clsVarizSood(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }

        /// <summary>
        /// Uses clsKasrKarmozd, whose rows debit the debit account and credit the bank account.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferKasrKarmozdAsync(string contextGuid, ContextHolder db, TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsKasrKarmozd A5 = new clsKasrKarmozd(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }

        /// <summary>
        /// Uses clsNaqdToBank, which credits the Sandogh account and debits the bank account.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferNaghdToBankAsync(string contextGuid, ContextHolder db, TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsNaqdToBank A5 = new clsNaqdToBank(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }

        /// <summary>
        /// The final step; its result is merged but no later check follows it.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferBankToSandoqAsync(string contextGuid, ContextHolder db, TransferSqquestAggregator aggregator, TransferSettings sett)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                clsBankToSandouq A5 = new clsBankToSandouq(contextGuid, db);
                res.AddReturnedValue(await A5.SaveOnAccounting5(aggregator, sett, aggregator.Sanad.PercentageAction));
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                res.AddReturnedValue(es);
            }

            return res;
        }
    }
}
