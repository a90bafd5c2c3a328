/*
 * Collects the active Tafsil records (filter Status = true) that fail validation, running the
 * validations concurrently. TafsilErrorViewAsync loads the records and starts one FactoryAsync
 * task per record. Whenever more than 20 tasks are pending, it drains one completed task. The
 * remaining tasks are awaited at the end, and only failing views are kept. Views can only be built
 * through FactoryAsync because the constructor is private.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.HesabError
{
    public class TafsilErrorView
    {
        /// <summary>
        /// Private, so every instance comes from FactoryAsync, which sets both properties.
        /// </summary>
        private TafsilErrorView()
        {
        }
        public TafsilBusiness Tafsil { get; private set; }

        /// <summary>
        /// The internal setter lets code in the same assembly replace the validation result after
        /// construction.
        /// </summary>
        public ReturnedSaveFuncInfo RetunedSavedValue { get; internal set; }


        public Guid guid => Tafsil.Guid;

        public long Code => Tafsil.Code;

        public bool HasError => RetunedSavedValue.HasError;

        public string Name => Tafsil.Name;

        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();


        public static async Task<ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>> TafsilErrorViewAsync(String contextGuid, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("TafsilErrorViewAsync");
            var ret = new ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>();
            var lst = new List<TafsilErrorView>();
            var sw = Stopwatch.StartNew();

            try
            {

                // Loading uses EnSystem.Native, while each record is validated under EnSystem.Erp
                // in FactoryAsync.
                var q = await TafsilBusiness.GetAllAsync(contextGuid, EnSystem.Native, new PacketParser.Filters.TafsilFilter { Status = true }, token).ConfigureAwait(false);


                // Validations start as each record is read. When a 21st task is added, the loop
                // waits for any one task to finish and removes it, so at most 21 validations run
                // at once.
                int maxPartaleleTasks = 20;
                List<Task<TafsilErrorView>> taskList = new List<Task<TafsilErrorView>>();

                if (q != null && q.Any())
                {
                    foreach (var item in q)
                    {
                        if (token.IsCancellationRequested)
                        {
                            // Tasks already started are left unobserved when the loop returns
                            // here.
                            return (ret.AddErrorTokenIsCancelled("token is Cancelled!"));
                        }

                        var t1 = FactoryAsync(item, token);
                        taskList.Add(t1);
                        if (taskList.Count > maxPartaleleTasks)
                        {
                            var q1 = await Task.WhenAny(taskList).ConfigureAwait(false);
                            taskList.Remove(q1);
                            // Awaiting the completed task returns its view or rethrows its
                            // exception into the catch below.
                            if ((await q1).HasError)
                            {
                                lst.Add(await q1);
                            }
                        }
                    }
                }
                // Waits for the tasks still pending (at most 21). If none were started, it
                // completes at once with an empty array.
                var result = await Task.WhenAll(taskList).ConfigureAwait(false);
                // Failing views drained early come first, so the list follows completion order
                // rather than load order.
                lst.AddRange(result.Where(x => x.HasError));


                ret.value = lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);

            }
            return ret;
        }

        private static async Task<TafsilErrorView> FactoryAsync(TafsilBusiness tafsil, CancellationToken token)
        {
            // The validation is awaited inside the initializer, so the view exists only after the
            // check finishes. A failing check faults the returned task instead.
            var tafsilEroorView = new TafsilErrorView
            {
                Tafsil = tafsil,
                RetunedSavedValue = await tafsil.CheckValidationAsync(EnSystem.Erp, true, "", 0, token)
            };

            return tafsilEroorView;
        }

    }
}
