/*
 * Copies production formulas from the version 5 context into the target context. The method lists
 * the formulas, reloads each one, maps it onto a new formula object for the target and saves it,
 * reporting progress after each save. A settings flag marks the step as done: when it is already
 * set the method returns at once, and the finally block stores the outcome in it and completes the
 * waiter's task.
 */
using EntityCache;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace SolraTix.Tolid
{
    public class clsTolidFormula
    {
        static PacketParser.Assistance.BaseLocks _uiUpdateLock = new PacketParser.Assistance.BaseLocks(60);

        /// <summary>
        /// Save results are collected instead of thrown, so one failed formula does not stop the
        /// rest; only an exception leaves the loop.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett, Action<PercenteCompletedEventArgs> percentCompleted)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (sett.TolidFormula)
                {
                    transferwaiter.TolidFormula.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال فرمول های تولید");
                var list = await TolidFormulaBusiness.GetAllAsync(contextGuidVersion5);
                // A null or empty list returns here, and the finally block still marks the step as
                // done and successful.
                if (list?.Any() != true)
                {
                    return res;
                }

                // Sorting on fresh guids shuffles the formulas, so the save order differs between
                // runs.
                list = list?.OrderBy(q => Guid.NewGuid());

                int current = 0;
                foreach (var formula in list)
                {
                    // Counted before the null check, so skipped entries still advance the progress
                    // count.
                    current++;
                    if (formula != null)
                    {
                        // The list entry supplies only the guid and the title shown in progress;
                        // the full formula is loaded for mapping.
                        var tolidVerison5 = await TolidFormulaBusiness.GetAsync(contextGuidVersion5, formula.Guid);
                        // Formulas are saved whether or not a progress callback is given.
                        if (tolidVerison5 is not null)
                        {
                            var tolidCloned = await TolidFormulaMapper.Instance.MapAsync(contextGuid, tolidVerison5, new EntityCache.Business.Accounting.Tolid.TolidFormulaBusiness(contextGuid));
                            res.AddReturnedValue(await tolidCloned.SaveAsync(EnSystem.Version5));
                            percentCompleted?.Invoke(new PercenteCompletedEventArgs(list.Count(), current, $"فرمول تولید ({formula.Title})", default));
                        }
                    }
                }

                if (res.HasError)
                {
                    transferwaiter.AddOtherError($"خطا در انتقال فرمول تولید {res.ErrorMessage}");
                }
                else
                {
                    transferwaiter.AddAccountSuccess($"پایان عملیات انتقال فرمول تولید با انتقال {list?.Count()} فرمول");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
                transferwaiter.AddAccountError($"خطا در انتقال فرمول های تولید {ex.Message}");
            }
            finally
            {
                sett.TolidFormula = !res.HasError;
                transferwaiter.TolidFormula.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }
            return res;
        }


    }
}
