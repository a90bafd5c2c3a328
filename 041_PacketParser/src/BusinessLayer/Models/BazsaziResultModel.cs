/*
 * Carries a save result and its last date, and converts the model to and from JSON. Each
 * conversion runs inside a JaegerMonitor scope and logs failures.
 */
using PacketParser.Entities;
using Serilog;
using System;

namespace PacketParser.BusinessLayer.Models
{
   public class BazsaziResultModel
    {

        public static string KeyName => "BazsaziResultModel";
        public ReturnedSaveFuncInfo Result { get; set; }
        public DateTime LastDate { get; set; }

        public static BazsaziResultModel FromString(string data)
        {
            using (var m =new JaegerMonitor())
            try
            {
               return Json.FromJson<BazsaziResultModel>( data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A parse failure is logged and then rethrown, so the caller gets the exception
                // rather than a null model.
                throw;
            }
        }

        public override string ToString()
        {
            using (var m = new JaegerMonitor())
            try
            {
                return  (this).ToStringJson(indented:false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike FromString, a failure here is swallowed: it is logged and an empty string
                // is returned.
                return "";
            }
        }
    }
}
