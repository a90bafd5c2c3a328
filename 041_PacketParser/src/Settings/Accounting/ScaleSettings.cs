/*
 * Holds scale connection settings and round-trips them through JSON text. FromString builds an
 * instance from text and rethrows after logging, while ToString writes the instance back and
 * yields an empty string on failure. Property setters raise nothing, so code that edits a shared
 * instance must call RaiseChanged for Changed subscribers to hear of it.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
   public class ScaleSettings
   {
      public const string KeyName = "Acc_ScaleSettings";

      /// <summary>
      /// Obsolete with error set to true: any use from code fails to compile, while the property
      /// still exists on the type.
      /// </summary>
      [Obsolete("Use From CashierSettings", true)]
      [DefaultValue(false)]
      public bool ScaleListenEnable { get; set; }

      [DefaultValue(true)]
      public bool Network { get; set; } = true;

      [DefaultValue("0.0.0.0")]
      public string BaseHubAddress
      {
         get => baseHubAddress?.ToLower() == "http://127.0.0.1"?"0.0.0.0":baseHubAddress;
         set => baseHubAddress = value;
      }

      [DefaultValue(5000)]
      public int BaseHubPort { get; set; } = 5000;
      public string SqlServerConnectionString { get; set; }
      public int Interval { get; set; }

      [DefaultValue(true)]
      public bool ScaleNewFactorAfterSave { get; set; } = true;
      [DefaultValue(false)]
      public bool ScaleVazn { get; set; }
      // Whether the scale client (033 NotificationManager) shows its pop-ups; on unless switched off.
      [DefaultValue(true)]
      public bool ShowScaleNotification { get; set; } = true;


      public ConnectionType ScaleConnectionType { get; set; }
      public string ScaleData { get; set; }
      public string ScaleCom { get; set; }

      public string CbScaleComBaudRate { get; set; }

      public PacketParser.Entities.EnPriceType DefPrice { get; set; }
      private string baseHubAddress = "0.0.0.0";

      public event EventHandler Changed;

      public static ScaleSettings FromString(string data)
      {
         using (new JaegerMonitor())
         {
            try
            {
               return Json.FromJson<ScaleSettings>(data);
            }
            catch (Exception ex)
            {
               WebErrorLog.ErrorLogInstance.StartLog(ex);
               // A bare throw rethrows the same exception with its original stack trace after
               // logging.
               throw;
            }
         }
      }

      public override string ToString()
      {
         using (new JaegerMonitor())
         {
            try
            {
               return Json.ToStringJson(this, false);
            }
            catch (Exception ex)
            {
               WebErrorLog.ErrorLogInstance.StartLog(ex);
               // The failure is logged and an empty string is returned instead of throwing.
               return "";
            }
         }
      }

      /// <summary>
      /// The sender is this instance; with no subscribers the null-conditional call does nothing.
      /// </summary>
      public void RaiseChanged() => Changed?.Invoke(this, new System.EventArgs());
   }
}
