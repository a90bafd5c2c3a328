/*
 * Copies production sheets from the version 5 context into the target context. The method lists
 * the sheets, reloads each one in full, maps it onto a new business object for the target and
 * saves it, reporting progress after each save. A settings flag marks the step as done: when it is
 * already set the method returns at once, and the finally block stores the outcome in it and
 * completes the waiter's task.
 */
using EntityCache;
using EntityCache.Business.Accounting.Tolid.Base;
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
    public class clsTolid
    {
        static PacketParser.Assistance.BaseLocks _uiUpdateLock = new PacketParser.Assistance.BaseLocks(60);

        /// <summary>
        /// Save results are collected instead of thrown, so one failed sheet does not stop the
        /// rest; only an exception leaves the loop.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett, Action<PercenteCompletedEventArgs> percentCompleted)
        {

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (sett.Tolid)
                {
                    transferwaiter.Tolid.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال برگه های تولید");
                var list = await EntityCache.Business.Accounting.Tolid.TolidBusiness.GetAllReportAsync(contextGuidVersion5);
                // A null or empty list returns here, and the finally block still marks the step as
                // done and successful.
                if (list?.Any() != true)
                {
                    return res;
                }

                // Sorting on fresh guids shuffles the sheets, so the save order differs between
                // runs.
                list = list?.OrderBy(q => Guid.NewGuid());

                int current = 0;
                foreach (var tolid in list)
                {
                    // Counted before the null check, so skipped entries still advance the progress
                    // count.
                    current++;
                    if (tolid != null)
                    {
                        // The list entry supplies only the guid and the number shown in progress;
                        // the full sheet is loaded for mapping.
                        var tolidVersion5 = await EntityCache.Business.Accounting.Tolid.TolidBusiness.GetAsync(contextGuidVersion5, tolid.Guid);
                        // Rows are mapped and saved whether or not a progress callback is given.
                        if (tolidVersion5 is not null)
                        {
                            var tolidCloned = await TolidMapper.Instance.MapAsync(contextGuid, tolidVersion5, new EntityCache.Business.Accounting.Tolid.TolidBusiness(contextGuid));
                            res.AddReturnedValue(await tolidCloned.SaveAsync(EnSystem.Version5));
                            percentCompleted?.Invoke(new PercenteCompletedEventArgs(list.Count(), current, $"برگه تولید شماره ({tolid.Id2})", default));
                        }
                    }
                }

                if (res.HasError)
                {
                    transferwaiter.AddOtherError($"خطا در انتقال برگه تولید {res.ErrorMessage}");
                }
                else
                {
                    transferwaiter.AddAccountSuccess($"پایان عملیات انتقال برگه های تولید با انتقال {list?.Count()} برگه");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
                transferwaiter.AddAccountError($"خطا در انتقال برگه های تولید {ex.Message}");
            }
            finally
            {
                sett.Tolid = !res.HasError;
                transferwaiter.Tolid.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

    }
}
