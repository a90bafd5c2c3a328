/*
 * Finds the active Tafsil records of a context whose accounting validation fails, running the
 * validations concurrently in a bounded window. Each record's FactoryAsync task is started at
 * once. When the window is over its limit, the first task to finish is taken out and kept if it
 * has an error. The rest are awaited together at the end.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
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
      /// Private, so instances come only from FactoryAsync, which sets both properties.
      /// </summary>
      private TafsilErrorView()
      {

      }

      public TafsilBusiness Tafsil { get; private set; }
      public ReturnedSaveFuncInfo RetunedSavedValue { get; internal set; }
      public Guid guid
      {
         get
         {
            return Tafsil.Guid;
         }
      }
      public long Code
      {
         get
         {
            return Tafsil.Code;
         }
      }
      public bool HasError
      {
         get
         {
            return RetunedSavedValue.HasError;
         }
      }
      public string Name
      {
         get
         {
            return Tafsil.Name;
         }
      }
      public string ErrorMessage
      {
         get
         {
            return RetunedSavedValue.GetErrorMessage();
         }
      }

      public static async Task<ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>> TafsilErrorViewAsync(string contextGuid
         , CancellationToken token)
      {
         using var monitor = new JaegerMonitor("TafsilErrorViewAsync");
         var ret = new ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>();
         var lst = new List<TafsilErrorView>();
         var sw = Stopwatch.StartNew();
         try
         {

            // The check below uses >, so up to 21 validations run at once: waiting starts when the
            // 21st task is added, and it brings the count back to 20.
            int maxPartaleleTasks = 20;
            // Loads with EnSystem.General and Status = true, while FactoryAsync validates against
            // EnSystem.Accounting.
            var tafsils = await TafsilBusiness.GetAllAsync(contextGuid, EnSystem.General, new TafsilFilter { Status = true }, token);
            var taskList = new List<Task<TafsilErrorView>>();
            if (tafsils != null && tafsils.Any())
            {
               foreach (var item in tafsils)
               {
                  if (token.IsCancellationRequested)
                  {
                     // Returns without awaiting tasks already started, and ret.value stays unset.
                     return ret.AddErrorTokenIsCancelled();
                  }

                  var theTask = FactoryAsync(item,token);
                  taskList.Add(theTask);
                  if (taskList.Count > maxPartaleleTasks)
                  {
                     // Removing the finished task keeps it out of the final WhenAll. Awaiting it
                     // again only reads its result, and a faulted task rethrows into the catch
                     // below.
                     var wtask = await Task.WhenAny(taskList);
                     taskList.Remove(wtask);
                     if ((await wtask).HasError)
                     {
                        lst.Add(await wtask);
                     }
                  };
               };
            };
            var tfHsE = await Task.WhenAll(taskList);
               // Results arrive in completion order, not load order.
               lst.AddRange(tfHsE.Where(x => x.HasError));
            ret.value = lst;
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
         }
         finally
         {

            // Runs on every path, including the cancellation return.
            Debug.WriteLine("CheckTermDifs" + sw.Elapsed);
         }
         return ret;
      }

      private static async Task<TafsilErrorView> FactoryAsync(TafsilBusiness tafsil,CancellationToken token)
      {
         return new TafsilErrorView { Tafsil = tafsil, RetunedSavedValue = await tafsil.CheckValidationAsync(PacketParser.Entities.EnSystem.Accounting, true, token:token) };
      }
   }
}
