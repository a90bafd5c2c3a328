/*
 * Finds the Moein records of a context whose validation reports an error. MoeinErrorViewAsync
 * loads the records and validates each in turn. Each failing record is wrapped with its result in
 * a MoeinErrorView, whose properties read straight through to those two objects.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.HesabError
{
   public class MoeinErrorView
   {
      public MoeinBusiness Moein { get; private set; }
      public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }
      public Guid guid
      {
         get
         {
            return Moein.Guid;
         }
      }
      public long Code
      {
         get
         {
            return Moein.Code;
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
            return Moein.Name;
         }
      }
      public string ErrorMessage
      {
         get
         {
            return RetunedSavedValue.GetErrorMessage();
         }
      }
      public Guid KolGuid
      {
         get
         {
            return Moein.KolGuid;
         }
      }
      /// <summary>
      /// Pairs a Moein with its validation result. Both are set only here, so a null argument shows
      /// up later, when a property reads through it.
      /// </summary>
      public MoeinErrorView(MoeinBusiness moein, ReturnedSaveFuncInfo retunedSavedValue)
      {
         try
         {
            Moein = moein;
            RetunedSavedValue = retunedSavedValue;
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
         }
      }
      public static async Task<ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>> MoeinErrorViewAsync(string contextGuid, EnSystem system,
         CancellationToken token)
      {
         using var monitor = new JaegerMonitor("MoeinErrorViewAsync");
         var ret = new ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>();
         var lst = new List<MoeinErrorView>();
         try
         {
            // Cancellation is checked per item below, not during this load.
            var moeins = await MoeinBusiness.GetAllAsync(contextGuid, "", null, null, default, true);

            if (moeins != null && moeins.Any())
            {
               foreach (var item in moeins)
               {
                  if (token.IsCancellationRequested)
                  {
                     // Returns without setting ret.value, so records already collected in lst are
                     // dropped.
                     return ret.AddErrorTokenIsCancelled();
                  }
                  // Each validation is awaited before the next record starts, so records are
                  // checked in sequence and kept in load order.
                  var mv = new MoeinErrorView(item, await item.CheckValidationAsync(system, false));
                  if (mv.HasError)
                  {
                     lst.Add(mv);
                  }
               }
            }
            // A null or empty load yields an empty list, not null.
            ret.value = lst;
         }
         catch (Exception ex)
         {
            Serilog.Log.Error(ex, "");
            // ret.value stays unset here, so callers see only the recorded error.
            ret.AddReturnedValue(ex);
         }
         return ret;
      }
   }
}
